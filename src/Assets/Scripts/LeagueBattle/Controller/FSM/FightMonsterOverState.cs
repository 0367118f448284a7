/*
 * Reports the outcome of a monster battle. On entry it sends an ATK request for the selected grid,
 * with the ids of the non-null partners in the static myTeam and monsterWin as the result. A
 * successful reply with a true result records the fight for that team list. The reply then resets
 * the static fight state and win flag, spends points with UseWp and returns to the normal state.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using System;
using System.Collections.Generic;
using Util;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightMonsterOverState : FSMState
    {

        private Transition toFightNormal;

        /// <summary>
        /// Holds the partner ids sent in OnEnter so the reply records the same team with AddFight.
        /// </summary>
        private List<long> teamList;

        public FightMonsterOverState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            LeagueBattleSetGridAtkPacket packet = new LeagueBattleSetGridAtkPacket();
            packet.action = (int) LeagueBattleSetGridAtkPacket.Action.ATK;
            packet.gridIndex = LeagueBattleModel.selectGridIndex;
            teamList = new List<long>();
            foreach (Partner partner in LeagueBattleModel.myTeam)
            {
                if (partner != null)
                {
                    teamList.Add(partner.id);
                }
            }
            packet.partnerId.AddRange(teamList);
            packet.result = LeagueBattleModel.monsterWin;
            BaseApp.SendPackOnece<LeagueBattleSetGridAtkPacketRes>(packet, Response);
        }

        public override void Update()
        {
        }

        private void Response(LeagueBattleSetGridAtkPacketRes res)
        {
            if (res.errorCode == 0)
            {
                if (res.result)
                {
                    lbc.GetModel().AddFight(teamList);
                }
            }
            else if (res.errorCode == -420109)
            {
                // On -420109 only ReGetInitPacket runs: fightState and monsterWin keep their
                // values and the state does not change. Other errors still reset them and return
                // to normal.
                lbc.GetModel().ReGetInitPacket();
                return;
            }
            LeagueBattleModel.fightState = 0;
            LeagueBattleModel.monsterWin = false;
            lbc.GetModel().UseWp(res);
            lbc.fsm.PerformTransition(toFightNormal);
        }
    }
}
