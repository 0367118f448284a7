/*
 * Shows the team-selection panel for a grid held by another side and turns its clicks into the
 * next state. On entry it reads the selected grid data and item model, formats the item's cool
 * time as minutes and seconds, and fills FightSelectTeamView; on exit it hides the panel. Clicks
 * from a team row or the panel either pick a team and go to team editing, or close back to the
 * previous state. A ScoreBC event from the model rebuilds the grid data locally and stores it.
 */
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using Script.LeagueBattle.Model;
using System;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightEnemyReadyState : FSMState
    {
        private Transition toFightNormal;

        private Transition toFightEditTeam;

        private FightSelectTeamView readyView;

        public long teamId;

        public FightEnemyReadyState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
            toFightEditTeam = new Transition(StateID.FightEditTeamState);
            // The previous state is fixed to the normal state here rather than taken from OnEnter.
            this.preState = lbc.fsm.GetState(StateID.FightNormalState);
            readyView = lbc.transform.Find("2D/FightSelectTeamUI").GetComponent<FightSelectTeamView>();
        }

        public override void Update()
        {
        }

        public override void OnEnter(FSMState preState, object message)
        {
            LeagueBattleGetGridStatePacketRes gridData = lbc.GetModel().GetSelectGridData();
            GridItemModel itemModel = lbc.GetModel().GetSelectItemModel();
            string timeText = itemModel.coolTime.GetDurationTime().ToString("mm:ss");
            readyView.Show(true);
            readyView.UpdateView(gridData, lbc.GetModel().GetTeamCount(gridData), timeText, itemModel);
        }

        public override void OnExit()
        {
            readyView.Show(false);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightTeamViewItem)
            {
                var action = e.ToString();
                // The team id is read from message[1] before the action is checked, so any click
                // from a team row changes SelectTeamId, even one that does not lead to team
                // editing.
                lbc.GetModel().SelectTeamId = (long)((OnClickEventArgs) e).message[1];
                if (action == OnClickEventArgs.Action.Atk.ToString())
                {
                    lbc.fsm.PerformTransition(toFightEditTeam);
                }
            }
            else if (sender is FightTeamView)
            {
                var action = e.ToString();
                if (action == OnClickEventArgs.Action.Close.ToString())
                {
                    lbc.fsm.ReturnPreState();
                }
                else if (action == OnClickEventArgs.Action.Occupied.ToString())
                {
                    // For the Occupied action SelectTeamId is set to -1, so team editing starts
                    // with no chosen team.
                    lbc.GetModel().SelectTeamId = -1;
                    lbc.fsm.PerformTransition(toFightEditTeam);
                }
            }
            else if (sender is LeagueBattleModel)
            {
                var action = e.ToString();
                if (action == MVEventArgs.Action.ScoreBC.ToString())
                {
                    LeagueBattleGetGridStatePacket packet = new LeagueBattleGetGridStatePacket();
                    int gridIndex = lbc.GetModel().GetSelectGridData().gridData.gridIndex;
                    packet.gridIndex = gridIndex;
                    // The refreshed grid state is built from the model's own data for the selected
                    // grid index rather than awaited from a reply.
                    LeagueBattleGetGridStatePacketRes res = lbc.GetModel()
                            .CreateLeagueBattleGetGridStatePacketRes(gridIndex);
                    Respose(res);
                }
            }
        }

        private void Respose(LeagueBattleGetGridStatePacketRes res)
        {
            // A nonzero error code leaves the stored grid data unchanged.
            if (res.errorCode != 0)
            {
                return;
            }
            // A grid waiting for another side to clear sends the panel back to the normal state
            // and shows the fighting message. The data is still stored after the transition.
            if (res.gridData.state == (int)InitPlayerData.STATE.WAIT_OTHER_REMOVE)
            {
                lbc.fsm.PerformTransition(toFightNormal);
                FloatingMessage.OpenByResources(GameTextManager.GetFighting());
            }
            lbc.GetModel().SetSelectGridData(res);
        }
    }
}
