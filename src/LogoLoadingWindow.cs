/*
 * Static Open and Close toggle the pane of the single instance that registers itself in Awake and
 * clears itself in OnDestroy.
 */
using UnityEngine;

public class LogoLoadingWindow : MonoBehaviour
{
	// Public variables
	protected static LogoLoadingWindow Inst = null;
	public GameObject pane;
	
	void Awake()
	{
		Inst = this;
	}
	
	void Start()
	{
	}
	
	void OnDestroy()
	{
		Inst = null;
	}

	public static void Open()
	{
		Inst.pane.SetActive(true);
	}

	public static void Close()
	{
		Inst.pane.SetActive(false);
	}
}
