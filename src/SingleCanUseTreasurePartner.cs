/*
 * Shows one partner row in the selection popup. SetPartner stores the partner and the owning
 * window, then fills the icon from the window's shared texture, the job sprite and the star rank.
 * A click on the row passes the partner to the window's PartnerSelected.
 */
using Packet;
using UnityEngine;

public class SingleCanUseTreasurePartner : MonoBehaviour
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

    private SelectPartnerForTreasureWindow selectTreasureForPartnerWindow;

    //----------------
    public Partner PARTNER
    {
        get
        {
            return partner;
        }
    }
    //----------------
    void Start()
    {
        EventDelegate.Add(button.onClick, OnButtonClickedToDo);
    }
    //----------------
    public void SetPartner(Partner partner_, SelectPartnerForTreasureWindow selectTreasureForPartnerWindow_)
    {
        partner = partner_;
        selectTreasureForPartnerWindow = selectTreasureForPartnerWindow_;
        // The owning window's texture must already be built, since the partner's icon is drawn
        // from it.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(selectTreasureForPartnerWindow.GetDBTexture(), partner.detail.icon, partnerIcon);
        TeldatiaModuleManager.guiModule.ChangeSprite(jobIcon, partner.detail.jobType.iconAtlas, partner.detail.jobIconSprite);
        // Stars are shown by activating icons, with the count based on the partner's maximum rank
        // and current star rank; the grid is then repositioned.
        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, partner.detail.rankMax, partner.starRank);
        starGrid.Reposition();
    }
    //----------------
    private void OnButtonClickedToDo()
    {
        selectTreasureForPartnerWindow.PartnerSelected(partner);
    }

}
