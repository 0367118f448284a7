/*
 * Moves an actor toward a point at its run speed until it arrives or is told to stop. OnEnter
 * reads the target from index 1 of the message array. While running, FingerDown retargets without
 * leaving the state, and Roll, Hurt, Idle and JoystickMoveEnd switch state. Joystick events
 * carried in NormalEventArgs2 go to JoyEventHandler. CanChange allows entry only while the actor
 * IsControll.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class RunState : ActorFSMState
    {
        public RunState(Actor lbc, int state)
            : base(lbc, state)
        {
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
			object[] param = message as object[];
			UnityEngine.Vector3 point = (UnityEngine.Vector3)param[1];
			actorMove.SetRunSpeed(actor.GetRunSpeed());
			actorMove.SetMoveTarget(point, null, null);
            actorView.AnimatorPlay("Run");
        }

        public override bool CanChange(int id, object message)
        {
            return actor.IsControll();
        }

        public override void Update()
        {
            // On arrival the move point effect is hidden before going idle.
            if (actorMove.IsMoveArriver())
            {
                EffectManager.Instance.ShowMovePoint(false);
                ToIdle();
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {

            string action = e.ToString();
            // Roll is tested first and has no return, so the checks below still run for the same
            // event.
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Roll.ToString())
            {
                ToRoll(((NormalEventArgs)e).model);
            }
			if (e is Assets.Scripts.Battle.Event.NormalEventArgs2)
			{
				JoyEventHandler(action, ((NormalEventArgs2)e).model);
				return;
			}

            // FingerDown only replaces the move target; the speed and animation set on entry carry
            // on.
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.FingerDown.ToString())
            {
                UnityEngine.Vector3 p = (UnityEngine.Vector3)((NormalEventArgs)e).model[1];
                actorMove.SetMoveTarget(p, null, null);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.JoystickMoveEnd.ToString())
            {
                ToIdle();
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Idle.ToString())
            {
                ToIdle();
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
