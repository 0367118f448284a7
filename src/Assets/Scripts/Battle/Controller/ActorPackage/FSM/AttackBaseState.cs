/*
 * Base for attack states: it holds the shared range and AiFindAtk helper and admits entry only for
 * a controllable actor with a living target. IsOver ends an attack when the player's move point is
 * active or the target is lost. UpdateRaycast periodically sweeps toward the target to retarget on
 * enemies or drop the target at walls. OnNotification routes joystick, hurt, touch, roll and idle
 * events to other states. OnEnter resets the sweep timer and isFeverDown, so a subclass that
 * overrides OnEnter gets these resets only by calling base.
 */
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.Ai;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.ActorPackage;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AttackBaseState : ActorFSMState
    {
        public FindRange range;
        public AiFindAtk aiFindAtk;
        /// <summary>
        /// Seconds between sweep tests in UpdateRaycast; at 0.5 s that is about two sweeps per
        /// second.
        /// </summary>
        public float checkRayTime = 0.5f;
        float tempTime;
        /// <summary>
        /// Layer index resolved once so each sweep compares against an int.
        /// </summary>
        int mapWall;
		/// <summary>
		/// Set by joystick fever down and cleared by fever up; subclasses read it at "Wait1" to
		/// switch to fever.
		/// </summary>
		protected bool isFeverDown;
        public AttackBaseState(Actor lbc, int state) : base(lbc, state)
        {
            aiFindAtk = new AiFindAtk(actor);
            mapWall = LayerMask.NameToLayer("MapWall");
        }

        public override bool CanChange(int id, object message)
        {
            Actor target = actor.GetAttackTarget();
            if (target == null)
            {
                return false;
            }
            // Refuses when there is no target, when the target is dead, or when the actor is not
            // controllable.
            return actor.IsControll() && !target.IsDie();
        }

        public bool IsOver()
        {
            GameObject point = EffectManager.Instance.movePoint;
            // Only the hero currently in use is redirected to the active move point; AI actors
            // ignore it here.
            if (ActorManager.instance.GetUseHero() == actor && point!=null && point.activeSelf)
            {
                ToRun(new object[] { null, point.transform.position });
                return true;
            }

            if (actor.GetAttackTarget() == null)
            {
                ToIdle();
                return true;
            }

            return false;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            tempTime = 0;
            isFeverDown = false;
        }

        public void UpdateRaycast()
        {
            GameObject target = actor.GetAttackTargetGameObject();
            if (target == null)
            {
                return;
            }
            // Example: at 0.02 s per frame, tempTime passes 0.5 after 25 frames, so one sweep runs
            // every 25 frames.
            tempTime += Time.deltaTime;
            if (tempTime < checkRayTime)
            {
                return;
            }
            tempTime = 0;
            float distance = actorMove.GetDistance(target);
            RaycastHit hit;
            // Sweeps the rigidbody along its forward direction out to the target distance. An
            // actor of another group is taken as the new target, a MapWall hit drops the target,
            // and any other hit leaves it unchanged.
            if (actorMove.GetRigibody().SweepTest(actorMove.transform.forward, out hit, distance))
            {
                Actor a = hit.collider.GetComponent<Actor>();
                if (a != null && a.group != actor.group)
                {
                    actor.SetAttackTarget(a);
                }
                else if (hit.collider.gameObject.layer == mapWall)
                {
                    actor.RemoveAttackTarget();
                }
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            String target = e.ToString();
            // Joystick events are handled entirely in this branch and never reach the
            // NormalEventArgs checks below.
            if (e is NormalEventArgs2)
            {
                if (target == NormalEventArgs2.Action.JoystickComboDown.ToString())
                {
                    actor.PerformTransition((int)StateID.JoystickAttackState, ((NormalEventArgs2)e).model);
                }
                else if(target == NormalEventArgs2.Action.JoystickFeverDown.ToString())
                {
                    isFeverDown = true;
                }
                else if (target == NormalEventArgs2.Action.JoystickFeverUp.ToString())
                {
                    isFeverDown = false;
                }
                return;
            }
            if (target == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
            else if (target == NormalEventArgs.Action.FingerDown.ToString())
            {
                ToRun(((NormalEventArgs)e).model);
            }
            else if (target == NormalEventArgs.Action.Roll.ToString())
            {
                ToRoll(((NormalEventArgs)e).model);
            }
            else if (target == NormalEventArgs.Action.Idle.ToString())
            {
                ToIdle();
            }
        }
    }
}
