/*
 * Shared state of a co-op battle, reached through the static instance: the room id, this client's
 * partyIndex, which index acts as server, and the lists of ready and offline players. Ready and
 * offline changes are broadcast as SyncEventArgs carrying a FlowSync command and the player index.
 * IsAllReady compares the ready count with the members from InitReadyInfo minus the offline ones,
 * so InitReadyInfo must come first. nextMaster picks a new server once the current one is offline.
 */
using System.Collections.Generic;
using Assets.Scripts.Battle;
using Assets.Scripts.CoBattle.Event;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.Battle.Controller;
using System;
using Assets.Scripts.CoBattle.Model;

namespace Assets.Scripts.CoBattle.Model
{
    public class CoBattleModel:BaseComponet
    {
        public static CoBattleModel instance=null;
		public int serverIndex=0;
        /// <summary>
        /// -1 means no room, and SyncActionController sends nothing while it stays -1.
        /// </summary>
        public long roomId = -1;
		
		public int playerCount=0;
		public int partyIndex=-1;
		public List<int> offlineList;
		//creatInfo
		public CoBattleInfo cobattleInfo;

        public List<int> readyList;
        public CoBattleModel()
        {
            offlineList=new List<int>();
            readyList=new List<int>();
        }
		public void Awake()
		{
			instance=this;
		}

        void OnDestroy()
        {
            instance = null;
        }
       
        public void InitReadyInfo(CoBattleInfo info)
        {
            cobattleInfo = info;
        }  

        public void SetReadyIndex(int index)
        {
            if (!readyList.Contains(index))
            {
                readyList.Add(index);
            }
            // Notifies on every call, even when the index was already ready.
            notify(SyncEventArgs.GetInstance(new Object[]{ FlowSync.Command.GameReady, index }));
        }

        public bool IsAllReady()
        {
            // Example: with 4 members and 1 offline, this is true once three indices are in
            // readyList.
            return readyList.Count==GetNeedWaitCount();
        }

        public int GetNeedWaitCount()
        {
            return cobattleInfo.members.Count - offlineList.Count;
        }

		public void AddOfflineList(int index)
		{
            if (!offlineList.Contains(index))
            {
                offlineList.Add(index);
                notify(SyncEventArgs.GetInstance(new Object[] { FlowSync.Command.Disconnect, index }));
            }
            // The index leaves the ready list even if it was already offline, so IsAllReady stops
            // waiting for it.
            readyList.Remove(index);
		}
        public bool IsOffline(int index)
        {
            return offlineList.Contains(index);
        }
		

		//------------
		public bool IsServer(int pindex)
		{
			return serverIndex==pindex;
		}
		public bool IsServer()
		{
			return serverIndex==partyIndex;
		}

		public bool nextMaster()
		{
			int nextIndex=-1;
			// Scans from the current serverIndex with wraparound. Example: 3 players, server 1
			// offline; i=0 checks 1, then i=1 checks 2, which becomes the server. If every index
			// is offline or playerCount is 0, serverIndex stays the same and false is returned.
			for(int i=0;i<playerCount;i++)
			{
				nextIndex=(serverIndex+i)%playerCount;
				if(!offlineList.Contains(nextIndex))
				{
					serverIndex=nextIndex;
					return true;
				}
			}
			return false;
		}
		//------------
    }

}
