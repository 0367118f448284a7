/*
 * Drives a league feast panel: it picks which sub-window to show from feast timing, the league
 * fund and the player's member class, and it sends the open and eat requests. OnCheckFoodStatic is
 * the entry point; it shows the close notice, the receive list or the time-check window, or it
 * shows a floating message and flips the panel off. Buttons are wired in Start, and the receive
 * window's buttons are wired again each time its list is filled. Most close paths call a toggle
 * helper that flips one sub-window and then the whole panel, so every path shares the panel's
 * active state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聯盟饗宴
/// </summary>
public class LeagueFoodView : MonoBehaviour {
    #region 檢視裡面的物件們
    [SerializeField]
    private GameObject WindowGameObject;
    [SerializeField]
    private GameObject CloseGameObject;           //關閉使用之視窗
    [SerializeField]
    private GameObject OpenGameObject;            //提取資源之視窗
    [SerializeField]
    private GameObject OpenTimeGameObject;        //開啟饗宴時間之視窗
    [SerializeField]
    private GameObject ReceiveGameObject;         //領取資源饗宴結束之視窗
    [SerializeField]
    private UIButton Close_BtnClose;            //關閉使用之視窗 - 關閉
    [SerializeField]
    private UIButton Close_BtnYes;              //關閉使用之視窗 - 確定
    [SerializeField]
    private UILabel Close_Text;                 //關閉使用之視窗 - 內文
    [SerializeField]
    private UILabel Open_NumberText;            //提取資源之視窗 - 開啟基金數
    [SerializeField]
    private UIButton Open_BtnNo;                //提取資源之視窗 - 否
    [SerializeField]
    private UIButton Open_BtnYes;               //提取資源之視窗 - 是
    [SerializeField]
    private UIButton OpenTime_BtnClose;         //開啟饗宴時間之視窗 - 關閉
    [SerializeField]
    private UIButton OpenTime_BtnYes;           //開啟饗宴時間之視窗 - 確認
    [SerializeField]
    private UILabel OpenTime_Text;              //開啟饗宴時間之視窗 - 開放時間
    [SerializeField]
    private UIButton Receive_BtnClose;          //領取資源饗宴結束之視窗 - 關閉
    [SerializeField]
    private UIGrid Receive_Grid;                //領取資源饗宴結束之視窗 - 容器
    [SerializeField]
    private GameObject Receive_InfoGameObject;    //領取資源饗宴結束之視窗 - 單一資訊容器
    [SerializeField]
    private UIButton Receive_BtnYes;            //領取資源饗宴結束之視窗 - 否
    [Tooltip("檢視饗宴時間視窗")]
    public GameObject OpenTimeWindow;
    [Tooltip("設定饗宴時間視窗")]
    public GameObject SetupTimeWindow;
    /// <summary>
    /// Rows cloned for the receive list. They are kept so the next fill can destroy them before
    /// creating new ones, so rows do not pile up when the receive window is opened again.
    /// </summary>
    private List<LeagueFoodScrollInfo> m_CreatedFoodRows = new List<LeagueFoodScrollInfo>();    //已建立之資源列
    #endregion

    #region 設定物件值
    /// <summary>
    /// 單純是否饗宴可以領取物件值
    /// </summary>
    /// <param name="i_LeagueFoodData">饗宴資源</param>
    private void setFoodResDetailInfo(int[] i_LeagueFoodData, long[] i_LeaguFoodIconData) {
        // Starts the fill coroutine. It yields only at its end, so the rows and icons are built
        // before this call returns.
        StartCoroutine(setFoodListInfo(i_LeagueFoodData, i_LeaguFoodIconData));
    }

    /// <summary>
    /// 開啟饗宴設置內容文字等功能
    /// </summary>
    /// <param name="i_LeagueFoodData">饗宴資源</param>
    /// <returns></returns>
    private IEnumerator setFoodListInfo(int[] i_LeagueFoodData, long[] i_LeaguFoodIconData) {
        // Holds only this fill's rows and is handed to the icon pass. m_CreatedFoodRows keeps the
        // same rows for the next clean-up.
        List<LeagueFoodScrollInfo> m_FeastInfoList = new List<LeagueFoodScrollInfo>();
        foreach (LeagueFoodScrollInfo m_OldRow in m_CreatedFoodRows) {
            if (m_OldRow == null) continue;
            // Unity destroys objects at the end of the frame, so the old row is unparented first.
            // This keeps the grid's Reposition below from laying it out next to the new rows.
            m_OldRow.transform.parent = null;
            Destroy(m_OldRow.gameObject);
        }
        m_CreatedFoodRows.Clear();
        // One row per resource, in array order. Index i selects both the owned amount and the icon
        // id, so the two arrays must line up.
        for (int i = 0; i < i_LeagueFoodData.Length; i++) {
            LeagueFoodScrollInfo foodScrollObject = CreateUtils.CreateByPrefab<LeagueFoodScrollInfo>(Receive_InfoGameObject, Receive_Grid.transform, true);
            int m_UserNumber = setNowUserNumberData(i);
            // The row gets the amount owned now and the amount after eating. For example, holding
            // 50 AP with apRecover 30 shows 50 and 80.
            foodScrollObject.setFoodChangeInfo(m_UserNumber.ToString(), (i_LeagueFoodData[i] + m_UserNumber).ToString());
            foodScrollObject.gameObject.SetActive(true);
            m_FeastInfoList.Add(foodScrollObject);
            m_CreatedFoodRows.Add(foodScrollObject);
        }
        // This runs to completion before Reposition, because setFeastIcon also yields only at its
        // end.
        StartCoroutine(setFeastIcon(m_FeastInfoList, i_LeaguFoodIconData));
        Receive_Grid.Reposition();
        yield return null;
    }

    /// <summary>
    /// 開啟饗宴設置內容文字等功能
    /// </summary>
    /// <param name="i_FeastInfoList">饗宴資源</param>
    /// <returns></returns>
    private IEnumerator setFeastIcon(List<LeagueFoodScrollInfo> i_FeastInfoList, long[] i_LeaguFoodIconData) {
        // Icons are matched to rows by position, so the icon array needs at least as many entries
        // as there are rows.
        LeagueFoodScrollInfo[] m_FeastList = i_FeastInfoList.ToArray();
        for (int i = 0; i < m_FeastList.Length; i++) {
            ItemData m_FoodItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(i_LeaguFoodIconData[i]);
            LeagueFoodScrollInfo m_LeagueFoodScrollInfo = m_FeastList[i].gameObject.GetComponent<LeagueFoodScrollInfo>();
            m_LeagueFoodScrollInfo.setFoodIcon(m_FoodItemData.spriteName);
        }
        // The template used for cloning is hidden once the rows exist, so only the clones stay
        // visible.
        Receive_InfoGameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// 顯示現有數量
    /// </summary>
    /// <returns></returns>
    private int setNowUserNumberData(int i_Index) {
        // Maps a row index to what the player holds. Index 0 is AP from the player service, and 1
        // to 3 are bag amounts of item ids read from ParameterData. Any other index yields 0. The
        // order must match the recover values in setReceiveFoodStatic.
        int m_UserNumber = 0;
        switch (i_Index) {
            case 0:
                m_UserNumber = TeldatiaModuleManager.dataModule.playerService.AP;
                break;
            case 1:
                m_UserNumber = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_BP)).amount;
                break;
            case 2:
                m_UserNumber = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_IP)).amount;
                break;
            case 3:
                m_UserNumber = TeldatiaModuleManager.dataModule.bagService.FindByItemId(ParameterData.Find(ParameterEnum.POINT_ID_LP)).amount;
                break;
        }
        return m_UserNumber;
    }

    /// <summary>
    /// 關閉使用之視窗
    /// </summary>
    private void setFoodCloseStatic() {
        // Flips the close notice, then flips the whole panel, so an open notice on a visible panel
        // leaves both hidden. The three helpers below follow the same pattern for their own
        // windows.
        CloseGameObject.SetActive(CloseGameObject.activeSelf ? false : true);
        setFeastStatic();
    }

    /// <summary>
    /// 關閉使用之視窗
    /// </summary>
    private void setFoodOpenTimeStatic() {
        OpenTimeGameObject.SetActive(OpenTimeGameObject.activeSelf ? false : true);
        setFeastStatic();
    }

    /// <summary>
    /// 關閉使用之視窗
    /// </summary>
    private void setFoodOpenStatic() {
        OpenGameObject.SetActive(OpenGameObject.activeSelf ? false : true);
        setFeastStatic();
    }

    /// <summary>
    /// 關閉使用之視窗
    /// </summary>
    private void setFoodReceiveStatic() {
        ReceiveGameObject.SetActive(ReceiveGameObject.activeSelf ? false : true);
        setFeastStatic();
    }

    /// <summary>
    /// 聯盟饗宴視窗關閉使用
    /// </summary>
    private void setFeastStatic() {
        // Flips the panel's own GameObject instead of forcing it off, so calling it on a hidden
        // panel shows it again.
        gameObject.SetActive(gameObject.activeSelf ? false : true);
    }
    #endregion

    #region 點擊觸發事件
    /// <summary>
    /// 更新按鈕事件
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvent() {
        // Each onClick is cleared before the handler is added, so calling this from both Start and
        // the context menu does not stack duplicate handlers. Unassigned buttons are skipped. The
        // receive buttons are wired in setReceiveFoodStatic instead.
        System.Action<UIButton, EventDelegate.Callback> click = delegate (UIButton btn, EventDelegate.Callback clickEvent) {
            if (btn == null) return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };
        click(Close_BtnClose, setFoodCloseStatic);            //關閉使用之視窗 - 關閉
        click(Close_BtnYes, setFoodCloseStatic);              //關閉使用之視窗 - 確定
        click(OpenTime_BtnClose, setFoodOpenTimeStatic);      //開啟饗宴時間之視窗 - 關閉
        click(OpenTime_BtnYes, setFoodOpenTimeStatic);        //開啟饗宴時間之視窗 - 確認
        click(Open_BtnNo, setFoodOpenStatic);                 //提取資源之視窗 - 否
        click(Open_BtnYes, sendOpenFoodPacket);               //提取資源之視窗 - 是
    }

    /// <summary>
    /// 送封包開啟饗宴
    /// </summary>
    private void sendOpenFoodPacket() {
        var dataModule = TeldatiaModuleManager.dataModule;
        // Outside the opening hours nothing is sent and no message is shown.
        if (getNowTimeCanEatFeast()) {    //是否在開放時間內
            // The fund must be at least the current feast's feastOpen cost. For example, a fund of
            // 900 against a cost of 1000 shows the shortage message and sends nothing.
            if (dataModule.leagueService.Foundation < dataModule.leagueService.getLeagueFeastDataNow().feastOpen) {  //聯盟基金
                NewMessageWindow.Basic(
                    dataModule.GetGameText("LEAGUE_TITLE_MESSAGE"),     //訊息
                    dataModule.GetGameText("LEAGUE_MONEY_INSUFFICIENT"),     //聯盟基金不足
                    true);
            } else {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                dataModule.leagueService.SendLeagueOpenFeastPacket(delegate (int errorCode) {
                    if (errorCode == 0) {    //若請求成功
                        // On errorCode 0 the cost is subtracted from the locally held fund, so
                        // later checks see the spent amount. Then the open window and the panel
                        // are flipped.
                        dataModule.leagueService.Foundation -= dataModule.leagueService.getLeagueFeastDataNow().feastOpen;
                        setFoodOpenStatic();    //關閉開啟視窗
                        LoadingAnimation.Close();
                    }
                });
            }
        }
    }

    /// <summary>
    /// 開啟關閉使用之視窗
    /// </summary>
    /// <param name="i_Msg"></param>
    public void setCloseAndTodayEndStatic(string i_Msg) {
        Close_Text.text = i_Msg;
    }

    /// <summary>
    /// 開啟提取資源之視窗
    /// </summary>
    /// <param name="i_Msg"></param>
    public void setOpenFoodStatic(string i_Msg) {
        Open_NumberText.text = i_Msg;
    }

    /// <summary>
    /// 開啟饗宴時間
    /// </summary>
    public void setOpenTimeStatic() {
        // Both hours come from ParameterData with ':00' appended, so 20 and 22 become '20:00' and
        // '22:00'. They fill the two placeholders of the ARENA_RANK_RANGE game text.
        OpenTime_Text.text = string.Format(
            TeldatiaModuleManager.dataModule.GetGameText("ARENA_RANK_RANGE"),         //~
            string.Format("{0}:00", ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_ON)),     //時間
            string.Format("{0}:00", ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF))     //時間
        );
    }

    /// <summary>
    /// 開啟領取資源結束饗宴視窗
    /// </summary>
    public void setReceiveFoodStatic() {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        LeagueFeastData m_LeagueFeastDataNow = dataModule.leagueService.getLeagueFeastDataNow();
        // The recover values and icon item ids are parallel arrays in AP, BP, IP, LP order. Row i
        // of the receive list pairs m_FoodData[i] with m_FoodIcon[i] and with
        // setNowUserNumberData(i).
        int[] m_FoodData = new int[] { m_LeagueFeastDataNow.apRecover, m_LeagueFeastDataNow.bpRecover, m_LeagueFeastDataNow.ipRecover, m_LeagueFeastDataNow.lpRecover };
        long[] m_FoodIcon = new long[] { Constants.ItemId.ACTION_POINT, Constants.ItemId.PVP_COIN, Constants.ItemId.INFINITE_TICKET, Constants.ItemId.LP_ITEM_ID };
        setFoodResDetailInfo(m_FoodData, m_FoodIcon);

        // Uses the same clear-then-add wiring as SetupButtonEvent, redone on every fill so each
        // receive button keeps exactly one handler.
        System.Action<UIButton, EventDelegate.Callback> click = delegate (UIButton btn, EventDelegate.Callback clickEvent) {
            if (btn == null) return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };
        click(Receive_BtnClose, setFoodReceiveStatic);        //領取資源饗宴結束之視窗 - 關閉
        click(Receive_BtnYes, OnBtnFeastClickLogic);                 //領取資源饗宴結束之視窗 - 否
    }

	#region 饗宴需求

	void OnBtnFeastClickLogic()
	{
		DataModule dataModule = TeldatiaModuleManager.dataModule;

		// The eat request is sent only while the current time is before FeastEndedTime. After
		// that, the button does nothing.
		if (System.DateTime.Compare(TeldatiaModuleManager.timeModule.Now, dataModule.leagueService.FeastEndedTime) < 0)
		{
			LoadingAnimation.Open(LoadingAnimationType.NoMask);
			dataModule.leagueService.SendLeagueEatFeastPacket(delegate (int errorCode, List<Packet.Pack> points)
			{
				// On success each returned pack is added to the bag. On any other error code the
				// bag is untouched, but the receive window and the panel are still flipped and the
				// loading animation is closed.
				if (errorCode == 0)
				{
					// 獲得的物品加入Bag
					Packet.Pack[] addItems = points.ToArray();

					foreach (var item in addItems)
					{
						dataModule.bagService.AddItem(item, true);
					}
				}

				setFoodReceiveStatic();
				LoadingAnimation.Close();
			});
		}
	}

	#endregion

	/// <summary>
	/// 開啟聯盟饗宴
	/// </summary>
	public void OnCheckFoodStatic() {
        // Picks what to show from these checks, in order: IsFeastTimeOpenYet, the fund, whether
        // the player already ate, and the current time against FeastStartTime and FeastEndedTime.
        // In most branches a NORMAL member gets a message or the close notice, while any other
        // class gets the time-check window.
        DataModule dataModule = TeldatiaModuleManager.dataModule;

        var isFeastTimeOpenYet = dataModule.leagueService.IsFeastTimeOpenYet;

		if (isFeastTimeOpenYet)
		{
			if (dataModule.leagueService.IsFeastFoundationNotEnough)
			{
				// An insufficient fund ends here for every member class, with the panel flipped.
				FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_FEAST_NOT_ENOUGH"));
				setFeastStatic();
				return;
			}
			else
			{
				if (dataModule.leagueService.SelfClass == Packet.LeagueMemberInfo.LeagueMemberClass.NORMAL)
				{
					setCloseAndTodayEndStatic(dataModule.GetGameText("LEAGUE_FOOD_NOT_OPEN"));
					CloseGameObject.SetActive(true);
				}
				else
				{
					OpenCheckFeastTimeWindow();
				}
			}
		}
		else
		{
			if (dataModule.leagueService.HadFinishedEating)
			{
				if (dataModule.leagueService.SelfClass == Packet.LeagueMemberInfo.LeagueMemberClass.NORMAL)
				{
					FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_FEAST_EAT_ALREADY_MESSAGE"));
					setFeastStatic();
				}
				else
				{
					OpenCheckFeastTimeWindow();
				}
			}
			else
			{
                // Both comparisons are strict, so at exactly FeastStartTime or FeastEndedTime the
                // receive window is not shown. A NORMAL member then gets the not-yet message or
                // the finished message below.
                if (System.DateTime.Compare(TeldatiaModuleManager.timeModule.Now, dataModule.leagueService.FeastEndedTime) < 0 &&
                    System.DateTime.Compare(TeldatiaModuleManager.timeModule.Now, dataModule.leagueService.FeastStartTime) > 0)
                {
                    // The list is filled and the receive buttons are wired before the window is
                    // made visible.
                    setReceiveFoodStatic();
                    ReceiveGameObject.SetActive(true);
                }
                else
                {
					if (dataModule.leagueService.SelfClass == Packet.LeagueMemberInfo.LeagueMemberClass.NORMAL)
					{
						if (System.DateTime.Compare(TeldatiaModuleManager.timeModule.Now, dataModule.leagueService.FeastStartTime) <= 0)
						{
							FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_FEAST_TIME_YET"));
						}
						else if (System.DateTime.Compare(TeldatiaModuleManager.timeModule.Now, dataModule.leagueService.FeastEndedTime) >= 0)
						{
							FloatingMessage.OpenByResources(dataModule.GetGameText("LEAGUE_FEAST_FINISHED_ALREADY"));
						}

						setFeastStatic();
					}
					else
					{
						OpenCheckFeastTimeWindow();
					}
				}
			}
		}
	}

   
	private void OpenCheckFeastTimeWindow()
	{
		// Nothing happens if OpenTimeWindow is not set. Its setup button leads to SetupTimeWindow,
		// its close button flips the panel, and no close-feast callback is set. Closing the setup
		// window returns to OpenTimeWindow.
		if (OpenTimeWindow != null)
		{
			OpenTimeWindow.SetActive(true);
			var setupWindow = OpenTimeWindow.GetComponent<LeagueFoodCheckTimeWindow>();
			if (setupWindow != null)
			{
				setupWindow.OpenSetupWindowCallback = this.OnSetupTimeOpenClick;
				setupWindow.CloseFeastCallback = null;
				setupWindow.CloseCallback = this.OnCloseClick;
			}

			var feastWindow = SetupTimeWindow.GetComponent<LeagueFoodTimeWindow>();
			if (feastWindow != null)
			{
				feastWindow.onCloseCallback = this.OnSetupTimeWindowClose;
			}
		}
	}

    /// <summary>
    /// 現在時間為開放時間
    /// </summary>
    /// <returns></returns>
    private bool getNowTimeCanEatFeast() {
        DateTime m_TimeNow = TeldatiaModuleManager.timeModule.Now;
        // The opening and closing instants are built on today's date at the configured hours. The
        // hours must be 0 to 23, or the DateTime constructor throws.
        DateTime m_TimeOpen = new DateTime(m_TimeNow.Year, m_TimeNow.Month, m_TimeNow.Day, Convert.ToInt32(ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_ON)), 0, 0);
        DateTime m_TimeClose = new DateTime(m_TimeNow.Year, m_TimeNow.Month, m_TimeNow.Day, Convert.ToInt32(ParameterData.Find(ParameterEnum.LEAGUE_FEAST_OPENING_HOURS_OFF)), 0, 0);

        // Both bounds are exclusive. With hours 20 and 22, 21:30 is inside, while 20:00:00 and
        // 22:00:00 are not. If the closing hour is not after the opening hour, the result is
        // always false.
        return (DateTime.Compare(m_TimeNow, m_TimeOpen) > 0 && DateTime.Compare(m_TimeNow, m_TimeClose) < 0);
    }
    #endregion

    #region Unity內定函式
    void Start() {
		WindowGameObject.SetActive(true);	//開啟視窗
		SetupButtonEvent();
	}
	#endregion

	#region 饗宴時間設定

	/// <summary>
	/// Returns from the setup window to the time-check window. Unset references are skipped.
	/// </summary>
	public void OnSetupTimeWindowClose()
	{
		if (SetupTimeWindow != null)
		{
			SetupTimeWindow.SetActive(false);
		}

		if (OpenTimeWindow != null)
		{
			OpenTimeWindow.SetActive(true);
		}
	}

	/// <summary>
	/// The reverse of OnSetupTimeWindowClose: it hides the time-check window and shows the setup
	/// window.
	/// </summary>
	public void OnSetupTimeOpenClick()
	{
		if (OpenTimeWindow != null)
		{
			OpenTimeWindow.SetActive(false);
		}

		if (SetupTimeWindow != null)
		{
			SetupTimeWindow.SetActive(true);
		}
	}

	//關閉該視窗
	public void OnCloseClick()
	{
		// This toggles rather than hides; see setFeastStatic.
		setFeastStatic();
	}

	#endregion
}
