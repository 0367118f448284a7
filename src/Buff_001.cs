/*
 * Applies a data-driven buff to an actor. On start it adds stat bonuses from buffData, applies or
 * schedules HP/SP changes, and may freeze the actor or block its hit reaction. Per update,
 * interval buffs tick their HP/SP change on a timer. On destroy it subtracts the same stat amounts
 * and ends the forced action. GetBuffHpDamage turns a percent of max HP, plus a defense-based term
 * for physical or magical types, into a signed integer that is never zero.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View.Effect;

/// <summary>
/// 掉血效果
/// </summary>
public class Buff_001 : Buff
{
    /// <summary>
    /// Countdown in seconds to the next interval tick. Only used when continuity is 2.
    /// </summary>
    private float timer;
    /// <summary>
    /// Reused for each heal number shown above the actor.
    /// </summary>
    private Formula.Result damageValue;
    public override void OnStart(bool buffText = true)
    {
        damageValue = new Formula.Result();

        StartChangeProperty();
        StartNumericalChanges();
        StartEnforcementAnimation();
        // Always passes true, whatever value the caller gave for buffText.
        base.OnStart(true);
    }

    public override bool OnUpdate(float time)
    {
        UpdateNumericalChanges();
        // The interval tick runs before the base update decides the buff's result.
        return base.OnUpdate(time);
    }

    public override void OnDestroy()
    {
        EndChangeProperty();
        EndEnforcementAnimation();
        base.OnDestroy();
    }

    /// <summary>
    /// 开始强制动作 0-正常 1-强制等待并且结束前一直冰冻 2-可以正常攻击移动但是受到攻击时不出发受击动作  
    /// </summary>
    private void StartEnforcementAnimation()
    {
        if (actor == null) { return; }
        // Invincible actors get no forced action. EndEnforcementAnimation does not check this.
        if (actor.IsInvincible()) { return; }
        if (buffData.forcedAction == 1)
        {
            actor.Ice();
        }
        else if (buffData.forcedAction == 2)
        {
            actor.IdleNoDo();
        }

    }
    /// <summary>
    /// 结束强制动作 0-正常 1-强制等待并且结束前一直冰冻 2-可以正常攻击移动但是受到攻击时不出发受击动作  
    /// </summary>
    private void EndEnforcementAnimation()
    {
        if (actor == null) { return; }
        if (buffData.forcedAction == 1)
        {
            actor.Resume();
        }
        else if (buffData.forcedAction == 2)
        {
            actor.RemoveIdleNoDo();
        }
    }
    /// <summary>
    /// 开始数值变化
    /// continuity 0-一次性 1-连续计算 2间断计算
    /// interval 间隔计算间隔

    /// </summary>
    private void StartNumericalChanges()
    {
        if (actor == null)
        { return; }
        // continuity 1 applies the change once, here, when the buff starts. 2 only arms the timer,
        // and any other value changes nothing here.
        if (buffData.continuity == 1)
        {
            if (buffData.hpChange != 0)
            {
                int hpDamage = GetBuffHpDamage(actor, buffData);
                // A positive result heals and shows a number. A negative result goes through
                // DoBuffHurt. Zero cannot occur because GetBuffHpDamage clamps away from zero.
                if (hpDamage > 0)
                {
                    damageValue.value = hpDamage;
                    actor.GetActorView().ShowHurtText(damageValue);
                    actor.model.AddHP(hpDamage, true);
                }
                else
                {
                    actor.DoBuffHurt(hpDamage);
                }
            }
            if (buffData.spChange != 0)
            {
                // spChange is a percent of max SP. For example, max 200 and spChange 10 gives +20,
                // and -10 gives -20.
                actor.model.AddSp(actor.model.attributes.sp.max * (buffData.spChange / 100f));
            }
        }
        else if (buffData.continuity == 2)
        {
            timer = buffData.interval;
        }

    }

    private void UpdateNumericalChanges()
    {

        if (actor == null)
        { return; }
        // An interval of 0 turns ticking off completely.
        if (buffData.continuity == 2 && buffData.interval != 0)
        {
            // Counts down with Time.deltaTime, not the time argument of OnUpdate.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                if (buffData.hpChange != 0)
                {
                    int hpDamage = GetBuffHpDamage(actor, buffData);
                    if (hpDamage > 0)
                    {
                        damageValue.value = hpDamage;
                        actor.GetActorView().ShowHurtText(damageValue);
                        actor.model.AddHP(hpDamage, true);
                    }
                    else
                    {
                        actor.DoBuffHurt(hpDamage);
                    }
                }
                if (buffData.spChange != 0)
                {
                    actor.model.AddSp(actor.model.attributes.sp.max * (buffData.spChange / 100f));
                }
                // Resets to the full interval without carrying over the overshoot. For example,
                // with interval 1 and frames of 0.4 seconds, the timer goes 0.6, 0.2, -0.2, then
                // ticks and resets to 1.
                timer = buffData.interval;
            }
        }
    }


    /// <summary>
    /// 开始属性变化
    /// </summary>
    private void StartChangeProperty()
    {
        if (actor == null)
        { return; }

        // Each non-zero stat field is passed to the attribute's Update here. EndChangeProperty
        // passes the negated value of the same fields, so buffData must not change while the buff
        // is active.
        if (buffData.buffPhysicalAtk != 0)
        {
            actor.model.attributes.physicalAtk.Update(buffData.buffPhysicalAtk);
        }
        if (buffData.buffMagicAtk != 0)
        {
            actor.model.attributes.magicAtk.Update(buffData.buffMagicAtk);
        }
        if (buffData.buffPhysicalDef != 0)
        {
            actor.model.attributes.physicalDef.Update(buffData.buffPhysicalDef);
        }
        if (buffData.buffMagicDef != 0)
        {
            actor.model.attributes.magicDef.Update(buffData.buffMagicDef);
        }

        if (buffData.buffCri != 0)
        {
            actor.model.attributes.cri.Update(buffData.buffCri);
        }

        if (buffData.buffAtkSpeed != 0)
        {
            actor.model.attributes.atkSpeed.Update(buffData.buffAtkSpeed);
        }
        if (buffData.buffHit != 0)
        {
            actor.model.attributes.hit.Update(buffData.buffHit);
        }
        if (buffData.buffDodge != 0)
        {
            actor.model.attributes.dodge.Update(buffData.buffDodge);
        }
        if (buffData.buffHp != 0)
        {
            actor.model.attributes.hp.Update(buffData.buffHp);
        }
        if (buffData.buffSp != 0)
        {
            actor.model.attributes.sp.Update(buffData.buffSp);
        }

        if (buffData.buffMoveSpeed != 0)
        {
            actor.model.attributes.moveSpeed.Update(buffData.buffMoveSpeed);
        }

        if (buffData.buffResistant != 0)
        {
            actor.model.attributes.resistant.Update(buffData.buffResistant);
        }


    }
    /// <summary>
    /// 结束属性变化
    /// </summary>
    private void EndChangeProperty()
    {
        if (actor == null)
        { return; }
        // Mirrors StartChangeProperty field by field, using the negated amounts.
        if (buffData.buffPhysicalAtk != 0)
        {
            actor.model.attributes.physicalAtk.Update(-buffData.buffPhysicalAtk);
        }
        if (buffData.buffMagicAtk != 0)
        {
            actor.model.attributes.magicAtk.Update(-buffData.buffMagicAtk);
        }
        if (buffData.buffPhysicalDef != 0)
        {
            actor.model.attributes.physicalDef.Update(-buffData.buffPhysicalDef);
        }
        if (buffData.buffMagicDef != 0)
        {
            actor.model.attributes.magicDef.Update(-buffData.buffMagicDef);
        }

        if (buffData.buffCri != 0)
        {
            actor.model.attributes.cri.Update(-buffData.buffCri);

        }

        if (buffData.buffAtkSpeed != 0)
        {
            actor.model.attributes.atkSpeed.Update(-buffData.buffAtkSpeed);

        }
        if (buffData.buffHit != 0)
        {
            actor.model.attributes.hit.Update(-buffData.buffHit);

        }
        if (buffData.buffDodge != 0)
        {
            actor.model.attributes.dodge.Update(-buffData.buffDodge);

        }

        if (buffData.buffHp != 0)
        {
            actor.model.attributes.hp.Update(-buffData.buffHp);

        }

        if (buffData.buffSp != 0)
        {
            actor.model.attributes.sp.Update(-buffData.buffSp);

        }

        if (buffData.buffMoveSpeed != 0)
        {
            actor.model.attributes.moveSpeed.Update(-buffData.buffMoveSpeed);
        }

        if (buffData.buffResistant != 0)
        {
            actor.model.attributes.resistant.Update(-buffData.buffResistant);

        }
    }
    /// <summary>
    /// Worked example for type 1: max HP 1000, hpChange -5, physical defense 200, parameter 100.
    /// That gives -50 + 200/100*5 = -40. The defense term is added to a negative base, so it
    /// shrinks the damage.
    /// </summary>
    public static int GetBuffHpDamage(Actor actor, BuffData buffData)
    {
        float tn = 0;
        float hp = actor.model.attributes.hp.max;
        float pdef = actor.model.attributes.physicalDef.value;
        float idef = actor.model.attributes.magicDef.value;
        // hpChange is a percent of max HP, and its sign decides heal versus damage.
        float percent = buffData.hpChange / 100f;
        int tncv = Mathf.Abs(buffData.hpChange);
        // Divisor for the defense term, read from parameter data.
        long hpChangeAffect = ParameterData.Find(ParameterEnum.HP_CHANGE_AFFECT);
        // Any other buffType leaves tn at 0, which the clamp below turns into -1 or 1.
        switch (buffData.buffType)

        {
            // 物理伤害 targetHp * percent + Pdef/ k*change 
            case 1:
                tn = (hp * percent) + ((pdef / hpChangeAffect * tncv));
                break;
            // 魔法伤害 targetHp * percent +Idef/ k*change 
            case 2:
                tn = (hp * percent) + ((idef / hpChangeAffect * tncv));
                break;
            // 真实伤害 targetHp * percent
            case 3:
                // Type 3 ignores defense. For example, 1000 max HP with hpChange -5 gives -50.
                tn = hp * percent;
                break;

        }
        int hpDamage;
        if (percent < 0)
        {
            // Damage is always at least 1 point. For example, a rounded -0.3 becomes -1, and a
            // positive pre-clamp sum becomes -1 as well.
            hpDamage = Mathf.Min(-1, Mathf.RoundToInt(tn));

        }
        else
        {
            // Also used when hpChange is 0, so a zero change still returns 1.
            hpDamage = Mathf.Max(1, Mathf.RoundToInt(tn));

        }
        return hpDamage;
    }


}
