/*
 * Detail setter for treasures and treasure fragments. SetInfo resolves the TreasureData, by
 * data.value for a treasure and by slice id for a fragment. It shows the owned count, loads the
 * exclusive holder's portrait asynchronously, writes the first buff group's description and shows
 * the matching tip. CleanAllUI hides the portrait and both tips again.
 */
using Packet;
using System.Linq;
using UnityEngine;

public class TreasureAndSliceSetter : ItemDetailWinSetter
{
    [Tooltip("持有者頭像")]
    public UITexture heroIcon;
    [Tooltip("專武能力")]
    public UILabel contentText;
    [Tooltip("專武提示")]
    public GameObject TreasureTips;
    [Tooltip("碎片提示")]
    public GameObject SliceTips;

    public override void SetInfo(ItemData data)
    {
        base.SetInfo(data);
        heroIcon.gameObject.SetActive(true);
        // Default portrait name, used when the treasure has no exclusive partner.
        string holderIcon = "ImgHeroIcon_000";
        // Types other than TREASURE and SLICE_TREASURE keep this freshly constructed TreasureData.
        TreasureData treasureInfo = new TreasureData();

        if(data.type == (int)Constants.ItemType.TREASURE)
        {
            treasureInfo = TeldatiaModuleManager.dataModule.treasureService.GetTreasureData(data.value);
            // For a treasure, the count is the number of owned treasures whose detail id matches.
            int ownAmount = TeldatiaModuleManager.dataModule.treasureService.Treasures.Where(x => x.detail.id == treasureInfo.id).Count();
            itemAmount.text = ownAmount.ToString();
        }
        else if(data.type == (int)Constants.ItemType.SLICE_TREASURE)
        {
            treasureInfo = TeldatiaModuleManager.dataModule.treasureService.GetTreasureDataBySliceID(data.id);
            Pack ownAmount = TeldatiaModuleManager.dataModule.bagService.FindByItemId(data.id);
            // For a fragment, the count is the amount of the bag stack for that fragment id.
            itemAmount.text = ownAmount.amount.ToString();
        }

        PartnerData holder = treasureInfo.exclusivePartner;
        if(holder != null)
        {
            holderIcon = holder.icon;
        }
        // The coroutine runs on ViewManager.Inst, so the load does not depend on this setter's own
        // GameObject being active.
        ViewManager.Inst.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset<Texture2D>(holderIcon, (Texture2D tex_) =>
        {
            heroIcon.mainTexture = tex_;
        }));

        // Only the first buff group is displayed.
        TreasureBuffGroupData tre_buff_info = treasureInfo.exclusiveBuffGroup[0];
        contentText.text = (contentText != null) ? tre_buff_info.description + tre_buff_info.buffId.description : string.Empty;

        // Exactly one tip is visible, chosen by whether the item is a fragment.
        TreasureTips.SetActive(!data.IsSlice());
        SliceTips.SetActive(data.IsSlice());
    }

    public override void CleanAllUI()
    {
        base.CleanAllUI();
        heroIcon.gameObject.SetActive(false);
        contentText.text = string.Empty;
        TreasureTips.gameObject.SetActive(false);
        SliceTips.gameObject.SetActive(false);
    }
}
