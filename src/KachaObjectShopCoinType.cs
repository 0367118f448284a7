/*
 * Drives one shop kacha entry panel: it sets the banner, activity badge, background and arrow
 * sprites for the entry's kacha type, and pages through a combined list of preview partners and
 * equipment items, showing a CG, a camera model and a stat panel for the current page.
 * SetKachaObject, and UpdateActivity through the service event registered in Init, rebuild the
 * display. Update turns the page every few seconds unless a detail window is open, and counts down
 * to the next free draw. A page change goes through NextShowIndex, which skips partners whose
 * assets are not ready, and then ShowModel, which returns borrowed CGs to KachaSystem before
 * taking new ones. The panel also overrides single and ten-draw cost display during sales, shows
 * ten-draw guarantee progress, and shows rank data for a charts activity that matches the entry's
 * client type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TeldatiaData;

public class KachaObjectShopCoinType : KachaObjectBase
{
    /// <summary>
    /// Seconds of idle time before Update moves to the next page; every manual or automatic page
    /// change resets the timer, so a click restarts the full interval.
    /// </summary>
    private const float CHANGE_PAGE_PER_SEC = 6f;

    /// <summary>
    /// Pages in display order, all partner previews first and then all equipment previews, stored
    /// as object; ShowModel and NextShowIndex test each entry's runtime type to decide how to show
    /// it, and showIndex indexes into this list.
    /// </summary>
    private List<object> showModels;

    //Type Banner
    [SerializeField]
    private UISprite typeBannerImg;
    [SerializeField]
    private GameObject activityingImg;

    //武將或裝備
    [SerializeField]
    private UISprite detailBg;
    [SerializeField]
    private UISprite jobIcon;
    [SerializeField]
    private UILabel nameText;
    [SerializeField]
    private UIGrid starsParent;
    [SerializeField]
    private GameObject[] stars;

    //Page
    [SerializeField]
    private UIButton prevButton;
    /// <summary>
    /// Not serialized: InitUI fetches it from prevButton, and SetPageButton calls MakePixelPerfect
    /// on it, so InitUI has to run before SetPageButton.
    /// </summary>
    private UISprite prevButtonSprite;
    [SerializeField]
    private UIButton nextButton;
    private UISprite nextButtonSprite;

    [Tooltip("必中文字圖示")]
    public UISprite mustHaveMsgSprite;

    //武將資訊
    [SerializeField]
    private GameObject partnerUI;
    [SerializeField]
    private UILabel partnerPhysicalAtkValue;
    [SerializeField]
    private UILabel partnerMagicAtkValue;
    [SerializeField]
    private UILabel partnerPhysicalDefValue;
    [SerializeField]
    private UILabel partnerMagicDefValue;

    //裝備資訊
    [SerializeField]
    private GameObject equipmentUI;
    [SerializeField]
    private GameObject equipmentSuitButton;
    [SerializeField]
    private UISprite equipmenJobTitle;
    [SerializeField]
    private UILabel[] equipAbilityName;
    [SerializeField]
    private UILabel[] equipAbilityValue;
    
    //武將模型
    [SerializeField]
    private Transform partnerRef;
    [SerializeField]
    private Transform paracleteRef;
    [SerializeField]
    private Transform partnerCgParent;
    /// <summary>
    /// CG instance borrowed from KachaSystem for currentPartner; ShowModel hands it back through
    /// RecycleCG under that partner's id before showing another page.
    /// </summary>
    private GameObject partnerCg;
    
    //裝備模型
    [SerializeField]
    private KachaEquipmentPartnerCgAnim equipmentPartnerCgParent;
    /// <summary>
    /// CG list borrowed from KachaSystem for currentEquipJob; while it is non-null it must be
    /// returned through RecycleEquipmentPartnerCG under the same job key.
    /// </summary>
    private List<Transform> equipmentPartnerCgs;

    //顯示狀態
    private int showIndex = 0;
    /// <summary>
    /// Grows only while no detail window is open; compared against CHANGE_PAGE_PER_SEC in Update.
    /// </summary>
    private float changePageTimer = 0;

    /// <summary>
    /// Kept so the partner, equipment and holy treasure detail buttons can pass the shown data to
    /// their windows.
    /// </summary>
    private PartnerData currentPartner = null;
    private ItemData currentEquipment = null;
    /// <summary>
    /// Job of the equipment CGs on show; ShowModel fetches new CGs only when an item's lockType
    /// differs from it, and RecycleEquipmentPartnerCG sets it to -1 so the next equipment page
    /// fetches again.
    /// </summary>
    private int currentEquipJob;

    #region 聖物顯示參數
    private HallowsData currentHolyTreasure = null;

    public GameObject HolyTreasureUI;
    public UILabel HolyTreasureName;
    public Transform HolyTreasurePartnerRef;
    public Transform HolyTreasureparacleteRef;
    public KachaEquipmentPartnerCgAnim holyPartnerCgAnim;
    #endregion

    #region 活動排名參數
    [Tooltip("活動用物件，顯示開關用")]
    public GameObject rankTop;
    [Tooltip("活動排名")]
    public UILabel rankLabel;
    [Tooltip("活動積分")]
    public UILabel rankPointLabel;
    [Tooltip("活動榜單轉跳按鈕")]
    public UIButton GotoChartsbtn;

    [Tooltip("紅點驚嘆號")]
    public GameObject RemindObject;
    #endregion

    #region 十次累積參數
    [Tooltip("十次抽完必中一次文字")]
    public UILabel tenKachaWillGetOneText;
    [Tooltip("十次抽剩餘次數Bar條")]
    public UISprite tenKachaBar;
    [Tooltip("十次抽獲得道具圖示")]
    public UISprite tenKachaRewardType;
    [Tooltip("十次累積功能上層開關用")]
    public GameObject tenKachaAccumulate;
    #endregion

    /// <summary>
    /// Reads the previous detail before the base call replaces it, then rebuilds the banner,
    /// activity state, background, arrow sprites, current page and rank panel for the new detail.
    /// It differs from UpdateActivity in recycling equipment CGs on a detail change and in
    /// refreshing the rank panel.
    /// </summary>
    public override void SetKachaObject(Packet.KachaDetail newKachaDetail, KachaObject _kachaObject)
    {
        Packet.KachaDetail oldKachaDetail = base.kachaDetail;
        base.SetKachaObject(newKachaDetail, _kachaObject);

        // The detail held before the base call is compared with the new one. When they differ,
        // the equipment-partner CGs shown for the previous detail are
        // returned to KachaSystem before the new models are built.
        if (oldKachaDetail != null && oldKachaDetail != newKachaDetail)
        {
            RecycleEquipmentPartnerCG();
        }

        ShowTitle();
        SetActivityStatus();
        SetDetailBg();
        SetPageButton();
        ShowModel();
        UpdateRankData();
    }

    /// <summary>
    /// Resets paging and detail-window state, then subscribes UpdateActivity to the kacha service's
    /// activity event; OnDestroy removes that subscription.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        // InitShowModels has to come first, because InitUI reads showModels.Count to show the
        // arrows only when there are at least two pages.
        InitShowModels();
        InitUI();

        showIndex = 0;
        changePageTimer = 0;
        isShowDetailWindow = false;

        TeldatiaModuleManager.dataModule.kachaService.RegisterUpdateActivityEvent(UpdateActivity);

        if (GotoChartsbtn != null)
        {
            // Clearing before adding leaves exactly one OnGotoChartsSystemClick handler, even when
            // Init runs more than once.
            this.GotoChartsbtn.onClick.Clear();
            EventDelegate.Add(this.GotoChartsbtn.onClick, OnGotoChartsSystemClick);
        }
    }

    private void InitShowModels()
    {
        // Partners come before items; with 2 partners and 3 items, indices 0 and 1 are partners
        // and 2 to 4 are items.
        showModels = new List<object>();
        showModels.AddRange(showPartnerDatas.Select(x => x as object).ToList());
        showModels.AddRange(showEquipmentDatas.Select(x => x as object).ToList());
    }

    /// <summary>
    /// Hides every detail widget until ShowModel fills them in, and caches the arrow sprites if
    /// they are not yet cached.
    /// </summary>
    private void InitUI()
    {
        typeBannerImg.enabled = false;
        activityingImg.SetActive(false);
        detailBg.enabled = false;
        jobIcon.enabled = false;
        nameText.text = string.Empty;
        starsParent.gameObject.SetActive(false);
        prevButton.gameObject.SetActive(showModels != null && showModels.Count > 1);
        nextButton.gameObject.SetActive(showModels != null && showModels.Count > 1);
        if (prevButtonSprite == null)
        {
            prevButtonSprite = prevButton.GetComponent<UISprite>();
        }
        if (nextButtonSprite == null)
        {
            nextButtonSprite = nextButton.GetComponent<UISprite>();
        }
        partnerUI.SetActive(false);
        equipmentUI.SetActive(false);
        equipmentSuitButton.SetActive(false);
        HolyTreasureUI.SetActive(false);
    }

    public void OnDestroy()
    {
        // Unsubscribes so the service no longer calls UpdateActivity on this destroyed object.
        TeldatiaModuleManager.dataModule.kachaService.RemoveUpdateActivityEvent(UpdateActivity);
    }

    private void ShowTitle()
    {
        typeBannerImg.spriteName = kachaObject.GetKachaTitleImage();
        typeBannerImg.enabled = true;
    }

    /// <summary>
    /// The ten-draw accumulation widget shows only while the service reports a running double
    /// activity for this kacha type and returns it; its trulyType picks the partner, equipment or
    /// either-kind guarantee display, and every other path hides the widget.
    /// </summary>
    private void SetActivityStatus()
    {
        IKachaService kachaService = TeldatiaModuleManager.dataModule.kachaService;
        bool isDoubleActive = kachaService.IsDoubleActiveTime(kachaDetail.kachaType);
        bool isSaleActive = kachaService.IsSaleActiveTime(kachaDetail.kachaType);
        UpdateActivityImg();
        if (isDoubleActive)
        {
            Packet.KachaDoubleActivity activity = kachaService.GetDoubleActivityNow(kachaDetail.kachaType);
            if (activity != null)
            {
                switch (activity.trulyType)
                {
                    case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_PARTNER:
                        ShowAccumulateCharacter();
                        break;
                    case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_EQUIP:
                        ShowAccumulateEquip();
                        break;
                    case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_BOTH:
                        ShowAccumulateCharOrEquip();
                        break;
                    case Constants.KachaPlayerPrefs.DOUBLE_ACTIVE_NONE:
                    default:
                        HideAccumulateMessage();
                        break;
                }
            }
            else
            {
                HideAccumulateMessage();
            }
        }
        else
        {
            HideAccumulateMessage();
        }
    }

    public void UpdateActivityImg()
    {
        // Badge visibility is decided by the service from the whole detail, not only from the
        // type.
        activityingImg.SetActive(TeldatiaModuleManager.dataModule.kachaService.IsShowActivity(kachaDetail));
    }

    /// <summary>
    /// Activity, shop coin and equipment kachas share one box sprite and friend kachas use another;
    /// any other type throws NotSupportedException, which stops SetKachaObject or UpdateActivity
    /// before the page buttons and the model are set.
    /// </summary>
    private void SetDetailBg()
    {
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType) ||
            Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType) ||
            Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
        {
            detailBg.spriteName = "ImgNewsBox_001";
            detailBg.enabled = true;
        }
        else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
        {
            detailBg.spriteName = "ImgNewsBox_002";
            detailBg.enabled = true;
        }
        else
        {
            throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
        }
    }

    /// <summary>
    /// Uses the same type grouping as SetDetailBg; a type outside these groups throws here too.
    /// </summary>
    private void SetPageButton()
    {
        if (Constants.KachaPlayerPrefs.IsActivityKacha(kachaDetail.kachaType) ||
            Constants.KachaPlayerPrefs.IsShopCoinKacha(kachaDetail.kachaType) ||
            Constants.KachaPlayerPrefs.IsEquipKacha(kachaDetail.kachaType))
        {
            // All four state sprites of both arrows get the normal arrow first, and the next line
            // then switches the pressed state to the active arrow.
            prevButton.normalSprite = prevButton.hoverSprite = prevButton.pressedSprite = prevButton.disabledSprite = nextButton.normalSprite = nextButton.hoverSprite = nextButton.pressedSprite = nextButton.disabledSprite = "BtnArrowNormal";
            prevButton.pressedSprite = prevButton.pressedSprite = nextButton.pressedSprite = "BtnArrowActive";
        }
        else if (Constants.KachaPlayerPrefs.IsFriendKacha(kachaDetail.kachaType))
        {
            prevButton.normalSprite = prevButton.hoverSprite = prevButton.pressedSprite = prevButton.disabledSprite = nextButton.normalSprite = nextButton.hoverSprite = nextButton.pressedSprite = nextButton.disabledSprite = "BtnArrowGNormal";
            prevButton.pressedSprite = prevButton.pressedSprite = nextButton.pressedSprite = "BtnArrowGActive";
        }
        else
        {
            throw new NotSupportedException("未知的kachaType：" + kachaDetail.kachaType);
        }

        // Resizes both arrows to match the sprites that were just assigned.
        prevButtonSprite.MakePixelPerfect();
        nextButtonSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Tears down the current page first: returns the partner CG, clears the partner and equipment
    /// panels, and clears this type's camera models. It then shows showModels[showIndex] according
    /// to its runtime type. Equipment CGs are returned on partner and hallow pages, but kept across
    /// equipment pages that share a job.
    /// </summary>
    public override void ShowModel()
    {
        if (partnerCg != null && currentPartner != null)
        {
            KachaSystem.Inst.RecycleCG(currentPartner.id, partnerCg);
        }
        partnerCg = null;
        currentPartner = null;
        ShowCharDetail(null);

        currentEquipment = null;
        ShowEquipmentDetail(null);

        KachaSystem.KachaCameraManager.Clear(kachaDetail.kachaType);
        // With no pages nothing is shown after the teardown, and the index below is never read.
        if (showModels.Count <= 0)
        {
            return;
        }

        if (showModels[showIndex] is PartnerData)
        {
            RecycleEquipmentPartnerCG();

            PartnerData partnerData = ((PartnerData)showModels[showIndex]);
            if (partnerData == null)
            {
                TeldatiaDebug.LogWarning("KachaObject.ShowModel()：顯示的角色 " + partnerData.id + " 為null！Page = " + showIndex);
                return;
            }

            currentPartner = partnerData;
            partnerCg = KachaSystem.Inst.GetCG(partnerData.id);
            // GetCG may return null; the stat panel and camera model are still shown without the
            // CG.
            if (partnerCg != null)
            {
                // Parents the CG under partnerCgParent at local zero before making it visible.
                CreateUtils.SetParent(partnerCg.transform, partnerCgParent, Vector3.zero);
                partnerCg.SetActive(true);
            }
            ShowCharDetail(partnerData);
            KachaSystem.KachaCameraManager.ShowPartnerModel(kachaDetail.kachaType, partnerData, partnerRef, paracleteRef);
        }
        else if (showModels[showIndex] is ItemData)
        {
            ItemData itemData = ((ItemData)showModels[showIndex]);
            if (itemData == null)
            {
                TeldatiaDebug.LogWarning("KachaObject.ShowModel()：顯示的道具 " + itemData.id + " 為null！Page = " + showIndex);
                return;
            }

            // Hallow items show the holy treasure panel in place of the equipment panel, using
            // data looked up by itemData.value.
            if (itemData.type == (int)ITEM_TYPE.HALLOW)
            {
                RecycleEquipmentPartnerCG();
                currentHolyTreasure = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(itemData.value);
                ShowHolyTreasureDetail(currentHolyTreasure);
                KachaSystem.KachaCameraManager.ShowHolyTreasureModel(kachaDetail.kachaType, itemData, partnerRef, paracleteRef);
            }
            else
            {
                currentEquipment = itemData;
                // Items with lockType 1, 1, 2 in a row: the first fetches the job-1 CGs, the
                // second reuses them, and the third returns them and fetches the job-2 CGs.
                if (currentEquipJob != itemData.lockType)
                {
                    RecycleEquipmentPartnerCG();

                    currentEquipJob = itemData.lockType;
                    equipmentPartnerCgs = KachaSystem.Inst.GetEquipmentCG(currentEquipJob);
                    if (equipmentPartnerCgs != null)
                    {
                        equipmentPartnerCgParent.ShowCgs(equipmentPartnerCgs);
                    }
                }
                ShowEquipmentDetail(itemData);
                KachaSystem.KachaCameraManager.ShowItemModel(kachaDetail.kachaType, itemData, partnerRef, paracleteRef);
            }
        }
    }

    /// <summary>
    /// A null argument clears the partner widgets and the holy treasure panel. Otherwise it shows
    /// the job icon, the name, stars up to initialRank, and the stats at the maximum level and
    /// rank, with the highest stats in yellow.
    /// </summary>
    private void ShowCharDetail(PartnerData partnerData)
    {
        if (partnerData == null)
        {
            partnerUI.SetActive(false);
            jobIcon.enabled = false;
            nameText.text = string.Empty;
            starsParent.gameObject.SetActive(false);
            HolyTreasureUI.SetActive(false);
            return;
        }

        partnerUI.SetActive(true);
        jobIcon.enabled = true;
        TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partnerData.jobType.iconAtlas, partnerData.jobIconSprite);
        nameText.text = partnerData.name;

        starsParent.gameObject.SetActive(true);
        // Stars below initialRank are active; with initialRank 3 and five star objects, stars 0 to
        // 2 show. Reposition then closes the gaps in the grid.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < partnerData.initialRank);
        }
        starsParent.Reposition();
        
        // Stats are taken at the maximum knight level from the parameter table and at the
        // partner's rankMax, so the preview shows fully grown values.
        int maxLevel = Convert.ToInt32(ParameterData.Find(ParameterEnum.MAX_KNIGHT_LEVEL));
        int maxRank = partnerData.rankMax;
        PartnerNakedAbility partnerAbility = TeldatiaModuleManager.dataModule.partnerService.GetPartnerNakedAbility(partnerData.id, maxLevel, maxRank);
        // When no ability data is found, all four stats read "0" and keep their previous colors.
        if (partnerAbility == null)
        {
            partnerPhysicalAtkValue.text = partnerMagicAtkValue.text = partnerPhysicalDefValue.text = partnerMagicDefValue.text = "0";
            TeldatiaDebug.LogWarning("KachaObject.ShowCharDetail()：找不到對應的 PartnerBaseData，PartnerID = " + partnerData.id);
        }
        else
        {
            partnerPhysicalAtkValue.text = partnerAbility.physicalAtk.ToString();
            partnerMagicAtkValue.text = partnerAbility.magicAtk.ToString();
            partnerPhysicalDefValue.text = partnerAbility.physicalDef.ToString();
            partnerMagicDefValue.text = partnerAbility.magicDef.ToString();

            // A descending sorted copy puts the maximum at tempList[0], and every stat equal to it
            // is marked, so ties all turn yellow; stats 120, 80, 120, 60 make physical attack and
            // physical defence yellow.
            List<int> statusValueList = new List<int>() { partnerAbility.physicalAtk, partnerAbility.magicAtk, partnerAbility.physicalDef, partnerAbility.magicDef };
            List<int> tempList = new List<int>(statusValueList);
            tempList.Sort((o1, o2) => o2.CompareTo(o1));
            List<int> maxValueIndex = new List<int>();
            for (int j = 0; j < statusValueList.Count; ++j)
            {
                if (statusValueList[j].Equals(tempList[0]))
                {
                    maxValueIndex.Add(j);
                }
            }
            partnerPhysicalAtkValue.color = maxValueIndex.Contains(0) ? Color.yellow : Color.white;
            partnerMagicAtkValue.color = maxValueIndex.Contains(1) ? Color.yellow : Color.white;
            partnerPhysicalDefValue.color = maxValueIndex.Contains(2) ? Color.yellow : Color.white;
            partnerMagicDefValue.color = maxValueIndex.Contains(3) ? Color.yellow : Color.white;
        }
    }

    /// <summary>
    /// Stars are hidden for every equipment page. A null argument clears the equipment panel, job
    /// icon, name and holy treasure panel. The suit button appears only for EQUIPMENT items with a
    /// non-empty suit; the job icon and title are set only for non-Common lockType.
    /// </summary>
    private void ShowEquipmentDetail(ItemData itemData)
    {
        starsParent.gameObject.SetActive(false);
        if (itemData == null)
        {
            equipmentUI.SetActive(false);
            jobIcon.enabled = false;
            nameText.text = string.Empty;
            HolyTreasureUI.SetActive(false);
            return;
        }
        
        equipmentUI.SetActive(true);
        equipmentSuitButton.SetActive(itemData.type == (int)ITEM_TYPE.EQUIPMENT && itemData.suit != null && itemData.suit.Length > 0);
        bool isJobEquip = itemData.lockType != (int)Constants.ItemDataLockType.Common;
        if (isJobEquip)
        {
            JobData jobData = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);
            // With no job data, the method logs and returns before the name and abilities are
            // filled in.
            if (jobData == null)
            {
                TeldatiaDebug.LogWarning("KachaObject.ShowEquipmentDetail()：裝備道具「" + itemData.id + "」找不到對應的JobData！");
                return;
            }
            jobIcon.spriteName = jobData.icon;
            jobIcon.enabled = true;
            equipmenJobTitle.spriteName = GetEquipmenJobTitleSprite(itemData.lockType);
        }
        nameText.text = itemData.name;

        // Level is (forgingLevelMax - forgingLevel) / interval + 1; with max 20, current 0 and
        // interval 5 this gives 5.
        int equipLevel = Convert.ToInt32((itemData.forgingLevelMax - itemData.forgingLevel) / ParameterData.Find(ParameterEnum.EQUIPMENT_LEVELUP_INTERVAL) + 1);
        int equipInitialRank = itemData.rankMax;
        Dictionary<string, int> abilityDic = TeldatiaModuleManager.dataModule.equipService.GetEquipAbilityNameAndValueDic(itemData, equipLevel, equipInitialRank);
        int index = 0;
        // Fills the label slots in the dictionary's enumeration order; entries beyond the number
        // of slots are logged and not shown.
        foreach (KeyValuePair<string, int> pair in abilityDic)
        {
            if (index < equipAbilityName.Length)
            {
                equipAbilityName[index].text = pair.Key;
                equipAbilityValue[index].text = pair.Value.ToString();
                ++index;
            }
            else
            {
                TeldatiaDebug.LogWarning("KachaObject.ShowEquipmentDetail()：裝備能力超出容許顯示數量！能力type = " + pair.Key + " ,能力值 = " + pair.Value + "！");
            }
        }
    }

    /// <summary>
    /// 顯示聖物的數據
    /// </summary>
    private void ShowHolyTreasureDetail(HallowsData holyTreasureData)
    {
        // A null argument hides the panel and clears the shared name label.
        if (holyTreasureData == null)
        {
            HolyTreasureUI.SetActive(false);
            nameText.text = string.Empty;
            return;
        }

        HolyTreasureUI.SetActive(true);
        nameText.text = holyTreasureData.name;
    }

    /// <summary>
    /// Does nothing unless equipment CGs are borrowed; returns them under the job they were fetched
    /// for, stops the holder's rotation, and sets the job to -1 so the next equipment page fetches
    /// fresh CGs.
    /// </summary>
    private void RecycleEquipmentPartnerCG()
    {
        if (equipmentPartnerCgs != null)
        {
            KachaSystem.Inst.RecycleEquipmentCG(currentEquipJob, equipmentPartnerCgs);
            equipmentPartnerCgs = null;
            equipmentPartnerCgParent.StopRotate();
            currentEquipJob = -1;
        }
    }

    /// <summary>
    /// Does nothing until a detail is set. Auto paging pauses while isShowDetailWindow is true,
    /// which the detail-button handlers set and OnDetailClose clears.
    /// </summary>
    private void Update()
    {
        if (kachaDetail == null)
        {
            return;
        }

        if (!isShowDetailWindow)
        {
            changePageTimer += Time.deltaTime;
            if (changePageTimer >= CHANGE_PAGE_PER_SEC)
            {
                // OnNextButtonClick resets the timer even when no other page qualifies and the
                // index stays the same.
                OnNextButtonClick();
            }
        }

        // Counts down to the next free draw only while its label is visible; once the time is
        // reached, ShowKachaButton replaces the countdown.
        if (nextFreeTime.gameObject.activeInHierarchy)
        {
            TimeSpan span = kachaDetail.NextFreeTime - TeldatiaModuleManager.timeModule.Now;
            if (span.TotalMilliseconds <= 0)
            {
                ShowKachaButton();
            }
            else
            {
                // Days are folded into hours with no zero padding; 1 day 2 h 5 m 9 s shows as
                // "26:5:9".
                int hour = span.Days * 24 + span.Hours;
                GUIModule.SetupText(nextFreeTime, string.Format("{0}:{1}:{2}", hour, span.Minutes, span.Seconds));
            }
        }
    }

    /// <summary>
    /// Handler for the service's activity event; it runs the same rebuild as SetKachaObject,
    /// without recycling equipment CGs and without refreshing the rank panel.
    /// </summary>
    public void UpdateActivity()
    {
        ShowTitle();
        SetActivityStatus();
        SetDetailBg();
        SetPageButton();
        ShowModel();
    }

    /// <summary>
    /// During sale time, discount_type 1 or 2 applies the sale to single draws while sale tiers
    /// remain: the red sale price is cost[singleCount] and the black price is the normal
    /// singleCost. With cost [50, 80], a count of 1 shows 80 and a count of 2 falls back to the
    /// base display.
    /// </summary>
    protected override void SetupCostCount()
    {
        IKachaService kachaService = TeldatiaModuleManager.dataModule.kachaService;
        if (kachaService.IsSaleActiveTime(kachaDetail.kachaType))
        {
            Packet.KachaSaleActivity saleActive = kachaService.GetSaleActive(kachaDetail.kachaType);
            int singleCount = kachaService.GetKachaSingleSaleCount(kachaDetail.kachaType);
            if ((saleActive.discount_type == 1 || saleActive.discount_type == 2) && singleCount < saleActive.cost.Count)
            {
                if (singleKachaNoSaleActivity != null)
                {   
                    singleKachaNoSaleActivity.SetActive(false);
                }
                if (singleKachaWithSaleActivity != null)
                {   
                    singleKachaWithSaleActivity.SetActive(true);
                }
                if (singleKachaWithSaleActivitySaleRequireAmount != null)
                {
                    singleKachaWithSaleActivitySaleRequireAmount.text = string.Format("[ff0000]{0}[-]", saleActive.cost[singleCount].ToString());
                }
                if (singleKachaWithSaleActivityRequireAmount != null)
                {
                    singleKachaWithSaleActivityRequireAmount.text = string.Format("[000000]{0}[-]", kachaDetail.singleCost.ToString());
                }
                ItemData costItemData = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(kachaObject.GetCostTypeItemID());
                GUIModule.SetSprite(singleKachaWithSaleRequireImg, costItemData.spriteName);
            }
            else
            {
                base.SetupCostCount();
            }
        }
        else
        {
            base.SetupCostCount();
        }
    }

    /// <summary>
    /// Same as the single-draw case, but discount_type 1 or 3 applies, and the sale price is ten
    /// times the tier; with cost [30, 40] and tenCount 0 it shows 300.
    /// </summary>
    protected override void SetupTenCostCount()
    {
        IKachaService kachaService = TeldatiaModuleManager.dataModule.kachaService;
        if (kachaService.IsSaleActiveTime(kachaDetail.kachaType))
        {
            Packet.KachaSaleActivity saleActive = kachaService.GetSaleActive(kachaDetail.kachaType);
            int tenCount = kachaService.GetKachaTenSaleCount(kachaDetail.kachaType);
            if ((saleActive.discount_type == 1 || saleActive.discount_type == 3) && tenCount < saleActive.cost.Count)
            {
                if (tenKachaNoSaleActivity != null)
                {   
                    tenKachaNoSaleActivity.SetActive(false);
                }
                if (tenKachaWithSaleActivity != null)
                {   
                    tenKachaWithSaleActivity.SetActive(true);
                }
                GUIModule.SetupText(tenKachaWithSaleActivityRequireAmount, string.Format("[000000]{0}[-]", kachaDetail.tenCost.ToString()));
                GUIModule.SetupText(tenKachaWithSaleActivitySaleRequireAmount, string.Format("[ff0000]{0}[-]", (saleActive.cost[tenCount] * 10).ToString()));
            }
            else
            {
                base.SetupTenCostCount();
            }
        }
        else
        {
            base.SetupTenCostCount();
        }
    }

    /// <summary>
    /// Re-renders only when another page qualifies, but always restarts the auto-page timer.
    /// </summary>
    public void OnPrevButtonClick()
    {
        int nextIndex = NextShowIndex(false);
        if (nextIndex != showIndex)
        {
            showIndex = nextIndex;
            ShowModel();
        }
        changePageTimer = 0;
    }

    public void OnNextButtonClick()
    {
        int nextIndex = NextShowIndex(true);
        if (nextIndex != showIndex)
        {
            showIndex = nextIndex;
            ShowModel();
        }
        changePageTimer = 0;
    }

    /// <summary>
    /// Walks up to Count steps in the given direction with wraparound, so the current page is
    /// checked last; items qualify at once, while partners need both a CG and a model present in
    /// KachaSystem. With 4 pages and showIndex 0, going backward tries 3, 2, 1, 0. If nothing
    /// qualifies, or the list is empty, showIndex is returned unchanged.
    /// </summary>
    private int NextShowIndex(bool isPositive)
    {
        for (int offset = 1; offset <= showModels.Count; offset++)
        {
            int index;
            if (isPositive)
            {
                index = (showIndex + offset) % showModels.Count;
            }
            else
            {
                index = (showIndex - offset + showModels.Count) % showModels.Count;
            }

            if (showModels[index] is PartnerData)
            {
                PartnerData partner = showModels[index] as PartnerData;
                if (KachaSystem.Inst.PeekCG(partner.id) && KachaSystem.Inst.PeekModel(partner.id))
                {
                    return index;
                }
            }
            else if (showModels[index] is ItemData)
            {
                return index;
            }
        }
        return showIndex;
    }

    /// <summary>
    /// Pauses auto paging until the window calls back into OnDetailClose.
    /// </summary>
    public void OnClick_PartnerDetailButton()
    {
        isShowDetailWindow = true;
        KachaPartnerDetailWindow.OpenByResources(currentPartner, OnDetailClose);
    }

    public void OnClick_EquipmentDetailButton()
    {
        isShowDetailWindow = true;
        KachaEquipmentSuitWindow.OpenByResources(currentEquipment, OnDetailClose);
    }

    public void OnClick_HolyTreasureButton()
    {
        isShowDetailWindow = true;
        KachaHolyWindow.OpenByResources(currentHolyTreasure, OnDetailClose);
    }

    public void OnDetailClose()
    {
        isShowDetailWindow = false;
    }

    /// <summary>
    /// Maps a job lockType to its title sprite; only Soldier, Archer and Magician are handled, and
    /// any other value throws. ShowEquipmentDetail calls it only for non-Common items.
    /// </summary>
    private string GetEquipmenJobTitleSprite(int jobType)
    {
        switch (jobType)
        {
            case (int)Constants.ItemDataLockType.Soldier: return "ImgTitleSoldier";
            case (int)Constants.ItemDataLockType.Archer: return "ImgTitleShooting";
            case (int)Constants.ItemDataLockType.Magician: return "ImgTitleMagic";
            default: throw new NotSupportedException("未知的jobType：" + jobType);
        }
    }

    /// <summary>
    /// 重整抽卡介面的排名資訊
    /// </summary>
    public void UpdateRankData()
    {
        // The rank panel shows only when the service has charts, a detail is set, and
        // GetChartsDetail finds an activity in progress. A rank or point value of 0 shows as "-".
        // The reminder dot follows the exchange or global reward state, and is updated only when
        // the charts button is assigned.
        DataModule service = TeldatiaModuleManager.dataModule;
        Packet.ChartsActivityDetail swap = null;
        if (service.kachaService.HasCharts() && kachaDetail != null)
        {
            swap = GetChartsDetail();
            if (swap != null)
            {
                rankTop.SetActive(true);
                int chartRank = service.kachaService.ChartRank;
                GUIModule.SetupText(rankLabel, chartRank == 0 ? "-" : chartRank.ToString());
                long rankPoint = service.kachaService.ChartsRankPoint;
                GUIModule.SetupText(rankPointLabel, rankPoint == 0 ? "-" : rankPoint.ToString());

                if (GotoChartsbtn != null)
                {
                    if (service.chartsService.HasExchangeReward(swap.activityId) || service.chartsService.HasGlobalReward(swap.activityId))
                    {
                        this.RemindObject.gameObject.SetActive(true);
                    } else
                    {
                        this.RemindObject.gameObject.SetActive(false);
                    }
                }
                
            }
            else
            {
                rankTop.SetActive(false);
            }
        }
        else
        {
            rankTop.SetActive(false);
        }
    }

    ///<summary>
    ///取得當前抽卡Type對應且進行中的排行活動
    ///</summary>
    private Packet.ChartsActivityDetail GetChartsDetail()
    {
        // ActivityTime maps to Kacha_1, CharactorCoin to Kacha_3 and EquipCoin to Kacha_4, with
        // Kacha_1 as the fallback for the last two; other client types get no activity. The
        // fallback applies only when the first lookup returns null, not when that activity is
        // outside its time window.
        Constants.KachaPlayerPrefs.KachaClientType swap = kachaDetail.ClientType;
        IChartsService service = TeldatiaModuleManager.dataModule.chartsService;
        long servertime = TeldatiaModuleManager.timeModule.ConvertToServerTime(TeldatiaModuleManager.timeModule.Now);
        Packet.ChartsActivityDetail chartActDetail = null;
        switch (swap)
        {
            case Constants.KachaPlayerPrefs.KachaClientType.ActivityTime:
                chartActDetail = service.GetChartsActivityDetailByType((int)Packet.ChartsActivityDetail.Type.Kacha_1);
                break;
            case Constants.KachaPlayerPrefs.KachaClientType.CharactorCoin:
                chartActDetail = service.GetChartsActivityDetailByType((int)Packet.ChartsActivityDetail.Type.Kacha_3);
                if (chartActDetail == null)
                {
                    chartActDetail = service.GetChartsActivityDetailByType((int)Packet.ChartsActivityDetail.Type.Kacha_1);
                }
                break;
            case Constants.KachaPlayerPrefs.KachaClientType.EquipCoin:
                chartActDetail = service.GetChartsActivityDetailByType((int)Packet.ChartsActivityDetail.Type.Kacha_4);
                if (chartActDetail == null)
                {
                    chartActDetail = service.GetChartsActivityDetailByType((int)Packet.ChartsActivityDetail.Type.Kacha_1);
                }
                break;
        }
        // The window is half-open: an activity counts from startTime up to, but not including,
        // endTime in server time.
        if (chartActDetail != null && chartActDetail.startTime <= servertime && servertime < chartActDetail.endTime)
        {
            return chartActDetail;
        }
        else
        {
            return null;
        }
    }
    
    ///<summary>
    ///導到活動子頁面
    ///</summary>
    public void OnGotoChartsSystemClick()
    {
        // Without a detail, or without a matching activity in progress, it opens the charts
        // system's main view; otherwise it opens that activity's child view.
        if (kachaDetail == null)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
        }
        else
        {
            Packet.ChartsActivityDetail detail = GetChartsDetail();
            if (detail != null)
            {
                TeldatiaModuleManager.guiModule.ChangeViewToChartsSystemChild(detail.activityId);
            }
            else
            {
                TeldatiaModuleManager.guiModule.ChangeViewToChartsSystem();
            }
        }
    }

    /// <summary>
    /// Does nothing when the accumulation widget is unassigned. The bar is tenKachaCounting /
    /// maxMustTrunCount, so 7 of 10 fills 0.7 and the text reports 3 remaining; at or above the
    /// maximum, the lit sprite and the guaranteed message show. The partner-only and equipment-only
    /// variants below follow the same steps with their own sprites and text keys.
    /// </summary>
    private void ShowAccumulateCharOrEquip()
    {
        if (tenKachaAccumulate != null)
        {
            tenKachaAccumulate.SetActive(true);
        }
        else
        {
            return;
        }

        int tenCount = kachaDetail.tenKachaCounting;
        int MAX = kachaDetail.maxMustTrunCount;
        tenKachaBar.fillAmount = tenCount / (float)MAX;
        if (tenCount < MAX)
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgPartnerEquipBlack");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_LAST_TIME_MUST_CHAR_OR_EQUIP", MAX - tenCount));
        }
        else
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgPartnerEquipLight");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_MUST_ONE_CHAR_OR_EQUIP"));
        }
    }

    /// <summary>
    /// Same progress logic as ShowAccumulateCharOrEquip, using the partner-only sprites and text
    /// keys.
    /// </summary>
    private void ShowAccumulateCharacter()
    {
        if (tenKachaAccumulate != null)
        {
            tenKachaAccumulate.SetActive(true);
        }
        else
        {
            return;
        }
        int tenCount = kachaDetail.tenKachaCounting;
        int MAX = kachaDetail.maxMustTrunCount;
        tenKachaBar.fillAmount = tenCount / (float)MAX;
        if (tenCount < MAX)
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgPartnerBlack");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_LAST_TIME_MUST_CHARACTER", MAX - tenCount));
        }
        else
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgPartnerLight");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_MUST_ONE_CHARACTER"));
        }
    }

    /// <summary>
    /// Same progress logic as ShowAccumulateCharOrEquip, using the equipment-only sprites and text
    /// keys.
    /// </summary>
    private void ShowAccumulateEquip()
    {
        if (tenKachaAccumulate != null)
        {
            tenKachaAccumulate.SetActive(true);
        }
        else
        {
            return;
        }
        int tenCount = kachaDetail.tenKachaCounting;
        int MAX = kachaDetail.maxMustTrunCount;
        tenKachaBar.fillAmount = tenCount / (float)MAX;
        if (tenCount < MAX)
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgEquipBlack");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_LAST_TIME_MUST_EQUIPMENT", MAX - tenCount));
        }
        else
        {
            GUIModule.SetSprite(tenKachaRewardType, "ImgEquipLight");
            GUIModule.SetupText(tenKachaWillGetOneText, TeldatiaModuleManager.dataModule.GetGameText("KACHA_MUST_ONE_EQUIPMENT"));
        }
    }

    private void HideAccumulateMessage()
    {
        if (tenKachaAccumulate != null)
        {
            tenKachaAccumulate.SetActive(false);
        }
    }
}
