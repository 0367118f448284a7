/*
 * Shows one Facebook invite reward row in a scroll list and lets the player claim it. Show stores
 * the given FaceBookRewardData. It then calls UpdateData to fill the title, progress and reward
 * labels, and UpdateButtonState to choose which of the four state buttons is visible. Both read
 * live invite counters and reward records from TeldatiaModuleManager.dataModule.friendService.
 * Clicking the claim button requests that reward id from the service, and the reply either
 * refreshes the buttons and shows the received items, or shows an error.
 */
using Packet;
using UnityEngine;

public class FBInviteRewardItem : ScrollItem
{
	[SerializeField]
	[Tooltip("標題")]
	private UILabel titleText;

	[SerializeField]
	[Tooltip("人數")]
	private UILabel titleNumberOnly;

	[SerializeField]
	[Tooltip("當前進度")]
	private UILabel nowProgress;

	[Tooltip("獎勵圖示")]
	[SerializeField]
	private UITexture mainTexture;

	[Tooltip("獎勵名稱")]
	[SerializeField]
	private UILabel itemName;

	[Tooltip("獎勵數量")]
	[SerializeField]
	private UILabel itemAmount;

	[Tooltip("未開放按鈕")]
	[SerializeField]
	private GameObject notOpenButton;

	[Tooltip("開放/不可領")]
	[SerializeField]
	private GameObject notReceiveButton;

	[Tooltip("開放/可領")]
	[SerializeField]
	private GameObject receiveButton;

	[Tooltip("已領取按紐")]
	[SerializeField]
	private GameObject haveReceivedButton;

	[Tooltip("道具圖示上層")]
	[SerializeField]
	private ItemObject ItemIconTop;

	/// <summary>
	/// Row data set by Show; UpdateData, UpdateButtonState and the click handler all read it, so
	/// none of them may run before a non-null Show.
	/// </summary>
	private FaceBookRewardData rewardItemData;

	protected override void Show(object obj)
	{
		// An argument of another type throws at this cast; null leaves the row as it was.
		FaceBookRewardData faceBookRewardData = (FaceBookRewardData)obj;
		if (faceBookRewardData == null)
		{
			return;
		}
		rewardItemData = faceBookRewardData;
		UpdateData();
		UpdateButtonState();
		// EventDelegate.Set replaces the click list, so showing a recycled row again does not
		// stack handlers.
		EventDelegate.Set(receiveButton.GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnReceiveRewardClick));
	}

	public void SetupData(object obj)
	{
		Show(obj);
	}

	private void UpdateData()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		IFriendService friendService = dataModule.friendService;
		// Each type compares a different invite counter against value_1; e.g. Type_FriendCount
		// with value_1 5 and FBInviteCount 3 shows 3 against 5 as progress. An unlisted type
		// leaves these three labels with their previous text.
		switch (rewardItemData.type)
		{
		case Constants.FacebookFriendConstant.Type_FriendCount:
			GUIModule.SetupText(titleText, dataModule.GetGameText("FACEBOOK_INVITE_COUNT_MESSAGE", rewardItemData.value_1, rewardItemData.value_2));
			GUIModule.SetupText(nowProgress, dataModule.GetGameText("FACEBOOK_INVITE_COUNT_DIVIDE", friendService.FBInviteCount, rewardItemData.value_1));
			GUIModule.SetupText(titleNumberOnly, dataModule.GetGameText("INVITE_COUNT_PEOPLE", rewardItemData.value_1));
			break;
		case Constants.FacebookFriendConstant.Type_FriendCountLevel:
			GUIModule.SetupText(titleText, dataModule.GetGameText("FACEBOOK_INVITE_LEVEL_COUNT_MESSAGE", rewardItemData.value_2));
			GUIModule.SetupText(nowProgress, dataModule.GetGameText("FACEBOOK_INVITE_COUNT_DIVIDE", friendService.FBInviteLevelCount, rewardItemData.value_1));
			GUIModule.SetupText(titleNumberOnly, dataModule.GetGameText("INVITE_COUNT_PEOPLE", rewardItemData.value_1));
			break;
		case Constants.FacebookFriendConstant.Type_FriendNewCountLevel:
			GUIModule.SetupText(titleText, dataModule.GetGameText("FACEBOOK_INVITE_NEW_COUNT_MESSAGE", rewardItemData.value_2));
			GUIModule.SetupText(nowProgress, dataModule.GetGameText("FACEBOOK_INVITE_COUNT_DIVIDE", friendService.FBInviteNewLevelCount, rewardItemData.value_1));
			GUIModule.SetupText(titleNumberOnly, dataModule.GetGameText("INVITE_COUNT_PEOPLE", rewardItemData.value_1));
			break;
		}
		// The reward name, amount and icon are set for every type, listed or not.
		GUIModule.SetupText(itemName, rewardItemData.reward.name);
		GUIModule.SetupText(itemAmount, rewardItemData.rewardAmount.ToString());
		ItemIconTop.SetItem(rewardItemData.reward);
	}

	private void UpdateButtonState()
	{
		// While logged out of Facebook, only the not-open button shows, whatever the progress.
		if (!SocialModule.IsFacebookLoginingNow())
		{
			notOpenButton.SetActive(true);
			notReceiveButton.SetActive(false);
			receiveButton.SetActive(false);
			haveReceivedButton.SetActive(false);
			return;
		}
		notOpenButton.SetActive(false);
		IFriendService friendService = TeldatiaModuleManager.dataModule.friendService;
		// Stays false for an unlisted type, so such rows pass the goal check.
		bool belowGoal = false;
		switch (rewardItemData.type)
		{
		case Constants.FacebookFriendConstant.Type_FriendCount:
			if (friendService.FBInviteCount < rewardItemData.value_1)
			{
				belowGoal = true;
			}
			break;
		case Constants.FacebookFriendConstant.Type_FriendCountLevel:
			if (friendService.FBInviteLevelCount < rewardItemData.value_1)
			{
				belowGoal = true;
			}
			break;
		case Constants.FacebookFriendConstant.Type_FriendNewCountLevel:
			if (friendService.FBInviteNewLevelCount < rewardItemData.value_1)
			{
				belowGoal = true;
			}
			break;
		}
		// The register-type record gates every row: while its first reward state is Reward_Cannot,
		// the row shows not-open even when the goal is met. This check runs before the goal check,
		// so it takes priority.
		CommunityFriendData communityInviteFriendData = TeldatiaModuleManager.dataModule.friendService.GetCommunityInviteFriendData(Constants.FacebookFriendConstant.Type_Register);
		if (communityInviteFriendData != null && communityInviteFriendData.rewardState[0] == Constants.FacebookFriendConstant.Reward_Cannot)
		{
			notOpenButton.SetActive(true);
			notReceiveButton.SetActive(false);
			receiveButton.SetActive(false);
			haveReceivedButton.SetActive(false);
			return;
		}
		// notOpenButton was already hidden above, so only the other three are set here.
		if (belowGoal)
		{
			notReceiveButton.SetActive(true);
			receiveButton.SetActive(false);
			haveReceivedButton.SetActive(false);
			return;
		}
		notReceiveButton.SetActive(false);
		// Goal met: the record for this row's type decides, and with no record the row stays
		// unclaimable.
		CommunityFriendData typeInviteFriendData = TeldatiaModuleManager.dataModule.friendService.GetCommunityInviteFriendData(rewardItemData.type);
		if (typeInviteFriendData == null)
		{
			notReceiveButton.SetActive(true);
			receiveButton.SetActive(false);
			haveReceivedButton.SetActive(false);
		}
		else
		{
			// Reward_Can shows the claim button, Reward_Already shows the claimed one, and any
			// other state falls back to not-open.
			int rewardState = typeInviteFriendData.GetRewardState(rewardItemData.id);
			if (rewardState == Constants.FacebookFriendConstant.Reward_Can)
			{
				receiveButton.SetActive(true);
				haveReceivedButton.SetActive(false);
			}
			else if (rewardState == Constants.FacebookFriendConstant.Reward_Already)
			{
				receiveButton.SetActive(false);
				haveReceivedButton.SetActive(true);
			}
			else
			{
				notOpenButton.SetActive(true);
				notReceiveButton.SetActive(false);
				receiveButton.SetActive(false);
				haveReceivedButton.SetActive(false);
			}
		}
	}

	private void OnReceiveRewardClick()
	{
		// The loading overlay stays until OnReceiveRewardRes closes it, on success and on error
		// alike.
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		TeldatiaModuleManager.dataModule.friendService.GetCommunityFBReward(rewardItemData.id, OnReceiveRewardRes);
	}

	private void OnReceiveRewardRes(CommunityGetRewardPacketRes resPacket)
	{
		if (resPacket.errorCode == 0)
		{
			// Reads the reward state again from friendService rather than showing the claimed
			// button directly.
			UpdateButtonState();
			RewardWindow.OpenByResources(resPacket.items, null);
		}
		else
		{
			NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), resPacket.errorCode, false, null);
		}
		LoadingAnimation.Close();
	}
}
