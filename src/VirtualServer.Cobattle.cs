using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using static Constants;

/// <summary>
/// Cobattle rooms: this single-player server stands in for the rooms and the other players in
/// them. Each open mission of CobattleMissionData has a public room hosted by a player the server
/// makes, which the player may join by its id, by the mission or at random; a room the player
/// creates is joined by the server's players, who get ready. The battle's start takes a cobattle
/// ticket from each member; a room whose battle started takes no one, and the server's player of
/// its mission opens another.
/// </summary>
public partial class VirtualServer : INetwork
{
    private const int COBATTLE_ERROR_NO_ROOM = -140201;
    private const int COBATTLE_ERROR_FULL = -140202;
    private const int COBATTLE_ERROR_ROOM_NOT_FOUND = -140301;
    private const int COBATTLE_ERROR_ROOM_CLOSED = -140303;
    private const int COBATTLE_ERROR_NOT_HOST = -140304;
    private const int COBATTLE_ERROR_NOT_READY = -140305;
    private const int COBATTLE_ERROR_NO_TICKET = -140306;
    private const int COBATTLE_ERROR_MISSION_CLOSED = -140307;
    private const int COBATTLE_ERROR_PARTNER = -140308;

    private const int COBATTLE_ROOM_SIZE = 3;

    /// <summary>
    /// A room: its mission, whether anyone may join it, its members (index 0 the host) and whether
    /// its battle has started.
    /// </summary>
    private class CobattleRoom
    {
        public int roomId;
        public long missionId;
        public bool isPublic = true;
        public List<CobattleMember> members = new List<CobattleMember>();
        public bool started;
    }

    private Dictionary<int, CobattleRoom> cobattleRooms;
    private int lastCobattleRoomId = 1000;
    private CobattleRoom cobattleRoom;
    private int cobattleIndex = -1;

    private static bool IsCobattleMissionOpen(CobattleMissionData mission)
    {
        return mission != null && mission.mission != null
            && (mission.openingHours == null || mission.openingHours.Length == 0 || mission.openingHours.IsOpening())
            && TeldatiaModuleManager.dataModule.playerService.Level >= mission.openingLevel;
    }

    /// <summary>
    /// The public rooms of the server's players, one for each open mission, made on first use.
    /// </summary>
    private Dictionary<int, CobattleRoom> GetCobattleRooms()
    {
        if (cobattleRooms == null)
        {
            cobattleRooms = new Dictionary<int, CobattleRoom>();
            foreach (CobattleMissionData mission in (TeldatiaModuleManager.dataModule.LoadSourceData<CobattleMissionData>() ?? new CobattleMissionData[0]).Where(IsCobattleMissionOpen))
            {
                AddCobattleRoom(mission.id);
            }
        }
        return cobattleRooms;
    }

    /// <summary>
    /// A public room of the mission, hosted by a player the server makes.
    /// </summary>
    private void AddCobattleRoom(long missionId)
    {
        CobattleRoom room = new CobattleRoom { roomId = ++lastCobattleRoomId, missionId = missionId };
        room.members.Add(NewCobattleStandIn(0));
        cobattleRooms[room.roomId] = room;
    }

    /// <summary>
    /// A player the server makes, with one partner at about the player's level.
    /// </summary>
    private CobattleMember NewCobattleStandIn(int index)
    {
        ServerRival rival = NewServerRival(GetPlayerTeamLevel(), 0);
        RivalPartnerInfo partnerInfo = NewRivalTeam(GetPlayerTeamLevel(), 1);
        return new CobattleMember { index = index, nickname = rival.info.nickname, playerLv = rival.info.playerLv, partnerInfo = partnerInfo };
    }

    /// <summary>
    /// The player as a member of a room, with one of his partners.
    /// </summary>
    private static CobattleMember NewCobattleMember(int index, Partner partner)
    {
        var playerService = TeldatiaModuleManager.dataModule.playerService;
        CobattleMember member = new CobattleMember { index = index, nickname = playerService.Nickname, playerLv = playerService.Level, vipLv = playerService.vipLevel };
        member.partnerInfo = new RivalPartnerInfo { starSum = TeldatiaModuleManager.dataModule.partnerService.GetPartnerStarRankSum() };
        member.partnerInfo.partnerDatas.Add(partner);
        return member;
    }

    /// <summary>
    /// The room the player is in, when it has this id.
    /// </summary>
    private CobattleRoom GetMyCobattleRoom(int roomId)
    {
        return cobattleRoom != null && cobattleRoom.roomId == roomId ? cobattleRoom : null;
    }

    private IEnumerator OnCobattleInitPacket(CobattleInitPacket packet)
    {
        CobattleInitPacketRes resPacket = new CobattleInitPacketRes
        {
            ticketAmount = GetItemAmount(ItemId.CobattleTicketItem),
            lastAddTicketTime = ServerNow,
            buyTimes = 0
        };
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A room of an open mission, hosted by the player; the server's players join it and get
    /// ready.
    /// </summary>
    private IEnumerator OnCobattleCreatePacket(CobattleCreatePacket packet)
    {
        CobattleCreatePacketRes resPacket = new CobattleCreatePacketRes();
        Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        if (!IsCobattleMissionOpen(FindData<CobattleMissionData>(x => x.id == packet.cobattleMissionId)))
        {
            resPacket.errorCode = COBATTLE_ERROR_MISSION_CLOSED;
        }
        else if (partner == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_PARTNER;
        }
        else
        {
            cobattleRoom = new CobattleRoom { roomId = ++lastCobattleRoomId, missionId = packet.cobattleMissionId };
            cobattleRoom.members.Add(NewCobattleMember(0, partner));
            cobattleIndex = 0;
            resPacket.roomId = cobattleRoom.roomId;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
        if (resPacket.errorCode == 0)
        {
            CobattleRoom room = cobattleRoom;
            for (int i = 1; i < COBATTLE_ROOM_SIZE && room == cobattleRoom; i++)
            {
                yield return new WaitForSeconds(0.1f);
                CobattleMember standIn = NewCobattleStandIn(i);
                room.members.Add(standIn);
                AddPacket(new CobattlePlayerJoinPacketBc { newMember = CopyOf(standIn) });
                yield return new WaitForSeconds(0.1f);
                standIn.isReady = true;
                AddPacket(new CobattleChangeReadyStatePacketBc { index = i, isReady = true });
            }
        }
    }

    /// <summary>
    /// Joins a room by its id (mission -1), a public room of a mission (room -1), or any public
    /// room (both -1).
    /// </summary>
    private IEnumerator OnCobattleJoinRoomPacket(CobattleJoinRoomPacket packet)
    {
        CobattleJoinRoomPacketRes resPacket = new CobattleJoinRoomPacketRes();
        Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.UsePartnerId);
        List<CobattleRoom> rooms = GetCobattleRooms().Values.ToList();
        CobattleRoom room;
        if (packet.joinRoomId >= 0)
        {
            room = rooms.FirstOrDefault(x => x.roomId == packet.joinRoomId);
        }
        else
        {
            room = rooms.FirstOrDefault(x => x.isPublic && !x.started && x.members.Count < COBATTLE_ROOM_SIZE
                && (packet.cobattleMissionId < 0 || x.missionId == packet.cobattleMissionId));
        }

        if (room == null)
        {
            resPacket.errorCode = packet.joinRoomId >= 0 ? COBATTLE_ERROR_ROOM_NOT_FOUND : COBATTLE_ERROR_NO_ROOM;
        }
        else if (room.started)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_CLOSED;
        }
        else if (room.members.Count >= COBATTLE_ROOM_SIZE)
        {
            resPacket.errorCode = COBATTLE_ERROR_FULL;
        }
        else if (partner == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_PARTNER;
        }
        else
        {
            cobattleIndex = Enumerable.Range(0, COBATTLE_ROOM_SIZE).First(i => room.members.All(x => x.index != i));
            room.members.Add(NewCobattleMember(cobattleIndex, partner));
            cobattleRoom = room;
            resPacket.roomId = room.roomId;
            resPacket.index = cobattleIndex;
            resPacket.cobattleMissionId = room.missionId;
            resPacket.roomType = room.isPublic ? CobattleJoinRoomPacketRes.RoomTypeEnum.publicType : CobattleJoinRoomPacketRes.RoomTypeEnum.privateType;
            resPacket.members.AddRange(room.members.Select(CopyOf));
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The player gets ready or not; ready needs a cobattle ticket. In a room of the server's
    /// player, the host starts once the player is ready.
    /// </summary>
    private IEnumerator OnCobattleChangeReadyStatePacket(CobattleChangeReadyStatePacket packet)
    {
        CobattleChangeReadyStatePacketRes resPacket = new CobattleChangeReadyStatePacketRes();
        CobattleRoom room = GetMyCobattleRoom(packet.roomId);
        CobattleMember me = room == null ? null : room.members.FirstOrDefault(x => x.index == cobattleIndex);
        if (me == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_NOT_FOUND;
        }
        else if (!me.isReady && GetItemAmount(ItemId.CobattleTicketItem) <= 0)
        {
            resPacket.errorCode = COBATTLE_ERROR_NO_TICKET;
        }
        else
        {
            me.isReady = !me.isReady;
            resPacket.isReady = me.isReady;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
        if (resPacket.errorCode == 0 && me.isReady && cobattleIndex != 0)
        {
            yield return new WaitForSeconds(0.1f);
            StartCobattleRoom(room);
            AddPacket(new CobattleStartPacketBc { errorCode = 0 });
        }
    }

    private IEnumerator OnCobattleChangePartnerPacket(CobattleChangePartnerPacket packet)
    {
        CobattleChangePartnerPacketRes resPacket = new CobattleChangePartnerPacketRes();
        CobattleRoom room = GetMyCobattleRoom(packet.roomId);
        Partner partner = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerByID(packet.partnerId);
        if (room == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_NOT_FOUND;
        }
        else if (partner == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_PARTNER;
        }
        else
        {
            room.members.First(x => x.index == cobattleIndex).partnerInfo.partnerDatas[0] = partner;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The host makes his room public or private.
    /// </summary>
    private IEnumerator OnCobattleChangeRoomTypePacket(CobattleChangeRoomTypePacket packet)
    {
        CobattleChangeRoomTypePacketRes resPacket = new CobattleChangeRoomTypePacketRes();
        CobattleRoom room = GetMyCobattleRoom(packet.roomId);
        if (room == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_NOT_FOUND;
        }
        else if (cobattleIndex != 0)
        {
            resPacket.errorCode = COBATTLE_ERROR_NOT_HOST;
        }
        else
        {
            room.isPublic = packet.roomType == CobattleChangeRoomTypePacket.RoomTypeEnum.publicType;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The host starts the battle with the members who are ready, at least one besides him.
    /// </summary>
    private IEnumerator OnCobattleStartPacket(CobattleStartPacket packet)
    {
        CobattleStartPacketRes resPacket = new CobattleStartPacketRes();
        CobattleRoom room = GetMyCobattleRoom(packet.roomId);
        if (room == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_NOT_FOUND;
        }
        else if (cobattleIndex != 0)
        {
            resPacket.errorCode = COBATTLE_ERROR_NOT_HOST;
        }
        else if (!room.members.Any(x => x.index != 0 && x.isReady))
        {
            resPacket.errorCode = COBATTLE_ERROR_NOT_READY;
        }
        else if (GetItemAmount(ItemId.CobattleTicketItem) <= 0)
        {
            resPacket.errorCode = COBATTLE_ERROR_NO_TICKET;
        }
        else
        {
            StartCobattleRoom(room);
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// The room's battle begins: no one joins it any more (a server's player opens a new room of its
    /// mission), and the player pays his ticket.
    /// </summary>
    private void StartCobattleRoom(CobattleRoom room)
    {
        room.started = true;
        if (GetCobattleRooms().ContainsKey(room.roomId))
        {
            AddCobattleRoom(room.missionId);
        }
        PayFromBag(ItemId.CobattleTicketItem, 1);
    }

    /// <summary>
    /// The player leaves his room; a room he hosted closes.
    /// </summary>
    private IEnumerator OnCobattleExitPacket(CobattleExitPacket packet)
    {
        CobattleExitPacketRes resPacket = new CobattleExitPacketRes();
        CobattleRoom room = GetMyCobattleRoom(packet.roomId);
        if (room == null)
        {
            resPacket.errorCode = COBATTLE_ERROR_ROOM_NOT_FOUND;
        }
        else
        {
            room.members.RemoveAll(x => x.index == cobattleIndex);
            cobattleRoom = null;
            cobattleIndex = -1;
        }
        yield return new WaitForSeconds(0.1f);
        AddPacket(resPacket);
    }

    /// <summary>
    /// A battle action goes to the room's other members (the server's players, who act on none
    /// but the player's ready signal: each answers it with his own); one meant for all comes back
    /// to the sender too.
    /// </summary>
    private IEnumerator OnCobattleActionSyncPacket(CobattleActionSyncPacket packet)
    {
        CobattleRoom room = GetMyCobattleRoom((int)packet.partyToken);
        Hashtable syncMessage = MiniJSON.jsonDecode(packet.data) as Hashtable;
        if (room != null && Convert.ToInt32(syncMessage["T"]) == (int)Assets.Scripts.CoBattle.Controller.Net.NetSync.Target.Flow
            && Convert.ToInt32(syncMessage["C"]) == (int)Assets.Scripts.CoBattle.Controller.Net.FlowSync.Command.GameReady)
        {
            foreach (CobattleMember member in room.members.Where(x => x.index != cobattleIndex))
            {
                syncMessage["r"] = member.index;
                AddPacket(new CobattleActionSyncPacketBc { data = MiniJSON.jsonEncode(syncMessage) });
            }
        }
        if (packet.isAll && room != null)
        {
            AddPacket(new CobattleActionSyncPacketBc { data = packet.data });
        }
        yield break;
    }
}
