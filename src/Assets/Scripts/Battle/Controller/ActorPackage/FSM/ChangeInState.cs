/*
 * Brings a swapped-in hero onto the field. OnEnter places it 50 units above a spot beside the
 * outgoing hero, copies that hero's rotation, activates it and plays the Change animation. It also
 * hands over the attack target and, for the player group, the move arrow and the in-use slot.
 * Update drops the hero toward the spot and advances step: landing (0→1), playing Att03 once
 * "Idle" shows (1→2), then leaving on "Wait1" or "Idle". A player hero that is not the one in use
 * goes to AiComboAttackState, and any other hero goes idle; exit resets step to 0.
 */
using System;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class ChangeInState : ActorFSMState
    {
        Transition toIdle;

        int speed = 120;
        float distance = 5;
        Hero hero;
        Hero oldHero;
        int step;
        Vector3 targetPos;
        public ChangeInState(Actor lbc, int state) : base(lbc, state)
        {
            toIdle = new Transition((int)StateID.IdleState);
            this.hero = this.actor as Hero;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            // The message must be an object[] with the outgoing Hero at index 1, and GetCanPos(2)
            // must hold a value or .Value throws.
            oldHero = ((object[])message)[1] as Hero;
            targetPos = oldHero.GetCanPos(2).Value;
            actor.transform.position = targetPos + new Vector3(0, 50, 0);
            actor.transform.rotation = oldHero.transform.rotation;
            actor.gameObject.SetActive(true);
            // Called on the outgoing hero's model before parameters switch to this hero.
            oldHero.GetModel().ChangeHero();
            actorView.AnimatorPlay(AnimatorName.Change);
            
            SwitchHeroParameters();
        }

        public override void OnExit()
        {
            step = 0;

        }

        /// <summary>
        /// Falls back to a scope search of 15 around this actor when the outgoing hero has no
        /// target.
        /// </summary>
        public Actor GetAttackTarget()
        {
            if (oldHero.GetAttackTarget() != null)
            {
                return oldHero.GetAttackTarget();
            }
            return actor.FindTargetByScope(15);
        }

        public override void Update()
        {
            // Example: at speed 120 and 0.02 s per frame the hero moves 2.4 units per frame, so
            // the 50-unit drop takes about 21 frames.
            actor.transform.position = Vector3.MoveTowards(actor.transform.position, targetPos, speed * Time.deltaTime);
			// Landing is accepted within 0.2 units; the step check makes camera enabling happen
			// once.
			if (step == 0 && Vector3.Distance (actor.transform.position, targetPos) <= 0.2f) 
			{
                if (actor.group == GroupType.Player)
                {
                    CameraManager.instance.EnableMoving(actor);
                }
				step = 1;
			}

            if (step==1 && actorView.IsAnimatorName("Idle"))
            {
                actorView.AnimatorPlay(AnimatorName.Att03);
                Actor target = GetAttackTarget();
                step = 2;
            }
            if (step==2)
            {
				if (actorView.IsAnimatorName ("Wait1")||actorView.IsAnimatorName("Idle")) 
				{
                    // Only a player-group hero that is not the one in use goes to
                    // AiComboAttackState, through the FSM directly.
                    if (ActorManager.instance.GetUseHero() != actor && actor.group == GroupType.Player)
                    {
                        actor.fsm.PerformTransition((int)StateID.AiComboAttackState);
                    }
                    else 
                    {
                        actor.PerformTransition(toIdle);
                    }
				}
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the outgoing target first; the player-only part also moves the 3D move arrow and
        /// makes this hero the one in use.
        /// </summary>
        void SwitchHeroParameters()
        {
            Hero hero = (Hero)actor;
            hero.SetAttackTarget(oldHero.GetAttackTarget());
            if (actor.group == GroupType.Player)
            {
                BattleMoveArrow3D.Change(hero.transform);
                ActorManager.instance.SetUseHero((Hero)actor);
            }
        }
    }
}
