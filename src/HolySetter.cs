/*
 * Extends ItemDetailWinSetter for holy treasure items. After the base fills the shared fields, it
 * shows the description of the treasure's first exclusive buff, or a tips object when there is
 * none, and replaces the owned count with a count of matching holy treasures. CleanAllUI clears
 * these extra fields as well.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// ///擷取若干數據並直接控制ItemDetailWindow上與聖痕相關的UI
/// </summary>
public class HolySetter : ItemDetailWinSetter
{
    [Header("道具內容"), Tooltip("道具內容")]
    public UILabel ItemContent;

    public GameObject ContentNullTips;

    /// <summary>
    /// 設定Item內容資訊
    /// </summary>
    /// <param name="data"></param>
    public override void SetInfo(ItemData data)
    {
        base.SetInfo(data);
        // The item's value field is the holy treasure id looked up here.
        HallowsData holyTreasureData = TeldatiaModuleManager.dataModule.holyTreasureService.GetHolyTreasureData(data.value);
        if (holyTreasureData.exclusiveBuffGroup != null && holyTreasureData.exclusiveBuffGroup.Length > 0)
        {
            ItemContent.text = holyTreasureData.exclusiveBuffGroup[0].description + holyTreasureData.exclusiveBuffGroup[0].buffId.description;
            ContentNullTips.SetActive(false);
        }
        else
        {
            ItemContent.text = string.Empty;
            ContentNullTips.SetActive(true);
        }

        // Overwrites the bag amount written by the base SetInfo, so itemAmount must be assigned
        // for this subclass even though the base treats it as optional.
        int itemAmountCnt = TeldatiaModuleManager.dataModule.holyTreasureService.HolyTreasures
            .Where(x => { return x.detail.id == holyTreasureData.id; })
            .Count();

        itemAmount.text = itemAmountCnt.ToString();
    }

    /// <summary>
    /// 清除Item內容資訊
    /// </summary>
    public override void CleanAllUI()
    {
        base.CleanAllUI();
        ItemContent.text = string.Empty;
        ContentNullTips.SetActive(false);
    }
}
