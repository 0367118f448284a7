using UnityEngine;

public class TeldatiaView : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
}
