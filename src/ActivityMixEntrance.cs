/*
 * Hosts activities, achievements and VIP rewards behind one entrance screen with a shared title
 * and hint badges. Initialize wires the buttons. When the first item of its parameter list is a
 * view other than entrance, it hides the entrance buttons and opens that view directly, using the
 * second item as the achievement tab. Each open call loads its prefab under this transform once
 * and reuses it later, while back and home re-request achievement state when it is flagged stale
 * and then release both subviews. nowView chooses the title sprite, and setHint toggles the
 * badges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivityMixEntrance : View
{
	public enum ActivityMixEntranceEnum{
		entrance,
		activityView,
		achievementView,
		vipView,
	}
	/// <summary>
	/// Starts as entrance, the enum's first member, so the title begins as the ENTRANCE sprite.
	/// </summary>
	private ActivityMixEntranceEnum nowView;
	private string ENTRANCE = "ImgTitle_009";
	private string ACTIVITY_VIEW = "ImgTitle_006";
	private string ACHIEVEMENT_VIEW = "ImgTitle_007";
	private string VIP_VIEW = "ImgTitle_008";

	/// <summary>
	/// The achievement and VIP buttons share this field and load the same "AchievementSystem"
	/// asset, so switching between them reuses one instance.
	/// </summary>
	private AchievementView achievementSystem;
	private ActivityView activitySystem;

	[SerializeField]
	private UISprite titleUI;
	[SerializeField]
	private UIButton backButton;
	[SerializeField]
	private UIButton homeButton;
	[SerializeField]
	private GameObject buttonsObject;

	[SerializeField]
	private UIButton activityButton;
	[SerializeField]
	private UIButton achievementButton;
	[SerializeField]
	private UIButton vipButton;

	[SerializeField]
	private GameObject activityHint;
	[SerializeField]
	private GameObject achievementHint;
	[SerializeField]
	private GameObject vipHint;

	public override IEnumerator Initialize(object param)
	{

		yield return StartCoroutine(base.Initialize(param));
		TeldatiaModuleManager.audioMoule.PlayBGM("bgm_syschara", false);

		View.OpenHome();
		EventDelegate.Set(homeButton.onClick, OnHomeButtonClicked);
		EventDelegate.Set(backButton.onClick, OnBackButtonClicked);
		EventDelegate.Set(activityButton.onClick, OnActivityButtonClicked);
		EventDelegate.Set(achievementButton.onClick, OnAchievementButtonClicked);
		EventDelegate.Set(vipButton.onClick, OnVipButtonClicked);

		if (param!=null) {
			// pList[1] is unboxed to int only for achievementView; the VIP and activity cases
			// ignore it.
			List<object> pList = (List<object>)param;
			if (pList[0]!=null) {
				ActivityMixEntranceEnum _type = (ActivityMixEntranceEnum)pList[0];
				if(_type!=ActivityMixEntranceEnum.entrance){
					buttonsObject.SetActive(false);
					switch (_type) {
					case ActivityMixEntranceEnum.achievementView:
						OpenAchievementView((int)pList[1]);
						break;
					case ActivityMixEntranceEnum.vipView:
						OnVipButtonClicked();
						break;
					case ActivityMixEntranceEnum.activityView:
						OnActivityButtonClicked();
						break;
					default:
						break;
					}
					LoadingAnimation.Close();
				}
			}
		}
		setTitleAndHint();
		LoadingAnimation.Close();
		yield break;
	}

	/// <summary>
	/// 子畫面關閉，釋放記憶體
	/// </summary>
	private void ReleaseSystem()
	{
		// The subviews are only hidden. Clearing the references means the next open call loads the
		// asset again.
		if (achievementSystem != null)
		{
			achievementSystem.CloseSystem();
		}

		if (activitySystem != null)
		{
			activitySystem.CloseActivitySystem();
		}

		achievementSystem = null;
		activitySystem = null;

	}

	private void OnHomeButtonClicked()
	{
		StartCoroutine(CheckAchievementHint());
		ReleaseSystem();
		TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
	}


	private void OnBackButtonClicked()
	{
		StartCoroutine(CheckAchievementHint());
		ReleaseSystem();
		View.PrevChildView();
		nowView = ActivityMixEntranceEnum.entrance;
		setTitleAndHint();
	}



	private void OnAchievementButtonClicked()
	{
		OpenAchievementView(0);
	}

	/// <summary>
	/// 開啟achievementSystem
	/// </summary>
	/// <param name="achievementType">Achievement type.</param>
	private void OpenAchievementView(int achievementType)
	{
		// The loading overlay opened here is closed by the AchievementView reply handlers once the
		// list arrives.
		if (achievementSystem == null)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("AchievementSystem", delegate (UnityEngine.GameObject obj_)
				{
					UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
					objCreate.transform.parent = transform;
					objCreate.transform.localScale = UnityEngine.Vector3.one;
					achievementSystem = objCreate.GetComponent<AchievementView>();

					achievementSystem.OpenAchievementSystem(achievementType);
				}));
		}
		else
		{
			achievementSystem.OpenAchievementSystem(achievementType);
		}

		// The buttons and title update at once, before the asset load finishes.
		buttonsObject.SetActive(false);
		nowView = ActivityMixEntranceEnum.achievementView;
		setTitleAndHint();
	}

	/// <summary>
	/// 開啟vipSystem
	/// </summary>
	private void OnVipButtonClicked()
	{
		if (achievementSystem == null)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("AchievementSystem", delegate (UnityEngine.GameObject obj_)
				{
					UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
					objCreate.transform.parent = transform;
					objCreate.transform.localScale = UnityEngine.Vector3.one;
					achievementSystem = objCreate.GetComponent<AchievementView>();

					achievementSystem.OpenVIPSystem();
				}));
		}
		else
		{
			achievementSystem.OpenVIPSystem();
		}

		buttonsObject.SetActive(false);
		nowView = ActivityMixEntranceEnum.vipView;
		setTitleAndHint();
	}

	private void OnActivityButtonClicked()
	{
		if (activitySystem == null)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset("ActivitySystem", delegate (UnityEngine.GameObject obj_)
				{
					UnityEngine.GameObject objCreate = UnityEngine.Object.Instantiate(obj_);
					objCreate.transform.parent = transform;
					objCreate.transform.localScale = UnityEngine.Vector3.one;
					activitySystem = objCreate.GetComponent<ActivityView>();

					activitySystem.OpenActivitySystem();
				}));
		}
		else
		{
			activitySystem.OpenActivitySystem();
		}

		buttonsObject.SetActive(false);
		nowView = ActivityMixEntranceEnum.activityView;
		setTitleAndHint();
	}
	private void setTitleAndHint()
	{
		switch (nowView) {
		case ActivityMixEntranceEnum.entrance:
			titleUI.spriteName = ENTRANCE;
			break;
		case ActivityMixEntranceEnum.achievementView:
			titleUI.spriteName = ACHIEVEMENT_VIEW;
			break;
		case ActivityMixEntranceEnum.vipView:
			titleUI.spriteName = VIP_VIEW;
			break;
		case ActivityMixEntranceEnum.activityView:
			titleUI.spriteName = ACTIVITY_VIEW;
			break;
		default:
			break;
		}
		setHint();
	}

	private void setHint()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;
		//活動hint
		activityHint.SetActive(dataModule.activityService.ActivityHint);
		//成就和vip hint
		if (dataModule.achievementService.AchievementState!=null) {
			// The achievement badge lights if any of the daily, lifelong or commander states is
			// above zero; the VIP badge follows dailyRewardState. With null state both badges keep
			// their last setting.
			achievementHint.SetActive(dataModule.achievementService.AchievementState.everydayState > 0 || dataModule.achievementService.AchievementState.lifelongState > 0 || dataModule.achievementService.AchievementState.commanderState > 0);
			vipHint.SetActive(dataModule.achievementService.AchievementState.dailyRewardState > 0);
		}
	}
	/// <summary>
	/// Polls once per frame after re-requesting state, in the same way as
	/// AchievementView.Initialize. Because it runs on this object, it continues only while this
	/// object is active.
	/// </summary>
	private IEnumerator CheckAchievementHint()
	{
		if (TeldatiaModuleManager.dataModule.achievementService.AchievementUpdateType || TeldatiaModuleManager.dataModule.achievementService.VipRewardUpdateType)
		{
			TeldatiaModuleManager.dataModule.achievementService.AchievementStateInit();

			while (!TeldatiaModuleManager.dataModule.achievementService.IsAchievementStateInit)
			{
                TeldatiaDebug.Log("接收中...");
                yield return null;
            }

            TeldatiaDebug.Log("已收到...");
		}
		yield return null;
	}

}
