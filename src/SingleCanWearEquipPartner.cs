/*
 * Shows one partner row in SelectPartnerForEquipWindow. SetCanWearEquipPartner stores the partner
 * and the window, and draws the icon from the window's batched texture along with the job sprite
 * and stars. It also hooks the button so a click reports this partner back through
 * ToWearEquipPartnerSelected.
 */
using Packet;
using UnityEngine;

public class SingleCanWearEquipPartner : MonoBehaviour
{
    /// <summary>
    /// 角色資料
    /// </summary>
    private Partner partner;

    /// <summary>
    /// 角色圖示
    /// </summary>
    [SerializeField]
    private UITexture partnerIcon;

    /// <summary>
    /// 點選按鈕
    /// </summary>
    [SerializeField]
    private UIButton partnerButton;

    /// <summary>
    /// 角色屬職圖示
    /// </summary>
    [SerializeField]
    private UISprite jobIcon;

    /// <summary>
    /// 角色星等列表
    /// </summary>
    [SerializeField]
    private UIGrid starGrid;

    /// <summary>
    /// 角色階級
    /// </summary>
    [SerializeField]
    private TeldatiaUIStars starIcons;

    /// <summary>
    /// 穿戴裝備窗
    /// </summary>
    private SelectPartnerForEquipWindow selectPartnerForEquipWindow;

    /// <summary>
    /// 角色資料
    /// </summary>
    public Partner PARTNER
    {
        get { return this.partner; }
    }

    public void SetCanWearEquipPartner(Partner partner_, SelectPartnerForEquipWindow selectPartnerForEquipWindow_)
    {
        this.partner = partner_;
        this.selectPartnerForEquipWindow = selectPartnerForEquipWindow_;

        // The window's dbTexture must already be built, because the icon is taken from it.
        TeldatiaModuleManager.guiModule.SetDynamicBatchingTexture(this.selectPartnerForEquipWindow.GetDBTexture(),
            this.partner.detail.icon, this.partnerIcon);
        TeldatiaModuleManager.guiModule.ChangeSprite(this.jobIcon,
            this.partner.detail.jobType.iconAtlas, this.partner.detail.jobIconSprite);

        starIcons.SetStarIconShow(TeldatiaUIStars.StarShowTypeEnum.setActive, this.partner.detail.rankMax, this.partner.starRank);
        starGrid.Reposition();

        // Each call adds another click handler, and the window calls this once per newly created
        // row.
        EventDelegate.Add(this.partnerButton.onClick, this.OnButtonClickedToDo);
    }

    /// <summary>
    /// 按鈕點選後通知
    /// </summary>
    private void OnButtonClickedToDo()
    {
        // Hands the stored partner back to the window that created this row.
        this.selectPartnerForEquipWindow.ToWearEquipPartnerSelected(this.partner);
    }
}
