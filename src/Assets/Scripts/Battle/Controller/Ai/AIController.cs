/*
 * Drives a scripted AI for heroes and monsters. Each frame the actor is idle and isRun is set,
 * Update advances runStep through the current AIData entry. At step -1 it rolls against the
 * entry's weight and searches for a target. Step 0 runs the main trigger action, and steps 1 and 2
 * run up to two continuation actions. Every action becomes a NormalEventArgs notification sent to
 * the actor. NextRunAi then picks the following entry by order number, or by orderJump after a
 * successful run.
 */
namespace Assets.Scripts.Battle.Controller.Ai
{
    using Assets.Scripts.Battle.Controller.ActorPackage;
    using Assets.Scripts.Battle.Event;
    using System;
    using System.Linq;
    using System.Security.Permissions;
    using UnityEngine;
    using UnityEngine.Events;

    public class AIController : BaseComponet
    {
        /// <summary>
        /// Entries are looked up by their order field, not by array position; the first element is
        /// where a run starts and restarts.
        /// </summary>
        public AIData[] ailist;
        public bool isRun = true;
        public AIData runAi;
        /// <summary>
        /// -1 means choose the next entry, 0 means run its main action, and 1 and 2 mean run its
        /// continuation actions.
        /// </summary>
        private int runStep = -1;
        public Actor actor;

        /// <summary>
        /// Each Ai helper method below only packages an action and its arguments into a
        /// notification for the actor to handle.
        /// </summary>
        public void AiComboAttack()
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiComboAttack }));
        }

        public void AiMonsterUseSkill(SkillData skill)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiMonsterUseSkill, skill }));
        }

        public void AiUseSpecialSkill(int index)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiUseSpecial, index }));
        }

        public void AiUseThrow()
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiUseThrow }));
        }

        public bool Att(int index)
        {
            // The animator state name is "Att0" plus the index, e.g. 2 gives "Att02"; without that
            // state nothing is sent and false is returned.
            if (this.actor.GetActorView().HasState("Att0" + index))
            {
                this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiAttack, index }));
                return true;
            }
            return false;
        }

        public void CircleMove(float sec)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiCircleMove, sec }));
        }

        public void Die()
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.Die }));
        }

        public void FollowTarget(float value)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiFollowTarget, value }));
        }

        public void InitAiData(Actor actor, AIData[] ailist)
        {
            this.actor = actor;
            this.ailist = ailist;
            this.runAi = null;
            this.runStep = -1;
        }

        /// <summary>
        /// orderJump is followed only after a completed run and when it is 0 or more; otherwise the
        /// entry with order + 1 is used, e.g. order 4 leads to order 5. When no entry matches, null
        /// comes back and Update restarts from ailist[0].
        /// </summary>
        private AIData NextRunAi(bool run)
        {
            if ((this.runAi.orderJump >= 0) && run)
            {
                return this.ailist.FirstOrDefault<AIData>(x => (x.order == this.runAi.orderJump));
            }
            return this.ailist.FirstOrDefault<AIData>(x => (x.order == (this.runAi.order + 1)));
        }

        public void MoveNow()
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiMoveNow }));
        }

        public void Nothing(float sec)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiNothing, sec }));
        }

        /// <summary>
        /// Codes 1 to 8 apply to every actor, codes 9 to 16 only to heroes, and 0x65 to 0x6b plus
        /// 0x6d only to monsters. Codes 1, 2, 3, 4, 14 and 16 read value[0], so value needs at
        /// least one element for them. False comes back only when an Att state is missing, or when
        /// a monster gets an unhandled code or an empty skill slot; a hero with an unhandled code
        /// still returns true.
        /// </summary>
        public bool RunAction(int triggerAction, float[] value)
        {
            if (triggerAction == 1)
            {
                this.Nothing(value[0]);
            }
            else if (triggerAction == 2)
            {
                this.CircleMove(value[0]);
            }
            else if (triggerAction == 5)
            {
                return this.Att(1);
            }
            else if (triggerAction == 6)
            {
                return this.Att(2);
            }
            else if (triggerAction == 7)
            {
                return this.Att(3);
            }
            else if (triggerAction == 8)
            {
                this.Die();
            }
            else if (triggerAction == 3)
            {
                this.RunOut(value[0]);
            }
            else if (triggerAction == 4)
            {
                this.RunDistance(value[0]);
            }
            else if (actor is ActorPackage.Hero)
            {
                if (triggerAction == 9)
                {
                    this.AiComboAttack();
                }
                else if (triggerAction == 10)
                {
                    this.AiUseThrow();
                }
                else if (triggerAction == 11)
                {
                    this.AiUseSpecialSkill(0);
                }
                else if (triggerAction == 12)
                {
                    this.AiUseSpecialSkill(1);
                }
                else if (triggerAction == 13)
                {
                    this.AiUseSpecialSkill(2);
                }
                else if (triggerAction == 14)
                {
                    this.Roll(value[0]);
                }
                else if (triggerAction == 15)
                {
                    this.MoveNow();
                }
                else if (triggerAction == 0x10)
                {
                    this.FollowTarget(value[0]);
                }
            }
            else if (actor is ActorPackage.Monster)
            {
                MonsterData monsterData = ((ActorPackage.Monster)actor).GetMonsterData();
                // Each skill code is used only when the matching monster skill slot is filled;
                // 0x6c and any other unmatched code fall to the final else and return false.
                if ((triggerAction == 0x65) && (monsterData.monsterSkill1 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill1);
                }
                else if ((triggerAction == 0x66) && (monsterData.monsterSkill2 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill2);
                }
                else if ((triggerAction == 0x67) && (monsterData.monsterSkill3 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill3);
                }
                else if ((triggerAction == 0x68) && (monsterData.monsterSkill4 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill4);
                }
                else if ((triggerAction == 0x69) && (monsterData.monsterSkill5 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill5);
                }
                else if ((triggerAction == 0x6a) && (monsterData.monsterSkill6 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill6);
                }
                else if ((triggerAction == 0x6b) && (monsterData.monsterSkill7 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill7);
                }
                else if ((triggerAction == 0x6d) && (monsterData.monsterSkill9 != null))
                {
                    this.AiMonsterUseSkill(monsterData.monsterSkill9);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public void RunDistance(float distance)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiRunDistance, distance }));
        }

        public void RunOut(float sec)
        {
            this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.AiRunOut, sec }));
        }

        public void Roll(float value)
        {
            Actor actor = this.actor.GetAttackTarget();
            if (actor == null)
            {
                return;
            }
            // -1 sends the negated target position; any other value sends the position unchanged.
            // With no attack target, nothing is sent.
            if (value == -1f)
            {
                this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.Roll, -actor.transform.position }));
            }
            else
            {
                this.actor.OnNotification(this, NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.Roll, actor.transform.position }));
            }
        }

        private void Update()
        {
            // Nothing advances while the actor is outside IdleState, so each step waits until the
            // previous action returns the actor to idle.
            if (this.isRun && (this.actor.GetCurrentStateId() == (int)ActorPackage.FSM.StateID.IdleState))
            {
                if (this.runAi == null)
                {
                    this.runAi = this.ailist[0];
                }
                if (this.runStep == 0)
                {
                    // A failed main action skips both continuations and advances without following
                    // orderJump.
                    if (!this.RunAction(this.runAi.triggerAction, this.runAi.value))
                    {
                        this.runStep = -1;
                        this.runAi = this.NextRunAi(false);
                    }
                    else if (this.runAi.continueAction1 != -1)
                    {
                        this.runStep = 1;
                    }
                    else
                    {
                        this.runStep = -1;
                        this.runAi = this.NextRunAi(true);
                    }
                }
                else if (this.runStep == 1)
                {
                    // Continuation results are ignored, so they never stop the sequence.
                    this.RunAction(this.runAi.continueAction1, this.runAi.value1);
                    if (this.runAi.continueAction2 != -1)
                    {
                        this.runStep = 2;
                    }
                    else
                    {
                        this.runStep = -1;
                        this.runAi = this.NextRunAi(true);
                    }
                }
                else if (this.runStep == 2)
                {
                    this.RunAction(this.runAi.continueAction2, this.runAi.value2);
                    this.runStep = -1;
                    this.runAi = this.NextRunAi(true);
                }
                else if (UnityEngine.Random.Range(0, 100) > this.runAi.actionWeight)
                {
                    this.runAi = this.NextRunAi(false);
                    this.runStep = -1;
                }
                else
                {
                    // The entry's search condition, target type and condition value choose the
                    // target; finding none advances to the next entry without a jump.
                    this.actor.SetAttackTarget(this.actor.FindTarget(this.runAi.searchCondition, this.runAi.target, this.runAi.conditionValue), 0);
                    if (this.actor.GetAttackTarget() == null)
                    {
                        this.runAi = this.NextRunAi(false);
                        this.runStep = -1;
                    }
                    else
                    {
                        this.runStep = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Names for the raw trigger codes that RunAction compares as integers; RunAction treats 9
        /// as the combo attack and 10 as the throw.
        /// </summary>
        private enum AiAction
        {
            AtkState = 9,
            Att01 = 5,
            Att02 = 6,
            Att03 = 7,
            CircleMove = 2,
            DieState = 8,
            DistanceMore = 4,
            FollowTarget = 0x10,
            Idle = 1,
            MoveNow = 15,
            RunOutMore = 3,
            Skill1 = 0x65,
            Skill10 = 110,
            Skill11 = 0x6f,
            Skill12 = 0x70,
            Skill13 = 0x71,
            Skill2 = 0x66,
            Skill3 = 0x67,
            Skill4 = 0x68,
            Skill5 = 0x69,
            Skill6 = 0x6a,
            Skill7 = 0x6b,
            Skill8 = 0x6c,
            Skill9 = 0x6d,
            SpecialSkill1 = 11,
            SpecialSkill2 = 12,
            SpecialSkill3 = 13,
            Feverstate = 10,
            Roll = 14
        }
    }
}
