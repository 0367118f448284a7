/*
 * State for choosing the team to send to the selected grid. On entry it clears the model's
 * editTeam, records the incoming state and shows the view with the fightable partners, the current
 * team and its power. Clicking a partner head toggles that partner in or out of editTeam. OK
 * branches on where the state was entered from: an enemy grid goes through PVPFunction, a monster
 * grid moves to the monster lock state, and the player's own grid sends a defence request.
 * Successful server callbacks apply the response through UseWp, register the team as fighting and
 * return to the normal state.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.Event;
using Packet;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightEditTeamState : FSMState
    {
        private FightEditTeamView teamView;
        private Transition toFightEnemyOver;    //PVP 結束進場動畫
        private Transition toFightNormal;       //正常畫面
        private Transition toFightMonsterLock;
        private Transition toFightEnemyLock;
        public FightEditTeamState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            teamView = lbc.transform.Find("2D/FightEditTeamUI").GetComponent<FightEditTeamView>();
            toFightEnemyOver = new Transition(StateID.FightEnemyOverState);
            toFightNormal = new Transition(StateID.FightNormalState);
            toFightMonsterLock = new Transition(StateID.FightMonsterLockState);
            toFightEnemyLock = new Transition(StateID.FightEnemyLockState);
        }

        public override void OnEnter(FSMState preState, object message)
        {
            // Clearing first means every visit starts from an empty team, even when re-entered
            // from a lock state.
            lbc.GetModel().editTeam.Clear();
            // Stored so OK can branch on the origin, and so FSMSystem.ReturnPreState sends Return
            // back to that state.
            this.preState = preState;
            teamView.Show(true);
            teamView.UpdateView(lbc.GetModel().GetCanFightList(), lbc.GetModel().ChangeListToPartner(lbc.GetModel().editTeam), lbc.GetModel().GetEditTeamPower());
        }

        public override void OnExit()
        {
            teamView.Show(false);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightEditTeamView)
            {
                string cmd = e.ToString();
                if (cmd == OnClickEventArgs.Action.OK.ToString())
                {
                    // An empty team is ignored silently: nothing is sent and the state does not
                    // change.
                    if (lbc.GetModel().editTeam.Count == 0)
                        return;
                    // If preState is none of the three ready states, OK does nothing.
                    if (preState.ID == StateID.FightEnemyReadyState)    //PVP
                        PVPFunction();
                    else if (preState.ID == StateID.FightMonsterReadyState)    //PVE
                        lbc.fsm.PerformTransition(toFightMonsterLock);
                    else if (preState.ID == StateID.FightSelfReadyState)
                        Default();
                }
                else if(cmd == OnClickEventArgs.Action.AutoSet.ToString())
                {
                    var lbm = lbc.GetModel();
                    lbm.AutoTeam();
                }
                else if(cmd == OnClickEventArgs.Action.Return.ToString())
                    lbc.fsm.ReturnPreState();
            }
            else if(sender is PartnerHeadView)
            {
                string cmd = e.ToString();
                if (cmd == OnClickEventArgs.Action.PartnerView.ToString())
                {
                    // The partner id is read from index 1 of the click message and unboxed as a
                    // long, so the view must put a boxed long there.
                    long pid = (long)((OnClickEventArgs)e).message[1];
                    var lbm = lbc.GetModel();
                    // Clicking the same head twice first joins and then removes the partner.
                    if (lbm.IsJoinEditTeam(pid))
                        lbm.RemoveFromTeam(pid);
                    else
                        lbm.JoinToTeam(pid);
                }
            }
        }

        private void PVPFunction()
        {
            Packet.LeagueBattleSetGridAtkPacket lbsgap = new Packet.LeagueBattleSetGridAtkPacket();
            // The grid index comes from the static selectGridIndex on LeagueBattleModel.
            lbsgap.gridIndex = LeagueBattleModel.selectGridIndex;
            lbsgap.teamId = lbc.GetModel().SelectTeamId;
            lbsgap.partnerId.AddRange(lbc.GetModel().editTeam);
            // When SelectTeamId is -1, the request is sent with the GridOccupied action. Any other
            // id moves to the enemy lock state, which sends its own request.
            if (lbsgap.teamId == -1)
            {
                lbsgap.action = (int)LeagueAtkAction.GridOccupied;
                BaseApp.SendPackOnece<Packet.LeagueBattleSetGridAtkPacketRes>(lbsgap, new Action<LeagueBattleSetGridAtkPacketRes>(Occupied), true);

            }
            else
            {
                lbc.fsm.PerformTransition(toFightEnemyLock);
            }
        }

        //自守
        private void Default()
        {
            LeagueBattleSetGridAtkPacket lbsgap = new LeagueBattleSetGridAtkPacket();
            lbsgap.gridIndex = LeagueBattleModel.selectGridIndex;
            // teamId is left at its default. Only the grid, the GridDef action and the partner ids
            // are filled.
            lbsgap.action = (int)LeagueAtkAction.GridDef;
            lbsgap.partnerId.AddRange(lbc.GetModel().editTeam);
            BaseApp.SendPackOnece<Packet.LeagueBattleSetGridAtkPacketRes>(lbsgap, new Action<LeagueBattleSetGridAtkPacketRes>(FightSelfDef), true);
        }

        //佔領格子
        private void Occupied(LeagueBattleSetGridAtkPacketRes res)
        {
            // On success, UseWp applies the response, the team is added as fighting and the
            // machine returns to normal. On -420109 the model re-requests its init packet. Any
            // failure leaves this state open.
            if (res.errorCode == 0)
            {
                lbc.GetModel().UseWp(res);
                lbc.GetModel().AddFight(lbc.GetModel().editTeam);
                lbc.fsm.PerformTransition(toFightNormal);
            }
            else
            {
                if (res.errorCode == -420109)
                    lbc.GetModel().ReGetInitPacket();
            }
        }

        //自守回調
        private void FightSelfDef(LeagueBattleSetGridAtkPacketRes res)
        {
            // Unlike Occupied, this callback returns to the normal state on failure too. It also
            // shows a defence success message only when the request succeeds.
            if (res.errorCode == 0)
            {
                lbc.GetModel().UseWp(res);
                lbc.GetModel().AddFight(lbc.GetModel().editTeam);
                lbc.fsm.PerformTransition(toFightNormal);
                FloatingMessage.OpenByResources(GameTextManager.GetDefSuccess());
            }
            else
            {
                if (res.errorCode == -420109)
                    lbc.GetModel().ReGetInitPacket();
                lbc.fsm.PerformTransition(toFightNormal);
            }
        }

        public override void Update()
        {
           
        }
    }
}
