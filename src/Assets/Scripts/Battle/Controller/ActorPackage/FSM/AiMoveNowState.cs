/*
 * Instant repositioning state. On entry it moves the rigidbody to a spot near the hero given by
 * GetCanPos(2f), if one exists, and goes to idle in the same call, so Update and notifications do
 * nothing.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;


namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiMoveNowState : ActorFSMState
    {
        Transition toIdle;
        public AiMoveNowState(Actor lbc, int state) : base(lbc, state) 
        {
            toIdle = new Transition(StateId.Idle);
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            Hero target = ActorManager.instance.GetUseHero();
            var targetPos = target.GetCanPos(2f);
            if (targetPos.HasValue)
            {
                actorView.GetRigibody().MovePosition(targetPos.Value);
            }
            actor.fsm.PerformTransition(toIdle);

        }

        public override void Update()
        {
        }       
        
        public override void OnNotification(object sender, EventArgs e)
        {            
        }
    }    
}
