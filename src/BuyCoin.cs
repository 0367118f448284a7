/*
 * Builds and runs a purchase list for one of four resources chosen by buyType: money, infinite
 * tickets, arena points or co-battle tickets. Start clones the item prefab once for each row of
 * the matching data table under the grid. Each row's success event calls UpdateBuyAmount, so the
 * remaining-purchase text stays current. Update shows recovery countdowns for the ticket and point
 * types. OnEnable lifts the list panel above its parent panel.
 */
using System;
using UnityEngine;

public class BuyCoin : MonoBehaviour
{
    [Tooltip("購買標題")] public UILabel Title; // 購買標題
    [Tooltip("關閉按鈕")] public UIButton BTN_CLOSE; // 關閉按鈕

    [Tooltip("今日剩餘次數"  )] public UILabel TodayCount; // 今日剩餘次數
    [Tooltip("購買項目的Prefab"  )] public GameObject itemPrefab; // 購買項目的Prefab
    [Tooltip("排列用的Grid" )] public UIGrid Grid; // 排列用的Grid

    [Tooltip("恢復1點"   )] public UILabel RecoverOne; // 恢復1點
    [Tooltip("全部恢復"  )] public UILabel RecoverAll; // 全部恢復

    [Tooltip("列表的UIPanel")] public UIPanel ListWindow; // 對列表窗格

    /// <summary>
    /// Set after the first build, so later CreateItems calls return without adding duplicate rows.
    /// </summary>
    private bool bItemsOK = false;
    /// <summary>
    /// Read by CreateItems, UpdateBuyAmount and UpdateTime, so it must be set before Start runs.
    /// </summary>
    public BuyCoinWindow.BuyType buyType = BuyCoinWindow.BuyType.Money;

    private IPlayerService playerService;
    
    private void Start()
    {
        playerService = TeldatiaModuleManager.dataModule.playerService;

        CreateItems();
        UpdateBuyAmount();
    }
    
    private void Update ()
    {
        UpdateTime();
    }
    
    public void OnEnable()
    {
        if (ListWindow == null) return;

        // The search starts at the parent transform; setting the depth one higher draws the list
        // above that panel.
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject.transform.parent);
        if (panel != null)
        {
            ListWindow.depth = panel.depth + 1;
        }
    }
    #region private function

    /// <summary>
    /// 設定按鈕事件
    /// </summary>
    [ContextMenu("設定按鈕事件")]
    public void SetupButtonEvnet()
    {
        if (BTN_CLOSE != null) EventDelegate.Add(BTN_CLOSE.onClick, OnCloseClick);
    }

    // 關閉視窗
    public void OnCloseClick()
    {
        BuyCoinWindow.Close();
    }

    // 建立道具物件
    private void CreateItems()
    {
        // Returns early when the grid or prefab is missing or when rows were already built.
        if ( Grid == null || itemPrefab == null || bItemsOK )
            return;

        switch (buyType)
        {
            case BuyCoinWindow.BuyType.Money:
                CreateMoneyItems();
                break;
            case BuyCoinWindow.BuyType.InfiniteTicket:
                CreateInfiniteTicket();
                break;
            case BuyCoinWindow.BuyType.ArenaPoint:
                CreateArenaPointItem();
                break;
            case BuyCoinWindow.BuyType.CobattleTicket:
                CreateCobattleTicketItem();
                break;

            default:
                break;
        }

        // The template is hidden after cloning; each copy was explicitly set active.
        itemPrefab.SetActive(false);

        // The grid is laid out once, after all rows exist.
        Grid.Reposition();

        bItemsOK = true;
    }

    public void CreateMoneyItems()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        BuyMoneyData[] datas = dataModule.LoadSourceData<BuyMoneyData>();

        foreach (BuyMoneyData data in datas)
        {
            var go = NGUITools.AddChild(Grid.gameObject, itemPrefab);
            // Rows are named by zero-padded id, so id 7 becomes "007".
            go.name = data.id.ToString("D3");
            go.SetActive(true);

            var saveData = go.GetComponent<UISaveData>();
            if (saveData != null)
            {
                saveData.SetData(data);
            }

            BuyCoinItem buyCoinItem = go.GetComponent<BuyCoinItem>();
            // A successful purchase on any row refreshes the remaining count.
            buyCoinItem.buySuccessEvent += UpdateBuyAmount;
        }
    }

    public void CreateInfiniteTicket()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        InfiniteBuyData[] datas = dataModule.LoadSourceData<InfiniteBuyData>();

        foreach (InfiniteBuyData data in datas)
        {
            var go = NGUITools.AddChild(Grid.gameObject, itemPrefab);
            go.name = data.id.ToString("D3");
            go.SetActive(true);

            var saveData = go.GetComponent<UISaveData>();
            if (saveData != null)
            {
                saveData.SetData(data);
            }

            BuyCoinItem buyCoinItem = go.GetComponent<BuyCoinItem>();
            buyCoinItem.buySuccessEvent += UpdateBuyAmount;
        }

        // Ticket and point lists put the item's name into the title; the money list leaves the
        // title unchanged.
        GUIModule.SetupText(Title, TeldatiaModuleManager.dataModule.GetGameText("BUY_ITEM_TITLE", TeldatiaModuleManager.dataModule.bagService.itemInfiniteTicket.detail.name));
    }

    public void CreateArenaPointItem()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        BuyBpData[] datas = dataModule.LoadSourceData<BuyBpData>();

        foreach (BuyBpData data in datas)
        {
            var go = NGUITools.AddChild(Grid.gameObject, itemPrefab);
            go.name = data.id.ToString("D3");
            go.SetActive(true);

            var saveData = go.GetComponent<UISaveData>();
            if (saveData != null)
            {
                saveData.SetData(data);
            }

            BuyCoinItem buyCoinItem = go.GetComponent<BuyCoinItem>();
            buyCoinItem.buySuccessEvent += UpdateBuyAmount;
        }

        GUIModule.SetupText(Title, TeldatiaModuleManager.dataModule.GetGameText("BUY_ITEM_TITLE", TeldatiaModuleManager.dataModule.bagService.itemArenaPoint.detail.name));
    }

    public void CreateCobattleTicketItem()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        BuyCpData[] datas = dataModule.LoadSourceData<BuyCpData>();

        foreach (BuyCpData data in datas)
        {
            var go = NGUITools.AddChild(Grid.gameObject, itemPrefab);
            go.name = data.id.ToString("D3");
            go.SetActive(true);

            var saveData = go.GetComponent<UISaveData>();
            if (saveData != null)
            {
                saveData.SetData(data);
            }

            BuyCoinItem buyCoinItem = go.GetComponent<BuyCoinItem>();
            buyCoinItem.buySuccessEvent += UpdateBuyAmount;
        }

        GUIModule.SetupText(Title, TeldatiaModuleManager.dataModule.GetGameText("BUY_ITEM_TITLE", TeldatiaModuleManager.dataModule.bagService.itemCobattleTicket.detail.name));
    }

    // 更新剩餘可購買的數量
    public void UpdateBuyAmount()
    {
        var dataModule = TeldatiaModuleManager.dataModule;
        // Remaining purchases are the VIP limit for the matching type minus purchases made: a
        // limit of 5 with 2 bought passes 3 and 5. Every type uses the same BUY_MONEY_COUNT text.
        switch (buyType)
        {
            case BuyCoinWindow.BuyType.Money:
                GUIModule.SetupText(TodayCount, dataModule.GetGameText("BUY_MONEY_COUNT", 
                    dataModule.playerService.vipData.buyMoneyCount - dataModule.buyItemService.BuyMoneyCount,
                    dataModule.playerService.vipData.buyMoneyCount));
                break;

            case BuyCoinWindow.BuyType.InfiniteTicket:
                GUIModule.SetupText(TodayCount, dataModule.GetGameText("BUY_MONEY_COUNT",
                    dataModule.playerService.vipData.buyInfiniteTicketCount - dataModule.buyItemService.BuyInfiniteTicketCount,
                    dataModule.playerService.vipData.buyInfiniteTicketCount));
                break;

            case BuyCoinWindow.BuyType.ArenaPoint:
                GUIModule.SetupText(TodayCount, dataModule.GetGameText("BUY_MONEY_COUNT", 
                    dataModule.playerService.vipData.buyArenaPointCount - dataModule.buyItemService.BuyArenaPointCount,
                    dataModule.playerService.vipData.buyArenaPointCount));
                break;

            case BuyCoinWindow.BuyType.CobattleTicket:
                GUIModule.SetupText(TodayCount, dataModule.GetGameText("BUY_MONEY_COUNT",
                    dataModule.playerService.vipData.cooperationBuyTicketCount - dataModule.buyItemService.BuyCobattleTicketCount,
                    dataModule.playerService.vipData.cooperationBuyTicketCount));
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 更新時間
    /// </summary>
    private void UpdateTime()
    {
        // Money has no case here, so its recovery labels are never written.
        switch (buyType)
        {
            case BuyCoinWindow.BuyType.ArenaPoint:
                {
                    TimeSpan recoverOne = TeldatiaModuleManager.dataModule.playerService.RecoverBp;
                    TimeSpan recoverAll = TeldatiaModuleManager.dataModule.playerService.RecoverAllBp;

                    ShowTimeFactory(recoverOne, recoverAll);
                    break;
                }
            case BuyCoinWindow.BuyType.InfiniteTicket:
                {
                    TimeSpan recoverOne = TeldatiaModuleManager.dataModule.playerService.RecoverIp;
                    TimeSpan recoverAll = TeldatiaModuleManager.dataModule.playerService.RecoverAllIp;

                    ShowTimeFactory(recoverOne, recoverAll);
                    break;
                }
            case BuyCoinWindow.BuyType.CobattleTicket:
                {
                    TimeSpan recoverOne = TeldatiaModuleManager.dataModule.playerService.RecoverCobattleTicket;
                    TimeSpan recoverAll = TeldatiaModuleManager.dataModule.playerService.RecoverAllCobattleTicket;

                    ShowTimeFactory(recoverOne, recoverAll);
                    break;
                }
        }
    }

    private void ShowTimeFactory(TimeSpan recoverOne, TimeSpan recoverAll)
    {
        if (RecoverOne != null)
        {
            // Negative spans also show the placeholder, because the test is less than or equal to
            // zero.
            if (recoverOne <= TimeSpan.Zero)
            {
                RecoverOne.text = "--:--:--";
            }
            else
            {
                // Formats as padded hours, minutes and seconds, so 2 h 3 m 4 s becomes "02:03:04".
                RecoverOne.text = string.Format("{0}:{1}:{2}", recoverOne.Hours.ToString().PadLeft(2, '0'),
                                                               recoverOne.Minutes.ToString().PadLeft(2, '0'),
                                                               recoverOne.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        if (RecoverAll != null)
        {
            if (recoverAll <= TimeSpan.Zero)
            {
                RecoverAll.text = "--:--:--";
            }
            else
            {
                RecoverAll.text = string.Format("{0}:{1}:{2}", recoverAll.Hours.ToString().PadLeft(2, '0'),
                                                               recoverAll.Minutes.ToString().PadLeft(2, '0'),
                                                               recoverAll.Seconds.ToString().PadLeft(2, '0'));
            }
        }
    }
    #endregion private function
}
