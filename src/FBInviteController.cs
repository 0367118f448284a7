/*
 * Drives the Facebook panel of the friend system: a login banner that leads to binding a Facebook
 * account and claiming its register reward, then an invite banner once that reward is claimed.
 * Open fills the reward labels, binds the buttons and either sets the state at once or, when
 * already logged in, fetches invite data first. Login runs as a chain of callbacks (Facebook
 * login, server binding, invite data fetch), and the loading animation opened at its start stays
 * up until the last step or a failure closes it. UpdateState picks which banner and button are
 * visible from the login state and the register reward state.
 */
using UnityEngine;


using Packet;

public class FBInviteController : MonoBehaviour {

	public GameObject FBLoginBanner;

	public UIButton FBLoginButton;
	public UIButton FBGetRewardButton;

    public UILabel FBRegisterRewardNumber1;
    public UILabel FBRegisterRewardNumber2;

	public GameObject FBInviteFriendBanner;

	public UIButton FBInviteFriendButton;

	public UIButton FBInviteRewardButton;
	public UIButton FBInviteLevelRewardButton;
	public UIButton FBInviteNewRewardButton;

	public void Open(FriendSystemUIControl friendSystem) {
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		FaceBookRewardData facebookData = dataModule.friendService.GetRegisterFacebookRewardInfo();
		// Both labels show the same register reward amount.
		GUIModule.SetupText(FBRegisterRewardNumber1, facebookData.rewardAmount.ToString());
		GUIModule.SetupText(FBRegisterRewardNumber2, facebookData.rewardAmount.ToString());

		gameObject.SetActive(true);

		if (!SocialModule.IsFacebookLoginingNow()) {
			UpdateState();
		}
		else {
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			// The response callback refreshes the state and the three reward counts, then closes
			// this loading animation.
			TeldatiaModuleManager.dataModule.friendService.GetCommunityInviteFriendData(OnGetInviteFriendDataRes);
		}

		// EventDelegate.Set replaces any earlier handler, so calling Open again does not stack
		// duplicate listeners.
		EventDelegate.Set(FBInviteRewardButton.onClick, friendSystem.OnFbInviteRewardClick);
		EventDelegate.Set(FBInviteLevelRewardButton.onClick, friendSystem.OnFbInviteLevelRewardClick);
		EventDelegate.Set(FBInviteNewRewardButton.onClick, friendSystem.OnFbInviteNewRewardClick);
		EventDelegate.Set(FBLoginButton.onClick, OnLoginFBClick);
		EventDelegate.Set(FBGetRewardButton.onClick, OnGetRewardClick);
		EventDelegate.Set(FBInviteFriendButton.onClick, OnInviteFriendClick);
	}

	public void UpdateState() {
		if (!SocialModule.IsFacebookLoginingNow()) {
			FBLoginBanner.SetActive(true);
			FBInviteFriendBanner.SetActive(false);

			FBLoginButton.gameObject.SetActive(true);
			FBGetRewardButton.gameObject.SetActive(false);
		}
		else {
			// Only the first entry of rewardState is read, as the claim state of the register
			// reward.
			CommunityFriendData data = TeldatiaModuleManager.dataModule.friendService.GetCommunityInviteFriendData(Constants.FacebookFriendConstant.Type_Register);
			// Reward can be claimed: keep the login banner but swap the login button for the claim
			// button.
			if (data != null && data.rewardState[0] == Constants.FacebookFriendConstant.Reward_Can) {
				FBLoginBanner.SetActive(true);
				FBInviteFriendBanner.SetActive(false);

				FBGetRewardButton.gameObject.SetActive(true);
				FBLoginButton.gameObject.SetActive(false);
			}
			else if (data != null && data.rewardState[0] == Constants.FacebookFriendConstant.Reward_Already) {
				FBLoginBanner.SetActive(false);
				FBInviteFriendBanner.SetActive(true);
			}
			else {
				FBLoginBanner.SetActive(true);
				FBInviteFriendBanner.SetActive(false);

				FBLoginButton.gameObject.SetActive(true);
				FBGetRewardButton.gameObject.SetActive(false);
			}
		}
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	#region -- 登入臉書相關 --

	private void OnLoginFBClick() {
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		// Only the register and Facebook login types react; for any other login type the click
		// does nothing.
		if (WebLoginService.Inst.accounts.LoginType == LoginType.Register) {
			NewMessageWindow.TwoButton(
				dataModule.GetGameText("FACEBOOK_LOGIN_TITLE"),
				dataModule.GetGameText("FACEBOOK_LOGIN_MESSAGE"),
				false,
				() => {
					LoadingAnimation.Open(LoadingAnimationType.NoMask);
					// OnLoginSuccess also receives an error string, and only an empty one counts
					// as success there.
					SocialModule.LoginFacebookAccount(OnLoginSuccess, OnLoginFail);
				},
				() => {
				},
				dataModule.GetGameText("FACEBOOK_LOGIN_NOW"),
				dataModule.GetGameText("FACEBOOK_LOGIN_LATER"),
				false
			);
		}
		else if (WebLoginService.Inst.accounts.LoginType == LoginType.Facebook) {
			NewMessageWindow.TwoButton(
				dataModule.GetGameText("FACEBOOK_REGISTER_YET"),
				dataModule.GetGameText("FACEBOOK_RETURN_LOGIN"),
				false,
				() => {
					// Accounts already of Facebook login type are sent back to the logo scene
					// instead of logging in here.
					TeldatiaThread.Start(GUIModule.GotoLogoScene());
				},
				() => {
				},
				dataModule.GetGameText("FACEBOOK_REGISTER_NOW"),
				dataModule.GetGameText("FACEBOOK_REGISTER_LATER"),
				false
			);
		}
	}

	private void OnLoginSuccess(string error) {
		// Any non-empty error counts as failure even on this path, and the loading animation
		// opened before login is closed here.
		if (error != string.Empty) {
			TeldatiaDebug.Log("Login Facebook Error.");
			NewMessageWindow.Basic("success", TeldatiaModuleManager.dataModule.GetGameText("FACEBOOK_REGISTER_FAIL"));
			LoadingAnimation.Close();
			return;
		}

		SendFBLoginToServer();
	}

	private void SendFBLoginToServer() {
		TeldatiaModuleManager.dataModule.friendService.RegisterFacebook(OnFBLoginToServerRes);
	}

	private void OnFBLoginToServerRes(CommunityBindingAccountPacketRes resPacket) {
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		// A zero code means the account is bound; the loading animation stays open until the
		// invite data callback closes it.
		if (resPacket.errorCode == 0) {
			dataModule.friendService.GetCommunityInviteFriendData(OnGetInviteFriendDataRes);
		}
		else {
			LoadingAnimation.Close();
			// Two specific codes get their own text; every other non-zero code goes to the generic
			// error-code window.
			if (resPacket.errorCode == -460103) {
				NewMessageWindow.Basic(
					dataModule.GetGameText("FACEBOOK_REGISTER_FAIL_TITLE"),
					dataModule.GetGameText("FACEBOOK_REGISTER_USED")
				);
			}
			else if (resPacket.errorCode == -460102) {
				NewMessageWindow.Basic(
					dataModule.GetGameText("FACEBOOK_REGISTER_USE_OTHER_TITLE"),
					dataModule.GetGameText("FACEBOOK_REGISTER_USE_OTHER")
				);
			}
			else {
				NewMessageWindow.ErrorCode(
					TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"),
					resPacket.errorCode
				);
			}
		}
	}

	private void OnGetInviteFriendDataRes(CommunityGetFriendDataPacketRes resPacket) {
		// State is refreshed first so the banner reflects the freshly fetched register reward
		// state before the counts update.
		UpdateState();

		// Each of the three reward buttons is expected to carry an FBInviteTypeButton, since the
		// result is used without a null check.
		FBInviteTypeButton typeButtonScript = FBInviteRewardButton.GetComponent<FBInviteTypeButton>();
		typeButtonScript.UpdateNumber();

		typeButtonScript = FBInviteLevelRewardButton.GetComponent<FBInviteTypeButton>();
		typeButtonScript.UpdateNumber();

		typeButtonScript = FBInviteNewRewardButton.GetComponent<FBInviteTypeButton>();
		typeButtonScript.UpdateNumber();

		LoadingAnimation.Close();
	}

	private void OnLoginFail(string error) {
		if (error != string.Empty) {
			TeldatiaDebug.Log("Login Facebook Error Code:" + error);
		}

		// Logs out of Facebook before reporting, and the error text is appended to the message
		// title.
		SocialModule.FBLogout();

		NewMessageWindow.Basic("fail" + error, TeldatiaModuleManager.dataModule.GetGameText("FACEBOOK_REGISTER_FAIL"));
		LoadingAnimation.Close();
	}

	#endregion

	#region -- 領取登入臉書獎勵  --
	private void OnGetRewardClick() {
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		TeldatiaModuleManager.dataModule.friendService.GetRegisterFacebookReward(OnGetFacebookRewardRes);
	}

	private void OnGetFacebookRewardRes(CommunityGetRewardPacketRes resPacket) {
		if (resPacket.errorCode == 0) {
			RewardWindow.OpenByResources(resPacket.items);
		}
		else {
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode);
		}

		// State is refreshed whether or not the claim succeeded.
		UpdateState();
		LoadingAnimation.Close();
	}

	#endregion

	#region  -- 邀請功能 --
	private void OnInviteFriendClick() {
		// Calls the social module directly, with no loading animation or response callback.
		SocialModule.FacebookInviteFriend();
	}
	#endregion
}
