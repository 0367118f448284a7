/*
 * Runs an AI hero through a full combo against its current target. OnEnter shows the normal attack
 * range and asks aiFindAtk to close in; the callback it passes plays the first combo hit and
 * counts it. From then on, each time the animator reaches "Wait1", Update plays the next hit until
 * atkCount equals hero.atkOrder.Length. At that point Update switches to fever if the fever button
 * is held, or repositions when no hit has registered for more than five seconds. IsOver from the
 * base ends the state early if the player's move point is active or the target is gone.
 */
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiComboAttackState : AttackBaseState
    {
		public AiComboAttackState (Actor lbc, int state): base (lbc,state) {
			this.hero = this.actor as Hero;
		}

        bool startAtk;
        int atkCount;
        Hero hero;
        int hitcount=0;
        /// <summary>
        /// Seconds accumulated across Update calls; it is reset only inside the "Wait1" branch, not
        /// in OnEnter.
        /// </summary>
        float tempTime=0;

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            base.OnEnter(preState, message);
            range = actorView.ShowRange(actorView.GetAttRangeType(1));
            startAtk = false;
            atkCount = 0;
            // Snapshot of hero.hitcount at entry; Update compares the live counter against this
            // entry value to tell whether any hit has landed.
            hitcount = hero.hitcount;
            aiFindAtk.Run(range, actor.GetAttackTarget(),()=> {
                startAtk = true;
                hero.PlayComboAttack();
                atkCount++;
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
            tempTime += UnityEngine.Time.deltaTime;
            if (!startAtk)
            {
                // Before the first hit, keep approaching; the Run callback above flips startAtk
                // once in range.
                aiFindAtk.FindRunAndAtk();
            }
            else if(actorView.IsAnimatorName("Wait1"))
            {
				if (isFeverDown)
				{
					ToFever ();
					return;
				}
                // Example: no change in hitcount since entry and tempTime at 5.1 s sends the hero
                // to RunWithTimeState toward target.GetCanPos(2). If there is no target, it falls
                // through and continues the combo.
                if(hitcount==hero.hitcount && tempTime>5)
                {
                    tempTime = 0;
                    Actor target = hero.GetAttackTarget();
                    if (target != null)
                    {
                        actor.PerformTransition((int)StateID.RunWithTimeState, new object[] { target.GetCanPos(2), 2 });
                        return;
                    }
                }
                else if(hitcount != hero.hitcount)
                {
                    tempTime = 0;
                }
                // The callback already counted the first hit. With atkOrder length 3, two "Wait1"
                // passes play hits 2 and 3, and the third pass sees 3 == 3 and idles.
                if (atkCount == hero.atkOrder.Length)
                {
                    ToIdle();
                }
                else
                {
                    hero.PlayComboAttack();
                    atkCount++;
                }
            }
            else if (actorView.IsAnimatorName("Idle"))
            {
                // Reaching "Idle" directly means the combo animation ended without passing through
                // "Wait1".
                ToIdle();
            }
        }
    }
}
