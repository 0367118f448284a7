/*
 * Keeps the client's co-battle state. It asks the server for initial ticket data and passes the
 * reply on to the bag and buy-item services. It loads the CobattleMissionData table into one list
 * that the three mission lookups share. It starts a room's battle with a start packet, and a
 * successful reply opens the battle view. battleMembers and battleCobattleMissionData are read
 * only when that reply arrives, so they must hold the room's members and mission by then.
 */
using Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CobattleService : ServiceBase, ICobattleService
{
    private List<CobattleMissionData> cobattleMissionDatas = new List<CobattleMissionData>();
    public List<CobattleMember> battleMembers {get; set;}
    public CobattleMissionData battleCobattleMissionData {get; set;}
    public CobattleResultPacketRes cobattleResultPacketRes {get; set;}
    public List<long> teamIds {get; set;}
    public long nextCanSendInvitationTime {get; set;}
    public DateTime nextAddTicketTime {get; private set;}

    //=================== 換行線 ====================
	public void GetCobattleInitData(Action endFunc)
	{
        var packetReq = new CobattleInitPacket();
        // The reply handler copies the ticket amount and the buy count into their services. It
        // converts lastAddTicketTime to local time and stores it as nextAddTicketTime. Only then
        // does it call endFunc, so the callback sees the updated values.
        View.SendPacketToServer<CobattleInitPacketRes>(packetReq, delegate (CobattleInitPacketRes packetRes)
        {
            TeldatiaModuleManager.dataModule.bagService.itemCobattleTicket.amount = packetRes.ticketAmount;
            nextAddTicketTime = TeldatiaModuleManager.timeModule.ConvertToLocalTime(packetRes.lastAddTicketTime);
            TeldatiaModuleManager.dataModule.buyItemService.BuyCobattleTicketCount = packetRes.buyTimes;

            if (endFunc != null)
            {
                endFunc();
            }

        }, true);
	}

    //=================== 換行線 ====================
    public List<CobattleMissionData> GetNormalCobattleMissionDatas()
    {
        // The table is loaded by the first call to any of the three lookups and then kept; if it
        // loads empty, the next call loads it again.
        if (this.cobattleMissionDatas == null || this.cobattleMissionDatas.Count <= 0)
        {
            this.cobattleMissionDatas = dataModule.LoadSourceData<CobattleMissionData>().ToList();
        }

        // Returns a new list of the rows whose type is 0, so callers may change it without
        // touching the cached table.
        return this.cobattleMissionDatas.Where(x => x.type == 0).ToList();
    }

    //=================== 換行線 ====================
    public List<CobattleMissionData> GetActiveCobattleMissionDatas()
    {
        if (this.cobattleMissionDatas == null || this.cobattleMissionDatas.Count <= 0)
        {
            this.cobattleMissionDatas = dataModule.LoadSourceData<CobattleMissionData>().ToList();
        }

        return this.cobattleMissionDatas.Where(x => x.type == 1).ToList();
    }

    //=================== 換行線 ====================
    public CobattleMissionData GetCobattleMissionData(long missionId)
    {
        if (this.cobattleMissionDatas == null || this.cobattleMissionDatas.Count <= 0)
        {
            this.cobattleMissionDatas = dataModule.LoadSourceData<CobattleMissionData>().ToList();
        }

        // Returns null when no row has this id.
        return this.cobattleMissionDatas.FirstOrDefault(x => x.id == missionId);
    }

    //=================== 換行線 ====================
    public void SendCobattleStartPacket(int roomId)
    {
        // Once the server starts the room's battle, the battle view opens with the room's members
        // and mission for the host (index 0, who starts it); the battle's end opens the report.
        Action<CobattleStartPacketRes> action = (packetRes) =>
        {
			// Any non-zero errorCode leaves the reply without effect.
			if(packetRes.errorCode == 0)
			{
                var info = new Assets.Scripts.CoBattle.Model.CoBattleInfo();
                // A new list is built from battleMembers, so later changes to that list do not
                // reach the view; the member objects themselves are shared.
                info.members = new List<CobattleMember>(this.battleMembers);
                info.missionData = this.battleCobattleMissionData.mission;
                info.partyToken = roomId;
                info.myIndex = 0;
                info.networkModule = TeldatiaModuleManager.networkModule;
	            ViewManager.LoadView("CoBattleView", param: info);
			}
        };

        var packet = new CobattleStartPacket();
        packet.roomId = roomId;
        View.SendPacketToServer(packet, action, true);
    }
}
