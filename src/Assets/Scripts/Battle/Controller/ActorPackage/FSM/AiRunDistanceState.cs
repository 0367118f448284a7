/*
 * Moves the actor toward or away from its attack target until the gap reaches the distance given
 * at index 1 of the message. OnEnter measures the current gap and starts a move. RunAction adds up
 * each step's distance and goes idle once the total reaches the difference.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;


namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiRunDistanceState : ActorFSMState
    {
        Transition toIdle, toHurt;
        float needDistance;
        float runDistance;
        Vector3 runDirection;
        Vector3 targetPos;
        public AiRunDistanceState(Actor lbc, int state) : base(lbc, state) 
        {
            toIdle = new Transition(StateId.Idle);
            toHurt = new Transition(StateId.Hurt);
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            float toDistance = (float)tempData[1];

            var direction = actorMove.GetDirection(actor.transform.position, actor.GetAttackTarget().transform.position);
            float dis = actorMove.GetDistance(actor.GetAttackTarget().gameObject);
            needDistance = Math.Abs(toDistance - dis);
            runDistance = 0;
            // If the wanted range equals the current distance exactly, no movement starts and the state
            // never reaches idle through RunAction.
            if (toDistance < dis)
            {
                actorMove.SetMoveTarget(actor.GetAttackTarget().transform.position, direction, RunAction);
                actorView.AnimatorPlay(AnimStateName.Run);
            }
            else if (toDistance > dis)
            {
                // Moves away aim at a point needDistance along the line from the target through
                // the actor.
                runDirection = (actor.transform.position - actor.GetAttackTarget().transform.position).normalized;
                actorMove.SetMoveTarget(actor.transform.position + runDirection * needDistance, -direction, RunAction);
                actorView.AnimatorPlay(AnimStateName.Run);
            }
        }

        /// <summary>
        /// Entry requires an attack target and a gap more than 2 units off the wanted distance;
        /// needDistance is written here and recomputed in OnEnter.
        /// </summary>
        public override bool CanChange(int id, object message)
        {
            object[] tempData = (object[])message;
            float toDistance = (float)tempData[1];

            var direction = actorMove.GetDirection(actor.transform.position, actor.GetAttackTarget().transform.position);
            float dis = actorMove.GetDistance(actor.GetAttackTarget().gameObject);
            needDistance = Math.Abs(toDistance - dis);
            return needDistance > 2f;
        }

        /// <summary>
        /// The check comes before adding, so idle follows on the call after the total reaches
        /// needDistance: with need 3 and steps of 1, the fourth call transitions.
        /// </summary>
        bool RunAction(float runDis)
        {
            if (runDistance < needDistance)
            {
                runDistance += runDis;
            }
            else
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
