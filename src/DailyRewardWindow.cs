/*
 * Runs the daily sign-in reward window. A static opener loads the prefab or reuses the single
 * instance, and OnStart asks DailyRewardManager for the reward state. Its callback starts two
 * coroutines at once: CreateAtlas builds one batched texture from the reward sprite names and sets
 * createFinish, while SetupRewardData waits for that flag before filling the title and the daily
 * or serial reward controllers. The isClicking flag is shared with child controllers through
 * SetupClickingState, so only one action runs at a time and the close button is ignored while
 * loading. closeAction is held statically and runs once when the window closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 每日登入總獎勵視窗。
/// </summary>
public class DailyRewardWindow : FrontView 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; static helpers return early while it is null.
	/// </summary>
	public static DailyRewardWindow Inst { get; private set; } // 單體

	[Tooltip("每日登入獎勵獎品圖示")]
	public string dailyGiftIconAssetId = "Date";

    /// <summary>
    /// Inspector-assigned slots; slot i is paired with DailyRewardManager's GetSerialRewardData(i),
    /// so the array length caps how many serial rewards are read.
    /// </summary>
    public SerialGiftController[] serialRewardController;

    private DailyGiftController[] dailyGiftController;
    	
	[Tooltip("獎品圖示上方的UIGrid")]
	public UIGrid dailyGiftGrid;
	
	[Tooltip("獎品圖示上方的UIScrollView")]
	public UIScrollView dailyGiftScrollView;
	
	[Tooltip("獎品道具")]
	public GameObject GiftItem;
	
	public UILabel dailyGiftTitle;
	
	[Tooltip("月份，個位數")]
	public UILabel month;
	
	[Tooltip("月份，十位數")]
	public UISprite month_ten;

	[Tooltip("補簽視窗")]
	public GameObject FillWindow;

	[Tooltip("說明視窗")]
	public GameObject InfoWindow;

    [Tooltip("長按道具說明")]
    public GameObject RewardInfoWindow;
	
	[Tooltip("未開放的提示訊息")]
	public GameObject NotyetWindow;

	/// <summary>
	/// 暫停動作
	/// </summary>
	private bool isClicking = false;

	/// <summary>
	/// 每日獎勵伺服器端管理
	/// </summary>
	private DailyRewardManager manager;
	
	/// <summary>
	/// 是否需要長按事件
	/// </summary>
	private bool needToDoLongPressEvent = false;
	
	/// <summary>
	/// 關閉時要開啟的ActionWindow
	/// </summary>
	private static Action closeAction;


    //程序
    /// <summary>
    /// 每日登入獎勵的動態材質
    /// </summary>
    private DynamicBatchingTexture DailyRewardDynamicTexture;

    /// <summary>
    /// Set by CreateAtlas's texture callback; SetupRewardData polls it every frame before any
    /// controller asks for an icon.
    /// </summary>
    private bool createFinish = false;

    /// <summary>
    /// True from the prefab request until its callback, so repeated opens during loading are
    /// ignored and IsShowing already reports true.
    /// </summary>
    private static bool isLaunching = false;

    public static bool IsShowing {
        get { return isLaunching || Inst != null && Inst.gameObject.activeSelf; }
    }

    /// <summary>
    /// Stored statically because the instance may not exist yet; the parameterless overload also
    /// passes whatever callback is still stored.
    /// </summary>
    public static void OpenByResources(Action closeAction_)
    {
        closeAction = closeAction_;
        OpenByResources();
    }
	
    public static void OpenByResources() {
        if (isLaunching) { return; }
        ViewManager.SetupOpenWindow(SystemIdEnum.DAILY_SIGN, closeAction);

        // The first open loads the prefab asynchronously; later opens reuse the instance and rerun
        // the start sequence.
        if (Inst == null) {

            // 防止多次執行
            isLaunching = true;

            GetFrontView<DailyRewardWindow>(delegate (DailyRewardWindow window) {
                isLaunching = false;
                window.OpenByScene();
            });

        } else {
            Inst.OpenByScene();
        }
    }

    private void OpenByScene()
    {
        Open();
        StartCoroutine(OnStart()); // 觸發整體視窗啟動
    }

	void Awake()
	{
		Inst = this;
	}

	/// <summary>
	/// 整體視窗啟動
	/// </summary>
	protected IEnumerator OnStart(object param = null)
	{
        // Closed at the end of SetupRewardData, once every controller is set up.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        DailyRewardDynamicTexture = new DynamicBatchingTexture();//新增動態bundle容器
        manager = gameObject.GetComponent<DailyRewardManager>();
        // Added on the first open and reused by later opens.
        if (manager == null) {
            manager = gameObject.AddComponent<DailyRewardManager>();
        }

		// 禁止其他視窗可以開啟
        isClicking = true;
        // The remaining setup runs in OnDailyRewardStateCallback once the state arrives;
        // isClicking stays true until then.
        manager.SendDailyRewardStatePacket(OnDailyRewardStateCallback);
        yield return null;
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing both statics lets a later OpenByResources load a fresh prefab.
        isLaunching = false;
        Inst = null;
    }

    private void OnDailyRewardStateCallback()
    {
        // Both coroutines start together, and SetupRewardData spins on createFinish, so SetIcon is
        // only reached after the batched texture exists.
        StartCoroutine(CreateAtlas());
        StartCoroutine(SetupRewardData());
    }

    private IEnumerator SetupRewardData() {
        while (!createFinish) { 
            yield return null; 
        }

        DataModule dataModule = TeldatiaModuleManager.dataModule;

        int month_value = DailyRewardManager.Instance.GetMonthReward();

        if (dailyGiftTitle != null)
        {
            dailyGiftTitle.text = dataModule.GetGameText("DAILY_REWARD_TITLE", month_value);
        }

        if (month != null) {
            // 2016-02
            string iText = string.Format("{0}-{1:00}", TeldatiaModuleManager.timeModule.Now.Year, month_value);
            month.text = dataModule.GetGameText("518", iText);
        }

        yield return StartCoroutine(SetupControllerData());
        
        LoadingAnimation.Close();
        // Clicks and closing are re-enabled only after every controller is filled.
        isClicking = false;
    }

    /// <summary>
    /// 改為傳回0
    /// </summary>
    private int SumAccumulateDay {
        get { return 0;
        }
    }
    
    /// <summary>
    /// Sets up controller data.
    /// </summary>
    private IEnumerator SetupControllerData()
    {

		// 清除獎品grid下方的所有遺留物件
		if(dailyGiftGrid) {
			// Destroy takes effect at the end of the frame, so the yield below lets old children
			// disappear before new ones are added.
			foreach(Transform item in dailyGiftGrid.transform) {
				Destroy(item.gameObject);
			}
		}
		yield return null; 
		
		// 取得物件長度
		int giftCount = DailyRewardManager.Instance.GetDailyRewardCount();

		// 若存在逐日獎品，啟用獎品清單設定
		if(giftCount > 0) {
		
			if(GiftItem != null) {

				// One grid child per daily reward. Index 4 is prefixed "004_", so the names sort
				// in day order.
				for(int i = 0; i < giftCount; i++) {
					GameObject rewardItem = NGUITools.AddChild(dailyGiftGrid.gameObject, GiftItem);
					rewardItem.name = string.Format("{0:000}_{1}", i, rewardItem.name);
					
					rewardItem.GetComponent<DailyGiftController>().SetupData(i, SetupClickingState);

		            LongPressListener longPress = rewardItem.GetComponent<LongPressListener>();
		            if (longPress == null) {
		                longPress = rewardItem.AddComponent<LongPressListener>();
		            }
		            longPress.onLongPress = OnLongPress;
					
					
					rewardItem.SetActive(true);
					
				}
				// The template is hidden once all copies exist.
				GiftItem.SetActive(false);
			}

		} else {
			// With no daily rewards, only the serial slots are filled, and each gets this window's
			// long-press handler.
			for(int i = 0; i < serialRewardController.Length; i++) {
				serialRewardController[i].SetupData(i, SetupClickingState);
                LongPressListener longPress = serialRewardController[i].GetComponent<LongPressListener>();
                if (longPress == null) {
                    longPress = serialRewardController[i].gameObject.AddComponent<LongPressListener>();
                }
                longPress.onLongPress = OnLongPress;
			}
		}
		
        // 顯示逐日獎勵者
        if(giftCount > 0) {
        	
			// Each layout step waits for the end of a frame, so the grid sees its new children
			// before repositioning and the scroll view resets against the new bounds.
			yield return new WaitForEndOfFrame();
	        dailyGiftGrid.Reposition(); // 重新排版獎品
	
			yield return new WaitForEndOfFrame();
	        dailyGiftScrollView.ResetPosition();
			
			yield return new WaitForEndOfFrame();
			// Puts the scroll view's panel one depth above the window's panel so it draws on top.
			dailyGiftScrollView.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;
			//锁定当前位置
			if(DailyRewardManager.Instance.GetRewardToday() >= 21)
			{
				// From reward day 21 on, 31 gifts give 2 rows and a 188-unit shift on y, while
				// exactly 30 gifts shift one row (94). Spring is disabled first so the view does
				// not pull back.
				int rowsCount = giftCount == 30 ? 1:2;
				dailyGiftScrollView.DisableSpring();
				dailyGiftScrollView.MoveRelative(new Vector3(0, rowsCount*94, 0));
			}
		
			// 顯示累積獎勵者
	        for(int i = 0; i < serialRewardController.Length; i++) {
	            // In the daily-reward case the serial slots are filled here, after layout, and
	            // this window attaches no long-press handler to them.
	            serialRewardController[i].SetupData(i, SetupClickingState);
			}
		}
	}

	//==========================================【UI系Callback Method】==========================================
	/// <summary>
	/// Setups the clicking state.
	/// </summary>
	/// <returns><c>the isClicking must be false</c>, if true.</returns>
	/// <param name="clicked">If set to <c>true</c> clicked.</param>
	public bool SetupClickingState(bool clicked) {
		// Acts as a lock. A true request succeeds only when nothing is in progress and then takes
		// the lock; a false request always releases it. A second claim sent while a packet is
		// pending therefore gets false.
		if(clicked) {
			if(isClicking) {
				return false;
			}
			isClicking = true;
			return true;
		} else {
			isClicking = false; 
			return true;
		}
	} 
	
	
	/// <summary>
	/// UIEvent_每日登入獎勵視窗的關閉按鈕 - 關閉視窗並打開 CloseAction 視窗
	/// </summary>
	public void OnCloseButtonClick()
	{
		if(isClicking) { 
			return; 
		}

		OnClose();

		if(closeAction != null) {
			// Cleared after running, so it fires at most once per stored callback.
			closeAction();
			closeAction = null;
		}

		ViewManager.RemoveOpenWindow(); // 移除系統按鈕
	}
	
	/// <summary>
	/// 打開說明視窗
	/// </summary>
	public void OnExplainButtonClick() {
		if(isClicking) { return; }
		if(InfoWindow != null) {
			InfoWindow.SetActive(true);
		}
	}
	
	/// <summary>
	/// 關閉說明提示視窗
	/// </summary>
	public void OnExplainCloseClick() {
		if(InfoWindow != null) {
			InfoWindow.SetActive(false);
		}
	}
	
	/// <summary>
	/// 顯示補簽視窗
	/// </summary>
	/// <param name="backSignIndex"></param>
    public static void ShowBackSignWindow(int backSignIndex, Action clickEvent) {
		// Does nothing when the window is not loaded.
		if(Inst == null) { return; }

        BackSignCostData iData = null;

        Inst.FillWindow.SetActive(true); // 顯示視窗

		// Attaches a UISaveData on first use and stores iData on it.
		UISaveData data = Inst.FillWindow.GetComponent<UISaveData>(); // 儲存補簽次數
		if(data == null) {
			data = Inst.FillWindow.AddComponent<UISaveData>();
		}
		data.SetData(iData);

        // 補簽按鈕
        Inst.FillWindow.GetComponent<DailyBackSignController>().backSignClickEvent = clickEvent;
	}

    /// <summary>
    /// Daily gifts show their tooltip on press. Serial slots show it on the release that follows a
    /// press, and needToDoLongPressEvent pairs the two calls.
    /// </summary>
    public void OnLongPress(GameObject pressObj, bool isPress) {
        DailyGiftController longPress = pressObj.GetComponent<DailyGiftController>();

        if (longPress != null)
        {
            if (isPress) {

                TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, longPress.receiveData.item);
            }
        }
        else {
            SerialGiftController controller = pressObj.GetComponent<SerialGiftController>();


            if (isPress)
            {
                needToDoLongPressEvent = true;
            }
            else if(needToDoLongPressEvent) {
                needToDoLongPressEvent = false;
                TeldatiaModuleManager.guiModule.ShowItemTooltipResetPosition(pressObj, controller.GetGiftData().item);

            }
		}
    }

	/// <summary>
	/// 顯示未開啟道具
	/// </summary>
	public void ShowMessageNotYet() {
		if(Inst == null || Inst.NotyetWindow == null) {
			return;
		}
		Inst.NotyetWindow.SetActive(true);
		// Invoke needs a method name, taken here from a delegate, so the notice hides after 0.5
		// seconds.
		Invoke(new Action(CloseMessageNotYet).Method.Name, 0.5f);
	}
	
	private void CloseMessageNotYet() {
		Inst.NotyetWindow.SetActive(false);
	}

    /// <summary>
    /// 生成用的圖集記錄
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateAtlas()
    {
        // Reset so SetupRewardData waits for this run's texture and not an earlier one.
        createFinish = false;

        List<string> dailyRewardNameList = new List<string>();

        int count = DailyRewardManager.Instance.GetDailyRewardCount();
        for (int i = 0; i < count; ++i)
        {
            dailyRewardNameList.Add(DailyRewardManager.Instance.GetDailyRewardData(i).item.spriteName);
        }

        int serialCount = 0;
        // Only serial indices that have data are added, and serialCount counts them.
        for (int i = 0; i < serialRewardController.Length; ++i)
        {
            if (DailyRewardManager.Instance.GetSerialRewardData(i) != null)
            {
                dailyRewardNameList.Add(DailyRewardManager.Instance.GetSerialRewardData(i).item.spriteName);
                serialCount++;
            }
        }

        // Appended last; SetIcon falls back to this name for sprites missing from the texture.
        dailyRewardNameList.Add("ImgIcon_000"); //暫定的圖片，因為spriteName有標示圖名呼叫異常
        while (dailyRewardNameList.Count != count + serialCount + 1)
        {
            while (dailyRewardNameList.Count != count + 1)
            {
                yield return null;
            }
        }

        // The callback replaces the empty container made in OnStart and releases SetupRewardData.
        yield return StartCoroutine(TeldatiaModuleManager.guiModule.CreateDynamicBatchingTexture(dailyRewardNameList.ToArray(), tex =>
        {
            DailyRewardDynamicTexture = tex;
            createFinish = true;
        }));
    }

    //接口給scrollview
    public void SetIcon(string textureName, UITexture textueObj) {
        // Uses the batched texture built by CreateAtlas; names not in its dictionary get the
        // fallback image.
        if (DailyRewardDynamicTexture.spriteTextureDictionary.ContainsKey(textureName)) {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(DailyRewardDynamicTexture, textureName, textueObj);
        } else {
            TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(DailyRewardDynamicTexture, "ImgIcon_000", textueObj);
        }
        
    }
    //=======================================================
}
