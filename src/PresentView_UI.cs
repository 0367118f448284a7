/*
 * Runs a popup that sells three kinds of timed bundles, each shown as a cheaper left offer and a
 * dearer right offer: a level-up pack bought through the in-app purchase module, a diamond pack
 * paid in shop coins, and a material pack paid in an item currency. OpenByResources loads the
 * single instance or reuses it, then SelectPackageSystemStatic fills one panel. If that offer's
 * timer has run out, it first asks the server to reopen the offer. Filling a panel binds its buy,
 * change and close buttons through setOnBtnLogic. A buy either goes to the store directly or opens
 * a confirm dialog that sends a server buy packet, then grants rewards and moves on to the next
 * offer or closes. Update keeps the countdown label of the last selected panel in step with the
 * game clock, and a Live2D area with a talk bubble shows tip lines.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public partial class PresentView : FrontView
{

    #region property

    /// <summary>
    /// Shared confirm dialog for coin-paid and item-paid kits. setBuyWindowsInfo fills it. It is
    /// hidden again by its close and No buttons, by a successful buy, or when the coin shortfall
    /// popup opens.
    /// </summary>
    [SerializeField]
    private GameObject WindowsGameObject;

    /// <summary>
    /// Panel roots for the three bundle kinds. Only the one matching the selected type is switched
    /// on, and each is switched off again before the view closes or a reward window takes over.
    /// </summary>
    [SerializeField]
    private GameObject LevelUpdateGameObject_01;
    [SerializeField]
    private GameObject MoneyGodGameObject_02;
    [SerializeField]
    private GameObject MaterialGameObject_03;

    /// <summary>
    /// Holds the UIPlaySound that Start plays once when the view first starts.
    /// </summary>
    [SerializeField]
    private GameObject soundObject;

    #region 通用購買視窗

    [SerializeField]
    private UIButton Windows_BtnClose;
    [SerializeField]
    private UILabel Windows_DetailNameText;
    [SerializeField]
    private UILabel Windows_NumberCountNameText;
    [SerializeField]
    private UILabel Windows_MoneyCountNameText;
    [SerializeField]
    private UIButton Windows_BtnNo;
    [SerializeField]
    private UIButton Windows_BtnYes;
    [SerializeField]
    private UISprite Windows_UsedIcon;

    #endregion

    #region 升級禮包

    /// <summary>
    /// Countdown label. It first shows the end time, then Update rewrites it about once a second
    /// while this panel's type is the tracked one.
    /// </summary>
    [SerializeField]
    private UILabel LevelUpdate01_TimeText;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageTitleText;
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageList;
    /// <summary>
    /// Five item slots per side, matched by index 0 to 4 to the five kitItem and amount fields of a
    /// level-up kit. A slot is switched on only when the service reports a count other than -1 for
    /// it.
    /// </summary>
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageDetailObject01;
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageDetailObject02;
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageDetailObject03;
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageDetailObject04;
    [SerializeField]
    private GameObject LevelUpdate01_LiftPackageDetailObject05;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailName01;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailName02;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailName03;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailName04;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailName05;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailCount01;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailCount02;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailCount03;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailCount04;
    [SerializeField]
    private UILabel LevelUpdate01_LiftPackageDetailCount05;
    /// <summary>
    /// The buy button's click is rebound on every fill, so it always buys the id currently shown on
    /// the left.
    /// </summary>
    [SerializeField]
    private UIButton LevelUpdate01_LiftBtnBuy;
    [SerializeField]
    private UILabel LevelUpdate01_LiftBtnBuyNumberText;
    /// <summary>
    /// Banner and item list share one spot. The change button toggles both, so one of the two is
    /// visible at a time as long as they start in opposite states.
    /// </summary>
    [SerializeField]
    private UITexture LevelUpdate01_LiftBannerImg;
    /// <summary>
    /// Shows the store's currency code for the left price, or TWD when the store returns none.
    /// </summary>
    [SerializeField]
    public UILabel LevelUpdate01_LeftBtnCurrency;
    //--(右邊套裝)
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageTitleText;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageList;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageDetailObject01;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageDetailObject02;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageDetailObject03;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageDetailObject04;
    [SerializeField]
    private GameObject LevelUpdate01_RIghtPackageDetailObject05;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailName01;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailName02;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailName03;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailName04;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailName05;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailCount01;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailCount02;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailCount03;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailCount04;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtPackageDetailCount05;
    [SerializeField]
    private UIButton LevelUpdate01_RIghtBtnBuy;
    [SerializeField]
    private UILabel LevelUpdate01_RIghtBtnBuyNumberText;
    [SerializeField]
    private UITexture LevelUpdate01_RIghtBannerImg;
    [SerializeField]
    public UILabel LevelUpdate01_RightBtnCurrency;
    //--(右邊套裝)
    //--(關閉按鈕)
    [SerializeField]
    private UIButton LevelUpdate01_BtnChange;
    [SerializeField]
    private UIButton LevelUpdate01_BtnClose;

    #endregion

    #region 改善財政
    [SerializeField]
    private UILabel MoneyGod02_TimeText;
    [SerializeField]
    private UILabel MoneyGod02_LiftMoneyTitleText;
    /// <summary>
    /// Shows the pay-back range text, built from the lowest rangeMin and the highest rangeMax of
    /// the kit.
    /// </summary>
    [SerializeField]
    private UILabel MoneyGod02_LiftMoneyDetailText;
    /// <summary>
    /// Shows the price plus the bonus computed at the highest pay-back percentage, which is the
    /// most the buyer could get back.
    /// </summary>
    [SerializeField]
    private UILabel MoneyGod02_LiftGetMoneyDetailText;
    [SerializeField]
    private UIButton MoneyGod02_LiftBtnBuy;
    [SerializeField]
    private UILabel MoneyGod02_LiftBtnBuyNumberText;

    //--(右邊套裝)
    [SerializeField]
    private UILabel MoneyGod02_RightMoneyTitleText;
    [SerializeField]
    private UILabel MoneyGod02_RightMoneyDetailText;
    [SerializeField]
    private UILabel MoneyGod02_RightGetMoneyDetailText;
    [SerializeField]
    private UIButton MoneyGod02_RightBtnBuy;
    [SerializeField]
    private UILabel MoneyGod02_RightBtnBuyNumberText;
    //--(右邊套裝)

    //--(關閉按鈕)
    [SerializeField]
    private UIButton MoneyGod02_BtnChange;
    [SerializeField]
    private UIButton MoneyGod02_BtnClose;

    #endregion

    #region 資源包

    [SerializeField]
    private UILabel Material03_TimeText;
    [SerializeField]
    private UILabel Material03_LiftMaterialTitleText;
    /// <summary>
    /// Both sides show the same icon, looked up from the item whose id equals the material goods
    /// id.
    /// </summary>
    [SerializeField]
    private UITexture Material03_LiftMateriaItemIcon;
    /// <summary>
    /// Hidden on fill; the amount appears in the money text instead.
    /// </summary>
    [SerializeField]
    private UILabel Material03_LiftMateriaItemIconCount;
    [SerializeField]
    private UILabel Material03_LiftMateriaItemMoneyText;
    /// <summary>
    /// Sprite of the currency item the kit costs.
    /// </summary>
    [SerializeField]
    private UISprite Material03_LeftMaterialItemNeedIcon;
    [SerializeField]
    private UIButton Material03_LiftMateriaBtnBuy;
    [SerializeField]
    private UILabel Material03_LiftMateriaBtnBuyNumberText;

    //--(右邊套裝)
    [SerializeField]
    private UILabel Material03_RightMaterialTitleText;
    [SerializeField]
    private UITexture Material03_RightMateriaItemIcon;
    [SerializeField]
    private UILabel Material03_RightMateriaItemIconCount;
    [SerializeField]
    private UILabel Material03_RightMateriaItemMoneyText;
    [SerializeField]
    private UISprite Material03_RightMaterialItemNeedIcon;
    [SerializeField]
    private UIButton Material03_RightMateriaBtnBuy;
    [SerializeField]
    private UILabel Material03_RightMateriaBtnBuyNumberText;
    //--(右邊套裝)

    //--(關閉按鈕)
    [SerializeField]
    private UIButton Material03_BtnChange;
    [SerializeField]
    private UIButton Material03_BtnClose;

    #endregion

    #region Live2D

    /// <summary>
    /// Talk bubble background and text. SetLive2DTalkActive switches them together with the Live2D
    /// spot.
    /// </summary>
    [SerializeField]
    private UISprite TalkTextGameObject;
    [SerializeField]
    private UILabel TalkText;

    [SerializeField]
    [Tooltip("Live2D使用的坐標位置")]
    public GameObject Live2DPosition;

    /// <summary>
    /// Live2D model currently placed under Live2DPosition, or null. ChangeLive2DModel destroys it
    /// before placing another.
    /// </summary>
    private StoryCharLive2D partnerL2D = null;
    /// <summary>
    /// 內購SDK Invoker
    /// </summary>
    private IIapSdkModule iapModule;

    /// <summary>
    /// Asset id of the model now on screen, so ChangeLive2DModel can skip reloading the same one.
    /// It stays empty until a load succeeds.
    /// </summary>
    private string l2dAssetIdNow = string.Empty;

    #endregion

    #endregion

    #region Method

    /// <summary>
    /// Bundle type whose countdown Update refreshes. It is set at the end of each
    /// SelectPackageSystemStatic branch.
    /// </summary>
    private PackageSystemEnum.ePackageSystemType m_GetTimePackageSystemType;

    #region Treansition

    /// <summary>
    /// The one live instance, set in Awake and cleared in OnDestroy. OpenByResources reuses it
    /// instead of loading another.
    /// </summary>
    private static PresentView inst = null;

    /// <summary>
    /// True while the view is loading through OpenByResources, or while the instance exists and its
    /// GameObject is active. &amp;&amp; binds tighter than ||, so a launch in progress counts even
    /// while inst is still null.
    /// </summary>
    public static bool IsShowing
    {
        get
        {
            return isLaunching || inst != null && inst.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Registers the instance and caches the purchase module before any opening call can need them.
    /// </summary>
    private void Awake()
    {
        inst = this;
        // Cached once; every store price lookup and every level-up purchase goes through it.
        iapModule = TeldatiaModuleManager.iapSdkModule;//內購SDK模組
    }

    /// <summary>
    /// Callback for the material bundle. It is stored only once the material panel is actually
    /// shown, and it runs after each successful confirm-dialog purchase.
    /// </summary>
    private System.Action MaterialAction = null;

    /// <summary>
    /// Guards the asynchronous load. It is set before GetFrontView and cleared in OpenByScene, so a
    /// second call during the load is ignored instead of loading twice.
    /// </summary>
    static bool isLaunching = false;
    /// <summary>
    /// 透過Resource開啟
    /// </summary>
    /// <param name="e_PackageSystemType">套裝系統類型</param>
    /// <param name="MaterialAction">資源包要傳回去的功能0:首頁/1:物品庫</param>
    /// <param name="endFunc">關閉後功能</param>
    public static void OpenByResources(PackageSystemEnum.ePackageSystemType e_PackageSystemType
        , System.Action MaterialAction = null
        , System.Action endFunc = null)
    {
        // A call that arrives while loading is dropped, together with its type, its callback and
        // its endFunc.
        if (isLaunching) return;
        if (inst == null)
        {
            isLaunching = true;
            FrontView.GetFrontView<PresentView>((presentView) =>
            {
                // endFunc runs right after OpenByScene returns. When the panel needs a server
                // reopen, it fires before that reply arrives.
                presentView.OpenByScene(e_PackageSystemType, MaterialAction);
                if (endFunc != null)
                    endFunc();
            });
        }
        else
        {
            // A kept instance is reselected directly, replacing whatever panel state it had.
            inst.OpenByScene(e_PackageSystemType, MaterialAction);
            if (endFunc != null)
                endFunc();
        }
    }
    /// <summary>
    /// 開啟存在scene的禮包頁面
    /// </summary>
    private void OpenByScene(PackageSystemEnum.ePackageSystemType e_PackageSystemType, System.Action MaterialAction = null)
    {
        // Clearing the flag here ends the launching state on both the loaded path and the reused
        // path.
        isLaunching = false;
        Open();
        // Selection also sets the tracked countdown type and the tip lines that Update and
        // CatInfoTalk read.
        SelectPackageSystemStatic(e_PackageSystemType, MaterialAction);

        //Live2D
        SetLive2DTalkActive(true);
    }

    /// <summary>
    /// 開場打開音效
    /// </summary>
    private void Start()
    {
        // Unity calls Start once per instance, so the sound plays on first opening but not when a
        // kept instance is shown again; a missing component is skipped.
        UIPlaySound _PlaySound = soundObject.GetComponent<UIPlaySound>();
        if (_PlaySound != null)
            _PlaySound.Play();
    }


    /// <summary>
    /// Clearing inst lets the next OpenByResources load a fresh view.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        inst = null;
    }

    /// <summary>
    /// Seconds part last written to a countdown label. All three panels share it, and it starts at
    /// -1 so the first tick always writes.
    /// </summary>
    private int changeTimeSeconds = -1;
    private void Update()
    {
        if (IsShowing)
        {
            // StartCoroutine runs CatInfoTalk up to its yield break at once, so the flag it sets
            // back to true is cleared by the next line. As a result, a tip line is picked on the
            // first showing frame only.
            if (catTalkStart)
            {
                StartCoroutine(CatInfoTalk());
                catTalkStart = false;
            }
            // Each case shows the timeout text once the service reports the offer is over;
            // otherwise it shows a live countdown to the end time.
            switch (m_GetTimePackageSystemType)
            {
                case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:
                    if (TeldatiaModuleManager.dataModule.packageSystemService.getLevelUpdatePackageIsOver())
                        LevelUpdate01_TimeText.text = TeldatiaModuleManager.dataModule.GetGameText("CANTNOTBUY_TIMEOVER");
                    else
                    {
                        // Remaining time to the offer's end, measured against the game clock.
                        TimeSpan t = TeldatiaModuleManager.dataModule.packageSystemService.getLevelUpdatePackageReciprocalTime()
                            .Subtract(TeldatiaModuleManager.timeModule.Now);
                        // The label is rewritten only when the seconds part changes, so about once
                        // a second instead of every frame.
                        if (changeTimeSeconds != t.Seconds)
                        {
                            // TotalHours keeps whole days inside the hour figure. For 1 day 2 h 3
                            // min 4 s, TotalHours is 26.05, the cast gives 26, and the format
                            // receives 26, 3, 4.
                            int hours = (int)t.TotalHours;
                            LevelUpdate01_TimeText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT"), hours, t.Minutes, t.Seconds);
                            changeTimeSeconds = t.Seconds;
                        }
                    }
                    break;
                case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:
                    if (TeldatiaModuleManager.dataModule.packageSystemService.getSmallMoneyGodPackageIsOver())
                        MoneyGod02_TimeText.text = TeldatiaModuleManager.dataModule.GetGameText("CANTNOTBUY_TIMEOVER");
                    else
                    {
                        TimeSpan t = TeldatiaModuleManager.dataModule.packageSystemService.getSmallMoneyGodPackageReciprocalTime()
                            .Subtract(TeldatiaModuleManager.timeModule.Now);
                        if (changeTimeSeconds != t.Seconds)
                        {
                            int hours = (int)t.TotalHours;
                            MoneyGod02_TimeText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT"), hours, t.Minutes, t.Seconds);
                            changeTimeSeconds = t.Seconds;
                        }
                    }
                    break;
                case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:
                    if (TeldatiaModuleManager.dataModule.packageSystemService.getMaterialPackageIsOver())
                        Material03_TimeText.text = TeldatiaModuleManager.dataModule.GetGameText("CANTNOTBUY_TIMEOVER");
                    else
                    {
                        TimeSpan t = TeldatiaModuleManager.dataModule.packageSystemService.getMaterialPackageReciprocalTime()
                            .Subtract(TeldatiaModuleManager.timeModule.Now);
                        if (changeTimeSeconds != t.Seconds)
                        {
                            int hours = (int)t.TotalHours;
                            Material03_TimeText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT"), hours, t.Minutes, t.Seconds);
                            changeTimeSeconds = t.Seconds;
                        }
                    }
                    break;
            }

        }

    }

    /// <summary>
    /// 關閉選擇功能
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    #region 靜態功能

    /// <summary>
    /// Chooses and fills one bundle panel. When the service marks the offer over, it sends a reopen
    /// request for the current goods id and shows the panel only if errorCode is 0, with a loading
    /// overlay covering the wait. If there is no goods id, it shows the error popup. Tip lines and
    /// the tracked countdown type are set straight away, before any server reply.
    /// </summary>
    public void SelectPackageSystemStatic(PackageSystemEnum.ePackageSystemType e_PackageSystemType
        , System.Action MaterialAction = null)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;
        switch (e_PackageSystemType)
        {
            case PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type:
                if (m_dataModule.packageSystemService.getLevelUpdatePackageIsOver())
                {
                    // Level-up goods ids arrive as a collection; only the first is sent.
                    var tempList = m_dataModule.packageSystemService.getLevelUpdateGoodsPackageList().ToArray();
                    if (tempList.Length != 0)
                    {
                        // A reopen request carries finishTime -1; the reply's errorCode decides
                        // whether the panel appears.
                        Packet.ValuePackage m_ValuePackage = new Packet.ValuePackage()
                        {
                            type = Packet.ValuePackage.ValuePackageType.LevelUp,
                            finishTime = -1,
                            id = tempList[0]
                        };
                        // The NoMask overlay stays up until the reply callback closes it, on
                        // success or failure.
                        LoadingAnimation.Open(LoadingAnimationType.NoMask);
                        m_dataModule.packageSystemService.SendPackageOpenTimePacket(m_ValuePackage
                            , errorCode =>
                            {
                                if (errorCode == 0)
                                {
                                    setLevelUpdateListDetailInfo();
                                    LevelUpdateGameObject_01.SetActive(true);
                                }
                                else
                                {
                                    ShowMsgWindows();
                                }
                                LoadingAnimation.Close();
                            }
                        );
                    }
                    else
                        ShowMsgWindows();
                }
                else
                {
                    // The offer is still running, so the panel is filled and shown without
                    // contacting the server.
                    setLevelUpdateListDetailInfo();
                    LevelUpdateGameObject_01.SetActive(true);
                }
                // Set on every path of this case, even when an error popup appears instead of the
                // panel.
                catTalkList = m_dataModule.packageSystemService.getSelectiveKitTipData(PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type);
                m_GetTimePackageSystemType = PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type;
                break;
            case PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type:
                if (m_dataModule.packageSystemService.getSmallMoneyGodPackageIsOver())
                {
                    // For this kind the goods entry is a single id, and 0 means there is no offer
                    // to reopen.
                    if (m_dataModule.packageSystemService.getSmallMoneyGodGoodsPackageList() != 0)
                    {
                        Packet.ValuePackage m_ValuePackage = new Packet.ValuePackage()
                        {
                            type = Packet.ValuePackage.ValuePackageType.GodofWealth,
                            finishTime = -1,
                            id = m_dataModule.packageSystemService.getSmallMoneyGodGoodsPackageList()
                        };
                        LoadingAnimation.Open(LoadingAnimationType.NoMask);
                        m_dataModule.packageSystemService.SendPackageOpenTimePacket(m_ValuePackage
                            , errorCode =>
                            {
                                if (errorCode == 0)
                                {
                                    setMoneyGodDetailInfo();
                                    MoneyGodGameObject_02.SetActive(true);
                                    // Only this kind refreshes the package buttons after a
                                    // successful reopen.
                                    PackageSystemBtnLogic.UpdatePackages();
                                }
                                else
                                {
                                    ShowMsgWindows();
                                }
                                LoadingAnimation.Close();
                            }
                        );
                    }
                    else
                        ShowMsgWindows();
                }
                else
                {
                    setMoneyGodDetailInfo();
                    MoneyGodGameObject_02.SetActive(true);
                }
                catTalkList = m_dataModule.packageSystemService.getSelectiveKitTipData(PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type);
                m_GetTimePackageSystemType = PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type;
                break;
            case PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type:
                if (m_dataModule.packageSystemService.getMaterialPackageIsOver())
                {
                    if (m_dataModule.packageSystemService.getMaterialGoodsPackageList() != 0)
                    {
                        Packet.ValuePackage m_ValuePackage = new Packet.ValuePackage()
                        {
                            type = Packet.ValuePackage.ValuePackageType.Material,
                            finishTime = -1,
                            id = m_dataModule.packageSystemService.getMaterialGoodsPackageList()
                        };
                        LoadingAnimation.Open(LoadingAnimationType.NoMask);
                        m_dataModule.packageSystemService.SendPackageOpenTimePacket(m_ValuePackage
                            , errorCode =>
                            {
                                if (errorCode == 0)
                                {
                                    // The callback is stored only when the panel is really shown,
                                    // so a failed reopen leaves the previous one in place.
                                    this.MaterialAction = MaterialAction;
                                    setMaterialDetailInfo();
                                    MaterialGameObject_03.SetActive(true);
                                }
                                else
                                {
                                    ShowMsgWindows();
                                }
                                LoadingAnimation.Close();
                            }
                        );
                    }
                    else
                        ShowMsgWindows();
                }
                else
                {
                    this.MaterialAction = MaterialAction;
                    setMaterialDetailInfo();
                    MaterialGameObject_03.SetActive(true);
                }
                catTalkList = m_dataModule.packageSystemService.getSelectiveKitTipData(PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type);
                m_GetTimePackageSystemType = PackageSystemEnum.ePackageSystemType.Material_TypePackage_Type;
                break;
        }
    }

    /// <summary>
    /// Generic error popup whose callback closes the view.
    /// </summary>
    private void ShowMsgWindows()
    {
        NewMessageWindow.Basic(null, TeldatiaModuleManager.dataModule.GetGameText("FRIEND_UNKNOWN_ERROR"),
            false, OnClose);
    }


    #region 升級商品

    /// <summary>
    /// Reads both level-up kits for the first goods id, orders them by price, fills both sides and
    /// binds the buttons with their ids.
    /// </summary>
    private void setLevelUpdateListDetailInfo()
    {

        DataModule dataModule = TeldatiaModuleManager.dataModule;

        // The end time is shown as a clock time here. Update replaces it with a countdown once the
        // seconds part differs from the last value written.
        LevelUpdate01_TimeText.text = dataModule.packageSystemService.getLevelUpdatePackageReciprocalTime().ToString("HH:mm:ss");
        var tempList = dataModule.packageSystemService.getLevelUpdateGoodsPackageList().ToArray();
        // getLvUpPackageData takes an int, so the stored id is converted.
        SelectiveKitLevelData[] m_SelectiveKitLevelData = dataModule.packageSystemService.getLvUpPackageData(Convert.ToInt32(tempList[0]));
        SelectiveKitLevelData m_LiftSelectiveKitLevelData = null;
        SelectiveKitLevelData m_RightSelectiveKitLevelData = null;
        if (m_SelectiveKitLevelData.Length != 0)
        {
            #region 左右区分
            // The cheaper kit goes left and the dearer one right. For prices 990 and 330, the left
            // side gets the 330 kit; equal prices keep the table order.
            if (m_SelectiveKitLevelData[0].price > m_SelectiveKitLevelData[1].price)
            {
                m_LiftSelectiveKitLevelData = m_SelectiveKitLevelData[1];
                m_RightSelectiveKitLevelData = m_SelectiveKitLevelData[0];
            }
            else
            {
                m_LiftSelectiveKitLevelData = m_SelectiveKitLevelData[0];
                m_RightSelectiveKitLevelData = m_SelectiveKitLevelData[1];
            }
            #endregion
            if (m_LiftSelectiveKitLevelData != null || m_RightSelectiveKitLevelData != null)
            {
                setLiftLevelUpdateInfo(m_LiftSelectiveKitLevelData);
                setRightLevelUpdateInfo(m_RightSelectiveKitLevelData);
            }
            setOnBtnLogic(PresentView.ePackageSystemBtnType.LevelUpdateBtnType
                , m_LiftSelectiveKitLevelData.id, m_RightSelectiveKitLevelData.id);
        }
        else
            ShowMsgWindows();
    }

    /// <summary>
    /// Fills the left side: it shows each item slot whose count is not -1, then the banner, the
    /// title and a price. The price comes from the store using the platform's product id: the iOS
    /// id on iPhone, the Android id everywhere else. If GetProductPay returns -1, the kit's own
    /// price is shown; otherwise the store price is shown with two decimals, so 3.9 becomes "3.90".
    /// </summary>
    private void setLiftLevelUpdateInfo(SelectiveKitLevelData i_LiftLvUpDate)
    {
        long[] i_LongArray = TeldatiaModuleManager.dataModule.packageSystemService.getLvUpPackageItemCount(i_LiftLvUpDate);
        for (int index = 0; index < i_LongArray.Length; index++)
        {
            if (i_LongArray[index] != -1)
                setLiftLevelUpdateCountInfo(index, i_LiftLvUpDate);
        }
        GUIModule.SetTexture(LevelUpdate01_LiftBannerImg, i_LiftLvUpDate.iconSprites);
        LevelUpdate01_LiftPackageTitleText.text = i_LiftLvUpDate.name;
        string tempPrice = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            tempPrice = i_LiftLvUpDate.goodIdIos;
        else if (Application.platform == RuntimePlatform.Android)
            tempPrice = i_LiftLvUpDate.goodIdAndroid;
        else
            tempPrice = i_LiftLvUpDate.goodIdAndroid;
        //由商店取得為買些道具包
        double price = iapModule.GetProductPay(tempPrice);
        //取得當前幣值
        string currencyPrice = iapModule.GetProductCurrency(tempPrice);
        // -1 from the store means it knows no price for this product.
        LevelUpdate01_LiftBtnBuyNumberText.text = (price == -1d) ? i_LiftLvUpDate.price.ToString() : price.ToString("F2");
        LevelUpdate01_LeftBtnCurrency.text = string.IsNullOrEmpty(currencyPrice) ? "TWD" : currencyPrice;
    }

    /// <summary>
    /// Maps a slot index to that slot's name label, count label and object. Indexes outside 0 to 4
    /// change nothing.
    /// </summary>
    private void setLiftLevelUpdateCountInfo(int i_Count, SelectiveKitLevelData i_LiftLvUpDate)
    {
        switch (i_Count)
        {
            case 0:
                LevelUpdate01_LiftPackageDetailName01.text = i_LiftLvUpDate.kitItem1.name;
                LevelUpdate01_LiftPackageDetailCount01.text = i_LiftLvUpDate.amount1.ToString();
                LevelUpdate01_LiftPackageDetailObject01.SetActive(true);
                break;
            case 1:
                LevelUpdate01_LiftPackageDetailName02.text = i_LiftLvUpDate.kitItem2.name;
                LevelUpdate01_LiftPackageDetailCount02.text = i_LiftLvUpDate.amount2.ToString();
                LevelUpdate01_LiftPackageDetailObject02.SetActive(true);
                break;
            case 2:
                LevelUpdate01_LiftPackageDetailName03.text = i_LiftLvUpDate.kitItem3.name;
                LevelUpdate01_LiftPackageDetailCount03.text = i_LiftLvUpDate.amount3.ToString();
                LevelUpdate01_LiftPackageDetailObject03.SetActive(true);
                break;
            case 3:
                LevelUpdate01_LiftPackageDetailName04.text = i_LiftLvUpDate.kitItem4.name;
                LevelUpdate01_LiftPackageDetailCount04.text = i_LiftLvUpDate.amount4.ToString();
                LevelUpdate01_LiftPackageDetailObject04.SetActive(true);
                break;
            case 4:
                LevelUpdate01_LiftPackageDetailName05.text = i_LiftLvUpDate.kitItem5.name;
                LevelUpdate01_LiftPackageDetailCount05.text = i_LiftLvUpDate.amount5.ToString();
                LevelUpdate01_LiftPackageDetailObject05.SetActive(true);
                break;
        }
    }

    //右邊
    private void setRightLevelUpdateInfo(SelectiveKitLevelData i_RightLvUpDate)
    {
        // Mirrors the left side for the dearer kit, writing to the right-side labels and currency
        // field.
        long[] i_LongArray = TeldatiaModuleManager.dataModule.packageSystemService.getLvUpPackageItemCount(i_RightLvUpDate);
        for (int index = 0; index < i_LongArray.Length; index++)
        {
            if (i_LongArray[index] != -1)
                setRightLevelUpdateCountInfo(index, i_RightLvUpDate);
        }
        GUIModule.SetTexture(LevelUpdate01_RIghtBannerImg, i_RightLvUpDate.iconSprites);
        LevelUpdate01_RIghtPackageTitleText.text = i_RightLvUpDate.name;
        string tempPrice = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            tempPrice = i_RightLvUpDate.goodIdIos;
        else if (Application.platform == RuntimePlatform.Android)
            tempPrice = i_RightLvUpDate.goodIdAndroid;
        else
            tempPrice = i_RightLvUpDate.goodIdAndroid;
        //由商店取得為買些道具包
        double price = iapModule.GetProductPay(tempPrice);
        //取得當前幣值
        string currencyPrice = iapModule.GetProductCurrency(tempPrice);
        LevelUpdate01_RIghtBtnBuyNumberText.text = (price == -1d) ? i_RightLvUpDate.price.ToString() : price.ToString("F2");
        LevelUpdate01_RightBtnCurrency.text = string.IsNullOrEmpty(currencyPrice) ? "TWD" : currencyPrice;
    }

    /// <summary>
    /// Right-side counterpart of the slot mapping, with the same index rule.
    /// </summary>
    private void setRightLevelUpdateCountInfo(int i_Count, SelectiveKitLevelData i_RightLvUpDate)
    {
        switch (i_Count)
        {
            case 0:
                LevelUpdate01_RIghtPackageDetailName01.text = i_RightLvUpDate.kitItem1.name;
                LevelUpdate01_RIghtPackageDetailCount01.text = i_RightLvUpDate.amount1.ToString();
                LevelUpdate01_RIghtPackageDetailObject01.SetActive(true);
                break;
            case 1:
                LevelUpdate01_RIghtPackageDetailName02.text = i_RightLvUpDate.kitItem2.name;
                LevelUpdate01_RIghtPackageDetailCount02.text = i_RightLvUpDate.amount2.ToString();
                LevelUpdate01_RIghtPackageDetailObject02.SetActive(true);
                break;
            case 2:
                LevelUpdate01_RIghtPackageDetailName03.text = i_RightLvUpDate.kitItem3.name;
                LevelUpdate01_RIghtPackageDetailCount03.text = i_RightLvUpDate.amount3.ToString();
                LevelUpdate01_RIghtPackageDetailObject03.SetActive(true);
                break;
            case 3:
                LevelUpdate01_RIghtPackageDetailName04.text = i_RightLvUpDate.kitItem4.name;
                LevelUpdate01_RIghtPackageDetailCount04.text = i_RightLvUpDate.amount4.ToString();
                LevelUpdate01_RIghtPackageDetailObject04.SetActive(true);
                break;
            case 4:
                LevelUpdate01_RIghtPackageDetailName05.text = i_RightLvUpDate.kitItem5.name;
                LevelUpdate01_RIghtPackageDetailCount05.text = i_RightLvUpDate.amount5.ToString();
                LevelUpdate01_RIghtPackageDetailObject05.SetActive(true);
                break;
        }
    }

    #endregion

    #region 小富豪(鑽石)
    /// <summary>
    /// Loads the diamond kits for the current goods id, puts the cheaper one left, sets the end
    /// time label, then fills and binds both sides.
    /// </summary>
    private void setMoneyGodDetailInfo()
    {

        DataModule dataModule = TeldatiaModuleManager.dataModule;

        SelectiveKitDiamondData[] m_SelectiveKitDiamondData = dataModule.packageSystemService.getMoneyGodPackageData(dataModule.packageSystemService
            .getSmallMoneyGodGoodsPackageList());
        if (m_SelectiveKitDiamondData.Length != 0)
        {
            SelectiveKitDiamondData m_LiftKitDiamondData = null;
            SelectiveKitDiamondData m_RightKitDiamondData = null;

            #region 左右区分
            if (m_SelectiveKitDiamondData[0].price > m_SelectiveKitDiamondData[1].price)
            {
                m_LiftKitDiamondData = m_SelectiveKitDiamondData[1];
                m_RightKitDiamondData = m_SelectiveKitDiamondData[0];
            }
            else
            {
                m_LiftKitDiamondData = m_SelectiveKitDiamondData[0];
                m_RightKitDiamondData = m_SelectiveKitDiamondData[1];
            }
            #endregion

            MoneyGod02_TimeText.text = dataModule.packageSystemService.getSmallMoneyGodPackageReciprocalTime().ToString("HH:mm:ss");
            setLiftMoneyGodDetailInfo(m_LiftKitDiamondData);
            setRightMoneyGodDetailInfo(m_RightKitDiamondData);
            setOnBtnLogic(PresentView.ePackageSystemBtnType.MoneyGodBtnType
                , m_LiftKitDiamondData.id, m_RightKitDiamondData.id);
        }
        else
            ShowMsgWindows();
    }

    /// <summary>
    /// Shows the name, the pay-back range, the most coins returned and the price. The bonus is
    /// price × highest percentage / 100, rounded by Convert.ToInt32. For price 300 with ranges
    /// topping at 50, the ratio is 0.5, the bonus is 150, and the label reads 450.
    /// </summary>
    private void setLiftMoneyGodDetailInfo(SelectiveKitDiamondData i_SelectiveKitDiamondData)
    {
        int TopRange = getGodMoneyPackageTopRange(i_SelectiveKitDiamondData);
        int DownRange = getGodMoneyPackageDownRange(i_SelectiveKitDiamondData);
        double m_ratioValue = Convert.ToDouble(TopRange) / 100;
        int m_OtherMoney = Convert.ToInt32(i_SelectiveKitDiamondData.price * m_ratioValue);
        MoneyGod02_LiftMoneyTitleText.text = i_SelectiveKitDiamondData.name;
        MoneyGod02_LiftMoneyDetailText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("CALLBACKMONEY"), DownRange, TopRange);
        MoneyGod02_LiftGetMoneyDetailText.text = (i_SelectiveKitDiamondData.price + m_OtherMoney).ToString();
        MoneyGod02_LiftBtnBuyNumberText.text = i_SelectiveKitDiamondData.price.ToString();
    }

    /// <summary>
    /// Same computation as the left side, for the dearer kit.
    /// </summary>
    private void setRightMoneyGodDetailInfo(SelectiveKitDiamondData i_SelectiveKitDiamondData)
    {
        int TopRange = getGodMoneyPackageTopRange(i_SelectiveKitDiamondData);
        int DownRange = getGodMoneyPackageDownRange(i_SelectiveKitDiamondData);
        double m_ratioValue = Convert.ToDouble(TopRange) / 100;
        int m_OtherMoney = Convert.ToInt32(i_SelectiveKitDiamondData.price * m_ratioValue);
        MoneyGod02_RightMoneyTitleText.text = i_SelectiveKitDiamondData.name;
        MoneyGod02_RightMoneyDetailText.text = string.Format(TeldatiaModuleManager.dataModule.GetGameText("CALLBACKMONEY"), DownRange, TopRange);
        MoneyGod02_RightGetMoneyDetailText.text = (i_SelectiveKitDiamondData.price + m_OtherMoney).ToString();
        MoneyGod02_RightBtnBuyNumberText.text = i_SelectiveKitDiamondData.price.ToString();
    }

    #endregion

    #region 物資商店
    /// <summary>
    /// Loads the material kits for the current goods id, puts the cheaper one left, sets the end
    /// time label, then fills and binds both sides.
    /// </summary>
    private void setMaterialDetailInfo()
    {

        DataModule dataModule = TeldatiaModuleManager.dataModule;

        SelectiveKitMaterialData[] m_SelectiveKitMaterialData = dataModule.packageSystemService.getMaterialPackageData(dataModule.packageSystemService
            .getMaterialGoodsPackageList());
        if (m_SelectiveKitMaterialData.Length != 0)
        {
            SelectiveKitMaterialData m_LiftSelectiveKitMaterialData = null;
            SelectiveKitMaterialData m_RightSelectiveKitMaterialData = null;

            #region 左右区分
            if (m_SelectiveKitMaterialData[0].price > m_SelectiveKitMaterialData[1].price)
            {
                m_LiftSelectiveKitMaterialData = m_SelectiveKitMaterialData[1];
                m_RightSelectiveKitMaterialData = m_SelectiveKitMaterialData[0];
            }
            else
            {
                m_LiftSelectiveKitMaterialData = m_SelectiveKitMaterialData[0];
                m_RightSelectiveKitMaterialData = m_SelectiveKitMaterialData[1];
            }
            #endregion

            Material03_TimeText.text = dataModule.packageSystemService.getMaterialPackageReciprocalTime().ToString("HH:mm:ss");
            setLiftMaterialDetailInfo(m_LiftSelectiveKitMaterialData);
            setRightMaterialDetailInfo(m_RightSelectiveKitMaterialData);
            setOnBtnLogic(PresentView.ePackageSystemBtnType.MaterialBtnType
                , m_LiftSelectiveKitMaterialData.id, m_RightSelectiveKitMaterialData.id);
        }
        else
            ShowMsgWindows();
    }

    /// <summary>
    /// The icon comes from the item data whose id matches the goods id. MAIL_MULTIPLY formats the
    /// kit's item amount, and the price is paid in currencyItem.
    /// </summary>
    private void setLiftMaterialDetailInfo(SelectiveKitMaterialData i_SelectiveKitMaterialData)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;

        Material03_LiftMaterialTitleText.text = i_SelectiveKitMaterialData.name;
        GUIModule.SetTexture(Material03_LiftMateriaItemIcon, m_dataModule.LoadSourceData<ItemData>().FirstOrDefault(x => x.id ==
            m_dataModule.packageSystemService.getMaterialGoodsPackageList()).spriteName);
        Material03_LiftMateriaItemIconCount.gameObject.SetActive(false);
        Material03_LiftMateriaItemMoneyText.text = string.Format(m_dataModule.GetGameText("MAIL_MULTIPLY"), i_SelectiveKitMaterialData.itemAmount);
        Material03_LiftMateriaBtnBuyNumberText.text = i_SelectiveKitMaterialData.price.ToString();
        GUIModule.SetSprite(Material03_LeftMaterialItemNeedIcon, i_SelectiveKitMaterialData.currencyItem.spriteName);
    }

    /// <summary>
    /// Right-side fill, using the same sources as the left.
    /// </summary>
    private void setRightMaterialDetailInfo(SelectiveKitMaterialData i_SelectiveKitMaterialData)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;

        Material03_RightMaterialTitleText.text = i_SelectiveKitMaterialData.name;
        GUIModule.SetTexture(Material03_RightMateriaItemIcon, m_dataModule.LoadSourceData<ItemData>().FirstOrDefault(x => x.id ==
            m_dataModule.packageSystemService.getMaterialGoodsPackageList()).spriteName);
        Material03_RightMateriaItemIconCount.gameObject.SetActive(false);
        Material03_RightMateriaItemMoneyText.text = string.Format(m_dataModule.GetGameText("MAIL_MULTIPLY"), i_SelectiveKitMaterialData.itemAmount);
        Material03_RightMateriaBtnBuyNumberText.text = i_SelectiveKitMaterialData.price.ToString();
        GUIModule.SetSprite(Material03_RightMaterialItemNeedIcon, i_SelectiveKitMaterialData.currencyItem.spriteName);
    }
    #endregion

    #region 通用購買視窗
    /// <summary>
    /// Fills the shared confirm dialog for a coin-paid or item-paid kit and rebinds its buttons.
    /// Diamond kits show quantity 1 and the shop coin icon; material kits show their item amount
    /// and their currency icon. The ValuePackage built here, with finishTime -1, is captured by the
    /// Yes handler and passed to setBuyWindowsBtnLogic.
    /// </summary>
    private void setBuyWindowsInfo(PresentView.ePackageSystemBtnType i_PackageSystemType, long i_PackageId)
    {
        string tempName = string.Empty;
        string tempNumberName = string.Empty;
        string tempMoneyName = string.Empty;
        string tempSprites = string.Empty;
        Packet.ValuePackage m_ValuePackage = null;
        switch (i_PackageSystemType)
        {
            case PresentView.ePackageSystemBtnType.MoneyGodBtnType:
                SelectiveKitDiamondData tempSelectiveKitDiamondData = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitDiamondData>().FirstOrDefault
                (
                    x => x.id == i_PackageId
                );
                tempName = tempSelectiveKitDiamondData.name;
                tempNumberName = "1";
                tempMoneyName = tempSelectiveKitDiamondData.price.ToString();
                m_ValuePackage = new Packet.ValuePackage()
                {
                    type = Packet.ValuePackage.ValuePackageType.GodofWealth,
                    finishTime = -1,
                    id = i_PackageId
                };
                // Diamond kits are paid in shop coins, so the dialog shows that coin's sprite.
                tempSprites = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(Constants.ItemId.SHOP_COIN).spriteName;
                break;
            case PresentView.ePackageSystemBtnType.MaterialBtnType:
                SelectiveKitMaterialData tempSelectiveKitMaterialData = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitMaterialData>().FirstOrDefault
                (
                    x => x.id == i_PackageId
                );
                tempName = tempSelectiveKitMaterialData.name;
                tempNumberName = tempSelectiveKitMaterialData.itemAmount.ToString();
                tempMoneyName = tempSelectiveKitMaterialData.price.ToString();
                m_ValuePackage = new Packet.ValuePackage()
                {
                    type = Packet.ValuePackage.ValuePackageType.Material,
                    finishTime = -1,
                    id = i_PackageId
                };
                tempSprites = tempSelectiveKitMaterialData.currencyItem.spriteName;
                break;
        }
        Windows_DetailNameText.text = tempName;
        Windows_NumberCountNameText.text = tempNumberName;
        Windows_MoneyCountNameText.text = tempMoneyName;
        GUIModule.SetSprite(Windows_UsedIcon, tempSprites);

        #region 設定BTN觸發功能
        // Clearing before adding keeps one handler per button, however many times the dialog is
        // filled. A null button is skipped.
        Action<UIButton, EventDelegate.Callback> setOnClickFucAction = delegate(UIButton btn, EventDelegate.Callback clickEvent)
        {
            if (btn == null)
                return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };
        setOnClickFucAction(Windows_BtnClose, setBuyWindowsStatic);
        setOnClickFucAction(Windows_BtnNo, setBuyWindowsStatic);
        // Each fill replaces the Yes handler, so Yes always buys the kit chosen last.
        setOnClickFucAction(Windows_BtnYes, delegate()
        {
            setBuyWindowsBtnLogic(m_ValuePackage);
        });
        #endregion

    }
    #endregion

    #region 套裝按鈕設置

    /// <summary>
    /// Binds the given panel's buy, close and change buttons to the two kit ids. Level-up buys go
    /// straight to the store; the other two kinds open the confirm dialog. The close handlers
    /// differ: level-up also removes the package change event, diamonds only mark the first home
    /// entry, and materials do neither. All three hide the panel, refresh the home button and
    /// close.
    /// </summary>
    private void setOnBtnLogic(PresentView.ePackageSystemBtnType i_PackageSystemBtnType, long i_LiftPackageId, long i_RightPackageId)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;
        #region 設定BTN觸發功能
        Action<UIButton, EventDelegate.Callback> setOnClickFucAction = delegate(UIButton btn, EventDelegate.Callback clickEvent)
        {
            if (btn == null)
                return;
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, clickEvent);
        };
        switch (i_PackageSystemBtnType)
        {
            case PresentView.ePackageSystemBtnType.LevelUpdateBtnType:
                //等級
                int m_LV = m_dataModule.playerService.Level;
                setOnClickFucAction(LevelUpdate01_LiftBtnBuy, delegate()
                {
                    setLevelUpdateBtnLogic(i_LiftPackageId);
                });
                setOnClickFucAction(LevelUpdate01_RIghtBtnBuy, delegate()
                {
                    setLevelUpdateBtnLogic(i_RightPackageId);
                });
                setOnClickFucAction(LevelUpdate01_BtnClose, delegate()
                {
                    //標記第一次進首頁選項沒活動
                    m_dataModule.packageSystemService.getFirstInToHomeViewEvent();
                    // Only the level-up close removes the package change event.
                    m_dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
                    LevelUpdateGameObject_01.SetActive(false);
                    setBtnViewChange();
                    OnClose();
                });
                setOnClickFucAction(LevelUpdate01_BtnChange, delegate()
                {
                    setLevelUpdateBannerStatic();
                });
                break;
            case PresentView.ePackageSystemBtnType.MoneyGodBtnType:
                setOnClickFucAction(MoneyGod02_LiftBtnBuy, delegate()
                {
                    setMoneyGodBtnLogic(i_LiftPackageId);
                });
                setOnClickFucAction(MoneyGod02_RightBtnBuy, delegate()
                {
                    setMoneyGodBtnLogic(i_RightPackageId);
                });
                setOnClickFucAction(MoneyGod02_BtnClose, delegate()
                {
                    m_dataModule.packageSystemService.getFirstInToHomeViewEvent();
                    MoneyGodGameObject_02.SetActive(false);
                    setBtnViewChange();
                    OnClose();
                });
                setOnClickFucAction(MoneyGod02_BtnChange, delegate()
                {
                    setMoneyGodBannerStatic();
                });
                break;
            case PresentView.ePackageSystemBtnType.MaterialBtnType:
                setOnClickFucAction(Material03_LiftMateriaBtnBuy, delegate()
                {
                    setMaterialBtnLogic(i_LiftPackageId);
                });
                setOnClickFucAction(Material03_RightMateriaBtnBuy, delegate()
                {
                    setMaterialBtnLogic(i_RightPackageId);
                });
                setOnClickFucAction(Material03_BtnClose, delegate()
                {
                    MaterialGameObject_03.SetActive(false);
                    setBtnViewChange();
                    OnClose();
                });
                break;
        }
        #endregion
    }

    /// <summary>
    /// 首頁套裝系統監聽按鈕圖示
    /// </summary>
    public void setBtnViewChange()
    {
        // Has the home screen refresh its package button, then hides this view. The close paths
        // call this before OnClose.
        TeldatiaModuleManager.dataModule.packageSystemService.CtrlCtrlHomeViewBtnEvent();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 升級商品區
    /// </summary>
    private void setLevelUpdateBtnLogic(long i_PackageId)
    {
        // Opens the overlay, then asks the purchase module to buy the level-up kit by its id. In
        // the callback, errorCode 0 hides the panel, adds and shows the granted items, updates VIP
        // level and experience, tracks the buy and clears the level-up goods and end time. Code
        // 99999 runs the same closing steps without items or VIP updates, -1 shows nothing, and
        // any other code opens an error window. In every case the view hides and the change event
        // is removed.
        LoadingAnimation.Open(LoadingAnimationType.NoMask);
        //要求客戶端 與商店介接
        iapModule.BuyOneProductForPackageSystem(Convert.ToInt32(i_PackageId)
            , (errorCode, items, vipLevel /*新的VIP等級*/, vipExp /*新的VIP經驗*/) =>
            {
                if (errorCode == 0)
                {
                    LevelUpdateGameObject_01.SetActive(false);
                    SetLive2DTalkActive(false);
                    // Null items skip the bag update and reward display, but VIP values and
                    // tracking still update.
                    if (items != null)
                    {
                        TeldatiaModuleManager.dataModule.bagService.AddAcquisition(items);
                        // The five kit items are passed so ShowGetItemMsg can check each one for a
                        // full bag.
                        SelectiveKitLevelData m_SelectiveKitLevelData = TeldatiaModuleManager.dataModule.LoadSourceData<SelectiveKitLevelData>().FirstOrDefault(x => x.id == i_PackageId);
                        ItemData[] m_ItemDataArray = new ItemData[]
                        {
                            m_SelectiveKitLevelData.kitItem1,
                            m_SelectiveKitLevelData.kitItem2,
                            m_SelectiveKitLevelData.kitItem3,
                            m_SelectiveKitLevelData.kitItem4,
                            m_SelectiveKitLevelData.kitItem5
                        };
                        // ShowGetItemMsg does all its work before its first yield, so hiding the
                        // GameObject a few lines later does not cut it short.
                        StartCoroutine(ShowGetItemMsg(items, m_ItemDataArray));
                    }

                    // VIP level and experience come from the purchase reply even when items is
                    // null.
                    TeldatiaModuleManager.dataModule.playerService.vipLevel = vipLevel;
                    TeldatiaModuleManager.dataModule.playerService.vipExp = vipExp;

                    TrackingSdkManager.Inst.TrackingBuyLeveUpPackage(i_PackageId);
                    TeldatiaModuleManager.dataModule.packageSystemService.OnClearLevelUpdateGoodsPackageList();
                    TeldatiaModuleManager.dataModule.packageSystemService.setLvUpEndTime(0);
                }
                else if (errorCode == 99999)
                {
                    LevelUpdateGameObject_01.SetActive(false);
                    SetLive2DTalkActive(false);
                    // Cleanup for 99999 matches the success path but grants and shows nothing.
                    TrackingSdkManager.Inst.TrackingBuyLeveUpPackage(i_PackageId);
                    TeldatiaModuleManager.dataModule.packageSystemService.OnClearLevelUpdateGoodsPackageList();
                    TeldatiaModuleManager.dataModule.packageSystemService.setLvUpEndTime(0);
                }
                else if (errorCode != -1)
                {
                    NewMessageWindow.ErrorCode(TeldatiaModuleManager.dataModule.GetGameText("ERROR_MESSAGE_TITLE"), errorCode);
                }

                // The view is hidden for every error code, including when an error window is
                // shown.
                gameObject.SetActive(false);

                TeldatiaModuleManager.dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
                LoadingAnimation.Close();
            }
        );
    }

    /// <summary>
    /// Opens one notice for each kit item whose bag is full. Dismissing a notice does one of two
    /// things: if the acquisition is non-null and IsEmpty returns true, it goes to ShowItemMsg;
    /// otherwise it goes to checkLvUpPackageIsEnd. If no bag is full, the reward window opens
    /// straight away. The body finishes before yield return null.
    /// </summary>
    private IEnumerator ShowGetItemMsg(Packet.Acquisition i_Acquisition, ItemData[] itemList)
    {
        bool m_IsItemFull = false;
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;

        #region 檢查是否背包會滿了
        if (itemList != null)
        {
            foreach (ItemData item in itemList)
            {
                if (item != null)
                {
                    //檢查背包是否滿了
                    if (m_dataModule.bagService.IsItemFull(item.id))
                    {
                        m_IsItemFull = true;
                        NewMessageWindow.Basic(m_dataModule.GetGameText("STORE_FULL_TITLE")
                            , m_dataModule.GetGameText("KACHA_BAG_MAX_SEND_MAIL"), false, () =>
                             {
                                 if (i_Acquisition != null && i_Acquisition.IsEmpty())
                                 {
                                     ShowItemMsg(i_Acquisition);
                                 }
                                 else
                                 {
                                     checkLvUpPackageIsEnd();
                                 }
                             });
                    }
                }
            }
        }
        // The reward window opens directly only when no bag was full; otherwise the notice's
        // callback handles what follows.
        if (!m_IsItemFull)
        {
            ShowItemMsg(i_Acquisition);
        }
        #endregion
        yield return null;
    }

    /// <summary>
    /// Reward window whose close callback decides whether another level-up offer follows.
    /// </summary>
    private void ShowItemMsg(Packet.Acquisition i_Acquisition)
    {
        RewardWindow.OpenByResources(i_Acquisition, this.checkLvUpPackageIsEnd);
    }

    /// <summary>
    /// Called after a level-up reward. If ids remain in the goods list, it reselects the level-up
    /// panel and shows the talk area again. Otherwise it removes the change event, refreshes the
    /// home button, hides the view and closes.
    /// </summary>
    public void checkLvUpPackageIsEnd()
    {
        DataModule dataModule = TeldatiaModuleManager.dataModule;
        if (dataModule.packageSystemService.getLevelUpdateGoodsPackageList().Count != 0)
        {
            SelectPackageSystemStatic(PackageSystemEnum.ePackageSystemType.LevelUpdatePackage_Type);
            dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();

            SetLive2DTalkActive(true);
        }
        else
        {
            dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
            setBtnViewChange();
            OnClose();
        }
    }
    /// <summary>
    /// 小富豪(鑽石)區
    /// </summary>
    private void setMoneyGodBtnLogic(long i_PackageId)
    {
        // The dialog is filled before it is shown, so it never appears with the previous kit's
        // values.
        setBuyWindowsInfo(PresentView.ePackageSystemBtnType.MoneyGodBtnType, i_PackageId);
        WindowsGameObject.SetActive(true);
    }

    /// <summary>
    /// 物資商店
    /// </summary>
    /// <param name="i_PackageId"></param>
    private void setMaterialBtnLogic(long i_PackageId)
    {
        // Same order as for diamond kits: fill first, then show.
        setBuyWindowsInfo(PresentView.ePackageSystemBtnType.MaterialBtnType, i_PackageId);
        WindowsGameObject.SetActive(true);
    }

    /// <summary>
    /// Confirms a dialog purchase. The price and the stack that pays it come from table data by
    /// type: shop coins for diamond kits, the kit's currency item for material kits. A shortfall
    /// opens the diamond shop for coins or a guide window naming the item. An offer already over
    /// shows the timeout text. Otherwise the buy packet goes out under the overlay.
    /// </summary>
    private void setBuyWindowsBtnLogic(Packet.ValuePackage i_ValuePackage)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;
        bool isOver = false;
        int PackageMoney = 0;
        Packet.Pack m_pack = null;
        switch (i_ValuePackage.type)
        {
            case Packet.ValuePackage.ValuePackageType.GodofWealth:
                isOver = m_dataModule.packageSystemService.getSmallMoneyGodPackageIsOver();
                PackageMoney = m_dataModule.LoadSourceData<SelectiveKitDiamondData>().FirstOrDefault(x => x.id == i_ValuePackage.id)
                    .price;
                // The stack found here supplies both the amount held and the itemId, which decides
                // which shortfall window opens.
                m_pack = m_dataModule.bagService.FindByItemId(Constants.ItemId.SHOP_COIN);
                break;
            case Packet.ValuePackage.ValuePackageType.Material:
                isOver = m_dataModule.packageSystemService.getMaterialPackageIsOver();
                SelectiveKitMaterialData m_SelectiveKitMaterialData = m_dataModule.LoadSourceData<SelectiveKitMaterialData>().FirstOrDefault(x => x.id == i_ValuePackage.id);
                PackageMoney = m_SelectiveKitMaterialData.price;
                m_pack = m_dataModule.bagService.FindByItemId(m_SelectiveKitMaterialData.currencyItem.id);
                break;
        }
        // Compares the amount held with the price: 280 coins against a price of 300 is a
        // shortfall.
        if (m_pack.amount < PackageMoney)
        {
            if (m_pack.itemId == Constants.ItemId.SHOP_COIN)
            {
                PopupGuideWindow(PackageMoney);
            }
            else
                GuideWindow.OpenByResources(m_dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_TITLE"),
                    m_dataModule.GetGameText("STORE_MONEY_NOT_ENOUGH_WINDOW_MESSAGE"), m_pack.itemId);
        }
        else
        {
            // The timer is checked only after the money check passes, so a player short of money
            // sees the money window even for an expired offer.
            if (isOver)
            {
                MessageWindow.OpenByResources(MessageWindowTypeEnum.X, null, m_dataModule.GetGameText("CANTNOTBUY_TIMEOVER"));
            }
            else
            {
                LoadingAnimation.Open(LoadingAnimationType.NoMask);
                m_dataModule.packageSystemService.SendPackageBuyTypePacket(i_ValuePackage
                    , (errorCode, items) =>
                    {
                        if (errorCode == 0)
                        {
                            // A reply with no acquisitions skips BuyPackageback, so no local
                            // deduction or reward display happens.
                            if (items.Count != 0)
                                StartCoroutine(BuyPackageback(i_ValuePackage, items));
                            WindowsGameObject.SetActive(false);
                            // The material end time is set to 0, and any stored MaterialAction
                            // runs, after every successful dialog buy of either kit type.
                            TeldatiaModuleManager.dataModule.packageSystemService.setMaterialEndTime(0);
                            if (MaterialAction != null)
                                MaterialAction();

                            // Only diamond kits are reported to tracking here.
                            if (i_ValuePackage.type == Packet.ValuePackage.ValuePackageType.GodofWealth)
                                TrackingSdkManager.Inst.TrackingBuyTypePackage(i_ValuePackage.id);
                        }
                        // The overlay closes on every reply, including errors, which show nothing
                        // further here.
                        LoadingAnimation.Close();
                    }
                );
            }
        }
    }

    /// <summary>
    /// Deducts the shop coins for a diamond buy from the local bag.
    /// </summary>
    private void setReMoveMoney(int costAmount)
    {
        TeldatiaModuleManager.dataModule.bagService.RemoveItemByItemId(Constants.ItemId.SHOP_COIN, costAmount);
    }


    /// <summary>
    /// Highest rangeMax among the kit's pay-back ranges, or 0 when there are none; ranges [5,20]
    /// and [10,50] give 50. A value of 0 counts as not yet set.
    /// </summary>
    public int getGodMoneyPackageTopRange(SelectiveKitDiamondData i_SelectiveKitDiamondData)
    {
        int TopRange = 0;
        PayBackRangeData[] tempList = i_SelectiveKitDiamondData.payBackRange;
        if (tempList.Length != 0)
        {
            foreach (PayBackRangeData temp in tempList)
            {
                if (TopRange == 0)
                    TopRange = temp.rangeMax;
                else
                {
                    if (TopRange < temp.rangeMax)
                        TopRange = temp.rangeMax;
                }
            }
        }
        return TopRange;
    }

    /// <summary>
    /// Lowest rangeMin, where 0 means not yet set. Ranges [5,20] and [10,50] give 5, but mins 0
    /// then 10 give 10 because the 0 is overwritten.
    /// </summary>
    public int getGodMoneyPackageDownRange(SelectiveKitDiamondData i_SelectiveKitDiamondData)
    {
        int DownRange = 0;
        PayBackRangeData[] tempList = i_SelectiveKitDiamondData.payBackRange;
        if (tempList.Length != 0)
        {
            foreach (PayBackRangeData temp in tempList)
            {
                if (DownRange == 0)
                    DownRange = temp.rangeMin;
                else
                {
                    if (DownRange > temp.rangeMin)
                        DownRange = temp.rangeMin;
                }
            }
        }
        return DownRange;
    }


    /// <summary>
    /// Applies a successful dialog buy locally. For diamonds, it deducts the price in coins, finds
    /// the kit with the next order, and opens the chances window with a bonus at the service's
    /// ratioValue percent (price 300 at 20 gives 60); closing that window continues through
    /// getSmallMoneyGodPackageOtherMoney. For materials, each acquisition with packs hides the
    /// panel and opens a reward window; closing it deducts the currency, clears the offer, counts
    /// the buy and closes the view.
    /// </summary>
    private IEnumerator BuyPackageback(Packet.ValuePackage i_ValuePackage, List<Packet.Acquisition> items)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;
        switch (i_ValuePackage.type)
        {
            case Packet.ValuePackage.ValuePackageType.GodofWealth:
                SelectiveKitDiamondData m_NowKitDiamondData = m_dataModule.LoadSourceData<SelectiveKitDiamondData>()
                    .FirstOrDefault(x => x.id == i_ValuePackage.id);
                setReMoveMoney(m_NowKitDiamondData.price);
                // The next kit is the one whose order is one higher; the order value, not the id,
                // is handed on.
                int m_id = m_NowKitDiamondData.order;
                m_id++;
                SelectiveKitDiamondData m_NextKitDiamondData = m_dataModule.LoadSourceData<SelectiveKitDiamondData>()
                    .FirstOrDefault(x => x.order == m_id);

                long i_packageID = i_ValuePackage.id;
                SelectiveKitDiamondData m_MoneyGodPackageData = m_dataModule.LoadSourceData<SelectiveKitDiamondData>()
                    .FirstOrDefault(x => x.id == i_packageID);
                int TopRange = getGodMoneyPackageTopRange(m_MoneyGodPackageData);
                int DownRange = getGodMoneyPackageDownRange(m_MoneyGodPackageData);
                // Unlike the panel labels, which use the highest range, this bonus uses the
                // service's ratioValue.
                double m_ratioValue = Convert.ToDouble(TeldatiaModuleManager.dataModule.packageSystemService.ratioValue) / 100;
                int m_OtherMoney = Convert.ToInt32(m_MoneyGodPackageData.price * m_ratioValue);
                IAPStoreChancesWindow.OpenByResources(TopRange, DownRange, m_OtherMoney, m_dataModule.packageSystemService.ratioValue, () =>
                {
                    getSmallMoneyGodPackageOtherMoney(m_NextKitDiamondData, m_id);
                });
                MoneyGodGameObject_02.SetActive(false);

                SetLive2DTalkActive(false);
                break;
            case Packet.ValuePackage.ValuePackageType.Material:
                foreach (Packet.Acquisition i_Acquisition in items)
                {
                    // Acquisitions without packs open nothing; if several have packs, each opens
                    // its own reward window.
                    if (i_Acquisition.packs.Count != 0)
                    {
                        MaterialGameObject_03.SetActive(false);
                        SetLive2DTalkActive(false);
                        RewardWindow.OpenByResources(i_Acquisition, () =>
                        {
                            SelectiveKitMaterialData m_SelectiveKitMaterialData = m_dataModule.LoadSourceData<SelectiveKitMaterialData>().FirstOrDefault(x => x.id == i_ValuePackage.id);
                            m_dataModule.bagService.RemoveItemByItemId(m_SelectiveKitMaterialData.currencyItem.id, m_SelectiveKitMaterialData.price);
                            m_dataModule.packageSystemService.setMaterialGoodsPackageList(0);
                            m_dataModule.packageSystemService.setMaterialEndTime(0);
                            // The buy is counted only when a reward window is closed.
                            m_dataModule.packageSystemService.BuyMaterialCount++;
                            MaterialGameObject_03.SetActive(false);
                            setBtnViewChange();
                            OnClose();
                        });
                    }
                }
                break;
        }
        // Runs for both types, before any reward or chances window has been closed.
        m_dataModule.bagService.AddAcquisitions(items);
        m_dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
        yield return null;
    }

    /// <summary>
    /// If a next diamond kit exists and the offer is still running, it stores that kit's order as
    /// the new goods value, refreshes the home button and reselects the diamond panel. Otherwise it
    /// clears the end time and goods value, removes the change event and closes.
    /// </summary>
    public void getSmallMoneyGodPackageOtherMoney(SelectiveKitDiamondData m_NextKitDiamondData, int m_id)
    {
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;
        if (m_NextKitDiamondData != null && !m_dataModule.packageSystemService.getSmallMoneyGodPackageIsOver())
        {
            // The stored goods value is the next kit's order number; reselecting the panel reads
            // the goods value again.
            m_dataModule.packageSystemService.setSmallMoneyGodGoodsPackageList(m_id);
            m_dataModule.packageSystemService.CtrlCtrlHomeViewBtnEvent();
            SelectPackageSystemStatic(PackageSystemEnum.ePackageSystemType.SmallMoneyGodPackage_Type);
            MoneyGodGameObject_02.SetActive(true);

            SetLive2DTalkActive(true);
        }
        else
        {
            m_dataModule.packageSystemService.setSmallMoneyGodPackageEndTime(0);
            m_dataModule.packageSystemService.setSmallMoneyGodGoodsPackageList(0);
            m_dataModule.packageSystemService.ReMoveChangePackageBtnListEvent();
            MoneyGodGameObject_02.SetActive(false);
            setBtnViewChange();
            OnClose();
        }
    }
    #region 切換靜態
    /// <summary>
    /// Flips the banner and the list on both sides. With each pair starting in opposite states, one
    /// press swaps the banner for the list and a second press swaps back.
    /// </summary>
    private void setLevelUpdateBannerStatic()
    {
        LevelUpdate01_LiftBannerImg.gameObject.SetActive(!LevelUpdate01_LiftBannerImg.gameObject.activeSelf ? true : false);
        LevelUpdate01_RIghtBannerImg.gameObject.SetActive(!LevelUpdate01_RIghtBannerImg.gameObject.activeSelf ? true : false);

        LevelUpdate01_LiftPackageList.gameObject.SetActive(!LevelUpdate01_LiftPackageList.gameObject.activeSelf ? true : false);
        LevelUpdate01_RIghtPackageList.gameObject.SetActive(!LevelUpdate01_RIghtPackageList.gameObject.activeSelf ? true : false);
    }

    private void setMoneyGodBannerStatic()
    {
        setPackageSystemActiveStatic();
    }

    //抑制介面冒頭
    private void setPackageSystemActiveStatic()
    {
        // Hides the whole view when it is visible and shows it when it is hidden.
        this.gameObject.SetActive(!this.gameObject.activeSelf ? true : false);
    }

    /// <summary>
    /// Hides the confirm dialog without buying.
    /// </summary>
    private void setBuyWindowsStatic()
    {
        WindowsGameObject.SetActive(false);
    }

    #endregion

    #endregion

    #endregion

    #region Live2D

    //切換abconfig中現有的模型(限定使用)
    //此功能因為會放大爆音效,改成帶入自己Asset的模型
    private void ChangeLive2DModel(string assetId)
    {

        // Loads a Live2D prefab by asset id under Live2DPosition. The id is recorded only after
        // the model is created, so a failed load leaves the recorded id unchanged and a later call
        // with the same id tries again.
        DataModule m_dataModule = TeldatiaModuleManager.dataModule;

        //判斷你要放置的資產是否已經在螢幕上
        if (l2dAssetIdNow == assetId)
            return;

        //刪除舊的模型(HomepageManager掛的)
        if (partnerL2D != null)
        {
            // The old model is removed before any new load starts, even if the new load later
            // fails.
            NGUITools.Destroy(partnerL2D.gameObject);
            partnerL2D = null;
        }

        //沒帶入任何ID的話
        if (assetId == string.Empty)
        {
            if (partnerL2D != null)
            {
                NGUITools.Destroy(partnerL2D.gameObject);
                partnerL2D = null;
            }
            return;
        }

        //坐標移到存放位置
        if (Live2DPosition != null)
        {
            // Loading is asynchronous, so partnerL2D stays null until the prefab arrives. A null
            // prefab or a failed creation leaves no model.
            StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(assetId, prefab =>
            {
                if (prefab == null)
                {
                    return;
                }

                // The created model is parented under Live2DPosition and shown with the main
                // camera and the default expression.
                partnerL2D = CreateUtils.CreateByPrefab<StoryCharLive2D>(prefab, Live2DPosition.transform, true);
                if (partnerL2D == null)
                    return;
                partnerL2D.ShowLive2D(Camera.main);
                partnerL2D.ShowLive2DExpression(StoryEnum.Expression.Default);
                l2dAssetIdNow = assetId;
            })
            );
        }
    }

    /// <summary>
    /// With no tip lines it shows a fixed text. Otherwise it steps to the next line before showing
    /// and wraps around: with three lines and catTalkNext 0, it shows index 1, then 2, then 0.
    /// </summary>
    private System.Collections.IEnumerator CatInfoTalk()
    {
        if (catTalkList.Count == 0)
            TalkText.text = TeldatiaModuleManager.dataModule.GetGameText("LOGIN_REGISTER_SUCCESS_WINDOW_DESC");
        else
        {
            catTalkNext++;
            // Past the last index it wraps back to 0.
            if (catTalkNext > catTalkList.Count - 1)
                catTalkNext = 0;
            TalkText.text = catTalkList[catTalkNext].ToString();
        }
        catTalkStart = true;
        yield break;
    }

    private int catTalkNext = 0;
    /// <summary>
    /// Tip lines for the selected type, set by SelectPackageSystemStatic. CatInfoTalk reads Count,
    /// so this must be set before the first Update while the view is showing.
    /// </summary>
    private List<string> catTalkList;
    private bool catTalkStart = true;

    /// <summary>
    /// Opens the diamond shop asking for the needed coins and hides the confirm dialog. Choosing No
    /// closes this view. Closing the shop refreshes the home UI; any exception from that refresh is
    /// caught and logged, for the case where the home page is not available.
    /// </summary>
    private void PopupGuideWindow(int needECoin)
    {

        DataModule m_dataModule = TeldatiaModuleManager.FindModule<DataModule>();

        string messageFrom = m_dataModule.GetGameText("DAILY_REWARD_ECOIN_NOT_ENOUGH");
        string messageContent = m_dataModule.GetGameText("DAILY_REWARD_ECOIN_LATER");
        string buttonGo = m_dataModule.GetGameText("DAILY_REWARD_ECOIN_GO_STORE");
        // No closes this whole view, not just the shop.
        Action OnClickNo = delegate
        {
            OnClose();
        };
        Action OnCloseAction = delegate
        {
            try
            {
                HomepageManager.manager.homepageView.UpdateHomeUI();
            }
            catch (Exception)
            {
                TeldatiaDebug.Log("狀況1(正常):若在裝備畫面開啟,不用刷新首頁vip升級後相關介面 或 狀況2:首頁vip升級後相關介面有掉物件");
            }
        };
        // The amount passed is the full kit price, not the difference from what the player holds.
        BuyDiamondWindow.OpenByResources(needECoin,  OnCloseAction, null, OnClickNo);
        WindowsGameObject.SetActive(false);
    }

    #endregion

    /// <summary>套裝按鈕選項</summary>
    public enum ePackageSystemBtnType : int
    {
        /// <summary>
        /// None is -1, so the other entries number from 0, and MAX is 4, the count of real entries.
        /// </summary>
        None = -1,
        LevelUpdateBtnType,  //升級商品
        MoneyGodBtnType,     //改善財政
        MaterialBtnType,     //資源包
        BuyWindowsBtnType,   //通用購買視窗
        MAX,
    }

    #endregion

    #region Live2D 文字

    /// <summary>
    /// The Live2D spot, bubble and text show or hide together. They are hidden while reward windows
    /// are up and shown again when a panel is reselected.
    /// </summary>
    private void SetLive2DTalkActive(bool ishow)
    {
        Live2DPosition.gameObject.SetActive(ishow);
        TalkTextGameObject.gameObject.SetActive(ishow);
        TalkText.gameObject.SetActive(ishow);
    }
    #endregion

}
