/*
 * Listens to CoBattleModel from Awake. When a Disconnect sync event arrives, it reads the party
 * index from slot 1 of the event's model, finds that hero and shows a floating message built from
 * the hero's player name.
 */
using System;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.CoBattle.Controller;
using static Assets.Scripts.CoBattle.Controller.Net.FlowSync;
using Assets.Scripts.CoBattle.Event;
using Assets.Scripts.CoBattle.Model;
using UnityEngine;

namespace Assets.Scripts.CoBattle.View
{
	public class CoBattleUIView : Battle.BaseComponet
	{
		void Awake()
		{
			CoBattleModel.instance.addNotify(OnNotification);
		}
		
		void Start ()
		{
			
		}

		public  override void OnNotification(object sender, EventArgs e)
		{
			
			var eventName = e.ToString();

			if (eventName == Command.Disconnect.ToString())
			{
				// Slot 1 of the model carries the party index, the same slot GameReadyView reads.
				var partyIndex = (int)((SyncEventArgs) e).model[1];
				var hero = CoBattleActorManager.Instance.GetHeroByPartyIndex(partyIndex);
				var playerName = hero.playerName;
				FloatingMessage.OpenByResources(OutSideData.GetDisconnectMessage(playerName));
			}
		}
	}
}
