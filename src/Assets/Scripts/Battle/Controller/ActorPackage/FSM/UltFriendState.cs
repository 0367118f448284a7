/*
 * Plays a friend ultimate for a hero. Entry flags the battle service that the player is playing an
 * ult, plays ult skill 0 and resets the friend ult timer. Entry is allowed only while the hero's
 * model reports IsFriendUlt, and exit clears the actor's last used skill.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.BattleUI;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class UltFriendState : ActorFSMState
    {
        private Transition toIdle;
        private Animator ani;
        private Hero hero;
        private bool leftIdle;

        public UltFriendState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toIdle = new Transition(IdleState);
            this.hero = this.actor as Hero;
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            TeldatiaModuleManager.dataModule.battleService.playerPlayUlt = true;
            hero.PlayUltSkill(0);
            hero.GetModel().ResetFriendUltTime();
            // Reset on each entry so that the Idle check in Update waits for the skill animation
            // to begin again.
            this.leftIdle = false;
        }

        public override void OnExit()
        {
            this.actor.lastUseSkillData = null;
        }

        public override bool CanChange(int id, object message)
        {
            return hero.GetModel().IsFriendUlt();
        }

        public override void Update()
        {
            // The state ends on the first frame the animator is back in Idle after the skill
            // animation has started.
            if (!actorView.IsAnimatorName("Idle"))
            {
                this.leftIdle = true;
            }
            else if (this.leftIdle)
            {
                this.actor.PerformTransition(this.toIdle);
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
        }
    }
}
