/*
 * Keeps a flying item in step across party members. Awake hooks the item's fire and over
 * callbacks. On fire, the item takes its owner actor's partyIndex, so IsLocal and the party filter
 * in NetSync refer to that owner. When the item ends, only the owning client sends an Over
 * command, and other clients end their copy through flyItem.Over(null). Commands reach RunRpc
 * through the SyncActionController notification and are dispatched by number. Transform messages
 * carry the position rounded to one decimal.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect.FlyPackage;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.Ai;

namespace Assets.Scripts.CoBattle.Controller.Net
{
	public class FlyItemSync:NetSync
	{
		/// <summary>
		/// Seconds between ticks. Update subtracts this instead of zeroing the counter, so the
		/// remainder carries over; for example, 0.52 leaves 0.02.
		/// </summary>
		float notifyTime = 0.5f;
		float tempNotifyTime = 0;
		enum Command
		{
			Transform=0,
			Over=1
		}
		string cmdRun="Run";
		string cmdPosition="P";
		string cmdRotation="R";
		FlyItem flyItem;
		public FlyItemSync ()
		{
			// NetSync.OnNotification drops every other target, so only Target.FlyItem commands
			// reach this component.
			cmdTarget=(int)Target.FlyItem;
		}

		void Awake()
		{
			table=new Hashtable();
			flyItem=GetComponent<FlyItem>();
			flyItem.flyItemFire=FlyItemFire;
			flyItem.flyItemOver=CmdOver;
			SyncActionController.instance.addNotify(OnNotification);
		}
		

		
		void FlyItemFire()
		{
			// Until this runs, partyIndex keeps its default of 0, and both IsLocal and the
			// incoming party filter compare against that value.
			partyIndex=flyItem.actor.GetComponent<ActorSync>().partyIndex;
		}

		void Update()
		{
			tempNotifyTime+=Time.deltaTime;
			if(tempNotifyTime>notifyTime)
			{
				tempNotifyTime-=notifyTime;
			}
		}
		
		void CmdTransform()
		{
			if(!IsLocal())
				return;
			table.Clear();
			Vector3 pos=transform.position;
			table.Add(cmdPosition,new string[3]{pos.x.ToString("F1"),pos.y.ToString("F1"),pos.z.ToString("F1")});
			// Only the y component of the rotation quaternion is sent, as a single string rounded
			// to one decimal.
			table.Add(cmdRotation,transform.rotation.y.ToString("F1"));
			SendCommand(table,cmdTarget,(int)Command.Transform);
		}
		/// <summary>
		/// Clears the table first, so no keys left from the last command go along with Over.
		/// </summary>
		void CmdOver()
		{
			if(!IsLocal())
				return;
			table.Clear();
			SendCommand(table,cmdTarget,(int)Command.Over);
		}

		public void RpcTransform(Hashtable json)
		{
			ArrayList posArray=json[cmdPosition] as ArrayList;
			float rot =System.Convert.ToSingle(json[cmdRotation]);
			Vector3 pos=new Vector3(System.Convert.ToSingle(posArray[0]),System.Convert.ToSingle(posArray[1]),System.Convert.ToSingle(posArray[2]));
			Vector3 dirPos=Quaternion.Euler(0,rot,0)*Vector3.forward;
		}
		
		public void RpcOver(Hashtable json)
		{
			flyItem.Over(null);
		}
		
		public override void RunRpc(int command, Hashtable json)
		{			
			switch((Command)command)
			{
				case Command.Transform:
				RpcTransform(json);
				break;
				case Command.Over:
				RpcOver(json);
				break;
			}
		}
	}
}
