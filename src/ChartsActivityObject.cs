/*
 * Shows one charts activity as a page of a looping scroll view. Show takes the activity detail,
 * Init clears the labels and hides the partner rows and reminder markers, and then ShowDetail
 * fills the title, dates, banner, rank, contribution, partner rows, description and global
 * reminder in that order. Partner rows are created from a prefab only when more are needed, and
 * they are reused afterwards. Update refreshes both reminder markers every frame once ChartsSystem
 * has finished initialising. The buttons store this detail in ChartsSystem.CurrentActivityDetail
 * before switching views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChartsActivityObject : ScrollItem {
    //活動日期
    private const string DURING = "{0} ~ {1}";
    //活動敘述 標題
    private const string DESC_TITLE = "[FFFF00]{0}[-]\n";
    //活動敘述 文字
    private const string DESC_TEXT = "[FFFFFF]{0}[-]\n\n";
    //格式 日期
    private const string DATE_FORMAT = "yyyy.MM.dd";

    /// <summary>
    /// 活動敘述 初始Y座標
    /// </summary>
    private const float DESC_START_Y = 40f;
    /// <summary>
    /// 偏移量
    /// </summary>
    private const float Edge_Y = 50f;

    //標題
    [SerializeField]
    private UILabel titleText = null;
    //圖片
    [SerializeField]
    private UITexture bannerTexture = null;
    //活動期間
    [SerializeField]
    private UILabel duringText = null;
    //是否新活動
    [SerializeField]
    private UISprite newIcon = null;
    //排名
    [SerializeField]
    private UILabel rankText = null;
    //貢獻值
    [SerializeField]
    private UILabel contributionText = null;
    //貢獻者
    [SerializeField]
    private UIGrid chartsActivityPartnerInfoGrid = null;
    //活動敘述
    [SerializeField]
    private UILabel descText = null;
    [SerializeField]
    private GameObject modelRenderTexture = null;
    [SerializeField]
    private UIScrollView descScrollView = null;

    /// <summary>
    /// Grows as needed and never shrinks. Init hides every row, and only rows with valid data are
    /// shown again.
    /// </summary>
    private List<ChartsActivityPartnerInfo> chartsActivityPartnerInfoList;

    //是否有未領取的全球獎勵
    [SerializeField]
    private RemindObject globalRemindObject = null;
    //是否有可兌換資料
    [SerializeField]
    private RemindObject ExchangeRemindObject = null;

    //用於顯示/隱藏的物件
    [SerializeField]
    private GameObject item;

    /// <summary>
    /// 目前活動資料
    /// </summary>
    public Packet.ChartsActivityDetail ChartsActivityDetail { get; private set; }

    /// <summary>
    /// The detail coroutine runs on ViewManager.Inst, so it can start even while this item's
    /// GameObject is inactive.
    /// </summary>
    protected override void Show(object _chartsActivityDetail) {
        ChartsActivityDetail = (Packet.ChartsActivityDetail)_chartsActivityDetail;
        Init();
        ViewManager.Inst.StartCoroutine(ShowDetail());
    }

    private void Init() {
        titleText.text = string.Empty;
        duringText.text = string.Empty;
        rankText.text = string.Empty;
        contributionText.text = string.Empty;
        if (chartsActivityPartnerInfoList != null) {
            foreach (var chartsActivityPartnerInfo in chartsActivityPartnerInfoList) {
                chartsActivityPartnerInfo.gameObject.SetActive(false);
            }
        }
        descText.text = string.Empty;
        // globalRemindObject is used without a null check, while ExchangeRemindObject is optional.
        globalRemindObject.gameObject.SetActive(false);
        if (ExchangeRemindObject != null) {
            ExchangeRemindObject.gameObject.SetActive(false);
        }
    }

    private IPartnerService PartnerService { get { return TeldatiaModuleManager.dataModule.partnerService; } }

    /// <summary>
    /// Partner info is awaited before ShowDesc because the description's position depends on the
    /// partner grid's bounds.
    /// </summary>
    private IEnumerator ShowDetail() {
        ShowTitle();
        ShowMyActivityInfo();
        yield return ViewManager.Inst.StartCoroutine(ShowPartnerInfo());
        ShowDesc();
        ShowGlobalRewardRemind();
    }

    private void ShowTitle() {
        titleText.text = ChartsActivityDetail.title;
        duringText.text = string.Format(DURING, ConvertYYYYMMDD(ChartsActivityDetail.startTime), ConvertYYYYMMDD(ChartsActivityDetail.endTime));
        newIcon.gameObject.SetActive(ChartsSystem.ChartsService.IsNewActivity(ChartsActivityDetail.activityId));

        // The banner coroutine runs on this component, so it only starts while the object is
        // active.
        if (gameObject.activeSelf) {
            StartCoroutine(TeldatiaModuleManager.dataModule.chartsService.GetBannerTexture(ChartsActivityDetail.bannerURL, ChangeBannerTexture));
        }
    }

    private void ChangeBannerTexture(UnityEngine.Texture2D bannerTex) {
        if (gameObject != null && bannerTexture != null) {
            bannerTexture.mainTexture = bannerTex;
        }
    }

    /// <summary>
    /// Called by ChartsActivityScrollView after each page change to refresh the new icon and scroll
    /// the description back to its start.
    /// </summary>
    public override void LoopScrollViewSetUp() {
        if (ChartsActivityDetail == null) {
            return;
        }
        newIcon.gameObject.SetActive(TeldatiaModuleManager.dataModule.chartsService.IsNewActivity(ChartsActivityDetail.activityId));
        descScrollView.ResetPosition();
    }

    /// <summary>
    /// Converts the ticks to local time and formats them as yyyy.MM.dd.
    /// </summary>
    private string ConvertYYYYMMDD(long ticks) {
        return TeldatiaModuleManager.timeModule.ConvertToLocalTime(ticks).ToString(DATE_FORMAT);
    }

    private void ShowMyActivityInfo() {
        rankText.text = ChartsSystem.ChartsService.GetRankToString(ChartsActivityDetail.activityId);
        contributionText.text = ChartsSystem.ChartsService.GetThousands(ChartsSystem.ChartsService.GetContribution(ChartsActivityDetail.activityId));
    }

    private IEnumerator ShowPartnerInfo() {
        // With no partners, the model render texture is hidden and no rows are loaded.
        if (ChartsActivityDetail.partnerIds == null || ChartsActivityDetail.partnerIds.Count <= 0) {
            modelRenderTexture.SetActive(false);
            yield break;
        }
        modelRenderTexture.SetActive(true);

        if (chartsActivityPartnerInfoList == null) {
            chartsActivityPartnerInfoList = new List<ChartsActivityPartnerInfo>();
        }

        // Row i shows partnerIds[i] together with treasureIds[i], so treasureIds needs at least as
        // many entries as partnerIds. An unknown partner, or an unknown non-negative treasure id,
        // leaves that row hidden. A negative treasure id shows the partner without a treasure.
        System.Action showPartnerInfo = () => {
            for (int i = 0; i < ChartsActivityDetail.partnerIds.Count; i++) {
                PartnerData partnerData = PartnerService.GetPartnerDataByID(ChartsActivityDetail.partnerIds[i]);
                if (partnerData == null) {
                    continue;
                }

                TreasureData treasureData = null;
                if (ChartsActivityDetail.treasureIds[i] >= 0) {
                    treasureData = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(ChartsActivityDetail.treasureIds[i]);
                    if (treasureData == null) {
                        continue;
                    }
                }
                chartsActivityPartnerInfoList[i].gameObject.SetActive(true);
                chartsActivityPartnerInfoList[i].ShowPartnerInfo(partnerData, treasureData);
            }
            chartsActivityPartnerInfoGrid.Reposition();

            // With exactly three partners, the third row is moved to x = 0 after the grid has
            // positioned the rows.
            if (ChartsActivityDetail.partnerIds.Count.Equals(3)) {
                Vector3 pos = chartsActivityPartnerInfoList[2].transform.localPosition;
                pos.x = 0;
                chartsActivityPartnerInfoList[2].transform.localPosition = pos;
            }
        };

        // For example, three partner ids with one existing row load the prefab once and create two
        // rows. The prefab is deactivated before each copy, so new rows start hidden.
        int addCount = ChartsActivityDetail.partnerIds.Count - chartsActivityPartnerInfoList.Count;
        if (addCount > 0) {
            yield return ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(typeof(ChartsActivityPartnerInfo).Name, prefab => {
                for (int i = 0; i < addCount; i++) {
                    prefab.SetActive(false);
                    chartsActivityPartnerInfoList.Add(CreateUtils.CreateByPrefab<ChartsActivityPartnerInfo>(prefab, chartsActivityPartnerInfoGrid.transform));
                }
                showPartnerInfo();
            }));
        } else {
            showPartnerInfo();
        }
    }

    private void ShowDesc() {
        Vector3 pos = descText.transform.localPosition;

        if (ChartsActivityDetail.partnerIds != null && ChartsActivityDetail.partnerIds.Count > 0) {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(chartsActivityPartnerInfoGrid.transform);
            pos.y = DESC_START_Y - bounds.size.y - Edge_Y;
        } else {
            pos.y = DESC_START_Y;
        }

        descText.transform.localPosition = pos;

        string descString = string.Empty;
        var timeModule = TeldatiaModuleManager.timeModule;
        // Before the activity ends the description list is used, and afterwards descriptionFinish.
        // Even entries are titles and odd entries are texts, so ["Rules","Win"] gives a yellow
        // "Rules" line, then a white "Win" line and a blank line.
        if (timeModule.Now <= timeModule.ConvertToLocalTime(ChartsActivityDetail.endTime)) {
            for (int i = 0; i < ChartsActivityDetail.description.Count; i++) {
                if (i % 2 == 0) {
                    descString += string.Format(DESC_TITLE, ChartsActivityDetail.description[i]);
                } else {
                    descString += string.Format(DESC_TEXT, ChartsActivityDetail.description[i]);
                }
            }
        } else {
            for (int i = 0; i < ChartsActivityDetail.descriptionFinish.Count; i++) {
                if (i % 2 == 0) {
                    descString += string.Format(DESC_TITLE, ChartsActivityDetail.descriptionFinish[i]);
                } else {
                    descString += string.Format(DESC_TEXT, ChartsActivityDetail.descriptionFinish[i]);
                }
            }
        }

        // Literal backslash-n pairs in the data become real line breaks.
        descText.text = descString.Replace("\\n", "\n");
    }

    private void ShowGlobalRewardRemind() {
        bool hasReward = ChartsSystem.ChartsService.HasGlobalReward(ChartsActivityDetail.activityId);
        globalRemindObject.gameObject.SetActive(hasReward);
    }

    private void ShowExchangeRewardRemind() {
        // Called only from Update, so the exchange marker appears only after ChartsSystem has
        // finished initialising.
        bool hasReward = ChartsSystem.ChartsService.HasExchangeReward(ChartsActivityDetail.activityId);
        if (ExchangeRemindObject != null) {
            ExchangeRemindObject.gameObject.SetActive(hasReward);
        }
    }

    public void OnRewardButtonClick() {

    }
    /// <summary>
    /// 個人兌換按鈕
    /// </summary>
    public void OnPersonalExchangeButtonClick() {
        ChartsSystem.CurrentActivityDetail = ChartsActivityDetail;
        ChartsSystem.ChangeToPersonalExchangeView();
    }

    public void OnGlobalExchangeButtonClick() {
        ChartsSystem.CurrentActivityDetail = ChartsActivityDetail;
        ChartsSystem.ChangeToGlobalExchangeView();
    }

    public void OnChartsButtonClick() {
        ChartsSystem.CurrentActivityDetail = ChartsActivityDetail;
        ChartsSystem.ChangeToGlobalPlayerInfoView();
    }

    /// <summary>
    /// 售賣活動 GetReward 按鈕
    /// </summary>
    public void OnChangeSystemClick() {
        // The activity's systemId is cast to SystemIdEnum to choose the view to open.
        TeldatiaModuleManager.dataModule.systemIdService.ChangeViewBySystemEnumName((SystemIdEnum)ChartsActivityDetail.systemId);
    }

    //紅點提示
    void Update() {
        // Until ChartsSystem finishes initialising, the markers keep the hidden state set by Init.
        if (!ChartsSystem.IsInitEnd) {
            return;
        }
        ShowGlobalRewardRemind();
        ShowExchangeRewardRemind();
    }


    /// <summary>
    /// Called by ChartsActivityScrollView.UpdateBackgroundSize. It clears the page, and redraws it
    /// only if a detail has already been assigned.
    /// </summary>
    public void UpdateDetail() {
        Init();
        if (ChartsActivityDetail != null) {
            ViewManager.Inst.StartCoroutine(ShowDetail());
        }
    }
}
