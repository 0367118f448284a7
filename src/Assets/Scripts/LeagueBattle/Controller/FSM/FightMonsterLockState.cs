/*
 * Locks the selected monster grid before a PVE battle. When reached from team editing, it sends a
 * WILL_ATK request for the selected grid. On success the edited team is converted into partners
 * and stored in the static myTeam, and LeagueBattleModel.FightMonster starts the battle. In test
 * mode it records a win instead and moves straight to the monster-over state. Errors go back to
 * the normal state.
 */
using Assets.Scripts.LeagueBattle.Model;
using Packet;
using System;
using Util;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightMonsterLockState : FSMState
    {
        private Transition toFightNormal;

        private Transition toMonsterOver;

        public FightMonsterLockState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
            toMonsterOver = new Transition(StateID.FightMonsterOverState);
        }

        public override void OnEnter(FSMState preState, object message)
        {
            // Entering from any other state sends nothing and leaves this state idle.
            if (preState.ID == StateID.FightEditTeamState)
            {
                BaseApp.SendPackOnece<LeagueBattleSetGridAtkPacketRes>(
                        new LeagueBattleSetGridAtkPacket
                        {
                            action = (int)LeagueBattleSetGridAtkPacket.Action.WILL_ATK, 
                            gridIndex = LeagueBattleModel.selectGridIndex
                        }, 
                        Respose);
            }
        }


        private void Respose(LeagueBattleSetGridAtkPacketRes res)
        {
            if (res.errorCode != 0)
            {
                // -420109 also calls ReGetInitPacket before the return to normal.
                if (res.errorCode == -420109)
                {
                    lbc.GetModel().ReGetInitPacket();
                }
                lbc.fsm.PerformTransition(toFightNormal);
                return;
            }

            var model = lbc.GetModel();
            // ChangeIdToPartner is called with the argument 3. FightMonsterOverState later reads
            // the stored static list, skipping null entries, to build its result request.
            var partners = model.ChangeIdToPartner(model.editTeam, 3);
            LeagueBattleModel.myTeam = partners;

            // In test mode no battle runs: monsterWin is forced true, and FightMonsterOverState
            // sends the result request.
            if (BaseApp.IsTest())
            {
                LeagueBattleModel.monsterWin = true;
                lbc.fsm.PerformTransition(toMonsterOver);
                return;
            }
            ChangeViewToBattle(model.GetSelectItemModel().GetPveMissionData());
        }

        private void FightMonsterResult(LeagueBattleSetGridAtkPacketRes res)
        {
            if (res.errorCode == 0)
            {
                if (res.result)
                {
                    lbc.GetModel().AddFight(lbc.GetModel().editTeam);
                }
            }
            else if (res.errorCode == -420109)
            {
                lbc.GetModel().ReGetInitPacket();
                return;
            }
            lbc.fsm.PerformTransition(toFightNormal);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
        }

        public override void Update()
        {
        }

        public void ChangeViewToBattle(MissionData missionData)
        {
            CommonBattleInfo battleInfo = new CommonBattleInfo(CommonBattleType.LeaguePVEBattle,missionData);
            // The controller's receiver is removed before FightMonster starts the battle with the
            // stored team and a LeaguePVEBattle info built from the mission data.
            lbc.RemoveReceiver();
            LeagueBattleModel.FightMonster(LeagueBattleModel.myTeam, battleInfo, true);
        }

    }
}
