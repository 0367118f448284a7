/*
 * Strafes around the attack target for a set time. OnEnter picks random forward and side weights,
 * sets a run speed and a move target. The move callback RunAction keeps the actor facing the
 * target until time runs out or the target point is reached.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiCircleMoveState : ActorFSMState
    {
        float sec;
        float runTime;
        float forward;
        float right;
        public AiCircleMoveState(Actor lbc, int state) : base(lbc, state) 
        {
            
        }
        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            // Index 1 must hold a boxed float; the direct cast throws for any other numeric type.
            sec = (float)tempData[1];

            forward = UnityEngine.Random.Range(-1f, 1f);
            right = UnityEngine.Random.Range(-1f, 1f);

            float runSpeed = actor.GetRunSpeed();
            // Backward moves run at half speed, and strongly sideways ones at 70 percent.
            if (forward < 0)
            {
                runSpeed *= 0.5f;
            }
            else if(right<-0.5||right>0.5)
            {
                runSpeed *= 0.7f;
            }
            actorMove.SetRunSpeed(runSpeed);

            runTime = 0;           
            actorView.AnimatorPlay(AnimStateName.Run);
            // Example: speed 4, sec 2, forward 0.5, right 0.8 gives speed 2.8 and an offset of 2.8
            // forward and 4.48 right.
            var next = actor.transform.position + actor.transform.forward * forward * runSpeed * sec + actor.transform.right * right * runSpeed * sec;
            var direction = actorMove.GetDirection(actor.transform.position, next);
            actorMove.SetMoveTarget(next, direction,RunAction);
        }        
        /// <summary>
        /// Restores the normal run speed that OnEnter changed.
        /// </summary>
        public override void OnExit()
        {            
            actorMove.FaceToTarget(actor.GetAttackTarget());
            actorMove.StopMove();
            actorMove.SetRunSpeed(actor.GetRunSpeed());
        }
        bool RunAction(float dis)
        {
            runTime += Time.deltaTime;
            if (runTime > sec || actorMove.IsMoveArriver())
            {
                 ToIdle();                
                return true;
            }
            actorMove.FaceToTarget(actor.GetAttackTarget());
            return false;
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
