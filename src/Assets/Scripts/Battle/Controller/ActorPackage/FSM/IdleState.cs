/*
 * The resting state from which an actor starts running, rolling, being hurt, showing its entry,
 * dying, or running one of the AI behaviours. Each transition object is built once in the
 * constructor and reused. Before most moves the notification's payload is attached with SetMessage
 * so the target state's OnEnter receives it. Joystick events arrive as NormalEventArgs2 and are
 * handed to JoyEventHandler before any other check. Update only corrects the animation of a
 * non-client actor still showing Run.
 */
using System;
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 空闲状态
    /// </summary>
    public class IdleState : ActorFSMState
    {
        private Transition toShowStart;
        private Transition toDie;
        private Transition toAiCircleMove;
        private Transition toAiRunOut;
        private Transition toAiRunDistance;
        private Transition toAiNothing;
        private Transition toAiAttack;
        private Transition toAiMonsterUseSkill;
        private Transition toAiComboAttack;
        private Transition toAiUseThrow;
        private Transition toAiUseSpecialSkill;
        private Transition toAiMoveNow;
        private Transition toAiFollowTarget;
        
        public IdleState(Actor lbc, int state) 
            : base(lbc, state)
        {
            this.toShowStart = new Transition(ShowStartState);
            this.toDie = new Transition(DieState);
            // The AI transitions are keyed by StateID values cast to int, while the two above use
            // the ShowStartState and DieState ids.
            this.toAiNothing = new Transition((int)StateID.AiNothingState);
            this.toAiAttack = new Transition((int)StateID.AiAttackState);
            this.toAiCircleMove = new Transition((int)StateID.AiCircleMoveState);
            this.toAiRunOut = new Transition((int)StateID.AiRunOutState);
            this.toAiRunDistance = new Transition((int)StateID.AiRunDistanceState);
            this.toAiMonsterUseSkill = new Transition((int)StateID.AiMonsterUseSkillState);
            this.toAiComboAttack = new Transition((int)StateID.AiComboAttackState);
            this.toAiUseThrow = new Transition((int)StateID.AiUseThrowState);
            this.toAiUseSpecialSkill = new Transition((int)StateID.AiUseSpecialSkillState);
            this.toAiMoveNow = new Transition((int)StateID.AiMoveNowState);
            this.toAiFollowTarget = new Transition((int)StateID.AiFollowTargetState);
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            // Any movement left over from the previous state is halted before the animation
            // switches.
            actorMove.StopMove();

            actorView.AnimatorPlay("Idle");
        }

        public override void Update()
        {
            // Only for a non-client actor, a lingering Run animation is replaced by Idle on each
            // frame. Client actors keep whatever is playing.
            if (actor.isClient == false)
            {
                if (actorView.IsAnimatorName("Run"))
                {
                    actorView.AnimatorPlay("Idle");
                }
            }
        }

        private bool IsUseHero()
        {
            // Returns false when no ActorManager instance exists; otherwise it reports whether
            // this actor is the manager's current hero.
            if (ActorManager.instance == null)
            {
                return false;
            }
            return ActorManager.instance.GetUseHero() == this.actor;
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
			// NormalEventArgs2 events go only to JoyEventHandler, and the return keeps them out of
			// both chains below.
			if (e is Assets.Scripts.Battle.Event.NormalEventArgs2)
			{
				JoyEventHandler(action, ((NormalEventArgs2)e).model);
				return;
			}

			// Player and life-cycle events: the NormalEventArgs payload goes to the matching To
			// helper or, for ActorStart, is attached to the show-start transition. Die moves on
			// without a payload.
			if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.FingerDown.ToString())
            {
                ToRun(((NormalEventArgs)e).model);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Roll.ToString())
            {
                ToRoll(((NormalEventArgs)e).model);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.ActorStart.ToString())
            {
                this.toShowStart.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toShowStart);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Die.ToString())
            {
                this.actor.PerformTransition(this.toDie);
            }

            // The AI chain is a separate if, so it is still tested after the chain above. Because
            // each action string matches at most one name, at most one transition runs per event.
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiNothing.ToString())
            {
                this.toAiNothing.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiNothing);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiAttack.ToString())
            {
                this.toAiAttack.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiAttack);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiCircleMove.ToString())
            {
                this.toAiCircleMove.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiCircleMove);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiRunDistance.ToString())
            {
                this.toAiRunDistance.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiRunDistance);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiRunOut.ToString())
            {
                this.toAiRunOut.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiRunOut);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiMonsterUseSkill.ToString())
            {
                this.toAiMonsterUseSkill.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiMonsterUseSkill);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiComboAttack.ToString())
            {
                // No payload is attached here for AiComboAttack, and none for AiMoveNow below.
                this.actor.PerformTransition(this.toAiComboAttack);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiUseThrow.ToString())
            {
                this.toAiUseThrow.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiUseThrow);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiUseSpecial.ToString())
            {
                this.toAiUseSpecialSkill.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiUseSpecialSkill);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiMoveNow.ToString())
            {
                this.actor.PerformTransition(this.toAiMoveNow);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.AiFollowTarget.ToString())
            {
                this.toAiFollowTarget.SetMessage(((NormalEventArgs)e).model);
                this.actor.PerformTransition(this.toAiFollowTarget);
            }
        }
    }
}
