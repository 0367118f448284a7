/*
 * Keeps one actor's conditional buff rules, grouped by the event that fires them, and applies them
 * when a caller invokes the matching Execute method. HP and combo rules compare a live stat with
 * each entry's threshold and add the buff only if the actor lacks it. Event rules go through
 * TriggerTargetAddBuff, which picks the receiver by the entry's target type and the two actors'
 * groups. Skill, chained-buff and loot triggers take their buff from SkillData, BuffData or
 * ItemData instead of the lists. Every add except the loot path passes the CalculatePercent
 * probability roll first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;

public class ActorTriggerBuffs
{
	/// <summary>
	/// Owner of these rules: its model gets self-targeted buffs, and its group decides ally versus
	/// enemy in every faction check.
	/// </summary>
	Actor actor;

	/// <summary>
	/// 血量比例觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> hpRateBuffs = new List<SingleBuffDetail>();
	
	/// <summary>
	/// 連段觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> hitsBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 會心觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> criticalBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 攻擊時觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> attackHitBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 被攻擊時觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> hurtBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 使用技能時觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> skillBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 使用技能命中時觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> skillHitBuffs = new List<SingleBuffDetail>();

	/// <summary>
	/// 使用道具命中時觸發的Buff
	/// </summary>
	public List<SingleBuffDetail> throwHitBuffs = new List<SingleBuffDetail>();

	public ActorTriggerBuffs(Actor actor)
	{
		this.actor = actor;
	}

	/// <summary>
	/// Each entry compares current HP with operationValue using its operationLogic. Percent units
	/// divide by 100 before comparing with GetPercentHP(), so 30 with lessThan fires below a ratio
	/// of 0.3; value units compare raw hp. Failing the condition never removes the buff here, and
	/// an unknown logic or unit value skips the entry.
	/// </summary>
	public void ExecuteHpRateBuffs()
	{
		foreach (var buff in hpRateBuffs)
		{
			switch (buff.operationLogic)
			{
				case OperationLogic.moreThan:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRatemt = buff.operationValue / 100.0f;
							if (actor.model.GetPercentHP() > hpRatemt)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value > buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.lessThan:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRatelt = buff.operationValue / 100.0f;
							if (actor.model.GetPercentHP() < hpRatelt)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value < buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.equal:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRatee = buff.operationValue / 100.0f;
							// Exact float equality: fires only when the HP ratio equals the
							// threshold exactly, e.g. 50 matches only a ratio of exactly 0.5.
							if (actor.model.GetPercentHP() == hpRatee)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value == buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.moreOrEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRategt = buff.operationValue / 100.0f;
							if (actor.model.GetPercentHP() >= hpRategt)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value >= buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.lessOrEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRatele = buff.operationValue / 100.0f;
							if (actor.model.GetPercentHP() <= hpRatele)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value <= buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.notEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							float hpRateu = buff.operationValue / 100.0f;
							if (actor.model.GetPercentHP() != hpRateu)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (actor.model.attributes.hp.value != buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;
			}
		}
	}

	/// <summary>
	/// Same comparison table against the owner's combo, with the owner used as a Hero. Unlike the
	/// HP rules, the four ordering comparisons remove the buff by id when they fail, so the buff
	/// lasts only while the rule holds; equal and notEqual only add.
	/// </summary>
	public void ExecuteHitsBuffs()
	{
		var hero = actor as Hero;
		foreach (var buff in hitsBuffs)
		{
			switch (buff.operationLogic)
			{
				case OperationLogic.moreThan:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							// Percent threshold = round(GetComboPercent() * operationValue / 100);
							// e.g. 40 and 50 give 20, so a combo of 21 passes. Mathf.RoundToInt
							// sends .5 to the even integer, so 2.5 becomes 2.
							int countmt = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() > countmt)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								// Rule no longer met: remove by buff id so the bonus lapses as
								// soon as the combo falls back.
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() > buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
					}
				break;

				case OperationLogic.lessThan:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							int countlt = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() < countlt)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() < buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
					}
				break;

				case OperationLogic.equal:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							int counte = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() == counte)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() == buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;

				case OperationLogic.moreOrEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							int countgt = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() >= countgt)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() >= buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
					}
				break;

				case OperationLogic.lessOrEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							int countle = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() <= countle)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() <= buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							else
							{
								actor.model.RemoveBuff(buff.triggerBuffData.id);
							}
							break;
					}
				break;

				case OperationLogic.notEqual:
					switch (buff.operationUnit)
					{
						case BuffOperationUnit.percent:
							int countne = Mathf.RoundToInt(hero.GetComboPercent() * (buff.operationValue / 100f));
							if (hero.GetCombo() != countne)
							{
								CheckAddBuff(actor, buff);
							}
							break;
						
						case BuffOperationUnit.value:
							if (hero.GetCombo() != buff.operationValue)
							{
								CheckAddBuff(actor, buff);
							}
							break;
					}
				break;
			}
		}
	}

	/// <summary>
	/// Every skillBuffs entry rolls and, if it passes, lands on the owner whatever its
	/// triggerTarget says. A skill with target 1 then applies its own buff to the caster now, at
	/// cast time, which is why ActorSkillHitAddBuff skips target 1.
	/// </summary>
	public void ExecuteSkillBuffs(SkillData skillData)
	{
		foreach (var buff in skillBuffs)
		{
			if (CalculatePercent(buff.triggetProbability))
			{
				actor.model.AddBuff(buff.triggerBuffData, actor, actor);
			}
		}

		if (skillData.target == 1)
		{
			SkillTargetMyself(skillData);
		}
	}

	/// <summary>
	/// hitActor is the actor struck by the critical hit; TriggerTargetAddBuff uses it to pick the
	/// receiver.
	/// </summary>
	public void ExecuteCriticalBuffs(Actor hitActor)
	{
		foreach (var buff in criticalBuffs)
		{
			TriggerTargetAddBuff(buff, hitActor);
		}
	}

	/// <summary>
	/// Here the counterpart is the attacker, so EnemyTarget entries land on whoever hit the owner.
	/// </summary>
	public void ExecuteHurtBuffs(Actor atkActor)
	{
		foreach (var buff in hurtBuffs)
		{
			TriggerTargetAddBuff(buff, atkActor);
		}
	}

	public void ExecuteAttackHitBuffs(Actor hitActor)
	{
		foreach (var buff in attackHitBuffs)
		{
			TriggerTargetAddBuff(buff, hitActor);
		}
	}

	public void ExecuteSkillHitBuffs(Actor hitActor)
	{
		// Only hits on another group count, so OurTarget entries in skillHitBuffs never pass their
		// same-group check.
		if (actor.group != hitActor.group)
		{
			foreach (var buff in skillHitBuffs)
			{
				TriggerTargetAddBuff(buff, hitActor);
			}
		}
	}

	public void ExecuteThrowHitBuffs(Actor hitActor)
	{
		foreach (var buff in throwHitBuffs)
		{
			TriggerTargetAddBuff(buff, hitActor);
		}
	}

	/// <summary>
	/// Percent is on a 0–100 scale with two decimals of precision. At 100 or more it always passes;
	/// otherwise Random.Range(1, 10001) draws 1..10000, since the integer maximum is exclusive. A
	/// draw ≤ percent*100 passes, so 25.5 succeeds on 2550 of 10000 draws, and 0 or less never
	/// does.
	/// </summary>
	private bool CalculatePercent(float percent)
	{
		bool result = false;
		if (percent >= 100.0f)
		{
			result = true;
		}
		else
		{
			int rand = UnityEngine.Random.Range(1, 10001);

			if (rand <= (percent * 100))
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}

		return result;
	}

	/// <summary>
	/// hitActor is the other party in the event. Myself and EnemyTarget need opposing groups and
	/// OurTarget needs the same group; Myself buffs the owner, the others buff hitActor with the
	/// owner as source. A missing triggerBuffData is logged and skipped, and an unknown target does
	/// nothing.
	/// </summary>
	public void TriggerTargetAddBuff(SingleBuffDetail buff, Actor hitActor)
	{
		if (buff.triggerBuffData == null)
		{
			TeldatiaDebug.Log("此觸發Buff無BuffData資料");
			return;
		}

		switch (buff.triggerTarget)
		{
			case BufftriggerTarget.Myself:
				if (hitActor.group != actor.group)
				{
					if (CalculatePercent(buff.triggetProbability))
					{
						actor.model.AddBuff(buff.triggerBuffData, actor, actor);
					}
				}
			break;
			
			case BufftriggerTarget.EnemyTarget:
				if (hitActor.group != actor.group)
				{
					if (CalculatePercent(buff.triggetProbability))
					{
						hitActor.model.AddBuff(buff.triggerBuffData, actor, hitActor);
					}
				}
			break;
			
			case BufftriggerTarget.OurTarget:
				if (hitActor.group == actor.group)
				{
					if (CalculatePercent(buff.triggetProbability))
					{
						hitActor.model.AddBuff(buff.triggerBuffData, actor, hitActor);
					}
				}
			break;
		}
	}

	/// <summary>
	/// 身上尚無此Buff時依機率加入
	/// </summary>
	/// <param name='actor'>
	/// 作用的人
	/// </param>
	/// <param name='_buff'>
	/// 觸發的Buff
	/// </param>
	void CheckAddBuff(Actor actor, SingleBuffDetail _buff)
	{
		// Duplicates are matched by buff data id in the pool; a buff already present is neither
		// re-rolled nor refreshed.
		Buff buff = actor.model.buffPool.FirstOrDefault(x => x.buffData.id == _buff.triggerBuffData.id);
		if (buff != null)
		{
			//該Buff已在身上，不做任何事情
			return;
		}

		if (CalculatePercent(_buff.triggetProbability))
		{
			actor.model.AddBuff(_buff.triggerBuffData, actor, actor);
		}
	}

	/// <summary>
	/// Applies a skill's own buff on hit. Null data or buffDataID exits, and target 1 was already
	/// handled at cast. Myself with target 3 uses skillTrigger: 2 buffs an allied hitActor, 3 buffs
	/// the whole team. EnemyTarget needs target 2 and an enemy hitActor, and any other target logs
	/// a configuration error. Other skillTarget values do nothing.
	/// </summary>
	public void ActorSkillHitAddBuff(SkillData skillData, Actor hitActor)
	{
		if (skillData == null)
		{
			return;
		}

		if (skillData.buffDataID == null)
		{
			return;
		}

		if (skillData.target == 1)
		{
			//目標為Myself則此Buff在射出子彈時以執行
			return;
		}

		switch (skillData.skillTarget)
		{
			case BufftriggerTarget.Myself:
				if (skillData.target == 3)
				{
					switch (skillData.skillTrigger)
					{
						case 2:
							if (hitActor.group == actor.group)
							{
								if (CalculatePercent(skillData.triggerBuffPr))
								{
									hitActor.model.AddBuff(skillData.buffDataID, actor, hitActor);
								}
							}
						break;
						
						case 3:
							SkillTriggerOurTeam(skillData);
						break;
					}
				}
			break;
			
			case BufftriggerTarget.EnemyTarget:
				if (skillData.target == 2)
				{
					if (hitActor.group != actor.group)
					{
						if (CalculatePercent(skillData.triggerBuffPr))
						{
							hitActor.model.AddBuff(skillData.buffDataID, actor, hitActor);
						}
					}
				}
				else
				{
					Debug.LogError("技能" + skillData.name + "buff作用目標方式錯誤!!");
				}
			break;
		}
	}

	/// <summary>
	/// 技能作用方式 .觸發我方所有角色並依據機率判斷
	/// </summary>
	/// <param name='skillData'>
	/// Skill data.
	/// </param>
	void SkillTriggerOurTeam(SkillData skillData)
	{
		// One roll for the whole team: either every living ally gets the buff or none does. Null
		// and dead entries are skipped.
		if (CalculatePercent(skillData.triggerBuffPr))
		{
			var SelfList = ActorManager.instance.GetSelfList(actor.group);
			foreach (var ally in SelfList)
			{
				if (ally == null || ally.IsDie())
				{
					continue;
				}

				ally.model.AddBuff(skillData.buffDataID, actor, ally);
			}
		}
	}

	public void SkillTargetMyself(SkillData skillData)
	{
		// No buff configured for this skill, so there is nothing to apply.
		if (skillData.buffDataID == null)
		{
			//BuffDataId不填
			return;
		}

		if (CalculatePercent(skillData.triggerBuffPr))
		{
			actor.model.AddBuff(skillData.buffDataID, actor, actor);
		}
	}

	/// <summary>
	/// Chains buffs: rolls the given data's triggerBuffPr and, on success, adds its buffId to the
	/// owner.
	/// </summary>
	public void BuffTriggerBuff(BuffData buffData)
	{
		if (CalculatePercent(buffData.triggerBuffPr))
		{
			actor.model.AddBuff(buffData.buffId, actor, actor);
		}
	}

	/// <summary>
	/// Applies up to two item buffs with no probability roll; null slots are skipped. classType 995
	/// goes to the hero from GetUseHero regardless of who looted. Other buffs go to every living
	/// ally of the owner's group when itemData.value is 1, each ally as its own source; otherwise
	/// they go to the owner.
	/// </summary>
	public void LootTriggerBuff(ItemData itemData)
	{
		var activeHero = ActorManager.instance.GetUseHero();
		List<BuffData> buffs = new List<BuffData> { itemData.buff1, itemData.buff2 };
		foreach (var buff in buffs)
		{
			if (buff == null)
			{
				continue;
			}

			if (buff.classType == 995)
			{
				activeHero.model.AddBuff(buff, activeHero, activeHero);
			}
			else
			{
				//道具效果區別
				if (itemData.value == 1)
				{
					//觸發我方所有存活角色
					var SelfList = ActorManager.instance.GetSelfList(actor.group);
					foreach (var ally in SelfList)
					{
						if (ally == null || ally.IsDie())
						{
							continue;
						}

						ally.model.AddBuff(buff, ally, ally);
					}
				}
				else
				{
					//作用拿取道具的位置
					actor.model.AddBuff(buff, actor, actor);
				}
			}
		}
	}
}
