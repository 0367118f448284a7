/*
 * Ready-screen list reached through a static instance. Init shows a loading state for each member
 * and hides unused slots. GameReady and Disconnect events from CoBattleModel then switch the slot
 * whose index is the party index in slot 1 of the event's model.
 */
using System;
using Assets.Scripts.CoBattle.Model;
using Packet;

namespace Assets.Scripts.CoBattle.View
{
	public class GameReadyView : Battle.BaseComponet
	{
		public static GameReadyView instance;
		public GameReadyItemView[] items;

		void Awake()
		{
			instance = this;
			CoBattleModel.instance.addNotify(OnNotification);
		}


		public void Init(Assets.Scripts.CoBattle.Model.CoBattleInfo info)
		{
			// 注意： items的數量可能會比人數大，因此要隱藏多餘的部分
			for (int i = 0; i < items.Length; i++)
			{
				if (i < info.members.Count)
				{
					items[i].ShowLoading();
				}
				else
				{
					items[i].gameObject.SetActive(false);
				}
			}
			
			for (int i = 0; i < info.members.Count; i++)
			{
				// Assumes items.Length is at least members.Count; otherwise this indexing throws.
				items[i].Init(info.members[i]);
			}
		}
		
		void UpdateReady(int index)
		{
			items[index].ShowReady();
		}

		void UpdateDisconnect(int index)
		{
			items[index].ShowDisconnect();
		}
		
		void OnDestroy()
		{
			instance = null;
		}

		public override void OnNotification(object sender, EventArgs e)
		{
			var eventNames = e.ToString();
			if (eventNames == Controller.Net.FlowSync.Command.GameReady.ToString())
			{
				var partyIndex = (int)((Event.SyncEventArgs)e).model[1];
				// The party index is used directly as a slot index, so slots must follow the
				// member order used in Init.
				UpdateReady(partyIndex);
			}
			else if (eventNames == Controller.Net.FlowSync.Command.Disconnect.ToString())
			{
				var partyIndex = (int) ((Event.SyncEventArgs)e).model[1];
				UpdateDisconnect(partyIndex);
			}
		}
	}
}
