/*
 * Shows progress toward the next Facebook invite reward for one invite type as a fill bar, a count
 * label and a ready marker. Awake forces FBType to a known type, and every enable refreshes
 * through UpdateNumber. UpdateNumber reads the counter for that type and
 * FacebookGetNextRewardCount from friendService. A positive next count draws progress, zero shows
 * the all-done text with a full bar, and a negative one hides the bar.
 */
using UnityEngine;

public class FBInviteTypeButton : MonoBehaviour
{
	[Tooltip("FB邀請類型：2:好友數量、3:好友等級、4:新進好友")]
	public int FBType = 2;

	public UISprite RewardBar;

	public UILabel RewardNumber;

	public GameObject RewardRemindObject;

	/// <summary>
	/// Last counter read for FBType; only UpdateNumber sets and uses it.
	/// </summary>
	private int NowCount;

	public GameObject UnRegister;

	public GameObject BarParent;

	private void Awake()
	{
		// Any other value, e.g. 7 set in the Inspector, becomes Type_FriendCount, so the switch in
		// UpdateNumber normally hits a named case.
		if (FBType != Constants.FacebookFriendConstant.Type_FriendCount && FBType != Constants.FacebookFriendConstant.Type_FriendCountLevel && FBType != Constants.FacebookFriendConstant.Type_FriendNewCountLevel)
		{
			FBType = Constants.FacebookFriendConstant.Type_FriendCount;
		}
	}

	private void OnEnable()
	{
		UpdateNumber();
	}

	public void UpdateNumber()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		if (!SocialModule.IsFacebookLoginingNow())
		{
			// Without an UnRegister object, the bar itself carries the not-logged-in message at
			// zero fill.
			if (UnRegister != null)
			{
				UnRegister.SetActive(true);
				BarParent.SetActive(false);
			}
			else
			{
				BarParent.SetActive(true);
				RewardBar.fillAmount = 0f;
				GUIModule.SetupText(RewardNumber, dataModule.GetGameText("FACEBOOK_NOT_LOGIN_MESSAGE"));
				RewardRemindObject.SetActive(false);
			}
			return;
		}
		if (UnRegister != null)
		{
			UnRegister.SetActive(false);
			BarParent.SetActive(true);
		}
		IFriendService friendService = dataModule.friendService;
		switch (FBType)
		{
		case Constants.FacebookFriendConstant.Type_FriendCount:
			NowCount = friendService.FBInviteCount;
			break;
		case Constants.FacebookFriendConstant.Type_FriendCountLevel:
			NowCount = friendService.FBInviteLevelCount;
			break;
		case Constants.FacebookFriendConstant.Type_FriendNewCountLevel:
			NowCount = friendService.FBInviteNewLevelCount;
			break;
		default:
			NowCount = friendService.FBInviteCount;
			break;
		}
		int nextRewardCount = friendService.FacebookGetNextRewardCount(FBType);
		if (nextRewardCount > 0)
		{
			GUIModule.SetupText(RewardNumber, dataModule.GetGameText("FACEBOOK_INVITE_SUCCESSED_COUNT", NowCount.ToString(), nextRewardCount.ToString()));
			// E.g. 3 of 5 fills 0.6; 7 of 5 is capped at 1 and shows the remind marker.
			RewardBar.fillAmount = Mathf.Min(1f, NowCount / (float)nextRewardCount);
			RewardRemindObject.SetActive((NowCount >= nextRewardCount) ? true : false);
		}
		else if (nextRewardCount == 0)
		{
			GUIModule.SetupText(RewardNumber, dataModule.GetGameText("FACEBOOK_GET_REWARD_SUCCESS"));
			RewardBar.fillAmount = 1f;
			RewardRemindObject.SetActive(false);
		}
		else
		{
			// Like the not-logged-in path, UnRegister is optional here.
			if (UnRegister != null)
			{
				UnRegister.SetActive(true);
			}
			BarParent.SetActive(false);
		}
	}
}
