/*
 * Toggles a new-message indicator by polling the chatroom module's flag every frame, and touches
 * the indicator only when the flag changes.
 */
using UnityEngine;

public class ChatroomChecker : MonoBehaviour {
	
	ChatroomModule chatroomModule;
	public GameObject haveNewMessage;
		
	bool nowStatus;
	void Start()
	{
		if(chatroomModule == null)
		{
			chatroomModule = TeldatiaModuleManager.chatroomModule;
		}

		UpdateStatus();
	}
	
	void Update()
	{
		if (chatroomModule.isChatGetNewMessage != nowStatus)
		{
			UpdateStatus();
		}
	}

	private void UpdateStatus()
	{
		nowStatus = chatroomModule.isChatGetNewMessage;
		if (haveNewMessage != null) {
			haveNewMessage.SetActive (nowStatus);
		}
	}
}
