/*
 * Debug screen for push registration. Start logs the sender id and turns on debug logging, and
 * OnGUI draws two buttons: one runs the full registration, and the other only calls GCM.Register
 * with another sender id.
 */
using UnityEngine;

public class testGCM : MonoBehaviour
{
	[SerializeField]
	private TeldatiaGCMManager gcmManager;
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log ("senderId:" + gcmManager.GoogleSenderId);
		gcmManager.IsDebug = true;
	}
	
	void OnGUI ()
	{
		GUILayout.BeginHorizontal ();
		if (GUILayout.Button ("Register Teldatia", GUILayout.Width (200f), GUILayout.Height (80f))) {
			gcmManager.Register ();
		}
		if (GUILayout.Button ("Register Telralix", GUILayout.Width (200f), GUILayout.Height (80f))) {
			string deviceToken = GCM.Register ("YOUR_OTHER_GCM_SENDER_ID");
			Debug.Log ("deviceToken:" + deviceToken);
		}
		
		GUILayout.EndHorizontal ();
	}
}
