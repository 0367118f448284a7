using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;

/// <summary>
/// Putting a treasure on a partner, moving it from another partner, or taking it off
/// (ChangeTreasurePacket). The client moves the treasure itself once the answer is OK
/// (TreasureSystem, SelectPartnerForTreasureWindow); the server checks the request.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// A treasure the player owns goes to one of the player's partners; a treasure exclusive to a
    /// job goes only to a partner of that job.
    /// </summary>
    private IEnumerator OnChangeTreasurePacket(ChangeTreasurePacket packet)
    {
        ChangeTreasurePacketRes resPacket = new ChangeTreasurePacketRes();
        var dataModule = TeldatiaModuleManager.dataModule;
        Partner partner = dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        Treasure treasure = dataModule.treasureService.GetMyTreasure(packet.treasureSid);
        TreasureData treasureData = treasure == null ? null : dataModule.treasureService.GetTreasureData(treasure.treasureId);
        if (partner == null || treasure == null)
        {
            resPacket.errorCode = ErrorCode.Partner_NoHaveTreasureSId;
        }
        else if (treasureData != null && treasureData.exclusivePartner != null && partner.detail != null
            && treasureData.exclusivePartner.jobType.id != partner.detail.jobType.id)
        {
            resPacket.errorCode = ErrorCode.Partner_SameTreasureExclusive;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
