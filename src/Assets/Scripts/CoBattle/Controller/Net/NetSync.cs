/*
 * Base class for networked components. Each instance has a target kind (cmdTarget) and an owning
 * partyIndex. SendCommand forwards a Hashtable through SyncActionController, tagged with that
 * owner. OnNotification keeps only events from SyncActionController whose target and party match,
 * then calls the subclass's RunRpc. IsLocal tells whether this client owns the object and should
 * be the one to send.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.Event;
using System;
using Hashtable=System.Collections.Hashtable;

namespace Assets.Scripts.CoBattle.Controller.Net
{
public class NetSync : BaseComponet
{
    public enum Target
    {
        Actor,          //actor 基本移動與巨集傳送
        ActorMove,      //actorMove
        ActorThrow,     //物件
        ActorThrowMove, //物件移動
        ActorManager,   //actorManager
        FlyItem,         //物件
        Flow
    }
    public int cmdTarget;
	public int partyIndex;
	
	protected Hashtable table;


	void Awake()
	{
		table=new Hashtable();
	}

    public bool IsLocal()
    {
		// A negative partyIndex marks an object owned by no player; only the server client counts
		// as its owner.
		if(partyIndex<0&&CoBattleModel.instance.IsServer())
			return true;
        return CoBattleModel.instance.partyIndex==partyIndex;
    }
    
	public void SendCommand(Hashtable table,int cmdTarget,int command)
	{
		SyncActionController.instance.SendCommand(table,cmdTarget,command,partyIndex);
	}
    //action
	public override void OnNotification (object sender, EventArgs e)
	{
		if(!(sender is SyncActionController))
			return;
		int targetId=-1;
		try{
			targetId=System.Convert.ToInt32((e as SyncEventArgs).model[0]);
			if(targetId!=cmdTarget)
				return;
			int command=System.Convert.ToInt32((e as SyncEventArgs).model[1]);
			Hashtable table=(e as SyncEventArgs).model[2] as Hashtable;
			int targetIndex=System.Convert.ToInt32((e as SyncEventArgs).model[3]);
			if(this.partyIndex!=targetIndex)
				return;
			RunRpc(command,table);
		}catch(Exception ee){
			Debug.Log(targetId+" "+cmdTarget);
			Debug.LogError(ee);
			Debug.LogError(e);
		}
	}
	public virtual void RunRpc(int command, Hashtable json)
	{
	}
    
	
	/// <summary>
	/// Expects at least three elements convertible to float, such as a decoded JSON array of number
	/// strings.
	/// </summary>
	public Vector3 ConverToPoint(ArrayList pos)
	{
		return new Vector3(System.Convert.ToSingle(pos[0]),System.Convert.ToSingle(pos[1]),System.Convert.ToSingle(pos[2]));
	}
}
}
