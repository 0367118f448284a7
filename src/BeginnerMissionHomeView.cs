/*
 * Drives the rookie-mission panel. A floating button opens a banner that shows the current stage
 * title, a grid of reward icons, a progress bar and a countdown. setBeginnerMissionStatic is the
 * opening path: it reads the progress counts from the mission service, toggles the button, banner
 * and mask, and rebuilds the rewards and the bar. It also plays the clear animation when the
 * mission finished in time. CloseBtnLogic toggles the same objects back and can reopen the panel
 * through Restart. Update rewrites the countdown about once per second while the mission is still
 * running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// 任務列表主介面
public class BeginnerMissionHomeView : MonoBehaviour
{
	/////////////////////////////////////////////////
	// Public Var
	/////////////////////////////////////////////////
	#region 可呼叫使用的變數
	
	#endregion

	/////////////////////////////////////////////////
	// Serialized Var
	/////////////////////////////////////////////////
	#region 引用掛載在此的變數
	
	[SerializeField] private GameObject ActivityRunaBtnGameObject;
	/// <summary>
	/// Shown only while the mission service reports the current stage complete, as set in
	/// OnPlayRunaAnimator.
	/// </summary>
	[SerializeField] private GameObject ActivityRunaAnimatorGameObject;
	[SerializeField] public GameObject BannerInformationGameObject;
	[SerializeField] private UIButton RunaBtn;
	[SerializeField] private UIButton BannerBtnClose;//關閉
	[SerializeField] private UILabel TimeText;//顯示時間
	
	//過關標籤獎勵
	[SerializeField] private UISprite CLEARSprite;
	
	// 每關的通關獎勵
	[SerializeField] private UIScrollView IconScrollView;
	[SerializeField] private UIGrid IconBox_Grid;
	[SerializeField] private GameObject ItemIcon;
	[SerializeField] private GameObject Mask;
	[SerializeField] private UILabel RankText;//關卡圖示
	
	//進度條
	[Tooltip("進度條")]
	public UISprite BarSprite;
	[Tooltip("進度文字")]
	public UILabel BarText;
	
	[Tooltip("圖示介面")]
	public BeginMissionClearBanner IconProgressBanner;
	[Tooltip("角色用介面")]
	public BeginMissionClearBanner CharProgressBanner;
	#endregion

	/////////////////////////////////////////////////
	// Properties
	/////////////////////////////////////////////////
	#region 系統變數

	private int changeTimeSeconds;
		
	/// <summary>
	/// Reward icons made by setRookieMissionDataItemList, kept so that the next rebuild can destroy
	/// them before it creates new ones.
	/// </summary>
	private List<ItemObject> gridChildList = new List<ItemObject>();

	// 取物品
	private List<long> m_ItemID = new List<long>();
	/// <summary>
	/// Filled in step with m_ItemID, so index i in both lists describes the same reward.
	/// </summary>
	private List<int> m_ItemNumber = new List<int>();
	
	//任務進度
	private int nowProgress;
	/// <summary>
	/// nowProgress and allProgress are set from BeginMissionCount in setBeginnerMissionStatic and
	/// must be set before the progress bar is drawn.
	/// </summary>
	private int allProgress;

	#endregion

	/////////////////////////////////////////////////
	// Public Function
	/////////////////////////////////////////////////
	#region 可由外部呼叫使用的公開方法

	//設定活動時間的文字
	public void setBeginnerMissionInfo(string i_EndTime)
	{
			TimeText.text = i_EndTime;
	}

	public void CtrlRunaBtnAnimator()
	{
		// OnPlayRunaAnimator runs only while the button is visible, so a hidden button leaves the
		// animator object in its current state.
		if(ActivityRunaBtnGameObject.activeSelf)
		StartCoroutine (OnPlayRunaAnimator());
	}
		
	private IEnumerator OnPlayRunaAnimator()
	{
		 // The animator object is shown when the stage is complete and hidden otherwise; this
		 // happens before the first yield, so it takes effect at once.
		 ActivityRunaAnimatorGameObject.SetActive (TeldatiaModuleManager.dataModule.beginnerMissionService.getMissionIsComplete());
		yield return null;
	}


	public void ShowEndAnimator()
	{
		StartCoroutine(OnPlayAnimator());
	}
		
	private IEnumerator OnPlayAnimator()
	{
		yield return new WaitForSeconds (.5f);

		CLEARSprite.gameObject.SetActive (true);

		var m_Animator = CLEARSprite.GetComponent<Animator>();

		m_Animator.Play(0);

		// Waits exactly the length of the controller's first clip, so Stop comes after one full
		// play of the stamp.
		yield return new WaitForSeconds(m_Animator.runtimeAnimatorController.animationClips[0].length);

		m_Animator.Stop ();


		var m_dataModule = TeldatiaModuleManager.dataModule;
		int nowProgress = m_dataModule.beginnerMissionService.getBeginnerMissionprogress();

		// Only progress value 2 opens the appraisal window; every other value ends the sequence
		// after the stamp.
		switch (nowProgress)
		{
			case 2:
				m_dataModule.playerService.ShowAppraisalWindow(true);
				break;

			default: break;
		}
	}
	//把道具列表打開
	public void setBeginnerMissionItemList()
	{
		DataModule m_dataModule = TeldatiaModuleManager.dataModule;

		// A close time of -1 asks the server for the open time, with a loading animation covering
		// the request. The label is cleared on success here and in the else branch, and Update
		// then writes the countdown.
		if (m_dataModule.beginnerMissionService.BeginnerMissionCloseTime == -1) 
		{
			LoadingAnimation.Open (LoadingAnimationType.NoMask);

			TeldatiaModuleManager.dataModule.beginnerMissionService.SendRookieMissionOpenTimePacket(m_dataModule.beginnerMissionService.getBeginnerMissionprogress(), (errorCode) => {
				if (errorCode == 0) {
					setBeginnerMissionInfo(string.Empty);
				}
				LoadingAnimation.Close();
			});

		}else{
			setBeginnerMissionInfo(string.Empty);
		}
			
		RookieMissionData m_rookieData = null;

		// When the stage is complete, the rewards come from the entry one below the current
		// progress: progress 4 reads entry 3. Otherwise they come from entry 4 itself.
		if(m_dataModule.beginnerMissionService.getMissionIsComplete ())
		{
			m_rookieData = m_dataModule.beginnerMissionService.getRookieMissionDataCount (m_dataModule.beginnerMissionService.getBeginnerMissionprogress() - 1);
		}else{
			m_rookieData = m_dataModule.beginnerMissionService.getRookieMissionDataCount (m_dataModule.beginnerMissionService.getBeginnerMissionprogress());
		}
			
		//新手任務進度條
		getRookieMissionDataCount (m_rookieData);

	}

	#endregion

	/////////////////////////////////////////////////
	// Private Function
	/////////////////////////////////////////////////
	#region 內部使用的私有方法

	private void getRookieMissionDataCount(RookieMissionData i_RookieMissionData)
	{	
		// Cleared first, so null mission data yields an empty grid instead of leftover rewards.
		m_ItemID.Clear ();
		m_ItemNumber.Clear ();

		if (i_RookieMissionData != null) 
		{
			// 取物品資料的ID與數量
			System.Action<ItemData, int> m_ItemIDCollect_ = (itemData_, amount) =>
			{
				// Null item slots are skipped, so fewer than five rewards can appear.
				if(itemData_ != null)
				{
					m_ItemID.Add(itemData_.id);
					m_ItemNumber.Add(amount);
				}
			};

			m_ItemIDCollect_(i_RookieMissionData.item1, i_RookieMissionData.amount1);
			m_ItemIDCollect_(i_RookieMissionData.item2, i_RookieMissionData.amount2);
			m_ItemIDCollect_(i_RookieMissionData.item3, i_RookieMissionData.amount3);
			m_ItemIDCollect_(i_RookieMissionData.item4, i_RookieMissionData.amount4);
			m_ItemIDCollect_(i_RookieMissionData.item5, i_RookieMissionData.amount5);
		}

		//任務進度條
		StartCoroutine (setRookieMissionDataItemList (m_ItemID.ToArray (), m_ItemNumber.ToArray ()));


		// With no total, the bar is drawn full with empty text, and the division below is never
		// reached with zero.
		if (allProgress <= 0) 
		{
			if (BarSprite != null) 
			{
				BarSprite.fillAmount = 1;
			}
			GUIModule.SetupText (BarText, string.Empty);
		} else 
		{
			//新手功能
			if (BarSprite != null) 
			{
				// The float cast matters: 3 of 5 gives 0.6, while integer division would give 0.
				BarSprite.fillAmount = (nowProgress / (float)allProgress);
			}

			// The text gets remaining, done and total; 3 of 5 passes 2, 3 and 5.
			var m_dataModule = TeldatiaModuleManager.dataModule;

			//設置進度條文字
			GUIModule.SetupText (BarText, m_dataModule.GetGameText("BEGINNER_PROGRESS_MESSAGE",
				allProgress - nowProgress, nowProgress, allProgress));
		}
	}


	//顯示小型進度橫幅
	private void SetLittleBanner(RookieMissionData rookieData)
	{
		// The small banner receives the same counts that drive the main progress bar.
		IconProgressBanner.UpdateData (nowProgress, allProgress, rookieData);

		IconProgressBanner.gameObject.SetActive (true);

		Mask.SetActive (true);
	}

	/// <summary>
	/// Used as the endFunction of both banners; it hides both banners and the mask, whichever one
	/// was shown.
	/// </summary>
	public void OnLittleBannerClick()
	{
		CharProgressBanner.gameObject.SetActive (false);

		IconProgressBanner.gameObject.SetActive (false);

		Mask.SetActive (false);
	}



	//建立獎勵物件列表
	private IEnumerator setRookieMissionDataItemList ( long[] i_ItemID, int[] i_ItemNumber)
	{
		int idx_ = 0; 

		// Old icons are destroyed immediately, so they are already gone when Reposition lays out
		// the grid below.
		while (idx_ < gridChildList.Count) 
		{
			// 先把所有子物件刪除
			DestroyImmediate( gridChildList[idx_].gameObject);

			++idx_;
		}

		gridChildList.Clear ();

		DataModule dataModule = TeldatiaModuleManager.dataModule;
		ItemData[] ItemDatas = dataModule.LoadSourceData<ItemData>();

		for( int i = 0; i < i_ItemID.Length; i ++ )
		{
			// Each reward id is matched against the full item table loaded above.
			ItemData m_ItemData = ItemDatas.FirstOrDefault (x => x.id == i_ItemID[i] );

			// 取圖案名稱
			string m_spriteName = m_ItemData.spriteName;

			bool m_ItemIsSlice = m_ItemData.IsSlice();

			// 建立獎勵物件
			var itemObject = CreateUtils.CreateByPrefab<ItemObject>( ItemIcon, IconBox_Grid.transform );

			gridChildList.Add( itemObject );
	
			// 設置
			itemObject.SetItem( m_ItemData, i_ItemNumber[i] );
		}

		IconBox_Grid.Reposition ();

		// ItemIcon is the template that was just cloned; it is hidden afterwards so only the
		// copies show.
		ItemIcon.SetActive(false);

		// All work above runs before this single yield, so the grid is complete when
		// StartCoroutine returns.
		yield return null;
	}


	//顯示遊戲中按鈕邏輯
	public void setBtnLogic()
	{
		// Clearing before adding leaves one handler per button even if setBtnLogic runs again;
		// null buttons are skipped.
		System.Action<UIButton, EventDelegate.Callback> m_SetBtnEvent_ = (btn, clickEvent) =>
		{
			if(btn == null)
				return;
			
			btn.onClick.Clear();
			EventDelegate.Add( btn.onClick, clickEvent );
		};

		// 新手任務按鈕=========================================================

		if(ActivityRunaBtnGameObject.GetComponent<UIButton>() == null)
			ActivityRunaBtnGameObject.AddComponent<UIButton>();
		
		m_SetBtnEvent_( BannerBtnClose, CloseBtnLogic );

		m_SetBtnEvent_(RunaBtn, setBeginnerMissionStatic);

		// A UIButton is added to the run button object first if it has none, so this call always
		// has a button to wire.
		m_SetBtnEvent_( ActivityRunaBtnGameObject.GetComponent<UIButton>(), setBeginnerMissionStatic);

	}

	// 關閉按鈕的邏輯
	public void CloseBtnLogic()
	{
		var beginnerMissionService = TeldatiaModuleManager.dataModule.beginnerMissionService;

		// Toggles the panel objects back to their closed state and then re-evaluates the run
		// button animator.
		OnClickRunaBtnLogic();

		CtrlRunaBtnAnimator ();

		// Only a timed-out or finished mission refreshes the data. If the mission conditions still
		// hold, Restart reopens the panel; otherwise the run button is hidden.
		if (beginnerMissionService.getTimeOutPace() || 
			beginnerMissionService.CheckMissionFinishInTime())
		{
			beginnerMissionService.UpdataData();

			if (beginnerMissionService.CheckMissionCondition())
			{
				StartCoroutine (Restart ());
				
			} else 
			{
				ActivityRunaBtnGameObject.SetActive(false);
			}
		}
	}

	//restart再次激活光華按鈕
	private IEnumerator Restart()
	{
		// A half-second loading cover comes before the panel is reopened.
		LoadingAnimation.Open (LoadingAnimationType.NoMask);

		yield return new WaitForSeconds (0.5f);

		LoadingAnimation.Close();

		setBeginnerMissionStatic ();

		yield return null;
	}

	public void setBeginnerMissionStatic()
	{
		// Element 0 is the completed count and element 1 is the total.
		int[] m_BeginnerMissionCount = TeldatiaModuleManager.dataModule.beginnerMissionService.BeginMissionCount ();


		nowProgress = m_BeginnerMissionCount [0];
		allProgress = m_BeginnerMissionCount [1];

		int currentState = TeldatiaModuleManager.dataModule.beginnerMissionService.BeginnerMissionprogress;

		// The title comes from the entry at the current progress, even when the rewards come from
		// the entry before it.
		RankText.text = TeldatiaModuleManager.dataModule.beginnerMissionService.getRookieMissionDataCount(currentState).title;

		// Because this is a toggle, this call opens the panel only when it is currently closed.
		OnClickRunaBtnLogic ();

		setBeginnerMissionItemList ();

		if (TeldatiaModuleManager.dataModule.beginnerMissionService.CheckMissionFinishInTime()) 
		{
			ShowEndAnimator ();
		}

		// The opening sound plays only if the banner object carries a UIPlaySound.
		var 播放開啟音效 = BannerInformationGameObject.GetComponent<UIPlaySound> ();
		if (播放開啟音效 != null)
		{
			播放開啟音效.Play();
		}

	}

	public void OnClickRunaBtnLogic()
	{
		// Each object flips its active state, while the CLEAR stamp is always hidden.
		ActivityRunaBtnGameObject.SetActive (ActivityRunaBtnGameObject.activeSelf ? false : true); 
		BannerInformationGameObject.SetActive (BannerInformationGameObject.activeSelf ? false : true); 
		Mask.SetActive(Mask.activeSelf ? false : true);
		CLEARSprite.gameObject.SetActive (false);

	}
		
	#endregion

	/////////////////////////////////////////////////
	// MonoBehaviour Functions
	/////////////////////////////////////////////////
	#region MonoBehaviour
	void Start()
	{
		setBtnLogic ();

		CtrlRunaBtnAnimator ();

		if (IconProgressBanner != null) 
		{
			// Closing either progress banner routes to OnLittleBannerClick.
			IconProgressBanner.endFunction = OnLittleBannerClick;
		}
		if (CharProgressBanner != null) 
		{
			CharProgressBanner.endFunction = OnLittleBannerClick;
		}
	}



	void Update ()
	{
		var beginnerMissionService = TeldatiaModuleManager.dataModule.beginnerMissionService;
			
		if (beginnerMissionService.getTimeOutPace() ||
			beginnerMissionService.CheckMissionFinishInTime()) 
		{
			// A timed-out or finished mission shows fixed text every frame instead of a countdown.
			setBeginnerMissionInfo (TeldatiaModuleManager.dataModule.GetGameText("MISSIONTIME_OVER"));

		} else 
		{
			TimeSpan stampTime = beginnerMissionService.getBeginnerMissionOverTime().Subtract(TeldatiaModuleManager.timeModule.Now);

			// The label is rebuilt only when the seconds component changes. Hours use TotalHours,
			// so days fold in: 1 day 2:05:09 passes 26, 5 and 9.
			if(changeTimeSeconds != stampTime.Seconds)
			{
				int totalHours = (int)stampTime.TotalHours;

				setBeginnerMissionInfo (string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT"),
					totalHours, stampTime.Minutes, stampTime.Seconds));
				changeTimeSeconds = stampTime.Seconds;
			}
		}
	}

	public void setPossition()
	{
		var m_UIWidget = ActivityRunaBtnGameObject.GetComponent<UIWidget>();

		if(m_UIWidget == null)
			return;
	}

	//前往任務關卡
	public void OnGoToMissionButtonClicked()
	{
		var beginnerMissionService = TeldatiaModuleManager.dataModule.beginnerMissionService;
		
		// Nothing happens once the mission has timed out or finished.
		if (beginnerMissionService.getTimeOutPace() ||
			beginnerMissionService.CheckMissionFinishInTime()) 
		{
			return;
		}

		var m_dataModule = TeldatiaModuleManager.dataModule;
		var country = m_dataModule.missionService.GetCountryData( m_dataModule.missionService.MasterCountryID );
		var isLock = m_dataModule.missionService.IsCountryLock( m_dataModule.missionService.MasterCountryID );

		// A locked country shows a floating message with its level. If the mission country view is
		// already open, it switches country in place and closes this panel. Otherwise it records
		// the country id and changes views.
		if ( isLock )
		{
			var message = string.Format(	TeldatiaModuleManager.dataModule.GetGameText( "COUNTRY_NOT_OPEN" ), country.level );
			FloatingMessage.OpenByResources( message );
		}
		else if ( ViewManager.Inst.CurrentView is MissionCountryView )
		{
			StartCoroutine( MissionCountryView.Inst.ChangeCountry( country ) ); 
			CloseBtnLogic();
		}
		else
		{
			m_dataModule.missionService.LastCountryID = country.id;
			TeldatiaModuleManager.guiModule.ChangeViewToMissionSystem();
		}
	}
	#endregion
}
