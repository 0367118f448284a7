/*
 * Drives the home screen: on Awake it registers itself as the static manager, blocks clicks and
 * asks the homepage service for the system close state and the bulletin URL. OnStart waits for the
 * close-state reply, then closes the loading animation and starts the view's window routine.
 * ShowOtherDialogFormOpen chains the startup dialogs and re-enables clicks at its last step.
 * Banner replies are filtered by server time into BannerUrlList, and a BannerCounter is scheduled
 * at the next start or end boundary so that the banner request is sent again then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using System;

public class HomepageManager : UnityEngine.MonoBehaviour
{
	public HomepageView homepageView;
	public HomeSceneRoot homepageScene;

	// Data
	public static HomepageManager manager { get; private set; }
	/// <summary>
	/// Fetched in Awake, so it is available only after Awake has run; every request below goes
	/// through it.
	/// </summary>
	IHomepageService homepageService;

	bool isAlreadyShowScene = false;
	/// <summary>
	/// Set by the close-state callback; OnStart polls it every frame and continues only once it is
	/// true.
	/// </summary>
	bool isGetSystemCloseFinished = false;
	bool isGetBulletinFinished = false;

	/// <summary>
	/// Click gate: false from Awake until the dialog chain reaches its last step, and for clickTime
	/// seconds after each OnClicked.
	/// </summary>
	bool canClicked = true;
	/// <summary>
	/// Seconds that OnClicked keeps clicks blocked before CanClickedAgain turns them back on.
	/// </summary>
	float clickTime = 0.5f;

	// --------------------------------------------------
	// Unity function
	// --------------------------------------------------

	// Use this for initialization
	void Awake()
	{
		// Assigned first so that BannerCounter and other components can reach the manager during
		// startup; OnDestroy clears it.
		manager = this;

		// 按鈕狀態初始為false
		canClicked = false;

		// Must be set before the two requests below, because both call through it.
		homepageService = TeldatiaModuleManager.dataModule.homepageService;
		// Both requests are asynchronous, and their callbacks only set flags instead of returning
		// results here.
		CheckSystemCloseState();
		GetBulletinUrl();
	}

	/// <summary>
	/// Waits one frame at a time until the close-state reply arrives; if the reply never comes,
	/// this routine never gets past the loop.
	/// </summary>
	public IEnumerator OnStart()
	{
		while(!isGetSystemCloseFinished)
			yield return null;
		StartCoroutine(ShowHomepageFinished());

		yield break;
	}

	/// <summary>
	/// Waits until homepageScene is assigned, closes the loading animation, then waits one more
	/// frame before starting the collider toggling and the view's first window routine.
	/// </summary>
	IEnumerator ShowHomepageFinished()
	{
		while(null == homepageScene)
			yield return null;
		LoadingAnimation.Close();
		yield return null;
		StartCoroutine(DelayReopenCollider());
		homepageView.StartCoroutine(homepageView.ShowWindowsRoutine_1());
	}

	/// <summary>
	/// Current step of the startup dialog chain; it is only ever incremented, so each step is
	/// reached once per manager instance.
	/// </summary>
	int openDialogIndex = 0;
	/// <summary>
	/// Step 0 opens the daily reward window, with this method as its close callback, when today's
	/// reward is unclaimed and not yet checked; otherwise it advances and recurses at once. Step 1
	/// shows the tutorial and re-enables clicks. Example: the reward was already received, so the
	/// index goes from 0 to 1 and the tutorial shows within the same call.
	/// </summary>
	public void ShowOtherDialogFormOpen()
	{
		switch(openDialogIndex)
		{
		case 0: // ;IDA_EVERYDAY_GET

                if ((TeldatiaModuleManager.dataModule.dailyRewardServive.IsTodayReceived() == false) && homepageService.IsDailyRewardChecked == false)
			{
				// Set before opening the window so that, when the window calls back into this
				// method, step 0 takes the else branch and advances.
				homepageService.IsDailyRewardChecked = true;
				DailyRewardWindow.OpenByResources(ShowOtherDialogFormOpen);
			}
			else
			{
				openDialogIndex += 1;
				ShowOtherDialogFormOpen();
			}
			break;
		// The index does not change here, so calling again at step 1 repeats the tutorial; any
		// higher index matches no case.
		case 1:
				homepageView.ShowTutorial(null);
				canClicked = true;
			break;
		}
	}

	// --------------------------------------------------
	// 網路請求
	// --------------------------------------------------

	public List<int> CloseSystemIds = new List<int>();
	/// <summary>
	/// The reply list is not used here. The callback registers the hint callback, refreshes the
	/// hints once and then unblocks OnStart.
	/// </summary>
	void CheckSystemCloseState()
	{
		Action<List<int> > checkCallafterGetServerInfo = (closeSystemList) =>
		{
			homepageService.SetHintCallback(OnHintChanged);

			OnHintChanged();

			// Set last, so the hints are already registered by the time OnStart continues.
			isGetSystemCloseFinished = true;
		};

		// 取得系統開關狀態
		homepageService.GetSystemCloseState(checkCallafterGetServerInfo);
	}

	/// <summary>
	/// The URL is discarded; the callback only records that the request finished.
	/// </summary>
	void GetBulletinUrl()
	{
		Action<string> checkCallafterGetServerInfo = (url) =>
		{
			isGetBulletinFinished = true;
		};

		// 取得公告狀態
		homepageService.GetBulletinUrl(checkCallafterGetServerInfo);
	}
	// --------------------------------------------------
	// 按鈕動作功能
	// --------------------------------------------------
	void OnDestroy()
	{
		// Cleared so that BannerCounter.TimeUp, which checks for null, cannot call into a
		// destroyed manager.
		manager = null;

		// Cancels the re-enable Invoke that OnClicked may have scheduled while clicks were
		// blocked.
		if(!canClicked)
			CancelInvoke(((Action)CanClickedAgain).Method.Name);

		// Unregisters the service callbacks that point at this instance, so later service events
		// cannot reach it.
		var serv = TeldatiaModuleManager.dataModule.homepageService;
		serv.ReleaseRefreshBannerCallback();
		serv.RemoveGetBannerCallback();
		serv.SetHintCallback(null);
		TeldatiaThread.Stop(DelayReopenCollider());
		StopAllCoroutines();
		ShowBannerEvent = null;
		homepageView = null;
	}

	public bool CanClick()
	{
		return canClicked;
	}

	/// <summary>
	/// Reads and writes the same flag that CanClick returns.
	/// </summary>
	public bool SetCanClicked
	{
		get { return canClicked; }
		set { canClicked = value; }
	}

	/// <summary>
	/// 主選單按鈕按下事件
	/// </summary>
	public void OnClicked()
	{
		// 按鈕暫時不能按
		canClicked = false;
		// The method name is taken from the delegate, so renaming CanClickedAgain keeps this
		// Invoke valid; each click schedules its own re-enable.
		Invoke(((Action)CanClickedAgain).Method.Name, clickTime);
	}

	void CanClickedAgain()
	{
		canClicked = true;
	}

	public void SendBonusPacketToServer()
	{
		StartCoroutine(SendGetBonusToServer());
	}

	/// <summary>
	/// Waits half a second so the homepage view can finish its own setup, then has the view show
	/// the bonus message.
	/// </summary>
	IEnumerator SendGetBonusToServer()
	{
		// 讓首頁皆面執行完
		yield return new WaitForSeconds(0.5f);

		// 檢查完後，開始塞獎勵給玩家
		StartCoroutine(homepageView.ShowBonusMessage(null));
	}

	// 取得Banner相關訊息
	public void SendGetBannerPacket(Action showBannerEvent)
	{
		// Stored so that RefreshBanner can send the request again with the same display callback
		// when the timer fires.
		ShowBannerEvent = showBannerEvent;
		homepageService.SendGetBannerPacket(SendBannerPacketRes);
	}

	/// <summary>
	/// The list is rebuilt first, so the display callback already sees the filtered banners.
	/// </summary>
	public void SendBannerPacketRes(Packet.GetBannerPacketRes resPacket)
	{
		UpdateBannerUrlList(resPacket);
		UpdateBannerTimer(resPacket);
		if(ShowBannerEvent != null)
			ShowBannerEvent();
	}

	/// <summary>
	/// Called after each banner reply; OnDestroy clears it.
	/// </summary>
	public Action ShowBannerEvent;

	/// <summary>
	/// Pairs of image URL and active URL, in reply order, for the banners that are live at the
	/// current server time.
	/// </summary>
	public List<string[]> BannerUrlList = new List<string[]>();

	/// <summary>
	/// Keeps a banner when its start time is missing, -1 or already past, and its end time is
	/// missing, -1 or still ahead. Example: with now at 1000, start 900 and end 1100, the banner is
	/// kept; start 1200 drops it until the counter refresh. activeUrls needs an entry for every
	/// kept index.
	/// </summary>
	private void UpdateBannerUrlList(Packet.GetBannerPacketRes resPacket)
	{
		this.BannerUrlList.Clear();
		var time = TeldatiaModuleManager.timeModule;
		var timeNow = time.ConvertToServerTime(time.Now);
		for(int i = 0; i < resPacket.imgUrls.Count; i++)
		{
			if(resPacket.startTime.Count <= i || resPacket.startTime[i] == -1 || resPacket.startTime[i] < timeNow)
			{
				if(resPacket.endTime.Count <= i || resPacket.endTime[i] == -1 || resPacket.endTime[i] > timeNow)
					this.BannerUrlList.Add(new string[] { resPacket.imgUrls[i], resPacket.activeUrls[i] });
			}
		}
	}

	/// <summary>
	/// Earliest upcoming start or end among the banners, in local time; DateTime.MaxValue when none
	/// is pending.
	/// </summary>
	DateTime NextUpdateBannerTime;

	/// <summary>
	/// Counter whose TimeUp asks the static manager, if one still exists, to request the banners
	/// again.
	/// </summary>
	public class BannerCounter : BaseCounter
	{
		public BannerCounter(DateTime targetTime) : base(targetTime) { }

		public override IEnumerator TimeUp()
		{
			if(manager != null)
				manager.RefreshBanner();
			yield break;
		}
	}

	/// <summary>
	/// The scheduled counter is kept so that a newer schedule can remove it from the counter
	/// module.
	/// </summary>
	public BannerCounter BannerUpdateCounter;

	/// <summary>
	/// Compares each start and end against the server time, converts every future one to local time
	/// and keeps the earliest. Example: with now at 1000, a start at 1200 and an end at 1100 give a
	/// target at 1100. The old counter is replaced only when a future boundary exists; if none
	/// does, it is left in place.
	/// </summary>
	private void UpdateBannerTimer(Packet.GetBannerPacketRes resPacket)
	{
		var time = TeldatiaModuleManager.timeModule;
		var timeNow = time.ConvertToServerTime(time.Now);
		bool changed = false;
		NextUpdateBannerTime = DateTime.MaxValue;
		for(int i = 0; i < resPacket.imgUrls.Count; i++)
		{
			// 時間尚未開始
			if(resPacket.startTime.Count > i && resPacket.startTime[i] != -1 && timeNow < resPacket.startTime[i])
			{
				var targetTime = time.ConvertToLocalTime(resPacket.startTime[i]);
				if(NextUpdateBannerTime > targetTime)
				{
					NextUpdateBannerTime = targetTime;
					changed = true;
				}
			}

			// 時間已結束或尚未結束
			if(resPacket.endTime.Count > i && resPacket.endTime[i] != -1 && timeNow < resPacket.endTime[i])
			{
				var targetTime = time.ConvertToLocalTime(resPacket.endTime[i]);
				if(NextUpdateBannerTime > targetTime)
				{
					NextUpdateBannerTime = targetTime;
					changed = true;
				}
			}
		}

		if(changed)
		{
			var counter = TeldatiaModuleManager.counterModule;
			if(BannerUpdateCounter != null)
				counter.RemoveCounter(BannerUpdateCounter);

			BannerUpdateCounter = new BannerCounter(NextUpdateBannerTime);
			counter.AddCounter(BannerUpdateCounter);
		}
	}

	/// <summary>
	/// Sends the banner request again and reuses the last display callback.
	/// </summary>
	public void RefreshBanner()
	{
		SendGetBannerPacket(ShowBannerEvent);
	}

	/// <summary>
	/// Runs once after the close-state reply, then again each time the service reports a hint
	/// change.
	/// </summary>
	public void OnHintChanged()
	{
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.CHARACTER));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.EQUIPMENT));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.SMELT_SYSTEM));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.TREASURE));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.MISSION));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.MAIL));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.DAILY_SIGN));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.COBATTLE));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.FRIEND));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.BAG));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.KACHA));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.ACHIEVEMENT));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.VIP_REWARD));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.BUSINESSMAN));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.PVP));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.ACTIVITY));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.ALBUM));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.NEWS));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.INVITE_CODE));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.INFINITE_BATTLE));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.CHARTS_ACTIVITY));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.LEAGUE));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.TRIAL_TOWER));
		StopCoroutine(UpdateHomepageHintState(SystemIdEnum.STORE));

		// Each system gets its own coroutine, so one system's wait never delays another's.
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.CHARACTER));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.EQUIPMENT));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.EQUIP_WAREHOUSE_SYSTEM));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.SMELT_SYSTEM));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.TREASURE));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.MISSION));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.MAIL));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.DAILY_SIGN));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.COBATTLE));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.FRIEND));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.BAG));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.KACHA));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.ACHIEVEMENT));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.VIP_REWARD));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.BUSINESSMAN));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.PVP));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.ACTIVITY));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.ALBUM));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.NEWS));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.INVITE_CODE));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.INFINITE_BATTLE));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.CHARTS_ACTIVITY));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.LEAGUE));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.TRIAL_TOWER));
		StartCoroutine(UpdateHomepageHintState(SystemIdEnum.STORE));
	}

	/// <summary>
	/// Sends the current hint state for one system to the view, then asks the service for the next
	/// hint time. Unless that time is long.MaxValue, it waits until that moment in local time and
	/// starts a new coroutine for the same system. Example: a hint 30 seconds ahead gives a
	/// 30-second wait before the check repeats.
	/// </summary>
	IEnumerator UpdateHomepageHintState(SystemIdEnum systemIdEnum)
	{
		var time = TeldatiaModuleManager.timeModule;
		// Captured before the service calls so that the wait is measured from this moment.
		var timeNow = time.Now;

		var bShow = TeldatiaModuleManager.dataModule.homepageService.IsShowHintNow(systemIdEnum);
		homepageView.UpdateHintState(systemIdEnum, bShow);

		long findTime = TeldatiaModuleManager.dataModule.homepageService.FindNextHint(systemIdEnum);

		if(findTime != long.MaxValue)
		{
			yield return new WaitForSeconds((float)(time.ConvertToLocalTime(findTime) - timeNow).TotalSeconds);
			StartCoroutine(UpdateHomepageHintState(systemIdEnum));
		}
		yield break;
	}

	/// <summary>
	/// Waits the given number of seconds, then shows the hint for the system in the view.
	/// </summary>
	IEnumerator UpdateHintToView(SystemIdEnum systemIdEnum, bool bShow, float wait)
	{
		yield return new WaitForSeconds(wait);
		homepageView.UpdateHintState(systemIdEnum, true);
	}

	// 取得每日簽到獎勵的狀態
	public void SendDailyRewardStatePacket(Action callback)
	{
		// OnDailyRewardStatePacketRes handles the reply.
		Packet.DailyRewardListPacket packet = new Packet.DailyRewardListPacket();
		NetworkModule.SendPacketToServer<Packet.DailyRewardListPacketRes>(packet, OnDailyRewardStatePacketRes, true);
	}

	/// <summary>
	/// Stores the reply in the daily reward service, then opens the reward window if today's reward
	/// is unclaimed, or shows the homepage scene if it was claimed.
	/// </summary>
	void OnDailyRewardStatePacketRes(Packet.DailyRewardListPacketRes resPacket)
	{
		IDailyRewardService DailyRewardServive = TeldatiaModuleManager.dataModule.dailyRewardServive;
		DailyRewardServive.SetupDailyRewardStateResPackeet(resPacket);
		if(DailyRewardServive.IsTodayReceived() == false)
		{
			DailyRewardWindow.OpenByResources();
		}
		else
		{
			StartCoroutine(ShowHomepageScene());
		}
	}

	/// <summary>
	/// Marks the scene as shown, then waits for the view's scene routine through TeldatiaThread.
	/// </summary>
	IEnumerator ShowHomepageScene()
	{
		isAlreadyShowScene = true;
		yield return TeldatiaThread.Start(homepageView.ShowHomepageScene());
	}

	public void ResetFingerGesture()
	{
		homepageScene.SetupFingerModule();
	}

	public void ReleaseFingerGesture()
	{
		homepageScene.ReleaseFingerModule();
	}

	/// <summary>
	/// The bulletin URL is fetched only while NEWS is Ready. A non-empty URL shows the homepage
	/// scene; every other case calls OnCloseEvent if one was given.
	/// </summary>
	void CheckShowBulletine(Action OnCloseEvent)
	{
		if(TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.NEWS) == SystemIdService.SystemOpenState.Ready)
		{
			Action<string> GetBulletineCallback = (url) =>
			{
				if(url != "" && url != string.Empty)
				{
					StartCoroutine(ShowHomepageScene());
				}
				else
				{
					if(OnCloseEvent != null)
						OnCloseEvent();
				}
			};

			// 取得公告狀態
			homepageService.GetBulletinUrl(GetBulletineCallback);
		}
		else
		{
			if(OnCloseEvent != null)
				OnCloseEvent();
		}
	}

	/// <summary>
	/// Returns true only on the first call made while DAILY_SIGN is Ready and its hint is showing.
	/// That call sets the checked flag whatever the hint state, and the flag is shared with step 0
	/// of the dialog chain, so whichever of the two runs first uses it up.
	/// </summary>
	public bool CheckDailyReward()
	{
		if(TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.DAILY_SIGN) == SystemIdService.SystemOpenState.Ready)
		{
			if(!homepageService.IsDailyRewardChecked)
			{
				homepageService.IsDailyRewardChecked = true;
				if(homepageService.IsShowHintNow(SystemIdEnum.DAILY_SIGN))
				{
					return true;
				}
				return false;
			}
			return false;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Ten times, every half second, deactivates the first move target and reactivates it after the
	/// next physics step, about five seconds in all. It acts only when the list holds at least two
	/// entries and the first is not null.
	/// </summary>
	IEnumerator DelayReopenCollider()
	{
		int n = 0;
		while(n < 10)
		{
			yield return new WaitForSeconds(0.5f);
			if(moveTargetList.Count > 1 && moveTargetList[0] != null)
				moveTargetList[0].SetActive(false);
			yield return new WaitForFixedUpdate();

			if(moveTargetList.Count > 1 && moveTargetList[0] != null)
				moveTargetList[0].SetActive(true);
			n++;
		}
		yield break;
	}

	// 新手任務是否顯示中
	bool IsOpenBeginnerMissionView = true;

	/// <summary>
	/// Only element 0 is toggled by DelayReopenCollider.
	/// </summary>
	public List<GameObject> moveTargetList = new List<GameObject>();
}
