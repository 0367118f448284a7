/*
 * Shows the boss preview for a monster grid. On entry it looks up the mission by the selected
 * grid's missionId and passes the battle's boss info and the selected item model to
 * FightMonsterReadyView. A Fight click hides the view and moves to team editing, and a Close click
 * returns to the previous state.
 */
using Assets.Scripts.LeagueBattle.Event;
using Packet;
using System;
using Assets.Scripts.LeagueBattle.View;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightMonsterReadyState : FSMState
    {
        private FightMonsterReadyView readView;

        private Transition toFightEditTeam;

        public FightMonsterReadyState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            readView = lbc.transform.Find("2D/FightMonsterReadyUI").GetComponent<FightMonsterReadyView>();
            this.preState = lbc.fsm.GetState(StateID.FightNormalState);
            toFightEditTeam = new Transition(StateID.FightEditTeamState);
        }

        public override void OnEnter(FSMState preState, object message)
        {
            long missionId = lbc.GetModel().GetSelectGridData().gridData.missionId;
            // The result's battle.bossInfo is read without a null check, so the missionId must
            // resolve to mission data.
            MissionData missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(missionId);
            readView.Show(true);
            readView.UpdateView(missionData.battle.bossInfo, lbc.GetModel().GetSelectItemModel());
        }

        public override void OnExit()
        {
            readView.Show(false);
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightMonsterReadyView)
            {
                var action = e.ToString();
                if (action == OnClickEventArgs.Action.Fight.ToString())
                {
                    readView.Show(false);
                    lbc.fsm.PerformTransition(toFightEditTeam);
                }
                else if (action == OnClickEventArgs.Action.Close.ToString())
                {
                    lbc.fsm.ReturnPreState();
                }
            }
        }
    }
}
