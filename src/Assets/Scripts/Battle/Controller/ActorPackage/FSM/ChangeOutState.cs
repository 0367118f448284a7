/*
 * Takes the outgoing hero off the field. OnEnter stops movement, removes bad buffs and detaches
 * the camera. The first Update plays Att03, and once the animator reaches "Wait1", or "Idle" after
 * Att03 was seen, TakeBack starts a coroutine. The coroutine plays ChangeOut, lifts the hero 50
 * units, deactivates it and goes idle. Exit clears all three flags so the next entry repeats the
 * sequence.
 */
using System;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.Effect;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class ChangeOutState : ActorFSMState
    {
        bool isAtk;
        bool isIdle;
        bool isTakeBack;
        Transition toIdle;
        Hero hero;
        int speed = 100;

        public ChangeOutState(Actor lbc, int state) : base(lbc, state)
        {
            toIdle = new Transition((int)StateID.IdleState);
            // hero stays null for non-Hero actors, while GetAttackTarget and OnEnter use it
            // without a check.
            if (actor is Hero)
            {
                this.hero = (Hero)actor;
            }
        }

        public Actor GetAttackTarget()
        {
            if (hero.GetAttackTarget() != null)
            {
                return hero.GetAttackTarget();
            }
            return hero.FindTargetByScope(15);
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            actorMove.StopMove();
            hero.model.RemoveActorBadBuff();
            CameraManager.instance.EnableMoving(null);
		}

        public override void Update()
        {
            if (!isAtk)
            {
                actorView.AnimatorPlay(AnimatorName.Att03);
                Actor target = GetAttackTarget();
                isAtk = true;
            }
			// isIdle records that Att03 has been seen, so an "Idle" before the attack animation
			// starts does not trigger TakeBack.
			if (actorView.IsAnimatorName ("Att03")) 
			{
				isIdle = true;
			}
            if (isAtk && actorView.IsAnimatorName("Wait1"))
            {
				TakeBack ();
			}
			else if (isIdle && actorView.IsAnimatorName("Idle"))
			{
				TakeBack ();
			}
        }

        public override void OnExit()
        {
            isAtk = false;
			isIdle = false;
            isTakeBack = false;
		}

        public override void OnNotification(object sender, EventArgs e)
        {

		}

        protected void TakeBack()
        {
            // Update keeps matching "Wait1" or "Idle" every frame; this flag starts the coroutine
            // only once per entry.
            if (isTakeBack)
            {
                return;
            }
            isTakeBack = true;
            Hero hero = (Hero)actor;
            actor.StartCoroutine(MoveAnimation());
        }

        IEnumerator MoveAnimation()
        {
            Vector3 targetPos = new Vector3(actor.transform.position.x, actor.transform.position.y + 50, actor.transform.position.z);
            actorView.AnimatorPlay(AnimatorName.ChangeOut);
            // Example: at speed 100, the 50-unit rise takes about 0.5 s, stopping within 0.2 units
            // of the target height.
            while (Vector3.Distance(actor.transform.position, targetPos) > 0.2f)
            {
                actor.transform.position = Vector3.MoveTowards(actor.transform.position, targetPos, speed * Time.deltaTime);
                yield return null;
            }
            // The object is deactivated before ToIdle runs, so the idle transition happens on an
            // inactive hero.
            actor.gameObject.SetActive(false);
            ToIdle();
            yield break;
        }
    }
}
