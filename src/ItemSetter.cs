/*
 * Detail setter for general items. It fills the description and, when the base class provides an
 * amount label, shows how many the player owns according to the bag. For partner slices it shows
 * the owned count against the slices needed to summon the partner or reach the next star, or a
 * full-star text with no target.
 */
using Packet;
using UnityEngine;

public class ItemSetter : ItemDetailWinSetter
{
    [Tooltip("道具內容")]
    public UILabel ItemContent;
    [Tooltip("持有數量文字")]
    public UILabel AmountTitle;

    public override void SetInfo(ItemData data)
    {
        base.SetInfo(data);
        ItemContent.text = data.packDescription;
        // itemAmount comes from the base setter; when it is absent, the whole amount section is
        // skipped.
        if(itemAmount != null)
        {
            // The owned count is the amount of the bag stack with the same item id.
            Pack ownPack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(data.id);
            if(data.type == (int)Constants.ItemType.SLICE_PARTNER)
            {
                IPartnerService IPSInstance = TeldatiaModuleManager.dataModule.partnerService;
                // Resolves the slice id to its partner data, then looks up the player's own
                // partner of that id.
                PartnerData partnerData = IPSInstance.GetPartnerDataBySliceID(data.id);
                Partner myPartner = IPSInstance.GetMyPartnerByID(partnerData.id);
                // Partner not owned yet, so the target is the summon cost.
                if(myPartner == null)
                {
                    int summonAmount = IPSInstance.GetPartnerSummonSliceAmount(partnerData.id);

                    // A shortfall shows the owned count in red; for example, 12 owned of 30 gives
                    // "[FF0000]12[FFFFFF]/30".
                    if(ownPack.amount < summonAmount)
                    {
                        itemAmount.text = string.Format("[FF0000]{0}[FFFFFF]/{1}", ownPack.amount, summonAmount);
                    }
                    else
                    {
                        itemAmount.text = string.Format("[FFFFFF]{0}/{1}", ownPack.amount, summonAmount);
                    }
                    AmountTitle.text = TeldatiaModuleManager.dataModule.GetGameText("ITEM_DETAIL_WINDOW_PARTNER_SUMMON_REQ_TITLE");
                }
                else if(myPartner.starRank < myPartner.detail.rankMax)
                {
                    int reqAmount = 0;
                    int nextStarRank = myPartner.starRank;
                    nextStarRank++;
                    reqAmount = IPSInstance.GetPartnerReqClipAmount(nextStarRank);
                    if(ownPack.amount < reqAmount)
                    {
                        itemAmount.text = string.Format("[FF0000]{0}[FFFFFF]/{1}", ownPack.amount, reqAmount);
                    }
                    else
                    {
                        itemAmount.text = string.Format("[FFFFFF]{0}/{1}", ownPack.amount, reqAmount);
                    }
                    AmountTitle.text = TeldatiaModuleManager.dataModule.GetGameText("ITEM_DETAIL_WINDOW_PARTNER_UP_STAR_REQ_TITLE");
                }
                else
                {
                    // Partner at maximum rank: no target, so "-" is shown as the denominator.
                    itemAmount.text = string.Format("[FFFFFF]{0}/-", ownPack.amount);
                    AmountTitle.text = TeldatiaModuleManager.dataModule.GetGameText("ITEM_DETAIL_WINDOW_PARTNER_FULL_OF_STAR_TITLE");
                }
            }
            else
            {
                // Any other item type shows only the owned count.
                itemAmount.text = "[FFFFFF]" + ownPack.amount.ToString();
                AmountTitle.text = TeldatiaModuleManager.dataModule.GetGameText("ITEM_DETAIL_WINDOW_AMOUNT_TITLE");
            }
        }
    }

    public override void CleanAllUI()
    {
        base.CleanAllUI();
        ItemContent.text = string.Empty;
    }
}
