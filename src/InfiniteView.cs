/*
 * Drives the infinite-battle lobby screen. Initialize requests the weekly info, loads the 3D map
 * scene, fills the weekly record labels, loads the background music and starts building a hidden
 * clearing window under home. Create3DModel waits for a serial id, then places the recommended
 * partner models and the boss from lastInfiniteStageData; each created model goes into ModelList
 * so ClearAndReCreate can destroy and rebuild them for the next stage. Update polls the service
 * every frame to show the time left and to enable the clear button. The home, rank, record, clear
 * and fight handlers all pass through CanClickCheck, a shared half-second lockout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class InfiniteView:View
{
	/// <summary>
	/// Static handle to the live view, set in Initialize and cleared in OverrideOnDestroy;
	/// UITracking reads its backgroundScene when the 3D camera is not cached yet.
	/// </summary>
	public static InfiniteView infiniteView;
	[Tooltip("當前排名")]
	public UILabel WeekRank;
	[Tooltip("最高積分")]
	public UILabel WeekPoint;
	[Tooltip("回合數")]
	public UILabel WeekRound;
	[Tooltip("花費時間")]
	public UILabel WeekSpendTime;
	[Tooltip("剩餘時間")]
	public UILabel CloseTime;
	[Tooltip("榮譽榜按鈕")]
	public UIButton RankButton;
	[Tooltip("個人戰績按鈕")]
	public UIButton SelfRecordButton;
	[Tooltip("無限淨化按鈕")]
	public UIButton ClearButton;
	[Tooltip("返回按鈕")]
	public UIButton BackButton;
	[Tooltip("首頁按鈕")]
	public UIButton HomeButton;
	[Tooltip("出戰按鈕")]
	public UIButton FightButton;
	[Tooltip("榮譽榜頁面")]
	public InfiniteRankList RankListPage;
	[Tooltip("說明按鈕")]
	public UIButton TutorialButton;
	[Tooltip("關閉說明按鈕")]
	public UIButton TutorialCloseButton;
	[Tooltip("說明視窗")]
	public GameObject TutorialWindow;
	[Tooltip("角色位置")]
	public GameObject[] CharactorPosition;
	[Tooltip("怪物位置")]
	public GameObject BossPosition;
	[Tooltip("模型移動物件")]
	public InfiniteSceneModelMove MoveObj;
	[Tooltip("背景")]
	public GameObject Background;
	[Tooltip("上方標題圖示")]
	public GameObject TopTitle;
	[Tooltip("放置3D物件的ROOT")]
	public GameObject ThreeDimensionsRoot;
	[Tooltip("推薦角色名字UI")]
	public GameObject[] CharNameUI;
	[Tooltip("挑戰怪物名字UI")]
	public GameObject MonsterNameUI;
	/// <summary>
	/// Built hidden by CreateClearingTop and shown by OpenClearingTop after the raid call.
	/// </summary>
	InfiniteBattleClearing clearingTop;
	bool clearing = false;

	/// <summary>
	/// Holds the partner and boss models created by Create3DModel so ClearAndReCreate can destroy
	/// them before rebuilding.
	/// </summary>
	List<GameObject> ModelList;

	IInfiniteBattleService infiniteService;

	[HideInInspector]
	public GameObject backgroundScene;

	[Tooltip("入口標籤對位腳本")]
	public TwoDLockThreeDPos enterLabel;

	Camera ThreeDimensionsCamera;

	/// <summary>
	/// Filled by the asset load in Initialize and played in OnStart.
	/// </summary>
	AudioClip systemBGM = null;

	/// <summary>
	/// Shared lockout flag for CanClickCheck; it stays false for half a second after any accepted
	/// click.
	/// </summary>
	private bool canClick = true;

	public override IEnumerator Initialize(object param)
	{
		OpenHome();
		infiniteView = this;
		infiniteService = TeldatiaModuleManager.dataModule.infiniteService;
		ModelList = new List<GameObject>();
		// Requests fresh weekly info; Create3DModel later waits until InfiniteSerialId moves away
		// from -1.
		TeldatiaModuleManager.dataModule.infiniteService.GetInitInfo(InfiniteBattleService.InfoState.ServerCheck);

		// Awaited so backgroundScene, the 3D camera and the entry label are set before the record
		// and music steps run.
		yield return StartCoroutine(LoadScene());

		// Besides filling the labels, this closes the loading animation.
		UpdateWeekRecord();

		//  播放音樂
		yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<AudioClip>("bgm_scene_05", (audio) =>
		{
			systemBGM = audio;
		}));
		// 預製頂部討伐視窗
		StartCoroutine(CreateClearingTop());
	}

	protected override IEnumerator OnStart(object param)
	{

		TutorialButton.onClick.Clear();
		// Cleared first so repeated OnStart calls leave one handler; OnClearClick removes it
		// before opening its child, and this restores it.
		TutorialButton.onClick.Add(new EventDelegate(OnTutorialClick));

		//設定音樂
		TeldatiaModuleManager.audioMoule.PlayBGM(systemBGM);

		// Background hidden and title shown, the same opposite pairing that SetBackgroundActive
		// keeps.
		Background.SetActive(false);
		TopTitle.SetActive(true);

		ViewManager.ChangeCurrentChildIdAndParameter("", null);
		yield break;
	}

	protected override void OverrideOnDestroy()
	{
		infiniteView = null;
		ReleaseScene();
	}


	protected void UpdateWeekRecord()
	{
		GUIModule.SetupText(WeekRank, infiniteService.WeekRank.ToString());
		GUIModule.SetupText(WeekPoint, infiniteService.WeekPoint.ToString());
		GUIModule.SetupText(WeekRound, infiniteService.WeekRound.ToString());

		// Formats seconds as m:ss, padding only the seconds: 125 gives 2:05, 45 gives 00:45, 7
		// gives 00:07; minutes are never split into hours, so 3725 gives 62:05.
		int totalSec = infiniteService.SpenTime;

		if(totalSec >= 60)
		{
			int min = totalSec / 60;
			int sec = totalSec % 60;
			GUIModule.SetupText(WeekSpendTime, min+":"+ (sec >= 10 ? sec.ToString() : "0"+sec));
		}
		else if(totalSec >= 10 && totalSec < 60)
		{
			GUIModule.SetupText(WeekSpendTime,"00:" + totalSec.ToString());
		}
		else
		{
			GUIModule.SetupText(WeekSpendTime, "00:0" + totalSec.ToString());
		}
		LoadingAnimation.Close();
	}

	private void Update()
	{
		// 剩餘時間
		if(infiniteService != null)
		{
			// The countdown uses the largest nonzero unit pair: 1 day 3 hours uses the day/hour
			// text with (1, 3), and 0 days 0 hours 5 minutes uses minute/second with (5, seconds).
			// When days, hours and minutes are all zero the label keeps its last text.
			bool bopen = infiniteService.IsOpening();
			if (bopen)
			{
				TimeSpan time = infiniteService.GetCloseSpanTime();
				if (time.Days > 0)
				{
					GUIModule.SetupText(CloseTime, dataModule.GetGameText("INFINITE_RECIPROCAL_DAY_HOUR", time.Days, time.Hours));
				}
				else if (time.Days <= 0 && time.Hours > 0)
				{
					GUIModule.SetupText(CloseTime, dataModule.GetGameText("INFINITE_RECIPROCAL_HOUR_MINUTE", time.Hours, time.Minutes));
				}
				else if (time.Days <= 0 && time.Hours <= 0 && time.Minutes > 0)
				{
					GUIModule.SetupText(CloseTime, dataModule.GetGameText("INFINITE_RECIPROCAL_MINUTE_SECOND", time.Minutes,time.Seconds));
				}

				if (clearing)
					clearing = false;
			}
			else
			{
				GUIModule.SetupText(CloseTime, dataModule.GetGameText("ARENA_CLOSING_MESSAGE"));
				clearing = true;
			}

			// 淨化按鈕狀態
			if(ClearButton.isEnabled != bopen)
			{
				// Only switches when the state differs, so SetState is not forced on every frame.
				SetClearButtonState(bopen);
			}
		}
	}

	void SetClearButtonState(bool isOpening)
	{
		ClearButton.isEnabled = isOpening;
		// The second argument applies the colour state at once instead of tweening to it.
		ClearButton.SetState((isOpening == true) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
	}

	#region code module
	/// <summary> Inspector command：自動setup左上腳按鈕OnClick事件 </summary>
	[ContextMenu("自動設定按鈕事件")]
	public void SetupButton()
	{
		// Each button's list is cleared before adding, so running the menu command again leaves
		// one handler per button; null buttons are skipped. TutorialButton is wired in OnStart
		// instead.
		Action<UIButton, EventDelegate.Callback> setupEvent = (button, action) =>
		{
			if (button != null) 
			{
				button.onClick.Clear(); 
				EventDelegate.Add(button.onClick, action); 
			}
		};


		setupEvent(HomeButton, OnHomeClick);//首頁按鈕：OnClick事件
		setupEvent(RankButton, OnRankClick);//榮譽榜按鈕：OnClick事件
		setupEvent(SelfRecordButton, OnSelfRecordClick);//個人戰績按鈕：OnClick事件
		setupEvent(ClearButton, OnClearClick);//淨化科技按鈕：OnClick事件
		setupEvent(FightButton, OnFightClick);//迎戰按鈕：OnClick事件
		setupEvent(TutorialCloseButton, OnCloseTutorialClick); //關閉說明：OnClick事件

	}
	#endregion

	public bool CanClickCheck()
	{
		// Accepts one click and blocks every button using this check for 0.5 s; a tap on another
		// button 0.2 s later is dropped.
		if(canClick)
		{
			canClick = false;
			StartCoroutine(DelayClick());
			return true;
		}
		return false;
	}

	IEnumerator DelayClick()
	{
		yield return new WaitForSeconds(0.5f);
		canClick = true;
	}

	/// <summary>
	/// 回到主畫面
	/// </summary>
	public void OnHomeClick()
	{
		if (CanClickCheck())
		{
			TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
		}
	}

	/// <summary>
	/// 榮譽榜
	/// </summary>
	public void OnRankClick()
	{
		if(CanClickCheck())
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			// The loading animation opened above stays up until the list arrives; the list becomes
			// the child view's parameter.
			infiniteService.GetRankList((list) =>
			{
				OpenChild("InfiniteRankdView", list);//開啟榮譽榜
			});
		}
	}

	/// <summary>
	/// 個人戰績
	/// </summary>
	public void OnSelfRecordClick()
	{
		if(CanClickCheck())
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			// Success opens the record child; any other code goes to ShowErrorMessage, whose
			// confirm returns to the homepage.
			infiniteService.GetSelfRecord((errorCode) =>
			{
				if(errorCode == ErrorCode.SUCCESS)
				{
					OpenChild("MyRecordSystem", null);//開啟個人戰績
				}
				else
				{
					ShowErrorMessage(errorCode);
				}
				
			});
			return;
		}
	}

	/// <summary>
	/// 淨化科技
	/// </summary>
	public void OnClearClick()
	{
		if(CanClickCheck())
		{
			ReleaseTutorialEvent();
			OpenChild("ClearSystemNew", null);
		}
	}

	/// <summary>
	/// 去戰鬥
	/// </summary>
	public void OnFightClick()
	{
		// CanClickCheck runs first, so a click while the event is closed still starts the lockout.
		if(CanClickCheck() && infiniteService.IsOpening())
		{
			OpenChild("BattleInfo", null);
		}
	}

	/// <summary>
	/// 無限淨化
	/// </summary>
	public void OnInfiniteRaidsClick()
	{
		// This handler skips CanClickCheck. The cost window shows INFINITE_TICKET_REQUIRE_COUNT
		// tickets as the price, and its confirm (onSure) compares the bag's ticket count with that
		// requirement.
		System.Action buyTicket = () => {
			BuyCoinWindow.OpenByResources(BuyCoinWindow.BuyType.InfiniteTicket);
		};

		System.Action onSure = () => {
			// With a requirement of 1, holding 1 ticket starts the raid and holding 0 opens the
			// two-button message whose action opens the ticket purchase.
			if (TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket.amount >= (int)ParameterData.Find(ParameterEnum.INFINITE_TICKET_REQUIRE_COUNT))
			{
				LoadingAnimation.Open(LoadingAnimationType.NoMask);
				System.Action onOpen = () => {
					StartCoroutine(OpenClearingTop());
				};
				// The callback runs OpenClearingTop, which closes this loading animation and shows
				// the prebuilt window.
				infiniteService.StartInfiniteRaids(onOpen);
			}
			else
			{
				string message = dataModule.GetGameText("871");
				string help = dataModule.GetGameText("872");
				string titleUp = dataModule.GetGameText("873");
				string titleLow = dataModule.GetGameText("874");
				NewMessageWindow.TwoButton(message, help, true, buyTicket, null, titleUp, titleLow, false);
			}
		};

		CostWindow.OpenConsumeWinByResources(dataModule.GetGameText("Infinite_Jump_Reward_Title"),
			dataModule.GetGameText("Infinite_Jump_Reward_Message", infiniteService.lastInfiniteStageData.stageName),
			ConsumeIconType.InfiniteRaids, TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket.detail, (int)ParameterData.Find(ParameterEnum.INFINITE_TICKET_REQUIRE_COUNT), onSure);


	}

	IEnumerator OpenClearingTop()
	{
		if(clearingTop == null)
		{
			yield return null;
		}

		LoadingAnimation.Close();

		// Shows the window that CreateClearingTop built under home.
		clearingTop.OnHomeViewOpen();
	}

	/// <summary>
	/// 點擊說明按鈕開啟說明
	/// </summary>
	public void OnTutorialClick()
	{
		if (TutorialWindow != null)
			TutorialWindow.SetActive(true);
	}

	/// <summary>
	/// 關閉說明按鈕
	/// </summary>
	public void OnCloseTutorialClick()
	{
		if (TutorialWindow != null)
			TutorialWindow.SetActive(false);
	}

	/// <summary>
	/// 設定背景ActiveState
	/// </summary>
	/// <param name="bShow"></param>
	public void SetBackgroundActive(bool bShow)
	{
		if (Background != null)
			Background.SetActive(bShow);

		if(TopTitle != null)
		{
			// Title and background are always set to opposite states.
			TopTitle.SetActive(!bShow);
		}
	}

	/// <summary>
	/// 清除說明按鈕事件
	/// </summary>
	void ReleaseTutorialEvent()
	{
		if(TutorialButton != null)
		{
			TutorialButton.onClick.Clear();
		}
	}

	#region loading 

	IEnumerator LoadScene()
	{
		// A scene that already exists is only reactivated; the first load alone creates models and
		// wires the camera and entry label.
		if(backgroundScene != null)
		{
			backgroundScene.SetActive(true);
		}

		if (backgroundScene == null)
		{
			// The lines after the load dereference backgroundScene, so it must be non-null once
			// the load finishes.
			yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene("infinite_battle_map"));
			// Not awaited: model creation waits for server data on its own while Initialize
			// continues.
			StartCoroutine(Create3DModel());
			ThreeDimensionsCamera = backgroundScene.GetComponent<InfiniteScene_Root>().SceneCamera;
			MoveObj.originPos = backgroundScene.GetComponent<InfiniteScene_Root>().StartPos;

			// The entry label projects the scene's door position through the 3D camera onto the
			// NGUI camera.
			enterLabel.twoCamera = UICamera.mainCamera;
			enterLabel.threeCamera = ThreeDimensionsCamera;
			enterLabel.threeTarget = backgroundScene.GetComponent<InfiniteScene_Root>().doorPos;
		}
	}

	void ReleaseScene()
	{
		if (backgroundScene != null)
			backgroundScene.SetActive(false);

		if (backgroundScene != null)
		{
			// Deactivated, then destroyed, and the field is cleared so a later LoadScene loads the
			// map again.
			GameObject.Destroy(backgroundScene);
			backgroundScene = null;
		}
		// Stops the music that OnStart started.
		TeldatiaModuleManager.audioMoule.StopBGM();
	}

	IEnumerator Create3DModel()
	{
		//沒有開啟的狀態下不用開啟模型
		if(infiniteService.IsClosed())
		{
			// When closed, no models are made and the map is not moved under ThreeDimensionsRoot.
			yield break;
		}

		//尚未取得資料
		while(infiniteService.InfiniteSerialId == -1)
		{
			// -1 means the info requested by GetInitInfo has not arrived.
			yield return null;
		}

		//小隊夥伴				
		if (infiniteService.lastInfiniteStageData != null)
		{
            for (int i = 0; i < CharactorPosition.Length; i++)
            {
                // Positions beyond the recommended list are hidden with their name labels: 3
                // positions and 2 ids fill slots 0 and 1 and hide slot 2. Ids are strings parsed
                // to long.
                if (i < infiniteService.lastInfiniteStageData.recommendChar.Length)
                {
                    CreatePartnerModel createParterScript = CharactorPosition[i].GetComponent<CreatePartnerModel>();
                    //傳資料
                    createParterScript.SetData(long.Parse(infiniteService.lastInfiniteStageData.recommendChar[i]));
                    //傳CallBack
                    createParterScript.onCreateFinished = new Action<GameObject>(OnCreatePartnerFinished);

                    //名字
                    UILabel UIText = CharNameUI[i].GetComponentInChildren<UILabel>();
                    UIText.text = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(Convert.ToInt64(infiniteService.lastInfiniteStageData.recommendChar[i])).name;
                }
                else
                {
                    CharactorPosition[i].SetActive(false);
                    CharNameUI[i].SetActive(false);
                }
            }
				//怪物
			yield return StartCoroutine(GUIModule.CreateMonsterModel(infiniteService.lastInfiniteStageData.bossInfo.model, BossPosition.transform, (Boss) =>
			{
				ModelList.Add(Boss);
				// The boss is registered in ModelList, scaled to 1, given its name label and set
				// running, and MoveObj is enabled to start the movement.
				Boss.transform.localScale = Vector3.one;
				//名字UI
				MonsterNameUI.GetComponent<InfiniteMonsterNameUI>().SetUIInfo(infiniteService.lastInfiniteStageData.bossInfo);
				Boss.GetComponentInChildren<Animator>().Play("Run");
				MoveObj.enabled = true;
			}));
		}

		// Also reached when lastInfiniteStageData is null; parents the map under the 3D root.
		backgroundScene.transform.parent = ThreeDimensionsRoot.transform;
	}

    public void ShowErrorMessage(int errorCode)
    {
        // Every code falls to default: a generic window showing the code, whose confirm returns to
        // the homepage.
        switch ((ErrorCode)errorCode)
        {
            default:
                MessageWindow.OpenByResources(
                    MessageWindowTypeEnum.X, 
                    dataModule.GetGameText("ERROR_WINDOW_TITLE"), 
                    dataModule.GetGameText("UNKNOWN_ERROR", errorCode), 
                    () => {
                        TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                    }, string.Empty, null, false, string.Empty, " ");
                break;
        }
    }

    void OnCreatePartnerFinished(GameObject partnerModel)
    {
        ModelList.Add(partnerModel);
        Animator anim = partnerModel.GetComponentInChildren<Animator>();
        if (anim != null)
        {
            anim.Play("Run");
        }
    }

	public void UpdateUITracking()
	{
		// Returns at the first null position, which also skips the boss label; each name label
		// follows its position's active state and is placed only while shown.
		for(int i = 0; i < CharactorPosition.Length; i++)
		{
			if(CharactorPosition[i] == null)
			{
				return;
			}

			//如果物件消失那UI也要消失掉
			CharNameUI[i].SetActive(CharactorPosition[i].activeSelf);
			if(CharNameUI[i].activeSelf)
			{
				UITracking(CharactorPosition[i].transform, CharNameUI[i]);
			}
		}

		//怪物也來UI追染
		if(!MonsterNameUI.activeSelf)
		{
			// The boss label is forced visible on each call.
			MonsterNameUI.SetActive(true);
		}
		UITracking(BossPosition.transform, MonsterNameUI);
	}

	void UITracking(Transform target ,GameObject TrackUI)
	{
		if (ThreeDimensionsCamera == null)
		{
			// Recovers the camera from the scene root when LoadScene has not cached it.
			ThreeDimensionsCamera = infiniteView.backgroundScene.GetComponent<InfiniteScene_Root>().SceneCamera; 
		}

		// Projects the 3D target to viewport space and puts the label at the same viewport point
		// of Camera.main; its local position is then floored, raised 200 units and z set to 0, so
		// local (123.7, 45.2, 8) becomes (123, 245, 0).
		Vector3 uiPos = ThreeDimensionsCamera.WorldToViewportPoint(target.position);
        //直接設定position可能會超過整體限制範圍，直接先以設定local position先event
		TrackUI.transform.position = Camera.main.ViewportToWorldPoint(uiPos);
		uiPos = TrackUI.transform.localPosition;
		//local position 不一定是整數，先Floor
		uiPos.x = Mathf.FloorToInt(uiPos.x);
		uiPos.y = Mathf.FloorToInt(uiPos.y)+200f;
		//座標只為2D，Z軸強制歸零
		uiPos.z = 0;
		//設定位置
		TrackUI.transform.localPosition = uiPos;
	}
	#endregion loading End

	#region 清除
	/// <summary>
	/// Claims the ranking reward, asks for the next stage, polls once a second until the serial id
	/// changes, then rebuilds the models and refreshes the record.
	/// </summary>
	IEnumerator ClearAndReCreate()
	{
		LoadingAnimation.Open(LoadingAnimationType.NoMask);
		//領取獎勵
		infiniteService.GetRankingReward();
		//GetNext
		int oldId = infiniteService.InfiniteSerialId;
		infiniteService.GetInitInfo(InfiniteBattleService.InfoState.ServerCheck);
		//關閉移動
		MoveObj.enabled = false;

		//恢復顯示
		for(int i = 0; i < CharactorPosition.Length; i++)
		{
			// Re-activates slots that Create3DModel may have hidden, since the next stage can
			// recommend more partners.
			CharactorPosition[i].SetActive(true);
			CharNameUI[i].SetActive(true);
		}
		//等待刪除完
		while(ModelList.Count != 0)
		{
			// Destroys each model and waits until it reads as null before removing it; the outer
			// loop repeats until the list is empty.
			for(int i = 0; i < ModelList.Count; i++)
			{
				DestroyImmediate(ModelList[i]);
				while(ModelList[i] != null)				
				{
					yield return null;
				}
				ModelList.Remove(ModelList[i]);
			}
			yield return null;
		}

		// The models are made from the next stage's data, so its serial id is awaited first. This
		// loop never ends if the server keeps sending the same serial id.
		while (infiniteService.InfiniteSerialId == oldId)
		{
            yield return new WaitForSeconds(1f);
		}

		//創建怪物
		yield return StartCoroutine(Create3DModel());

        UpdateWeekRecord();
        LoadingAnimation.Close();
    }
	#endregion 清除

	IEnumerator CreateClearingTop()
	{
		// Built under home and hidden at once; clearingTop stays null until this callback runs.
		yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateGameObject("InfinitBattleClearing", home.transform,(obj)=> 
		{
			obj.SetActive(false);
			clearingTop = obj.GetComponent<InfiniteBattleClearing>();
		}));
	}
}
