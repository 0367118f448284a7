/*
 * Holds one actor's battle data: stat properties, invincible/seal flags, a shield and the list of
 * active buffs. Update must be called each frame to tick every buff by Time.deltaTime, drop those
 * whose OnUpdate reports true, and advance the shield. The HP, SP, shield and buff mutators change
 * state first and then notify listeners with a shared MvEventArgs carrying the Action and payload.
 * AddBuff(BuffData, ...) filters and slots incoming buffs by highWeight before handing them to
 * AddBuff(Buff), which starts and records them.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    public class ActorModel : BaseComponet
    {
        public bool isDebug;

        public int id;

        public int size = 1;

        public ActorAttributes attributes;
        public ActorStates states;
        public ActorTriggerBuffs triggerBuffs;

        public SkillData[] skillDatas;

        public List<Buff> buffPool = new List<Buff>();     //所有身上的Buff

        public ShieldValue shieldValue;

        public ActorModel()
        {
            // Every ActorAttributes property starts null; GetHP tolerates a missing hp but the
            // other HP and SP accessors dereference it.
            attributes = new ActorAttributes();
            states = new ActorStates();
            shieldValue = new ShieldValue();
        }

        public virtual void Update()
        {
            // Walks backwards so removing index i does not shift a not-yet-visited buff into it.
            for (int i = buffPool.Count - 1; i >= 0; --i)
            {
                if (buffPool[i].OnUpdate(Time.deltaTime))
                {
                    RemoveBuff(buffPool[i]);
                }
            }

            shieldValue.Update();

            // Views hear about the shield only while isCharge is set, here and in AddShield.
            if (shieldValue.isCharge)
            {
                notify(MvEventArgs.GetInstance(MvEventArgs.Action.ShieldChange, shieldValue.GetPercent()));
            }
        }

        public void SetInvincible(bool ibool)
        {
            states.isInvincible = ibool;
        }

        public void SetSeal(bool ibool)
        {
            states.isSeal = ibool;
        }

        public float GetHP()
        {
            return attributes.hp == null ? 0 : attributes.hp.value;
        }

        public void AddHP(float value, bool isnotify = true)
        {

            // Debug actors ignore HP changes through AddHP; SetHp still applies.
            if (isDebug) return;
            // Damage is a negative value: HP 100 with AddHP(-30) goes to 70, and healing past max
            // is capped by the property setter.
            SetHp(attributes.hp.value + value, isnotify);
        }

        public void SetHp(float newHp, bool isnotify = true)
        {
            attributes.hp.value = newHp;
            // The notification carries the isnotify flag rather than the new HP, so listeners read
            // HP themselves.
            notify(MvEventArgs.GetInstance(MvEventArgs.Action.HpCahnge, isnotify));
        }

        public float GetSp()
        {
            return attributes.sp.value;
        }

        public float GetMaxSp()
        {
            return attributes.sp.max;
        }

        public float GetPercentHP()
        {
            return attributes.hp.value / (attributes.hp.max * 1f);
        }
        public float GetPercentSP()
        {
            return attributes.sp.value / (attributes.sp.max * 1f);
        }

        public void AddSp(float value)
        {
            SetSp(attributes.sp.value + value);
        }

        public void SetSp(float value)
        {
            attributes.sp.value = value;
            // Sends the value after the setter's cap, e.g. SP max 100 plus 30 on 90 reports 100.
            notify(MvEventArgs.GetInstance(MvEventArgs.Action.SpChange, attributes.sp.value));
        }

        public void AddShield(float value)
        {
            shieldValue.AddValue(value);

            if (shieldValue.isCharge)
            {
                notify(MvEventArgs.GetInstance(MvEventArgs.Action.ShieldChange, shieldValue.GetPercent()));
            }
        }

        public void SetID(int value)
        {
            id = value;
        }

        /// <summary>
        /// 獲取技能
        /// </summary>
        /// <param name="skillId"></param>
        /// <returns></returns>
        public SkillData GetSkillDataById(long skillId)
        {
            // Scans the full SkillData table rather than skillDatas; returns null if no id
            // matches.
            SkillData skillData =
                TeldatiaModuleManager.dataModule.LoadSourceData<SkillData>()
                .FirstOrDefault(x => x.id == skillId);

            return skillData;
        }

        /// <summary>
        /// 獲取技能
        /// </summary>
        /// <param name="skillDatas"></param>
        /// <returns></returns>
        public SkillData GetSkillDataByGroup(SkillData[] skillDatas)
        {
            // Picks the lowest-level entry; an empty array yields null.
            SkillData skillData =
                skillDatas
                .OrderBy(x => x.level)
                .FirstOrDefault();

            return skillData;
        }

        /// <summary>
        /// 初始化技能存在
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool HaveSkill(int index)
        {
            // False for a missing array, an index past the end, or an empty slot.
            if (skillDatas == null) return false;

            if (index >= skillDatas.Length) return false;

            return skillDatas[index] == null ? false : true;
        }

        public virtual int GetBuffSize()
        {
            return 1;
        }

        /// <summary>
        /// 新增Buff
        /// </summary>
        /// <param name="buffData"></param>
        public void AddBuff(BuffData buffData, Actor activeActor, Actor actor)
        {
            // Rejections run in order: null data, dead target, invincible target receiving a
            // buffProperty 2 buff, then monster immunity.
            if (buffData == null) return;

            if (actor.IsDie()) return;

            if (actor.IsInvincible() && buffData.buffProperty == 2)
            {
                TeldatiaDebug.Log("無敵中:buff return");
                return;
            }

            //這裡是用來測試免疫怪物技能或Buff的功能
            if (this is MonsterModel)
            {
                var monsterModel = ((MonsterModel)this);

                if (monsterModel.CheckMonsterImmunityBuff(buffData)) return;
            }

            Buff newBuff = BuffManager.CreateBuff(buffData, activeActor, actor);

            // Buffs share a slot by highWeight; this path keeps one per slot.
            var result = buffPool.FirstOrDefault(x => x.buffData.highWeight == buffData.highWeight);

            // 判斷有無Buff
            if (result == null)
            {
                AddBuff(newBuff);

                // 如果有附帶的下一層狀態
                if (buffData.buffId != null)
                {
                    // Follow-up buffs fire only when the slot was empty, not when a buff replaces
                    // another.
                    StartCoroutine(BuffTriggerBuff(buffData));
                }
            }
            else
            {
                // Re-applying the same buff id is ignored and leaves the existing buff untouched.
                if (result.buffData.id == buffData.id) return;

                // Lower lowWeight wins: existing 3 and incoming 1 replaces it, incoming 3 or 5 is
                // dropped.
                if (buffData.lowWeight < result.buffData.lowWeight)
                {
                    RemoveBuff(result);
                    AddBuff(newBuff);
                }
            }
        }

        IEnumerator BuffTriggerBuff(BuffData buffData)
        {
            // The follow-up is applied 0.2 s later through triggerBuffs, which must be assigned by
            // then.
            yield return new WaitForSeconds(0.2f);

            triggerBuffs.BuffTriggerBuff(buffData);
        }

        /// <summary>
        /// 新增Buff
        /// </summary>
        /// <param name="buff"></param>
        public void AddBuff(Buff buff)
        {
            // Started before joining the pool; the notification carries buff id and the affected
            // actor's model id.
            buff.OnStart(true);
            buffPool.Add(buff);

            // 通知Fsm
            notify(MvEventArgs.GetInstance(MvEventArgs.Action.AddBuff, buff.buffData.id, buff.actor.model.id));
        }

        /// <summary>
        /// 拆除Buff
        /// </summary>
        /// <param name="buffId"></param>
        public void RemoveBuff(long buffId)
        {
            // Removes only the first buff with that id.
            Buff result =
                buffPool.FirstOrDefault(x => x.buffData.id == buffId);

            if (result != null) RemoveBuff(result);
        }

        /// <summary>
        /// 拆除Buff
        /// </summary>
        /// <param name="buff"></param>
        public void RemoveBuff(Buff buff)
        {
            // Taken out of the pool before OnDestroy, so the pool no longer lists it while it
            // tears down.
            buffPool.Remove(buff);
            buff.OnDestroy();

            // 通知Fsm
            notify(MvEventArgs.GetInstance(MvEventArgs.Action.RemoveBuff, buff.buffData.id));
        }

        public void RemoveAllBuff()
        {
            for (int i = buffPool.Count - 1; i >= 0; --i)
            {
                RemoveBuff(buffPool[i]);
            }
        }

        /// <summary>
        /// 拆除角色正面Buff
        /// </summary>
        public void RemoveActorGoodBuff()
        {
            // Materialized with ToList because RemoveBuff edits buffPool, which would break a live
            // Where enumeration.
            List<Buff> goodBuff =
                buffPool.Where(x => x.buffData.buffProperty == 1).ToList();

            if (goodBuff != null)
            {
                foreach (var buff in goodBuff)
                {
                    RemoveBuff(buff);
                }
            }
        }

        /// <summary>
        /// 拆除角色負面Buff
        /// </summary>
        public void RemoveActorBadBuff()
        {
            // Same pattern for buffProperty 2, the value AddBuff rejects during invincibility.
            List<Buff> badBuff =
                buffPool.Where(x => x.buffData.buffProperty == 2).ToList();

            if (badBuff != null)
            {
                foreach (var buff in badBuff)
                {
                    RemoveBuff(buff);
                }
            }
        }
    }
}
