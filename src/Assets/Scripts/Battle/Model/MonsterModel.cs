/*
 * Fills a monster's battle state from its MonsterData: attributes, shield, buff size, skill slots,
 * AI and trigger buffs. InitProperties drives all of it and calls InitMonsterTriggerBuff, which
 * applies the default buffs and registers the attack-hit trigger buff. CheckMonsterImmunityBuff
 * matches a buff id against the monster's immunity list. Both of those lists are string arrays,
 * and a first entry of "-1" marks the list as empty.
 */
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.Battle.Model
{
    public class MonsterModel : ActorModel
    {
        /// <summary>
        /// Replaced by a new empty list on each InitProperties call.
        /// </summary>
        public List<long> loots;

        public  int         lootsMaxAmount;
        public  MonsterData monsterData;
        public  MonsterGroupData monsterGroupData;
        public void InitProperties(int id, MonsterData monsterData, Actor actor, int lootMax, int aiOrder = -1)
        {
            SetID(id);
            loots = new List<long>();
            lootsMaxAmount = lootMax;
            this.monsterData = monsterData;

            attributes.physicalAtk =
                new ActorAttributes.Property(monsterData.physicalAtk);
            attributes.magicAtk = new ActorAttributes.Property(monsterData.magicAtk);
            attributes.physicalDef =
                new ActorAttributes.Property(monsterData.physicalDef);
            attributes.magicDef = new ActorAttributes.Property(monsterData.magicDef);
            attributes.cri      = new ActorAttributes.Property(monsterData.cri);
            attributes.atkSpeed =
                new ActorAttributes.AtkSpeedProperty(monsterData.atkSpeed);
            attributes.hit = new ActorAttributes.Property(monsterData.hit);
            attributes.dodge = new ActorAttributes.Property(monsterData.dodge);
            attributes.moveSpeed =
                new ActorAttributes.MoveSpeedProperty(monsterData.moveSpeed);
            attributes.resistant = new ActorAttributes.Property(monsterData.resistant);
            attributes.hp        = new ActorAttributes.HpSpProperty(monsterData.hp);
            // Monsters get a plain SP property with value 0 instead of an HpSpProperty.
            attributes.sp        = new ActorAttributes.Property(0);

            shieldValue.maxShieldValue = monsterData.shieldValue;
            shieldValue.recoverShieldValue = monsterData.shieldRecoverValue;
            shieldValue.recoverTime     = monsterData.shieldRecoverSpeed;
            size                        = monsterData.buffSize;
            // The monster starts at full HP.
            attributes.hp.value               = attributes.hp.max;
            InitMonsterTriggerBuff(actor);

            // Eight skill slots, filled from monsterSkill1 to monsterSkill7 and then
            // monsterSkill9.
            skillDatas = new[]
                         {
                             monsterData.monsterSkill1, monsterData.monsterSkill2, monsterData.monsterSkill3, monsterData.monsterSkill4,
                             monsterData.monsterSkill5, monsterData.monsterSkill6, monsterData.monsterSkill7, monsterData.monsterSkill9
                         };

            // An aiOrder above 0 selects every AIData row whose aiGroup matches it; the default
            // -1, or 0, uses the AI on the Monster's own data. Either branch requires the actor to
            // be a Monster.
            Monster monsterActor = actor as Monster;
            if (aiOrder > 0)
            {
                AIData[] aiData  = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
                AIData[] iaArray = aiData.Where(x => x.aiGroup == aiOrder).ToArray();
                monsterActor.InitAI(iaArray);
            }
            else
            {
                monsterActor.InitAI(((Monster) actor).GetMonsterData().ai);
            }
        }

        public override int  GetBuffSize()
        {
            return monsterData.buffSize;
        }

        public void InitMonsterTriggerBuff(Actor actor)
        {
            triggerBuffs = new ActorTriggerBuffs(actor);

            // Only the first entry is checked for "-1". Each entry is then parsed as a long buff
            // id, and the buff is added with this actor as both source and target; long.Parse
            // throws on non-numeric text.
            if (monsterData.defaultBuff[0] != "-1")
            {
                foreach(string item in monsterData.defaultBuff)
                {
                    long buffId = long.Parse(item);

                    BuffData buffData  = BuffManager.instance.GetBuffDataById(buffId);
                    actor.model.AddBuff(buffData, actor, actor);
                }               
            }

            // The monster's attack buff fires on attack hits, using the data's trigger probability
            // and target.
            if (monsterData.attackBuff != null)
            {
                SingleBuffDetail detail = new SingleBuffDetail();
                detail.triggetProbability = monsterData.triggerBuffPr;
                detail.triggerTarget      = monsterData.target;
                detail.triggerBuffData    = monsterData.attackBuff;
                triggerBuffs.attackHitBuffs.Add(detail);
            }
        }

        /// <summary>
        /// Wraps a skill's buff in a skill-hit trigger; a null skill is ignored.
        /// </summary>
        private void AddTriggerBuff(SkillData data)
        {
            if (data == null)
                return;

            SingleBuffDetail detail = new SingleBuffDetail();
            detail.triggetProbability = data.triggerBuffPr;
            detail.triggerTarget      = data.target;
            detail.triggerBuffData    = data.buffDataID;
            triggerBuffs.skillHitBuffs.Add(detail);
        }

        /// <summary>
        /// Returns true when any immunity entry equals the buff's id; the loop keeps scanning after
        /// a match, with the same result.
        /// </summary>
        public bool CheckMonsterImmunityBuff(BuffData buffData)
        {
            bool useBuff = false;

            if (monsterData.immunityBuff[0] != "-1")
            {
                foreach (string item in monsterData.immunityBuff)
                {
                    long immunityBuffID = long.Parse(item);
                    if (buffData.id == immunityBuffID)
                    {
                        useBuff = true;
                    }
                }
            }
            return useBuff;
        }
    }
}
