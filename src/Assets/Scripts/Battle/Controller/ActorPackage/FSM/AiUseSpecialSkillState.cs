/*
 * Lets an AI hero fire a special skill chosen by the index at position 1 of the message. CanChange
 * refuses while the FSM is in the ult state, the AI combo state or the raw state ids 18, 8, 13 or
 * 30, and otherwise defers to hero.IsCanUseSkill. For index 0, OnEnter fires only when the nearest
 * returned target intersects the Skill01 range and the target set is large enough or contains a
 * Hero, Boss or Elite. Any other index plays the ult skill at once. FixedUpdate returns to idle
 * once the animator shows "Idle", and notifications are ignored.
 */
using System;
using System.Linq;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.Ai;
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class AiUseSpecialSkillState : ActorFSMState
    {
        Transition toHurt;
        Transition toIdle;
        int index;
        int atkStep;
        FindRange range;
        Hero hero;
        AiFindAtk aiFindAtk;
        public AiUseSpecialSkillState(Actor lbc, int state) : base(lbc, state)
        {
            toHurt = new Transition((int)StateID.HurtState);
            toIdle = new Transition((int)StateID.IdleState);
            hero = this.actor as Hero;
            aiFindAtk = new AiFindAtk(actor);
        }

        public override bool CanChange(int id, object message)
        {
            object[] args = (object[])message;
            // index is stored here even when the change is then refused; OnEnter reads it again
            // from the message.
            index = (int)args[1];
            var cur = actor.fsm.currentState.stateID;
            if (cur == (int)StateID.UltState || cur == 18 || cur == (int)StateID.AiComboAttackState || cur == 8 || cur == 13 || cur == 30)
            {
                return false;
            }
            return hero.IsCanUseSkill(index);
        }
        public override void OnExit()
        {
            actor.lastUseSkillData = null;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] args = (object[])message;
            this.index = (int)args[1];
            // Movement is stopped before any skill decision, including when no skill ends up
            // playing.
            actorMove.StopMove();

            if (index == 0)
            {
                this.range = actorView.ShowRange(FindRange.RangeType.Skill01);
                var ienum = hero.FindMinDistanceTargets(1);
                // The enumerable is counted and enumerated several times below, so
                // FindMinDistanceTargets is walked once per call.
                if (this.range != null && ienum != null && ienum.Count() != 0)
                {
                    Actor t = ienum.First();
                    // Only the first element is tested against the Skill01 range; the rest only
                    // affect the count and type checks.
                    if (t != null && range.IsIntersects(t.GetActorView().GetColider()))
                    {
                        // Example: three returned targets play regardless of type. With one or two
                        // targets, at least one must be a Hero, Boss or Elite. If neither holds,
                        // nothing plays and FixedUpdate leaves at the next "Idle".
                        if (ienum.Count() > 2)
                        {
                            Play();
                        }
                        else
                        {
                            var ieels = ienum.Where(x => { return x is Hero || x is Boss || x is Elite; });
                            if (ieels != null && ieels.Count() > 0)
                            {
                                Play();
                            }
                        }
                    }
                }
            }
            else
            {
                hero.PlayUltSkill(index);
            }
        }

        void Play()
        { 
            // These battle types route index 0 through the ult state instead of playing it
            // directly.
            if (BattleModel.instance.battleType == CommonBattleType.Battle || BattleModel.instance.battleType == CommonBattleType.InfiniteBattle || BattleModel.instance.battleType == CommonBattleType.BattleTutorial || BattleModel.instance.battleType == CommonBattleType.AngelEyeBossBattle || BattleModel.instance.battleType == CommonBattleType.LeaguePVEBattle || BattleModel.instance.battleType == CommonBattleType.BattleAdvanced )
            {
                // The UltState message passes 0 and true as its arguments.
                hero.PerformTransition((int)StateID.UltState, new object[] { 0, true });
                return;
            }
            else
            {
                // Battle types outside the list above play the index directly on the hero.
                hero.PlayUltSkill(index);
            }
        }

        public override void FixedUpdate()
        {
            if (actorView.IsAnimatorName("Idle"))
            {
                ToIdle();
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}
