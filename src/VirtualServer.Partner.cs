using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// The partner requests: level up with EXP books and star rank up. The client applies the result
/// itself once the answer is OK (UpPartnerLvUIControl, PartnerInformationUIControl), so the server
/// only checks the request against the account.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The star rank answers PartnerInformationUIControl shows: too few slices, and a partner the
    /// player does not have or that is already at the top rank.
    /// </summary>
    private const int STAR_RANK_UP_ERROR_SLICE_NOT_ENOUGH = -100301;
    private const int STAR_RANK_UP_ERROR_CANNOT = -100302;

    private const int PARTNER_STAR_RANK_MAX = 7;

    /// <summary>
    /// Feeds EXP books to a partner: every book must be held in the amount given, and the money the
    /// books cost (EXPBOOK_COST_LVn by the book's value2) must be there. The multiple is in percent.
    /// </summary>
    private IEnumerator OnAddExpByItemPacket(AddExpByItemPacket packet)
    {
        AddExpByItemPacketRes resPacket = new AddExpByItemPacketRes { multiple = 100 };
        var dataModule = TeldatiaModuleManager.dataModule;
        int cost = 0;
        if (dataModule.partnerService.GetMyPartnerByID(packet.partnerId) == null || packet.items.Count == 0)
        {
            resPacket.errorCode = (int)ErrorCodeEnum.Code.NO_SUCH_DAMO;
        }
        foreach (Pack item in packet.items)
        {
            if (resPacket.errorCode != 0)
            {
                break;
            }
            ItemData itemData = dataModule.bagService.GetItemDataById(item.itemId);
            if (itemData == null || item.amount <= 0)
            {
                resPacket.errorCode = (int)ErrorCodeEnum.Code.NO_SUCH_DAMO;
            }
            else if (GetItemAmount(item.itemId) < item.amount)
            {
                resPacket.errorCode = (int)ErrorCodeEnum.Code.DAMO_AMOUNT_NOT_ENOUGH;
            }
            else if (itemData.value2 >= 1 && itemData.value2 <= 8)
            {
                cost += Convert.ToInt32(ParameterData.Find((ParameterEnum)((int)ParameterEnum.EXPBOOK_COST_LV1 + itemData.value2 - 1))) * item.amount;
            }
        }
        if (resPacket.errorCode == 0 && cost > dataModule.playerService.Money)
        {
            resPacket.errorCode = (int)ErrorCodeEnum.Code.MONEY_NOT_ENOUGH;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// Raises a partner one star: the slices the next rank needs must be in the bag.
    /// </summary>
    private IEnumerator OnStarRankUpPacket(StarRankUpPacket packet)
    {
        StarRankUpPacketRes resPacket = new StarRankUpPacketRes();
        var partnerService = TeldatiaModuleManager.dataModule.partnerService;
        Partner partner = partnerService.GetMyPartnerByID(packet.partnerId);
        PartnerData partnerData = partnerService.GetPartnerDataByID(packet.partnerId);
        if (partner == null || partnerData == null || partnerData.sliceItem == null || partner.starRank >= PARTNER_STAR_RANK_MAX)
        {
            resPacket.errorCode = STAR_RANK_UP_ERROR_CANNOT;
        }
        else if (GetItemAmount(partnerData.sliceItem.id) < partnerService.GetPartnerReqClipAmount(partner.starRank + 1))
        {
            resPacket.errorCode = STAR_RANK_UP_ERROR_SLICE_NOT_ENOUGH;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
