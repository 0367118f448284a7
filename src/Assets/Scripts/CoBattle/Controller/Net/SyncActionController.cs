/*
 * Carries sync commands between clients. SendCommand adds the target, command and party index to a
 * Hashtable, JSON-encodes it and sends it as a CobattleActionSyncPacket for the current room.
 * OnCobattleActionSyncRes decodes broadcasts and notifies listeners such as NetSync components. A
 * target and command of -1 is the start-fight signal, and disconnection broadcasts update the
 * offline list and hand over the server role. SetNetwork must run before anything can be sent.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.Event;
using System;
using Assets.Scripts.CoBattle.Controller.Net;
using Cmd = Assets.Scripts.CoBattle.Controller.Net.FlowSync.Command;
using Packet;

namespace Assets.Scripts.CoBattle.Controller.Net
{
public class SyncActionController : BaseComponet
{ 
	public static SyncActionController instance;

    string cmd="C";
    string cmdTarget="T";
    string pIndex="I";
    INetworkModule network;

	//决定普通封包传送方式
	public bool isAll;

    void Awake()
    {
        // The most recently awakened instance becomes the shared entry point that sync components
        // register with.
        instance = this;
    }

    public void RemovePacket()
    {
        if (network != null)
        {
            network.RemovePacketHandler<CobattleActionSyncPacketBc>();
            network.RemovePacketHandler<CobattleDisconnectionSyncPacketBc>();
            network = null;
        }
    }

    public void OnDestroy()
    {
        RemovePacket();
        instance = null;
    }

    public void SetNetwork(INetworkModule network)
    {
        this.network = network;
        network.AddPacketHandler<CobattleActionSyncPacketBc>(OnCobattleActionSyncRes, -1);
        network.AddPacketHandler<CobattleDisconnectionSyncPacketBc>(OnDisconnectionSyncRes, -1);
    }

	public void StartFight()
	{
		if(CoBattleModel.instance.IsServer())
		{
			Hashtable actionData = new Hashtable();
			SendCommand(actionData,-1,-1,0);
		}
	}

	/// <summary>
	/// 目標物件
	/// </summary>
	/// <param name="target"></param>
	/// <param name="command">
	/// Flow->初始化  
	/// </param>
	/// <param name="targetIndex">玩家Index-1000 由0開始</param>
	public void SendCommand(Hashtable actionData,int target,int command,int targetIndex)
	{
        // Nothing is sent without a network or while roomId is still -1.
        if (network == null) return;
		if(CoBattleModel.instance.roomId==-1)
			return;
		actionData.Add(cmdTarget,target);
		actionData.Add(cmd,command);
		actionData.Add(pIndex,targetIndex);

		CobattleActionSyncPacket packet = new CobattleActionSyncPacket();
		packet.partyToken = CoBattleModel.instance.roomId;
		packet.data = MiniJSON.jsonEncode(actionData);
        packet.isAll = isAll;
        network.SendPacket(packet);
	}


    public void OnCobattleActionSyncRes(CobattleActionSyncPacketBc res)
    {
        Hashtable actionData = MiniJSON.jsonDecode(res.data) as Hashtable;
        int targetId = System.Convert.ToInt32(actionData[cmdTarget]);
        int commandId = System.Convert.ToInt32(actionData[cmd]);
        int partyIndex = System.Convert.ToInt32(actionData[pIndex]);
        // The -1/-1 pair sent by StartFight starts the fight through the test login object instead
        // of going to listeners.
        if(targetId==-1&&commandId==-1)
        {
            GameObject.FindObjectOfType<Test.CoBattleTestLogin>().StartFight();
            return;
        }
        notify(SyncEventArgs.GetInstance(new object[]{targetId, commandId, actionData,partyIndex }));
    }

	public void OnDisconnectionSyncRes(CobattleDisconnectionSyncPacketBc res)
	{
		CoBattleActorManager manager = ActorManager.instance as CoBattleActorManager;
		// The server role moves on before the IsServer check below, so if the server itself left,
		// the newly chosen client runs the disconnect handling.
		CoBattleModel.instance.AddOfflineList(res.index);
		if(CoBattleModel.instance.IsServer(res.index))
		{
			CoBattleModel.instance.nextMaster();
		}
		if(CoBattleModel.instance.IsServer())
		{
			manager.Disconnect(res.index);
		}
	}
}
}
