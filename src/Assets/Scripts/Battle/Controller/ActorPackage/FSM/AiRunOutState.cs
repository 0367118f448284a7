/*
 * Runs for the seconds given at index 1 of the message, then returns to idle; a Hurt notification
 * interrupts the run.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiRunOutState : ActorFSMState
    {
        Transition toIdle, toHurt;
        float sec;
        float runTime;
        Vector3 direction;

        public AiRunOutState(Actor lbc, int state) : base(lbc, state) 
        {
            toIdle = new Transition(StateId.Idle);
            toHurt = new Transition(StateId.Hurt);
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            sec = (float)tempData[1];
            actorView.AnimatorPlay(AnimStateName.Run);
            runTime = 0;
            // The first argument is the actor's backward unit vector and no facing direction is
            // given; RunAction is the move callback that ends the state on time.
            actorMove.SetMoveTarget(-actor.transform.forward, null, RunAction);
        }
        bool RunAction(float dis)
        {
            runTime += Time.deltaTime;
            if (runTime > sec)
            {
                actor.PerformTransition(toIdle);
                return true;
            }
            return false;
        }

        public override void Update()
        {
        }        
        
        public override void OnNotification(object sender, EventArgs e)
        {
            string tryMessage = e.ToString();
            if (tryMessage == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
