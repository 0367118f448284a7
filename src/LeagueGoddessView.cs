/*
 * Shows the league goddess worship options and handles a worship request. OnStart copies the
 * worship list from the league service and fills one row per entry. Each row's button keeps its
 * entry's investmentNumber in a UISaveData, and the click wiring built by SetupInspector passes
 * that value to OnWorshipClick. The chosen type is stored so the server callback can find the same
 * entry again, either to fill the result window or to choose which shortage window to open.
 * Closing the result window hides it and refreshes the main league view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class LeagueGoddessView : View {

    [Tooltip("項目名稱")]
    public UILabel[] WorshipName;

    [Tooltip("基金")]
    public UILabel[] RewardFoundation;

    [Tooltip("花費數量")]
    public UILabel[] Cost;

    [Tooltip("膜拜按鈕")]
    public UIButton[] BtnWorship;

    [Tooltip("已經膜拜完按鈕")]
    public GameObject[] BtnWorshipFinished;

    [Tooltip("膜拜完成視窗")]
    public GameObject WorshipedWindow;

    [Tooltip("獲得基金")]
    public UILabel FoundationNumberText;
    [Tooltip("獲得聯盟幣")]
    public UILabel LeagueCoinNumberText;
    [Tooltip("獲得貢獻度")]
    public UILabel ContributionNumberText;

    [Tooltip("膜拜結果關閉按鈕")]
    public UIButton BtnWorshiped;
    [Tooltip("膜拜結果關閉按鈕X")]
    public UIButton BtnClose;

    /// <summary>
    /// The investmentNumber of the last clicked option. OnWorshipCallback and UpdateWorshipedWindow
    /// read it back to find that entry.
    /// </summary>
    private int selectWorshipType;

    /// <summary>
    /// Local copy of the service's worship list, refilled on each OnStart. Row i of every UI array
    /// shows entry i.
    /// </summary>
    private List<LeagueInvestmentData> worshipList = new List<LeagueInvestmentData>();
    #region Unity 內定函式
    protected override IEnumerator OnStart(object param)
    {
        ViewManager.ChangeCurrentChildId("Goddess");
        // The loading animation opens and closes within the same call, since nothing here waits.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        worshipList.Clear();
        worshipList.AddRange(dataModule.leagueService.GetWorshipList());

        UpdateData();

        LoadingAnimation.Close();

        yield break;
    }
    #endregion

    #region 更新資料
    private void UpdateData()
    {
        var leagueService = TeldatiaModuleManager.dataModule.leagueService;

        for (int i = 0; i < worshipList.Count; i++)
        {
            if (i < WorshipName.Length)
            {
                GUIModule.SetupText(WorshipName[i], worshipList[i].name);
            }

            if (i < RewardFoundation.Length)
            {
                // The reward text is the LEAGUE_WORSHIP_REWARD game text filled with the fund gain
                // and the league coin gain.
                string worshipText = dataModule.GetGameText("LEAGUE_WORSHIP_REWARD", worshipList[i].gainLeagueFund, worshipList[i].gainLeagueCoin);
                GUIModule.SetupText(RewardFoundation[i], worshipText);
            }

            if (i < WorshipName.Length)
            {
                GUIModule.SetupText(Cost[i], worshipList[i].cost.ToString());
            }

            //設定可膜拜
            if (i < BtnWorship.Length)
            {
                // Worship availability is one flag on the league service, so either all buttons
                // show together or all finished markers show together.
                BtnWorship[i].gameObject.SetActive(leagueService.CanWorship());
            }
            //設定已膜拜
            if (i < BtnWorshipFinished.Length)
            {
                BtnWorshipFinished[i].SetActive(!leagueService.CanWorship());
            }

            // The button's UISaveData keeps the entry's investmentNumber. The click wiring from
            // SetupInspector reads it back as the argument of OnWorshipClick.
            UISaveData saveData = BtnWorship[i].GetComponent<UISaveData>();
            saveData.SetData(worshipList[i].investmentNumber);
        }
    }

    /// <summary>
    /// 膜拜女神
    /// </summary>
    public void OnWorshipClick(object type_)
    {
        // The cast unboxes, so it succeeds only if the stored object is a boxed int.
        int type = (int)type_;
        // Stored before the request, because the callback receives only an error code.
        selectWorshipType = type;

        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        dataModule.leagueService.WorshipGoddess(type, OnWorshipCallback);
    }

    void OnWorshipCallback(int errorCode)
    {
        // Each branch closes the loading animation itself. On success the rows are refreshed from
        // the service's current state, then the result window is filled and shown.
        if (errorCode == 0)
        {
            LoadingAnimation.Close();

            UpdateData();
            UpdateWorshipedWindow();
            WorshipedWindow.SetActive(true);
        }
        else if (errorCode == (int)LeagueService.ErrorCodeNumber.WorshipItemNotEnough)  //元寶(價格)不足
        {
            // The entry is looked up again by the stored type, and its currency and cost pick the
            // window. SHOP_COIN opens the purchase window with the cost; any other currency opens
            // the guide window for that item id.
            var selectData = TeldatiaModuleManager.dataModule.leagueService.GetWorshipList().FirstOrDefault(x => x.investmentNumber == selectWorshipType);

            if (selectData.useMoney.id == Constants.ItemId.SHOP_COIN)       //元寶以外的物品若不足會跳出獲取更多的說明
            {
                BuyDiamondWindow.OpenByResources(selectData.cost);
            }
            else
            {
                GuideWindow.OpenByResources(dataModule.GetGameText("LEAGUE_WORSHIP_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_WORSHIP_COST_NOT_ENOUGH"), selectData.useMoney.id);
            }
            LoadingAnimation.Close();
        }
        else if (errorCode == (int)LeagueService.ErrorCodeNumber.WorshipAlready)  //今日膜拜已達上限
        {
            // The error is shown, and the rows are refreshed from the message's callback.
            NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_WORSHIP_TITLE_ERROR"), errorCode, false, () =>
            {
                UpdateData();       //更新畫面
            });
            LoadingAnimation.Close();
        }
        else if (errorCode == (int)LeagueService.ErrorCodeNumber.WorshipNotJoin)  //玩家不在聯盟中
        {
            // Not being in a league returns the player to the home page from the message callback,
            // as any error code not listed here does below.
            NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_WORSHIP_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_ALREADY_NOT_JOIN"), false, () =>
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            });
            LoadingAnimation.Close();
        }
        else if (errorCode == (int)LeagueService.ErrorCodeNumber.WorshipChangeWaitTime)  //退出聯盟後未滿xx小時，無法任命開啟副本
        {
            // This message has no callback, so the view stays as it is.
            NewMessageWindow.Basic(dataModule.GetGameText("LEAGUE_WORSHIP_TITLE_ERROR"), dataModule.GetGameText("LEAGUE_CHANGE_LEAGUE_WAIT"), true);
            LoadingAnimation.Close();
        }
        else
        {
            NewMessageWindow.ErrorCode(dataModule.GetGameText("LEAGUE_WORSHIP_TITLE_ERROR"), errorCode, false, () =>
            {
                TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
            });

            LoadingAnimation.Close();
        }
    }

    //更新膜拜完成後的資訊
    private void UpdateWorshipedWindow()
    {
        // Shows the fund, league coin and experience gains of the entry that matches the stored
        // type, as the service lists it.
        var selectData = dataModule.leagueService.GetWorshipList().FirstOrDefault(x => x.investmentNumber == selectWorshipType);
        GUIModule.SetupText(FoundationNumberText, selectData.gainLeagueFund.ToString());
        GUIModule.SetupText(LeagueCoinNumberText, selectData.gainLeagueCoin.ToString());
        GUIModule.SetupText(ContributionNumberText, selectData.gainLeagueExp.ToString());
    }

    /// <summary>
    /// 關閉膜拜結果
    /// </summary>
    public void OWorshipedWindowCloseClick()
    {
        WorshipedWindow.SetActive(false);
        // After the result closes, the main league view is refreshed through its static instance.
        LeagueView.Inst.UpdateData();
    }
    #endregion

    #region 設定
    /// <summary>
    /// Editor helper run from the context menu. It rebuilds every UI array from children named 1, 2
    /// and 3, each holding Title, AddText, NumberText, BtnWorship and BtnWorshipNo, plus a Window
    /// child with the result labels, BtnYes and BtnClose. If a child is missing, FindChild returns
    /// null and the next call throws.
    /// </summary>
    [ContextMenu("建立連結")]
    public void SetupInspector()
    {
        List<UILabel> titleList = new List<UILabel>();
        List<UILabel> addTextList = new List<UILabel>();
        List<UILabel> numberTextList = new List<UILabel>();
        List<UIButton> btnWorshipList = new List<UIButton>();
        List<GameObject> btnWorshipNoList = new List<GameObject>();
        Transform child = transform.FindChild("1");
        titleList.Add(child.FindChild("Title").GetComponent<UILabel>());
        addTextList.Add(child.FindChild("AddText").GetComponent<UILabel>());
        numberTextList.Add(child.FindChild("NumberText").GetComponent<UILabel>());

        btnWorshipList.Add(child.FindChild("BtnWorship").GetComponent<UIButton>());
        // A UISaveData is added when none exists, so the button has somewhere to keep its
        // investmentNumber.
        var btnSaveData = btnWorshipList[0].GetComponent<UISaveData>();
        if (btnSaveData == null)
        {
            btnSaveData = btnWorshipList[0].gameObject.AddComponent<UISaveData>();
        }
        // The EventDelegate calls OnWorshipClick by name and takes its single argument from the
        // UISaveData member named setObject, so the value stored by UpdateData arrives as type_.
        // Rows 2 and 3 repeat the same wiring.
        EventDelegate callback = new EventDelegate(this, "OnWorshipClick");
        callback.parameters[0] = new EventDelegate.Parameter(btnSaveData, "setObject");
        btnWorshipList[0].onClick.Clear();
        EventDelegate.Add(btnWorshipList[0].onClick, callback);

        btnWorshipNoList.Add(child.FindChild("BtnWorshipNo").gameObject);

        child = transform.FindChild("2");
        titleList.Add(child.FindChild("Title").GetComponent<UILabel>());
        addTextList.Add(child.FindChild("AddText").GetComponent<UILabel>());
        numberTextList.Add(child.FindChild("NumberText").GetComponent<UILabel>());

        btnWorshipList.Add(child.FindChild("BtnWorship").GetComponent<UIButton>());
        btnSaveData = btnWorshipList[1].GetComponent<UISaveData>();
        if (btnSaveData == null)
        {
            btnSaveData = btnWorshipList[1].gameObject.AddComponent<UISaveData>();
        }
        callback = new EventDelegate(this, "OnWorshipClick");
        callback.parameters[0] = new EventDelegate.Parameter(btnSaveData, "setObject");
        btnWorshipList[1].onClick.Clear();
        EventDelegate.Add(btnWorshipList[1].onClick, callback);

        btnWorshipNoList.Add(child.FindChild("BtnWorshipNo").gameObject);

        child = transform.FindChild("3");
        titleList.Add(child.FindChild("Title").GetComponent<UILabel>());
        addTextList.Add(child.FindChild("AddText").GetComponent<UILabel>());
        numberTextList.Add(child.FindChild("NumberText").GetComponent<UILabel>());

        btnWorshipList.Add(child.FindChild("BtnWorship").GetComponent<UIButton>());
        btnSaveData = btnWorshipList[2].GetComponent<UISaveData>();
        if (btnSaveData == null)
        {
            btnSaveData = btnWorshipList[2].gameObject.AddComponent<UISaveData>();
        }
        callback = new EventDelegate(this, "OnWorshipClick");
        callback.parameters[0] = new EventDelegate.Parameter(btnSaveData, "setObject");
        btnWorshipList[2].onClick.Clear();
        EventDelegate.Add(btnWorshipList[2].onClick, callback);
        btnWorshipNoList.Add(child.FindChild("BtnWorshipNo").gameObject);

        // The arrays are replaced with exactly three entries each, in the order of children 1, 2
        // and 3.
        WorshipName = titleList.ToArray();
        RewardFoundation = addTextList.ToArray();
        Cost = numberTextList.ToArray();
        BtnWorship = btnWorshipList.ToArray();
        BtnWorshipFinished = btnWorshipNoList.ToArray();

        WorshipedWindow = transform.FindChild("Window").gameObject;
        FoundationNumberText = WorshipedWindow.transform.FindChild("FoundationNumberText").GetComponent<UILabel>();
        LeagueCoinNumberText = WorshipedWindow.transform.FindChild("LeagueCoinNumberText").GetComponent<UILabel>();
        ContributionNumberText = WorshipedWindow.transform.FindChild("ContributionNumberText").GetComponent<UILabel>();

        BtnWorshiped = WorshipedWindow.transform.FindChild("BtnYes").GetComponent<UIButton>();
        BtnWorshiped.onClick.Clear();
        // Both result buttons, BtnYes and BtnClose, run the same close handler.
        EventDelegate.Add(BtnWorshiped.onClick, new EventDelegate.Callback(OWorshipedWindowCloseClick));

        BtnClose = WorshipedWindow.transform.FindChild("BtnClose").GetComponent<UIButton>();
        BtnClose.onClick.Clear();
        EventDelegate.Add(BtnClose.onClick, new EventDelegate.Callback(OWorshipedWindowCloseClick));
    }
    #endregion

}
