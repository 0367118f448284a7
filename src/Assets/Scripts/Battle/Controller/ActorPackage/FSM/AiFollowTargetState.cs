/*
 * Chases the player's hero. Every 0.25 seconds it re-paths to the hero, or teleports through
 * MoveNow when the hero is farther than the distance from the message. Within 2 units of the hero
 * it stops and goes idle.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiFollowTargetState : ActorFSMState
    {
        Transition toIdle, toMoveNow;
        Transform target;
        float distance;
        float findTime = 0;
        public AiFollowTargetState(Actor lbc, int state) : base(lbc, state) 
        {
            toIdle = new Transition(StateId.Idle);
            toMoveNow = new Transition(StateId.MoveNow);
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] tempData = (object[])message;
            // Convert.ToSingle accepts any boxed numeric type here.
            distance = Convert.ToSingle(tempData[1]);
            actorView.AnimatorPlay(AnimStateName.Run);
        }
        /// <summary>
        /// Entry is refused when the hero is already closer than 2 units, the same distance at
        /// which Update stops.
        /// </summary>
        public override bool CanChange(int id, object message)
        {
            var target = ActorManager.instance.GetUseHero();
            if (actorMove.GetDistance(target.gameObject) < 2)
            {
                return false;
            }
            return true;
        }

        void FindTarget()
        {
            findTime += Time.deltaTime;
            //禁止每帧执行路径计算
            if (findTime > 0.25f)
            {
                // Subtracting keeps the leftover time so the checks hold a steady cadence;
                // findTime is not reset on entry, so the first check after entering can come
                // sooner.
                findTime -= 0.25f;
                if (actorMove.GetDistance(ActorManager.instance.GetUseHero().gameObject)>distance)
                {
                    // The current move is stopped before handing over to MoveNow.
                    actorMove.StopMove();
                    actor.fsm.PerformTransition(toMoveNow);
                }
                else
                {
                    actorMove.SetMoveTarget(ActorManager.instance.GetUseHero().gameObject.transform.position);
                }
            }
        }
        public override void Update()
        {
            FindTarget();
            if (actorMove.GetDistance(ActorManager.instance.GetUseHero().gameObject) < 2f)
            {
                actorMove.StopMove();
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
