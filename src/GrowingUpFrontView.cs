/*
 * Shows a growth package panel. One purchase unlocks rewards for reaching the levels listed in a
 * data table, and each level is drawn as a GrowingUpListItem row. Initialize can first ask the
 * server to open the package and wait frame by frame for its list. It then loads the table once
 * and either rebuilds the rows or only refreshes their buttons. The first package entry drives the
 * buy state, and rows with no matching package fall back to that entry. Buying and claiming send
 * the same receive request, index 0 for the purchase and the row level for a claim.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 成長禮包
/// </summary>
public class GrowingUpFrontView : FrontView
{
    /// <summary>
    /// Package entries from the service; rows match them by id equal to the table level.
    /// </summary>
    private List<Packet.ValuePackage> growingUpDataList;

    /// <summary>
    /// Table rows, loaded once; their count sets how many list items the grid holds.
    /// </summary>
    private List<SelectiveKitGrowingUpData> growingUpTableList;

    #region UI

    [SerializeField]
    [Tooltip("列表物件")]
    private GameObject growingUpListItem;

    [Tooltip("Grid")]
    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    [Tooltip("ScrollView")]
    private UIScrollView scrollView;

    [SerializeField]
    [Tooltip("已買印章")]
    private GameObject soldOut;

    [SerializeField]
    [Tooltip("購買按鈕")]
    private UIButton buyButton;

    [SerializeField]
    [Tooltip("禮包價格")]
    private UILabel buyPackageCount;
    #endregion UI

    #region inst
    private static bool isLaunching = false;
    private static GrowingUpFrontView inst = null;

    public static bool IsShowing
    {
        // Counts a pending load as showing.
        get { return isLaunching || (inst != null && inst.gameObject.activeSelf); }
    }
    void Awake()
    {
        inst = this;
        growingUpDataList = new List<Packet.ValuePackage>();
        growingUpTableList = new List<SelectiveKitGrowingUpData>();
    }
    #endregion inst

    #region OpenByResources
    /// <summary>
    /// firstOpen makes Initialize send the open request first; it is carried through the load
    /// callback when the view doesn't exist yet.
    /// </summary>
    public static void OpenByResources(bool firstOpen)
    {
        if (isLaunching)
        {
            return;
        }

        if (inst == null)
        {
            isLaunching = true;
            FrontView.GetFrontView<GrowingUpFrontView>((GrowingUpFrontView) =>
            {
                GrowingUpFrontView.OpenByScene(firstOpen);
            });
            return;
        }

        inst.OpenByScene(firstOpen);
    }

    private void OpenByScene(bool isFirst)
    {
        isLaunching = false;
        Open();
        // OnlyButten is false here, so the list is rebuilt on every open.
        StartCoroutine(Initialize(false, isFirst));
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private IEnumerator Initialize(bool OnlyButten = false, bool isFirst = false)
    {
        LoadingAnimation.Open(LoadingAnimationType.NoMask);

        var service = TeldatiaModuleManager.dataModule.packageSystemService;
        if (isFirst)
        {
            // The loop below polls each frame until the service list is non-empty; if nothing ever
            // fills it, the coroutine keeps waiting and the loading animation stays open.
            service.SendOpenGrowUpPackage();
            while (service.GetGrowUpPackaeg().Count == 0)
            {
                yield return null;
            }
        }

        //取得資料表內容
        if (growingUpTableList.Count == 0)
        {
            // Loaded only while the cached list is empty, so later opens reuse it.
            growingUpTableList = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitGrowingUpData>().ToList();
        }

        growingUpDataList = service.GetGrowUpPackaeg();

        // Rows are drawn when the package is active or the table has rows; only when both are
        // false does the view close itself.
        if (service.GrowUpPackageIsActivition() 
            || growingUpTableList.Count != 0 )
        {
            if (!OnlyButten)
            {
                CreateListAndSetButton();
            }
            else
            {
                // Used after a purchase or claim, when the rows already exist and only their
                // buttons change.
                OnlyUpdateButton();
            }
        }
        else
        {
            base.OnClose();
        }

        LoadingAnimation.Close();
        yield return null;
    }

    /// <summary>
    /// 創建清單 並且設定按紐資料
    /// </summary>
    private void CreateListAndSetButton()
    {
        // Without the grid or the template nothing is built, including the buy button state.
        if (grid == null || growingUpListItem == null)
        {
            return;
        }

        //調整清單數量
        int childCount = grid.gameObject.transform.childCount;

        if (childCount > growingUpTableList.Count)
        {
            // Removes surplus children from the end: with 6 children and 4 rows, indices 5 then 4
            // are destroyed.
            for (int i = childCount; i > growingUpTableList.Count; --i)
            {
                Transform lastChild = grid.gameObject.transform.GetChild(i - 1);
                NGUITools.Destroy(lastChild.gameObject);
            }
        }
        else if (growingUpTableList.Count > childCount)
        {
            // Adds the missing rows as copies of the template: with 3 children and 5 rows, clones
            // 3 and 4 are added, and "(Clone)" in each name becomes its index.
            for (int i = childCount; i < growingUpTableList.Count; ++i)
            {
                GameObject clone = NGUITools.AddChild(grid.gameObject, growingUpListItem);
                clone.name = clone.name.Replace("(Clone)", i.ToString());

                clone.SetActive(true);
            }
        }

        if (growingUpTableList.Count != grid.gameObject.transform.childCount)
        {
            // Only logs the mismatch; the loop below still indexes the children by row.
            Debug.LogError("UpdateTypeItem Count Error....");
        }

        for (int i = 0; i < growingUpTableList.Count; ++i)
        {
            Transform item = grid.gameObject.transform.GetChild(i);
            GrowingUpListItem listItemScript = item.GetComponent<GrowingUpListItem>();
            if (listItemScript == null)
            {
                // Rows lacking the component get one, so every row can be set.
                listItemScript = item.gameObject.AddComponent<GrowingUpListItem>();
            }

            //無該檔案時設置為要獲得(0)
            Packet.ValuePackage valuePackage = growingUpDataList.FirstOrDefault(x => x.id == growingUpTableList[i].level);
            if (valuePackage == null)
            {
                // Falls back to the first package entry, which needs a non-empty list; the open
                // wait guarantees that only when isFirst was set.
                valuePackage = growingUpDataList[0];
            }

            listItemScript.SetUI(growingUpTableList[i], valuePackage);
        }

        // Lays the grid out again after children were added or removed.
        grid.Reposition();

        // Puts the scroll view's panel one depth above this view's panel, so the list draws on top
        // of it.
        scrollView.panel.depth = panel.depth + 1;

        // Buying is open only while the list has a single entry whose finishTime isn't 1. E.g. one
        // entry with finishTime 0 enables the button and hides the sold-out stamp; any second
        // entry disables it.
        bool active = !(growingUpDataList[0].finishTime == 1 || growingUpDataList.Count > 1);//0:未購買 1: 已啟用 2:已購買
        soldOut.SetActive(!active);
        buyButton.isEnabled = active;

        // Shows the diamond price read from the parameter table.
        buyPackageCount.text = ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE).ToString();
    }

    /// <summary>
    /// 只更新按紐資料
    /// </summary>
    private void OnlyUpdateButton()
    {
        for (int i = 0; i < growingUpTableList.Count; ++i)
        {
            // Relies on CreateListAndSetButton having built one child per table row, since
            // GetChild(i) is called without a count check.
            Transform item = grid.gameObject.transform.GetChild(i);
            GrowingUpListItem listItemScript = item.GetComponent<GrowingUpListItem>();
            if (listItemScript == null)
            {
                listItemScript = item.gameObject.AddComponent<GrowingUpListItem>();
            }

            //無該檔案時設置為要獲得(0)
            var valuePackage = growingUpDataList.FirstOrDefault(x => x.id == growingUpTableList[i].level);
            if (valuePackage == null)
            {
                valuePackage = growingUpDataList[0];
            }

            listItemScript.SetButton(valuePackage);
        }

        grid.Reposition();

        bool active = !(growingUpDataList[0].finishTime == 1 || growingUpDataList.Count > 1);//0:未購買 1: 已啟用 2:已購買
        soldOut.SetActive(!active);
        buyButton.isEnabled = active;

        buyPackageCount.text = ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE).ToString();
    }

    #endregion OpenByResources

    #region Part 1 Button Click
    public void OnCliskBuyActivation()
    {
        // Checks the VIP level first, then the diamond balance against the price; both limits come
        // from the parameter table.
        if (TeldatiaModuleManager.dataModule.playerService.vipLevel >= (int)(ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_VIP_LEVEL)))
        {
            if (TeldatiaModuleManager.dataModule.bagService.itemEcoin.amount >= (int)(ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE)))
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);

                System.Action<Packet.Acquisition> callBack = (Packet.Acquisition res) =>
                {
                    // Refreshes only the buttons; the acquisition in the purchase reply isn't
                    // shown.
                    StartCoroutine(Initialize(true));
                };

                // Index 0 stands for the purchase, apart from the level indexes sent for claims.
                TeldatiaModuleManager.dataModule.packageSystemService.SendGrowUpPackageReceivePacket(0, callBack);
            }
            else
            {
                // Too few diamonds opens the diamond purchase window with the price.
                BuyDiamondWindow.OpenByResources((int)ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_PRICE));
            }
        }
        else
        {
            var title = TeldatiaModuleManager.dataModule.GetGameText("VIP_LEVEL_NOT_ENOUGH");
            var text = string.Format(
                        TeldatiaModuleManager.dataModule.GetGameText("GROWING_UP_PACKAGE_VIP_INSUFFICENT"),
                        (int)ParameterData.Find(ParameterEnum.GROWING_UP_DIAMOND_VIP_LEVEL));
            var button1 = TeldatiaModuleManager.dataModule.GetGameText("MESSAGE_BUTTON_TO_PREPAID");
            var button2 = TeldatiaModuleManager.dataModule.GetGameText("DAILY_REWARD_ECOIN_LATER");
            // The first button goes to the in-app store; the second has no action.
            NewMessageWindow.TwoButton(title, text, false,
                                        TeldatiaModuleManager.guiModule.ChangeViewToIapStore, null, button1, button2);
        }
    }
    #endregion

    #region Part 2 Button Press
    public void OnCliskReceiveButton(int index)
    {
        // -1 is a row's index before SetUI assigns a level.
        if (index == -1)
        {
            return;
        }

        // Claims only when the player level reaches the row level, the same test that shows a
        // row's receive button.
        if (TeldatiaModuleManager.dataModule.playerService.Level >= index)
        {
            LoadingAnimation.Open(LoadingAnimationType.NoMask);

            System.Action<Packet.Acquisition> callBack = (Packet.Acquisition res) =>
            {
                // Refreshes the buttons and opens the reward window with the returned acquisition.
                StartCoroutine(Initialize(true));
                RewardWindow.OpenByResources(res);

            };

            TeldatiaModuleManager.dataModule.packageSystemService.SendGrowUpPackageReceivePacket(index, callBack);
        }
    }
    #endregion

    /// <summary>
    /// 關閉時把按鈕的部分移除
    /// </summary>
    public override void OnClose()
    {
        TeldatiaModuleManager.dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
        base.OnClose();
    }
}
