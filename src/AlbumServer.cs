using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Packet;
using Newtonsoft.Json.Linq;

/// <summary>
/// The album's books from the player's account: the chapters', letters' and characters' mission
/// lists he has completed, and the details of a character whose partner he has.
/// </summary>
public class AlbumServer
{
    private VirtualServer network;

    public AlbumServer(VirtualServer network)
    {
        this.network = network;
    }

    public void SendPacket(object packet)
    {
        // Packet types without a case here are ignored and get no response.
        PacketType type = GamePacket.GetPacketType(packet);
        switch (type)
        {
            case PacketType.AlbumGetMasterMissionPacket:
                Call<AlbumGetMasterMissionPacket>(OnAlbumGetMasterMissionPacket, packet);
                break;

            case PacketType.AlbumGetFettersMissionPacket:
                Call<AlbumGetFettersMissionPacket>(OnAlbumGetFettersMissionPacket, packet);
                break;

            case PacketType.AlbumGetCharacterMissionPacket:
                Call<AlbumGetCharacterMissionPacket>(OnAlbumGetCharacterMissionPacket, packet);
                break;

            case PacketType.AlbumGetCharacterDetailPacket:
                Call<AlbumGetCharacterDetailPacket>(OnAlbumGetCharacterDetailPacket, packet);
                break;
        }
    }

    private void Call<T>(Func<T, IEnumerator> func, object packet)
    {
        // The cast throws if the packet's runtime type does not match the PacketType it reported.
        TeldatiaThread.Start(func((T)packet));
        return;
    }

    protected void AddPacket(object packet)
    {
        network.AddPacket(packet);
        return;
    }


    /// <summary>
    /// The ids of the mission lists whose every mission the player has done, as his mission
    /// progress records it (a list on no node has no progress).
    /// </summary>
    private static IEnumerable<long> CompletedMissionLists(IEnumerable<MissionListData> lists)
    {
        return lists.Where(x => x != null && x.belong != null && x.missionGroup != null && x.missionGroup.Length > 0 && x.IsMissionComplete())
            .Select(x => x.id).Distinct();
    }

    private static T[] Table<T>() where T : class, new()
    {
        return TeldatiaModuleManager.dataModule.LoadSourceData<T>() ?? new T[0];
    }

    IEnumerator OnAlbumGetMasterMissionPacket(AlbumGetMasterMissionPacket req)
    {
        AlbumGetMasterMissionPacketRes res = new AlbumGetMasterMissionPacketRes();
        res.missionListIds.AddRange(CompletedMissionLists(Table<ChapterData>().Where(x => x.missionListGroup != null).SelectMany(x => x.missionListGroup)));
        AddPacket(res);
        yield break;
    }

    IEnumerator OnAlbumGetFettersMissionPacket(AlbumGetFettersMissionPacket req)
    {
        AlbumGetFettersMissionPacketRes res = new AlbumGetFettersMissionPacketRes();
        res.missionListIds.AddRange(CompletedMissionLists(Table<FettersData>().Select(x => x.missionList)));
        AddPacket(res);
        yield break;
    }

    IEnumerator OnAlbumGetCharacterMissionPacket(AlbumGetCharacterMissionPacket req)
    {
        AlbumGetCharacterMissionPacketRes res = new AlbumGetCharacterMissionPacketRes();
        res.missionListIds.AddRange(CompletedMissionLists(Table<CharacterData>().Select(x => x.missionList)));
        AddPacket(res);
        yield break;
    }

    /// <summary>
    /// One flag for each entry of the partner's details: all open once the player has the
    /// partner, all closed before.
    /// </summary>
    IEnumerator OnAlbumGetCharacterDetailPacket(AlbumGetCharacterDetailPacket req)
    {
        AlbumGetCharacterDetailPacketRes res = new AlbumGetCharacterDetailPacketRes();
        CharacterData character = Table<CharacterData>().FirstOrDefault(x => x.partner != null && x.partner.id == req.partnerId);
        if (character == null)
        {
            res.errorCode = -1;
        }
        else
        {
            int entries = string.IsNullOrEmpty(character.partner.infoDetail) ? 0 : JObject.Parse(character.partner.infoDetail).Count;
            int owned = TeldatiaModuleManager.dataModule.partnerService.HasPartner(req.partnerId) ? 1 : 0;
            res.partnerDetail.AddRange(Enumerable.Repeat(owned, entries));
        }
        AddPacket(res);
        yield break;
    }
}
