/*
 * Base MonoBehaviour that fills a detail window's shared item fields from an ItemData: name and
 * icon always, and job icon, owned amount and slice icon only when those optional fields are
 * assigned. Subclasses override SetInfo and CleanAllUI, calling the base first, to add their
 * type-specific fields. CleanAllUI hides or blanks what SetInfo showed and skips any unassigned
 * optional fields.
 */
using UnityEngine;
using Packet;

/// <summary>
/// ///擷取若干數據並直接控制ItemDetailWindow上的所需UI
/// </summary>
public class ItemDetailWinSetter : MonoBehaviour {

    [Header("職業圖示(非必要)"), Tooltip("職業圖示(非必要)")]
    public UISprite jobIcon;
    [Header("道具名稱(必要)"), Tooltip("道具名稱(必要)")]
    public UILabel ItemName;
    [Header("道具icon(必要)"), Tooltip("道具icon(必要)")]
    public UITexture ItemIcon;
    [Header("碎片icon(非必要)"), Tooltip("碎片icon(非必要)")]
    public UISprite sliceIcon;
    [Header("道具持有數(非必要)"), Tooltip("道具持有數(非必要)")]
    public UILabel itemAmount;

    /// <summary>
    /// 設定Item內容資訊
    /// </summary>
    /// <param name="data"></param>
    public virtual void SetInfo(ItemData data)
    {
        // Fields marked optional may be left unassigned and are null-checked; ItemName and
        // ItemIcon are used without checks and must always be assigned.
        if (jobIcon != null)
        {
            SetJobIcon(data);
        }
        ItemName.text = data.name;
        if (itemAmount != null)
        {
            // The owned amount is the amount of the bag entry found by this item id.
            Pack bag = TeldatiaModuleManager.dataModule.bagService.FindByItemId(data.id);
            itemAmount.text = bag.amount.ToString();
        }

        // The icon object is reactivated here because CleanAllUI deactivates it.
        ItemIcon.gameObject.SetActive(true);
        GUIModule.SetTexture(ItemIcon, data.GetSpriteName());

        if (sliceIcon != null)
        {
            // This calls the shared helper in TeldatiaNGUITools, not the private SetSliceIcon below.
            TeldatiaNGUITools.SetSliceIcon(sliceIcon, data);
        }
    }

    /// <summary>
    /// 清除Item內容資訊
    /// </summary>
    public virtual void CleanAllUI()
    {

        if (jobIcon != null)
        {
            jobIcon.gameObject.SetActive(false);
        }
        ItemName.text = string.Empty;
        ItemIcon.gameObject.SetActive(false);
        if (sliceIcon != null)
        {
            sliceIcon.gameObject.SetActive(false);
        }
        if(itemAmount != null)
        {
            itemAmount.text = string.Empty;
        }
        
    }

    #region 每個item type須額外判斷的相關函數

    /// <summary>
    /// 設定職業icon
    /// </summary>
    /// <param name="data"></param>
    void SetJobIcon(ItemData itemData)
    {
        // The icon is activated up front; each branch finds the job icon through the data the item
        // type links to, and the default branch hides it again for types without a job.
        jobIcon.gameObject.SetActive(true);
        switch (itemData.type)
        {
            case (int)ItemData.ItemType.PARTNER://夥伴碎片/fragment
                jobIcon.spriteName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataBySliceID(itemData.id).jobIconSprite;
                break;
            case (int)ItemData.ItemType.EQUIP_BLUEPRINT://裝備碎片
                // Blueprints resolve their equipment by slice id, and that equipment's lockType is
                // then used as the job id.
                int JobTypeID = TeldatiaModuleManager.dataModule.equipService.GetEquipDataBySliceID(itemData.id).lockType;
                JobData rst = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(JobTypeID);
                jobIcon.spriteName = rst.icon;
                break;
            case (int)ItemData.ItemType.EQUIP://裝備
                JobData rstEquip = TeldatiaModuleManager.dataModule.equipService.GetJobDataByID(itemData.lockType);
                jobIcon.spriteName = rstEquip.icon;
                break;
            case (int)ItemData.ItemType.TALENT_CRYSTAL://天賦結晶碎片
                jobIcon.spriteName = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(itemData.id).exclusivePartner.jobType.icon;
                break;
            case (int)ItemData.ItemType.TALENT_CRYSTAL_CHIP://天賦結晶
                jobIcon.spriteName = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(itemData.value).exclusivePartner.jobType.icon;
                break;
            default:
                jobIcon.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 設定碎片Icon
    /// </summary>
    /// <param name="data"></param>
    void SetSliceIcon(ItemData itemData)
    {
        // IsSlice is checked first, so an item that passes both checks gets the fragment sprite;
        // any other item hides the icon.
        if (itemData.IsSlice())
        {
            sliceIcon.spriteName = "ImgFragmentIcon";
            sliceIcon.gameObject.SetActive(true);
        }
        else if (itemData.IsTalentCrystal())
        {
            sliceIcon.spriteName = "ImgTalentStoneIcon";
            sliceIcon.gameObject.SetActive(true);
        }
        else
        {
            sliceIcon.gameObject.SetActive(false);
        }
    }

    #endregion
}
