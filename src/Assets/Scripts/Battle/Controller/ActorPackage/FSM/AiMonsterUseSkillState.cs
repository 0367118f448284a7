/*
 * Carries out one AI skill use. The message is an object array with the SkillData at index 1.
 * CanChange admits the state only if the actor's animator has that skill's state and the target,
 * when both a range and a target exist, is inside that skill's range. OnEnter records the skill as
 * lastUseSkillData, approaches via aiFindAtk and plays the skill animation from the in-range
 * callback. Update returns to idle when FindRunAndAtk returns true. Exit clears lastUseSkillData;
 * only Hurt notifications are handled here, replacing the base routing.
 */
using System;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
	public class AiMonsterUseSkillState : AttackBaseState 
    {
        SkillData skillData;
        int atkStep;
        public AiMonsterUseSkillState (Actor lbc, int state): base (lbc,state) {
		
		}

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            // The cast requires message to be an object[] with SkillData at index 1; any other
            // shape throws.
            object[] args = (object[])message;
            this.skillData = (SkillData)args[1];

			actor.lastUseSkillData = skillData;
			range = actorView.ShowRange(GetRangeType(skillData.animator));
            aiFindAtk.Run(range, actor.GetAttackTarget(),()=> {
                actorView.AnimatorPlay(skillData.animator);
                // A skill with target 1 also triggers the actor's self-targeted buff handling at
                // the moment its animation starts.
                if (skillData.target == 1)
                {
                    actor.model.triggerBuffs.SkillTargetMyself(skillData);
                }
            });
        }

        public override void OnExit()
        {
			actor.lastUseSkillData = null;
        }

		public override bool CanChange(int id,object message)
        {
            Actor target= actor.GetAttackTarget();
            object[] args = (object[])message;
            // CanChange writes skillData into the field too, so the field changes even when the
            // transition is refused.
            this.skillData = (SkillData)args[1];

            if (!actorView.HasState(skillData.animator))
            {
                TeldatiaDebug.Log("Ai使用技能沒有指定的動作" + skillData.animator);
                return false;
            }

            FindRange range = actorView.GetRange(GetRangeType(skillData.animator));
            // A null range or null target lets the change through; only a known range with the
            // target's collider outside it refuses.
            if (range != null && target != null && !range.IsInRange(target.GetActorView().GetColider()))
            {
                return false;
            }

            return true;
        }

        public override void Update()
        {
            // A true result from FindRunAndAtk is taken as the skill being finished.
            if (aiFindAtk.FindRunAndAtk())
            {
                ToIdle();
            }
        }

        /// <summary>
        /// Maps an animator name to a range type. Skills 01–03 match either the AnimatorName
        /// constant or the "SpecialSkill_0N" string, while 04 and 05 match only the constant. For
        /// example, "SpecialSkill_02" gives Skill02 and an unknown name gives None.
        /// </summary>
        public FindRange.RangeType GetRangeType(String name)
        {
            if (name == AnimatorName.Skill01 || name == "SpecialSkill_01")
            {
                return FindRange.RangeType.Skill01;
            }
            if (name == AnimatorName.Skill02 || name == "SpecialSkill_02")
            {
                return FindRange.RangeType.Skill02;
            }
            if (name == AnimatorName.Skill03 || name == "SpecialSkill_03")
            {
                return FindRange.RangeType.Skill03;
            }
            if (name == AnimatorName.Skill04)
            {
                return FindRange.RangeType.Skill04;
            }
            if(name == AnimatorName.Skill05)
            {
                return FindRange.RangeType.Skill05;
            }
            return FindRange.RangeType.None;
        }

        public override void OnNotification(object sender, global::System.EventArgs e)
        {
            // Events are identified by comparing their ToString text with the action's name.
            String target = e.ToString();
            if (target == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
