/*
 * Cobattle contract: battle members, mission and result held in settable properties, invitation
 * and ticket times, mission data lookups, and sending the start packet for a room.
 */
using Packet;
using System.Collections.Generic;
using System;

public interface ICobattleService
{
    List<CobattleMember> battleMembers { get; set; }
    CobattleMissionData battleCobattleMissionData { get; set; }
    CobattleResultPacketRes cobattleResultPacketRes { get; set; }
    List<long> teamIds { get; set; }

    long nextCanSendInvitationTime { get; set; }

    DateTime nextAddTicketTime { get; }

    void GetCobattleInitData(System.Action endFunc);

    List<CobattleMissionData> GetNormalCobattleMissionDatas();

    List<CobattleMissionData> GetActiveCobattleMissionDatas();

    CobattleMissionData GetCobattleMissionData(long missionId);

    void SendCobattleStartPacket(int roomId);
}
