/*
 * Runs the end-of-battle phase. On entry it stops the background music, closes the screen view,
 * plays the end sound and asks the server for both the open state and the ranking. A successful
 * open-state reply is kept in res and in the model; from then on Update waits for the join-wait
 * timer and sends the FSM back to InitState. Clicks from a FightOverItemView move to the ranking
 * or result state. OnExit hides the view and clears res.
 */
using System;
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;
using Packet;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 戰結算
    /// </summary>
    public class FightOverState : FSMState
    {
        private FightOverView view;
        private Transition toFightRank;

        private Transition toFightOverResult;
        private Transition toInit;

        private ScreenView screenView;

        /// <summary>
        /// Holds the open-state reply once a successful one arrives. Update does nothing while this
        /// is null, so a failed request leaves the FSM here until a click moves it on.
        /// </summary>
        private LeagueBattleGetBattleOpenStatePacketRes res;

        public FightOverState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toFightRank = new Transition(StateID.FightRankState);
            toFightOverResult = new Transition(StateID.FightOverResultState);
            toInit = new Transition(StateID.InitState);
            preState = this; //當發生離開戰結算,isJoin : false,join,AnimationState 再發生時回到戰結算
            // Views are looked up under the controller's transform when the state is built, so the
            // 2D/FightOverUI and 2D/ScreenUI children must exist before initFSM runs.
            view = lbc.transform.Find("2D/FightOverUI").GetComponent<FightOverView>();
            screenView = lbc.transform.Find("2D/ScreenUI").GetComponent<ScreenView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            lbc.musicManager.PlayEnd();
            screenView.Close();
            Model.MusicManager.PlaySE_End();
            {
                LeagueBattleGetBattleOpenStatePacket packetSend = new LeagueBattleGetBattleOpenStatePacket();
                // Both requests are sent together, and the overloaded Response handlers are picked
                // by reply type. Neither handler depends on the other having run first.
                BaseApp.SendPackOnece<LeagueBattleGetBattleOpenStatePacketRes>(packetSend, Response, false);
            }

            {
                LeagueBattleGetRankingPacket packetSend = new LeagueBattleGetRankingPacket();
                BaseApp.SendPackOnece<LeagueBattleGetRankingPacketRes>(packetSend, Response, true);
            }

            lbc.GetFightUIView().CloseEventButton();
        }

        public override void OnExit()
        {
            view.Show(false, LeagueBattleGetRankingPacketRes.FinalResult.TIE);
            // Cleared so that a later entry waits for a new open-state reply before the timer
            // check in Update can fire again.
            res = null;
        }

        public override void Update()
        {

            if (res != null)
            {
                // When the join-wait timer has passed, going back to InitState queries the open
                // state again and picks the next phase.
                if (lbc.GetModel().gameTime.waitJoinTime.IsArriver())
                {
                    lbc.fsm.PerformTransition(toInit);
                }
            }
        }

        private void Response(LeagueBattleGetBattleOpenStatePacketRes res)
        {
            if (res.errorCode != 0)
            {
                return;
            }
            this.res = res;
            lbc.GetModel().SetOpenState(res);
        }

        private void Response(LeagueBattleGetRankingPacketRes res)
        {
            // Error code -421302 is handled like success, so the model still gets the ranking
            // data. Any other error stores null rank data.
            if (res.errorCode == 0 || res.errorCode == -421302) //尚未開放
            {
                lbc.GetModel().SetRankData(res);
            }
            else
            {
                lbc.GetModel().SetRankData(null);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightOverItemView && e != null)
            {
                // The action is matched by its string form, so the event args' ToString must
                // return the enum name.
                string action = e.ToString();
                if (action == OnClickEventArgs.Action.Rank.ToString())
                {
                    lbc.fsm.PerformTransition(toFightRank);
                }
                else if (action == OnClickEventArgs.Action.Result.ToString())
                {
                    lbc.fsm.PerformTransition(toFightOverResult);
                }
            }
        }
    }
}
