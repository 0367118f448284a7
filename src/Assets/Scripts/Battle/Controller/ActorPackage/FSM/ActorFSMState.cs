/*
 * Base for the actor's state machine states. Its constructor caches the actor and the move and
 * view components that the actor returns at that moment, so those components must exist before the
 * states are built. The helper methods turn common requests into PerformTransition calls by
 * StateId. JoyEventHandler maps joystick command names to the combo or fever transition.
 */
using UnityEngine;
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 状态机基类
    /// </summary>
    public class ActorFSMState : FSMState<Actor>
    {

        public Actor actor;
        public ActorMove actorMove;
        public ActorView actorView;

        // Transition targets that the states name directly, as StateID numbers.
        protected const int IdleState = (int)StateID.IdleState;
        protected const int ShowStartState = (int)StateID.ShowStartState;
        protected const int HurtState = (int)StateID.HurtState;
        protected const int Hurt_FlyState = (int)StateID.HurtFlyState;
        protected const int DownState = (int)StateID.DownState;
        protected const int DieState = (int)StateID.DeadState;

        public ActorFSMState(Actor controller, int state)
            : base(controller, state)
        {
            this.stateID = state;
            actor = controller;
            actorMove = actor.GetActorMove();
            actorView = actor.GetActorView();
        }

        public void ToIdle()
        {
            actor.PerformTransition(StateId.Idle);
        }
        public void ToHurt(object[] message)
        {
            actor.PerformTransition(StateId.Hurt, message);
        }
        public void ToDie(object[] message)
        {
            actor.PerformTransition(StateId.Die, message);
        }
        public void ToRun(params object[] message)
        {
            actor.PerformTransition(StateId.Run, message);
        }
        public void ToRoll(object[] message)
        {
            actor.PerformTransition(StateId.Roll, message);
        }
        /// <summary>
        /// Only heroes may enter the fever skill; for other actors the request is dropped.
        /// </summary>
        public void ToFever(object[] message = null)
        {
            if (actor as Hero != null)
            {
                actor.PerformTransition(StateId.FeverSkill, message);
            }
        }
        /// <summary>
        /// command is compared with enum names as strings, so it must equal the ToString of a
        /// NormalEventArgs2.Action value; any other command is ignored.
        /// </summary>
        public void JoyEventHandler(string command,object[] message)
        {
            if (command == NormalEventArgs2.Action.JoystickComboDown.ToString())
            {
                actor.PerformTransition(StateId.FeverJoystickComboDown, message);
            }
            else if(command == NormalEventArgs2.Action.JoystickFeverDown.ToString())
            {
                ToFever(message);
            }
        }
    }
}
