/*
 * Shows this Facebook button only when the Facebook reward system is open and the Facebook login
 * state suits its variant, binds its click to the friend UI, and keeps its red-dot hint current.
 */
using UnityEngine;

public class FBInviteButton : MonoBehaviour {

	[Tooltip("UI系統管理腳本")]
	public FriendSystemUIControl friendUIControl;

	[Tooltip("是登入送的按鈕")]
	public bool IsFBLoginButton;

	[Tooltip("按鈕腳本")]
	public UIButton buttonScript;

	[Tooltip("紅點")]
	public GameObject Hint;

	private bool IsShowFB;
	private bool delayUpdate;


	void Awake() {
		IsShowFB = !TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.FACEBOOK_REWARD);

		if (IsShowFB == false) {
			gameObject.SetActive(false);
			return;
		}

		// The login variant is shown only while not logged into Facebook, and the other variant
		// only while logged in.
		if (SocialModule.IsFacebookLoginingNow()) {
			gameObject.SetActive(!IsFBLoginButton);
		}
		else {
			gameObject.SetActive(IsFBLoginButton);
		}

		if (buttonScript == null) {
			buttonScript = GetComponent<UIButton>();
		}

		if (buttonScript != null) {
			EventDelegate.Set(buttonScript.onClick, friendUIControl.OnFBInviteClick);
		}

	}

	void Start() {
	}

	void Update() {
		// Flipping the flag every frame refreshes the hint on every other frame.
		delayUpdate = !delayUpdate;

		if (delayUpdate) {
			Hint.SetActive(TeldatiaModuleManager.dataModule.friendService.CheckFacebookAllTypeHint());
		}
	}
}
