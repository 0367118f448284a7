/*
 * Waits for the seconds given at index 1 of the message, then returns to idle; a Hurt notification
 * interrupts the wait.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiNothingState : ActorFSMState
    {
        Transition toHurt, toIdle;
        float sec;
        float runTime;
        public AiNothingState(Actor lbc, int state) : base(lbc, state) 
        {
            toHurt = new Transition(StateId.Hurt);
            toIdle = new Transition(StateId.Idle);
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            // The cast needs a boxed float.
            sec = (float)tempData[1];
            runTime = 0;            
        }
        public override void Update()
        {
            runTime += Time.deltaTime;
            // The test is strictly greater, so a wait of 0 still ends on the first Update with a
            // positive deltaTime.
            if (runTime > sec)
            {
                actor.PerformTransition(toIdle);                
            }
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
