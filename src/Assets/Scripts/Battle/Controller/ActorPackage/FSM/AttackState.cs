/*
 * Runs a hero combo against its target. OnEnter shows the normal attack range and lets aiFindAtk
 * approach, and its callback plays the first hit. Update checks its own IsOver, runs the periodic
 * sweep retarget, then either keeps approaching, idles on "Idle", or at each "Wait1" plays another
 * hit until atkCount reaches hero.atkOrder.Length. Unlike AiComboAttackState it has no fever or
 * timeout handling.
 */
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.Ai;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AttackState : AttackBaseState
    {
        Transition toAttack;
        int atkCount;
        Animator actorAni;
        bool startAtk;
        Hero hero;
        public AttackState(Actor lbc, int state) : base(lbc, state)
        {
            hero = this.actor as Hero;
            actorAni = actorView.GetAnimator();
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            range = actorView.ShowRange(actorView.GetAttRangeType(1));
            startAtk = false;
            atkCount = 0;
            // The callback does not increment atkCount, so with atkOrder length 3 the "Wait1"
            // passes play three more hits after this first one before idling.
            aiFindAtk.Run(range, actor.GetAttackTarget(), () =>
            {
                startAtk = true;
                hero.PlayComboAttack();
            });
        }

        public override void OnExit()
        {
            hero.SetAtkIndex(0);
        }

        public override void Update()
        {
            if (IsOver())
            {
                return;
            }
            // Runs before the attack logic, so the target may change or be cleared during this
            // frame's sweep.
            UpdateRaycast();
            if (!startAtk)
            {
                aiFindAtk.FindRunAndAtk();
            }
            else if (actorView.IsAnimatorName("Idle"))
            {
                ToIdle();
            }
            else if (actorView.IsAnimatorName("Wait1"))
            {
                if (atkCount == hero.atkOrder.Length)
                {
                    ToIdle();
                    return;
                }
                hero.PlayComboAttack();
                atkCount++;
            }
        }

        /// <summary>
        /// Hides the base IsOver: any actor in this state runs to an active move point, not only
        /// the hero in use.
        /// </summary>
        bool IsOver()
        {
            GameObject point = EffectManager.Instance.movePoint;
            if(point!=null && point.activeSelf)
            {
                ToRun(new object[] { null, point.transform.position });
                return true;
            }
            if (hero.GetAttackTarget() == null)
            {
                ToIdle();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same admission rule as the base: a living target and a controllable actor.
        /// </summary>
        public override bool CanChange(int id, object message)
        {
            Actor target = actor.GetAttackTarget();
            if (target == null)
            {
                return false;
            }
            return actor.IsControll() && !target.IsDie();
        }
    }
}
