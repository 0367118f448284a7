using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Packet;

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


    IEnumerator OnAlbumGetMasterMissionPacket(AlbumGetMasterMissionPacket req)
    {


        AlbumGetMasterMissionPacketRes res = new AlbumGetMasterMissionPacketRes();

        // Fixed mission ids returned regardless of the request contents.
        long[] nums = { 3000010001, 3000010002, 3000010003 };

        res.missionListIds.AddRange(nums);
        AddPacket(res);

        yield break;
    }
    IEnumerator OnAlbumGetFettersMissionPacket(AlbumGetFettersMissionPacket req)
    {

        AlbumGetFettersMissionPacketRes res = new AlbumGetFettersMissionPacketRes();

        long[] nums = { 3001010001, 3001010002 };

        res.missionListIds.AddRange(nums);
        AddPacket(res);

        yield break;
    }
    IEnumerator OnAlbumGetCharacterMissionPacket(AlbumGetCharacterMissionPacket req)
    {

        AlbumGetCharacterMissionPacketRes res = new AlbumGetCharacterMissionPacketRes();

        long[] nums = { 3002010001, 3002010002 };

        res.missionListIds.AddRange(nums);
        AddPacket(res);

        yield break;
    }

    IEnumerator OnAlbumGetCharacterDetailPacket(AlbumGetCharacterDetailPacket req)
    {
        AlbumGetCharacterDetailPacketRes res = new AlbumGetCharacterDetailPacketRes();
        // Zero is sent as the error code of this reply.
        res.errorCode = 0;
        // Twenty unlock flags, one per character slot, where 1 is set and 0 is unset; eight are
        // set here.
        int[] lists = new int[20]{
                                          1, 1, 1,0, 0,
                                          1, 1, 1,0, 0,
                                          0, 1, 0,0, 0,
                                          1, 0, 0,0, 1 };
        res.partnerDetail.AddRange(lists);
        AddPacket(res);
        yield break;
    }
}
