/*
 * Plays the end-of-battle result. On entry a coroutine on the controller waits three seconds and
 * then requests the ranking. The reply activates the Victory, Defeat or Draw object, or on error
 * moves straight to the fight-over state. A Touch click from the fight UI also moves on, and
 * leaving hides all three objects.
 */
using System;
using System.Collections;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightOverAnimationState : FSMState
    {

        private GameObject gbVictory;

        private GameObject gbDefeat;

        private GameObject gbTie;

        private Transition toFightOver;

        public FightOverAnimationState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            gbVictory = lbc.transform.Find("2D/Victory").gameObject;
            gbDefeat = lbc.transform.Find("2D/Defeat").gameObject;
            gbTie = lbc.transform.Find("2D/Draw").gameObject;
            toFightOver = new Transition(StateID.FightOverState);
        }


        public override void OnEnter(FSMState preState, object message)
        {
            lbc.StartCoroutine(WaitAndPrint(3f));
        }

        private IEnumerator WaitAndPrint(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            LeagueBattleGetRankingPacket send = new LeagueBattleGetRankingPacket();
            BaseApp.SendPackOnece<LeagueBattleGetRankingPacketRes>(send, Response);
        }

        public override void OnExit()
        {
            gbVictory.SetActive(false);
            gbDefeat.SetActive(false);
            gbTie.SetActive(false);
        }

        public override void Update()
        {
        }

        public void Response(LeagueBattleGetRankingPacketRes res)
        {
            // The coroutine runs on the controller and continues after this state is left, so a
            // late reply is ignored unless this is still the current state.
            if (lbc.fsm.CurrentState != this)
            {
                return;
            }
            // A final result other than WIN, LOSE or TIE shows nothing and waits for a Touch
            // click.
            if (res.errorCode == 0)
            {
                if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.WIN)
                {
                    gbVictory.SetActive(true);
                }
                else if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.LOSE)
                {
                    gbDefeat.SetActive(true);
                }
                else if (res.finalResult == LeagueBattleGetRankingPacketRes.FinalResult.TIE)
                {
                    gbTie.SetActive(true);
                }
            }
            else
            {
                lbc.fsm.PerformTransition(toFightOver);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightUIView)
            {
                string action = e.ToString();
                if (action == Event.OnClickEventArgs.Action.Touch.ToString())
                {
                    // A Touch can arrive before the ranking reply, in which case the current-state
                    // check in Response drops that reply.
                    lbc.fsm.PerformTransition(toFightOver);
                }
            }
        }
    }
}
