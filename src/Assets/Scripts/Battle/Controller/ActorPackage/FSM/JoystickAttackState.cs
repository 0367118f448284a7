/*
 * Joystick-driven combo. Entry stops movement, shows the attack range and plays the first hit.
 * Each JoystickComboDown adds 2 to next, and Update lowers it by 1 per frame. When the animator
 * reaches "Wait1", a pending press plays another hit, first turning toward the last FingerDown
 * position; with no pending press the state goes idle. Fever-down switches to fever, CanChange
 * always allows entry, and OnExit resets the combo index.
 */
using System;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class JoystickAttackState : AttackBaseState
    {
        Transition toAttack;
        float comboTime = 0.3f;

        float tempTime;
        int next;
        Hero hero;
		Vector3? moveTarget;
		float moveTime;
        Vector3? faceTarget;

        public JoystickAttackState(Actor lbc, int state) : base(lbc, state)
        {
            toAttack = new Transition((int)StateID.JoystickAttackState);
            this.actorView = lbc.GetActorView();
            this.actorMove = lbc.GetActorMove();
            this.hero = this.actor as Hero;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            range = actorView.ShowRange(actorView.GetAttRangeType(1));
            // Resets isFeverDown here; the base OnEnter is not invoked, so the base timer is left
            // as it was.
            isFeverDown = false;
            next = 0;
            faceTarget = null;
            actorMove.StopMove();
            Atk();
        }

        public override bool CanChange(int id, object message)
        {
            // Always true, so the base handler's JoystickComboDown transition into this state is
            // never refused.
            return true;
        }

        void Atk()
        {
            hero.PlayComboAttack();
        }

        public override void OnExit()
        {
            hero.SetAtkIndex(0);
        }

        public override void Update()
        {
            // If the animator drops into Run while here, the next combo hit is played again.
            if (actorView.IsAnimatorName(AnimatorName.Run))
            {
                Atk();
            }
            if (actorView.IsAnimatorName("Wait1"))
            {
				if (isFeverDown)
				{
					ToFever ();
					return;
				}
                // A pending press plays the next hit and is consumed by setting next to 0.
                if (next > 0)
                {
                    if (faceTarget != null)
                    {
                        actorMove.FaceToTarget((Vector3)faceTarget);
                        faceTarget = null;
                    }
                    hero.PlayComboAttack();
                    next = 0;
                }
                else
                {
                    ToIdle();
                }
            }
            else if(actorView.IsAnimatorName("Idle"))
            {
                ToIdle();
            }
            // Example: a press sets next to 2. Two Update calls without "Wait1" bring it to 0, so
            // a press stays buffered for about two frames.
            if (next > 0) next--;
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            String target = e.ToString();
            if (target == NormalEventArgs2.Action.JoystickComboDown.ToString())
            {
                next+=2;
                tempTime = comboTime;
            }
            else if (target == NormalEventArgs.Action.FingerDown.ToString())
            {
                // model[1] must hold a boxed Vector3, or the unboxing cast throws.
                faceTarget = (Vector3)((NormalEventArgs)e).model[1];
            }
            else if (target == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
