/*
 * A list entry for a partner that can be chosen for a holy treasure. SetPartner stores the partner
 * and its owning window and draws the icon, job sprite and stars. Start wires the button so that a
 * click hands the stored partner back to the window's PartnerSelected.
 */
using UnityEngine;
using Packet;

public class SingleCanUseHolyTreasurePartner : MonoBehaviour
{
    private Partner partner;

    [SerializeField]
    private UIButton button;
    [SerializeField]
    private UITexture partnerIcon;
    [SerializeField]
    private UISprite jobIcon;
    [SerializeField]
    private UIGrid starGrid;
    [SerializeField]
    private TeldatiaUIStars starIcons;

    private SelectPartnerForHolyTreasureWindow selectPartnerForHolyTreasureWindow;

    public Partner PARTNER
    {
        get
        {
            return this.partner;
        }
    }
    
    // Use this for initialization
    void Start()
    {
        // EventDelegate.Set replaces any delegates already on onClick, so this is the only click
        // action.
        EventDelegate.Set(button.onClick, OnButtonClickedToDo);
    }
    
    /// <summary>
    /// 角色生成的時候呼叫
    /// </summary>
    public void SetPartner(Partner partner_, SelectPartnerForHolyTreasureWindow selectPartnerForHolyTreasureWindow_)
    {
        this.partner = partner_;
        selectPartnerForHolyTreasureWindow = selectPartnerForHolyTreasureWindow_;
        // The icon is drawn into the window's shared batching texture, so the window must be
        // stored before this line runs.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(selectPartnerForHolyTreasureWindow.GetDBTexture(),partner.detail.icon, this.partnerIcon);
        TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);
        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partner.detail.rankMax, partner.starRank);
        // The grid is repositioned after the stars change visibility so that it lays out only the
        // active ones.
        starGrid.Reposition();
    }
    
    //EventDelegate
    private void OnButtonClickedToDo()
    {
        this.selectPartnerForHolyTreasureWindow.PartnerSelected(partner);
    }
}
