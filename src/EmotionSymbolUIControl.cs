/*
 * Hides a panel by deactivating the parent of its close button when that button is clicked.
 */
using UnityEngine;

public class EmotionSymbolUIControl : MonoBehaviour
{
	[Tooltip("Close")]
	public UIButton BtnClose;

	void Start()
	{

	}

	void Update()
	{

	}

	public void OnClick_BtnCloseEmotionSymbol()
	{
		BtnClose.transform.parent.gameObject.SetActive(false);
	}
}
