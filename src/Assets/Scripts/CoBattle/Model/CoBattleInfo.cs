/*
 * Plain holder for the setup of a co-op battle: the members, this client's index, the party token,
 * the mission data and the network module.
 */
using System.Collections.Generic;
using Assets.Scripts.Battle;
using Packet;

namespace Assets.Scripts.CoBattle.Model
{
    public class CoBattleInfo
    {
        public List<CobattleMember> members;
        public int myIndex;
		public long partyToken;
		public MissionData missionData;
        public INetworkModule networkModule;
		
    }
}
