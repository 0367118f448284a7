/*
 * Lets the player pick between one-touch raising of talent levels and one-touch raising of talent
 * star ranks for a partner. UpdateContent enables each button only when the talent service reports
 * talents that can be raised that way, and shows the minimum partner level and star rank required,
 * yellow when met and red otherwise. Each child window is opened with a callback that reruns
 * UpdateContent; the star rank window calls it from its OnClose.
 */
using UnityEngine;

using Packet;

// 選擇天賦一鍵升級類別視窗。
public class SelectTalentOneTouchUpgradeTypeWindow : FrontView
{
    private Partner partner = null;                                         // 當前天賦所使用的夥伴。
    private int minPartnerLvReq = 0;                                        // 最低夥伴等級需求。
    private int minPartnerStarRankReq = 0;                                  // 最低夥伴星級需求。
    [SerializeField] 
    private UIButton upTalentLvButton = null;                               // 天賦等級升級用按鈕。
    [SerializeField]
    private UILabel partnerLevelReqText = null;                             // 夥伴等級需求文字。
    [SerializeField]
    private UIButton upTalentStarRankButton = null;                         // 天賦星級升星用按鈕。
    [SerializeField]
    private UILabel partnerStarRankReqText = null;                          // 夥伴星級需求文字。
    [SerializeField]
    private OneTouchUpTalentLvWindow oneTouchUpTalentLvWindow = null;       // 天賦等級一鍵提升視窗。
    [SerializeField]
    private OneTouchUpTalentStarRankWindow oneTouchUpTalentStarRankWindow = null;   // 天賦星級一鍵提升視窗。

    #region Event
    void Start()
    {
        EventDelegate.Set(upTalentLvButton.onClick, OnUpTalentLvButtonClicked);
        EventDelegate.Set(upTalentStarRankButton.onClick, OnUpTalentStarRankButtonClicked);
    }
    #endregion

    #region methods
    public void OpenByScene(Partner partner)
    {
        this.partner = partner;
        
        // Content is filled before Open so the first frame already shows the right button states
        // and requirements.
        UpdateContent();

        Open();
    }

    // 更新內容。
    private void UpdateContent()
    {
        var tsd = TeldatiaModuleManager.dataModule.talentService;

        var lvUpTalents = tsd.GetCanOneTouchUpLvTalents(partner);
        upTalentLvButton.isEnabled = lvUpTalents.Count > 0;
        var minLvReq = tsd.GetCurrentMinUpTalentLvReq(partner);
        // The comparison is inclusive, so a level 30 partner with a requirement of 30 is shown in
        // yellow.
        partnerLevelReqText.color = partner.lv >= minLvReq ? Color.yellow : Color.red;
        partnerLevelReqText.text = minLvReq.ToString();

        var upStarRankTalents = tsd.GetCanOneTouchUpStarRankTalents(partner);
        upTalentStarRankButton.isEnabled = upStarRankTalents.Count > 0;
        var minStarRankReq = tsd.GetCurrentMinUpTalentStarRankReq(partner);
        partnerStarRankReqText.color = partner.starRank >= minStarRankReq ? Color.yellow : Color.red;
        partnerStarRankReqText.text = minStarRankReq.ToString();
    }

    private void OnUpTalentLvButtonClicked()
    {
        var tss = TeldatiaModuleManager.dataModule.talentService;

        // The callback lets this window refresh its buttons and requirement texts after the child
        // window is done.
        this.oneTouchUpTalentLvWindow.OpenByScene(this.partner, () => { this.UpdateContent(); });
    }

    private void OnUpTalentStarRankButtonClicked()
    {
        var tss = TeldatiaModuleManager.dataModule.talentService;

        this.oneTouchUpTalentStarRankWindow.OpenByScene(this.partner, () => { this.UpdateContent(); });
    }
    #endregion
}
