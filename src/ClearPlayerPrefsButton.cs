/*
 * Asks for confirmation and, in the confirm callback, resets local data: notifications,
 * PlayerPrefs, global state and the login.
 */
using UnityEngine;
using System;

public class ClearPlayerPrefsButton : MonoBehaviour
{
	void Start()
	{

	}
	void OnClick()
	{
		LogoMessageWindow_TwoButton.Open(
			TeldatiaLocalization.Get("CLEAR_WINDOW_TITLE"), 
			TeldatiaLocalization.Get("CLEAR_WINDOW_MESSAGE"), false
			, new Action(()=>
			{
				// All local data is wiped before logout and the scene load, so the logo scene
				// starts empty.
				TeldatiaLocalNotification.CancelAllLocalNotificationsForReset();
				PlayerPrefs.DeleteAll(); 
                Global.Clear();
				SocialModule.LogoutAccount();
				TeldatiaSceneManager.LoadScene("LogoScene");
			}),null, TeldatiaLocalization.Get("CLEAR_WINDOW_RIGHT_BUTTON"), TeldatiaLocalization.Get("CLEAR_WINDOW_LEFT_BUTTON"));
	}
}
