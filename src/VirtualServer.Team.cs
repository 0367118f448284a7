using System;
using System.Collections;
using UnityEngine;
using Packet;

/// <summary>
/// The team leader: AccountInfoView picks one of the player's partners as leader (the account's
/// icon) and sets playerService.playerIconID itself once the answer is OK.
/// </summary>
public partial class VirtualServer : INetwork
{
    /// <summary>
    /// The answer AccountInfoView handles for a leader that cannot be set.
    /// </summary>
    private const int CHANGE_LEADER_ERROR_NO_PARTNER = -221801;

    /// <summary>
    /// The leader the login reports (PlayerInitPacket.leaderPartnerId).
    /// </summary>
    private int leaderPartnerId = 2102000005;

    /// <summary>
    /// Makes a partner the player owns the leader; any other id is refused.
    /// </summary>
    private IEnumerator OnChangeLeaderPartnerPacket(ChangeLeaderPartnerPacket packet)
    {
        ChangeLeaderPartnerPacketRes resPacket = new ChangeLeaderPartnerPacketRes();
        if (TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId) == null)
        {
            resPacket.errorCode = CHANGE_LEADER_ERROR_NO_PARTNER;
        }
        else
        {
            leaderPartnerId = (int)packet.partnerId;
        }

        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }
}
