/*
 * Final map state after the battle: it opens the screen view on entry and lets finger drags move
 * the league camera, with no transitions or other input handled.
 */
using System;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightOverResultState : FSMState
    {
        private ScreenView screenView;

        public FightOverResultState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            screenView = lbc.transform.Find("2D/ScreenUI").GetComponent<ScreenView>();
        }

        public override void OnEnter(FSMState preState, object message)
        {
            screenView.Open();
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {

            if (sender is LeagueBattleCamera)
            {
                var cam = (LeagueBattleCamera)sender;
                // Unlike FightNormalState, this uses an is test, so subclasses of
                // OnFingerMoveEvent also move the camera.
                if (e is OnFingerMoveEvent)
                {
                    cam.MoveCamera(((OnFingerMoveEvent)e).moveEvent);
                }
            }
        }


    }
}
