/*
 * Runs the sign-up screen. Entering requests ranking data and shows the ready view once the reply
 * arrives. The event and team buttons stay disabled until OnExit. Clicks from the ready view open
 * the ranking, send the join request, or show the join alert with the tutorial flag. A LeaderJoin
 * event from the model, a failed join, or the sign-up deadline passing in Update all send the FSM
 * back to InitState to read the phase again.
 */
using System;
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 報名型態
    /// </summary>
    public class ReadyWaitJoinState : FSMState
    {
        private Transition toReadyStatePairing;
        private Transition toFightRank;
        private Transition toInit;
        private FightReadyView readyView;

        private ScreenView screenView;
        

        public ReadyWaitJoinState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toReadyStatePairing = new Transition(StateID.ReadyPairingState);
            toFightRank = new Transition(StateID.FightRankState);
            toInit = new Transition(StateID.InitState);
            readyView = lbc.transform.Find("2D/FightReadyUI").GetComponent<FightReadyView>();
            screenView = lbc.transform.Find("2D/ScreenUI").GetComponent<ScreenView>();
        }

        public override void Update()
        {
            // After the sign-up deadline, InitState queries the server again, so the next screen
            // follows the server's new phase.
            if (lbc.GetModel().gameTime.joinOverTime.IsArriver())
            {
                lbc.fsm.PerformTransition(toInit);
            }
        }

        public override void OnEnter(FSMState preState, object message)
        {
            screenView.Close();
            Packet.LeagueBattleGetRankingPacket packetSend = new Packet.LeagueBattleGetRankingPacket();
            BaseApp.SendPackOnece<Packet.LeagueBattleGetRankingPacketRes>(packetSend, (x) =>
            {
                // The ready view stays hidden until this reply arrives, and the reply is passed to
                // it without checking its error code.
                readyView.Show(true);
                readyView.UpdateView(x);
            }, true);

            
            lbc.GetFightUIView().SetEventAndTeamButton(false);
        }

        public override void OnExit()
        {
            readyView.Show(false);
            lbc.GetFightUIView().SetEventAndTeamButton(true);
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightReadyView)
            {
                if (e.ToString() == OnClickEventArgs.Action.LookRank.ToString())
                {
                    LookRank();
                }
                else if (e.ToString() == OnClickEventArgs.Action.Join.ToString())
                {
                    Join();
                }
                else if (e.ToString() == OnClickEventArgs.Action.JoinAlert.ToString())
                {
                    ((FightReadyView)sender).ShowAlertView(LeagueBattleModel.IsTeach());
                }
            }
            else if (sender is LeagueBattleModel)
            {
                if (e.ToString() == Event.NormalEventArgs.Action.LeaderJoin.ToString())
                {
                    // Restarts from InitState so the joined flag is read again from the server.
                    lbc.fsm.PerformTransition(toInit);
                }
            }
        }

        public void LookRank()
        {
            lbc.fsm.PerformTransition(toFightRank);
        }

        public void Join()
        {
            Packet.LeagueBattleJoinBattlePacket packetSend = new Packet.LeagueBattleJoinBattlePacket();
            BaseApp.SendPackOnece<Packet.LeagueBattleJoinBattlePacketRes>(packetSend, (res) =>
            {
                // Success goes straight to pairing without querying again. Any error code goes
                // through InitState, which picks the screen for the current phase.
                if (res.errorCode == 0)
                {
                    lbc.fsm.PerformTransition(toReadyStatePairing);
                    MusicManager.PlaySE_JoinOk();
                }
                else
                {
                    //已經不再報名時間
                    lbc.fsm.PerformTransition(toInit);

                }
            }, true);
        }
    }
}
