/*
 * Computes dungeon battle damage. GetHurtDamage picks the hero or monster path from the weapon's
 * holder, and GetHeroAttackDamage adds race or style killer and PvP scaling. Both paths feed
 * GetAttackDamage, which combines attack minus defence, element advantage, a crit roll, buff
 * mitigation, a hit roll and random spread into a negative int packed into a Result. Tunable
 * constants come from ParameterData through lazy getters that cache each value in a static field
 * on first use.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Model;
using Packet;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 遊戲內數值計算公式(只有戰鬥地城的公式）
/// </summary>
public class Formula
{

    /// <summary>
    /// 元素傷害加成,None為無,Add為加成,Lower為扣
    /// </summary>
    public enum ElementHurtAdd
    {
        None,
        Add,
        Lower
    }



    /// <summary>
    /// 戰鬥傷害結果結構
    /// </summary>
    public class Result
    {

        /// <summary>
        /// 傷血量或回血量(正值表示回血，負值表示扣血)
        /// </summary>
        public int value;

        /// <summary>
        /// 傳護盾量
        /// </summary>
        public int shieldValue;

        /// <summary>
        /// 暴擊幾率(大於0表示己暴擊,等於0表示未暴擊，小於0沒有值)
        /// </summary> 
        public float critRate;

        /// <summary>
        /// 協擊後的停頓時間
        /// </summary>
        public float stopTime;

        /// <summary>
        /// 命中值，是否命中(判斷是否是miss或已命中) 
        /// </summary> 
        public bool isHit = true;
        /// <summary>
        /// 上次造成傷害的武器
        /// </summary>
        public Weapon weapon;

        /// <summary>
        /// 攻擊類型,1物理,2魔法,3物理，魔法各一半
        /// </summary>
        public int atkPropertyType;


        /// <summary>
        /// 元素傷害加成
        /// </summary>
        public ElementHurtAdd elementHurtAdd;
        /// <summary>
        /// 種族加成
        /// </summary>
        public bool raceKillerAdd = false;

        /// <summary>
        /// 暫時的行為
        /// </summary>
        public int tempAction;
        /// <summary>
        /// Returns every field to its declared default, so a Result instance can be reused.
        /// </summary>
        public void Init()
        {
            value = 0;
            shieldValue = 0;
            critRate = 0;
            isHit = true;
            stopTime = 0;
            weapon = null;
            atkPropertyType = 0;
            elementHurtAdd = ElementHurtAdd.None;
            raceKillerAdd = false;
            tempAction = 0;
        }

        public void SetRate(float rate)
        {
            // Mathf.Min caps the scaled value at -1, so scaling always leaves at least 1 damage:
            // -10 with rate 0.05 gives -0.5, which becomes -1, while rate 2 gives -20.
            value = (int)Mathf.Min(-1f, value * rate);
            critRate *= rate;
            stopTime *= rate;
        }

        /// <summary>
        /// 判斷這次是否是暴擊
        /// </summary>
        public bool isCrit()
        {
            return critRate > 0;
        }

        public static Result Parse(int value, Weapon weapon, float cri_fac = 0, int atkPropertyType = 0, float elementHurtAdd = 0, bool isHit = true, bool raceKillerAddRate = false)
        {
            var result = new Result();
            result.value = value;
            result.weapon = weapon;
            result.critRate = cri_fac;
            result.atkPropertyType = atkPropertyType;
            result.isHit = isHit;
            result.raceKillerAdd = raceKillerAddRate;
            // Only the sign of the element rate is kept: 0.25 maps to Add, -0.3 to Lower and 0 to
            // None. shieldValue, stopTime and tempAction stay 0.
            if (elementHurtAdd > 0)
            {
                result.elementHurtAdd = ElementHurtAdd.Add;
            }
            else if (elementHurtAdd < 0)
            {
                result.elementHurtAdd = ElementHurtAdd.Lower;
            }
            else
            {
                result.elementHurtAdd = ElementHurtAdd.None;
            }
            return result;

        }

    }

    /// <summary>
    /// Sentinel meaning "not loaded yet". Each getter below compares against it, loads its
    /// parameter once and keeps it in the static field for later calls.
    /// </summary>
    public static float DefaultValue = -1e10f;
    public static float pvpAtkRate = DefaultValue;
    public static float pvpRate = DefaultValue;
    public static float initialDamageMin = DefaultValue;
    public static float negativeRate = DefaultValue;
    public static float hitBase = DefaultValue;
    public static float elementAddRate = DefaultValue;
    public static float criBase = DefaultValue;
    public static float criAddRate = DefaultValue;
    public static float damageFloatingRate = DefaultValue;
    /// <summary>
    /// PVP攻擊者的攻撃加成比率
    /// </summary>
    public static float GetPvpAtkRate()
    {
        if (pvpAtkRate == DefaultValue)
        {
            pvpAtkRate = ParameterData.Find(ParameterEnum.PVP_ATK_RATE) / 100;
        }
        return pvpAtkRate;
    }
    /// <summary>
    /// PVP攻擊者的攻撃範圍加成比率
    /// </summary>
    public static float GetPvpRate()
    {
        if (pvpRate == DefaultValue)
        {
            pvpRate = ParameterData.Find(ParameterEnum.PVP_DAMAGE_RATE) / 100;
        }
        return pvpRate;
    }
    /// <summary>
    /// 每次最小攻擊力
    /// </summary>
    public static float GetInitialDamageMin()
    {
        if (initialDamageMin == DefaultValue)
        {
            initialDamageMin = ParameterData.Find(ParameterEnum.INITIAL_DAMAGE_MIN);
        }
        return initialDamageMin;
    }
    /// <summary>
    /// 負暴傷害倍數
    /// </summary>
    public static float GetNegativeRate()
    {
        if (negativeRate == DefaultValue)
        {
            negativeRate = ParameterData.Find(ParameterEnum.NEGATIVE_CRI_ADD_RATE) / 100f;
        }
        return negativeRate;
    }

    /// <summary>
    /// 命中基準值
    /// </summary>
    public static float GetHitBase()
    {
        if (hitBase == DefaultValue)
        {
            // HIT_BASE, ELEMENT_ADD_RATE, CRI_BASE, CRI_ADD_RATE and DAMAGE_FLOATING_RATE are
            // cached unscaled and the formulas below divide them where needed, while the PVP and
            // negative rates are divided by 100 in their getters.
            hitBase = ParameterData.Find(ParameterEnum.HIT_BASE);
        }
        return hitBase;
    }

    /// <summary>
    /// 相剋傷害倍數
    /// </summary>
    public static float GetElementAddRate()
    {
        if (elementAddRate == DefaultValue)
        {
            elementAddRate = ParameterData.Find(ParameterEnum.ELEMENT_ADD_RATE);
        }
        return elementAddRate;
    }

    /// <summary>
    /// 暴擊基準值
    /// </summary>
    public static float GetCriBase()
    {
        if (criBase == DefaultValue)
        {
            criBase = ParameterData.Find(ParameterEnum.CRI_BASE);
        }
        return criBase;
    }

    /// <summary>
    /// 正暴傷害加成倍數
    /// </summary>
    public static float GetCriAddRate()
    {
        if (criAddRate == DefaultValue)
        {
            criAddRate = ParameterData.Find(ParameterEnum.CRI_ADD_RATE);
        }
        return criAddRate;
    }

    /// <summary>
    /// 浮動值
    /// </summary>
    public static float GetDamageFloatingRate()
    {
        if (damageFloatingRate == DefaultValue)
        {
            damageFloatingRate = ParameterData.Find(ParameterEnum.DAMAGE_FLOATING_RATE);
        }
        return damageFloatingRate;
    }


    /// <summary>
    /// 計算攻擊結果
    /// </summary>
    /// <param name="weapon">傷害來源</param>
    /// <param name="defActor">防守方</param>
    public static Result GetHurtDamage(Weapon weapon, Actor defActor)
    {
        var result = new Result();
        // Any holder that is not a Monster takes the hero path through an as-cast.
        var holder = weapon.GetHolder();
        if (holder is Monster)
        {
            var monster = holder as Monster;
            result = GetMonsterAttackDamage(monster, defActor, weapon);
        }
        else
        {
            var hero = holder as Hero;
            result = GetHeroAttackDamage(hero, defActor, weapon);
        }
        // The shield amount comes from the weapon's attack state and is set after either path,
        // since GetAttackDamage leaves it 0.
        result.shieldValue = weapon.attStateValue.shieldValue;
        return result;

    }


    public static Result GetHeroAttackDamage(Hero hero, Actor defActor, Weapon weapon)
    {
        var raceKillerRate = 0f;
        var raceKiller = false;
        // Against a monster, the race killer rate applies and is reported in raceKiller. Against a
        // hero, the style killer rate raises damageRate the same way, but raceKiller stays false.
        if (defActor is Monster)
        {
            raceKillerRate = GetRaceKillerAddRateCurrent(hero, defActor as Monster);
            raceKiller = raceKillerRate > 0;
        }
        else
        {
            raceKillerRate = GetStyleKillerAddRateCurrent(hero, defActor as Hero);
        }
        float atkRate = hero.GetParacleteData().atkRate / 100;
        atkRate *= weapon.GetAtkRate();
        float damageRate = weapon.GetDamageRate();
        // A killer rate of 0.25 turns a weapon damage rate of 1 into 1.25.
        damageRate *= 1 + raceKillerRate;

        if (defActor is Hero)
        {
            damageRate *= GetPvpRate();
            // In PvP every attack is scaled by the PvP damage rate, and only attacks without skill
            // data also get the PvP attack rate.
            if (weapon.GetSkillData() == null)
            {
                atkRate *= GetPvpAtkRate();
            }
        }
        Result result = GetAttackDamage(hero, defActor, weapon, atkRate, damageRate, raceKiller);
        return result;
    }

    public static Result GetMonsterAttackDamage(Monster monster, Actor hero, Weapon weapon)
    {
        // Monsters use attack rate 1 and the battle-wide damage rate instead of killer or PvP
        // factors.
        Result result = GetAttackDamage(monster, hero, weapon, 1, BattleModel.instance.GetDamageRate());
        return result;
    }




    /// <param name="atkRate">倍率</param>
    /// <param name="damageRate">傷害比率</param>
    public static Result GetAttackDamage(Actor hero, Actor defActor, Weapon weapon, float atkRate = 1, float damageRate = 1, bool raceKiller = false)
    {
        float baseDamage = 0;
        var atkType = weapon.GetAtkType();
        baseDamage = GetAtkDamage(hero, atkRate, defActor, atkType);
        float damage_min = GetInitialDamageMin();
        // Attack minus defence can be zero or negative, so it is first raised to the configured
        // minimum.
        baseDamage = Mathf.Max(damage_min, baseDamage);
        float elementAdd = GetElementAddRateCurrent(hero, defActor);//元素相克傷害浮動
        float cri_fac = GetCriAddRateCurrent(hero, defActor);//暴擊
        float mitigateRate = GetMitigatePercent(atkType, defActor);
        // 命中
        bool isHit = GetHitDetermination(hero, defActor);
        // A failed hit roll does not zero the damage; it only multiplies it by the negative rate.
        float negativeRate = (isHit) ? 1 : (GetNegativeRate());
        // The factors multiply: base 100, element 0.25, crit 0.5 and mitigation 0.8 give 100 ×
        // 1.25 × 1.5 × 0.8 = 150 before spread.
        float mitigatedDamage = baseDamage * (1 + elementAdd) * (1 + cri_fac) * (mitigateRate);
        // GetFinalFloatingDamage returns a negative number, so damage stays negative (a loss of
        // HP) after damageRate and the defender's defRate are applied; the int cast truncates
        // toward zero.
        var damage = (int)(GetFinalFloatingDamage(mitigatedDamage, negativeRate) * damageRate * defActor.currentAttValue.defRate);
        return Result.Parse(damage, weapon, cri_fac, atkType, elementAdd, isHit, raceKiller);
    }
    /// <summary>
    /// 命中計算公式
    /// </summary>
    private static bool GetHitDetermination(Actor atkActor, Actor defActor)
    {
        bool rs;
        float hitBase = GetHitBase();

        float atkHit = atkActor.model.attributes.hit.value;
        float defHit = defActor.model.attributes.dodge.value;

        // The stats are on a 1000 scale: hitBase 900, hit 50 and dodge 100 give 850 / 1000 = 0.85,
        // so a roll of 1..8500 hits. A chance at or above 1 always hits, and one at or below 0
        // never does.
        float hitChance = ((hitBase + atkHit - defHit) / 10 / 100);
        // Integer Random.Range excludes the upper bound, so rolls run from 1 to 10000.
        int random = Random.Range(1, 10001);

        if (random <= hitChance * 10000)
        {
            rs = true;
        }
        else
        {
            rs = false;
        }
        return rs;
    }
    /// <summary>
    /// 相剋倍數額外計算公式
    /// </summary>
    private static float GetElementAddRateCurrent(Actor atkActor, Actor defActor)
    {
        // The element comes from partner data for heroes and from monster data otherwise.
        var atkElement = (atkActor is Hero) ? (atkActor as Hero).GetPartnerData().elementType : (atkActor as Monster).GetMonsterData().elementType;
        var defElement = (defActor is Hero) ? (defActor as Hero).GetPartnerData().elementType : (defActor as Monster).GetMonsterData().elementType;
        var elementAddBonus = (atkActor is Hero) ? (atkActor as Hero).GetPartnerBonusValue().ElementBonusAdd : 0;

        float elementRate = 0;
        float elementAddRate = GetElementAddRate();
        // Advantage adds the partner bonus, while disadvantage subtracts only the base rate.
        // elementAddRate 30 with bonus 10 gives 0.4 on advantage and -0.3 on disadvantage; any
        // other pairing gives 0.
        if (atkElement.elementAdvantage.id == defElement.id)
        {
            elementRate = (elementAddRate + elementAddBonus) / 100;
        }
        else if (atkElement.elementDisadvantage.id == defElement.id)
        {
            elementRate = (elementAddRate / 100) * (-1);
        }

        return elementRate;
    }
    /// <summary>
    /// 種族額外計算公式
    /// </summary>
    private static float GetRaceKillerAddRateCurrent(Hero hero, Monster monster)
    {
        float killerRate = 0;
        int raceKillerAddRate = hero.GetPartnerBonusValue().RaceKillerBonusAdd;
        PartnerData heroPartner = hero.GetPartnerData();
        // With no race killer on the partner the rate is 0. On a race match, base 20 plus bonus 5
        // gives 0.25.
        if (heroPartner.raceKiller != null)
        {
            if (heroPartner.raceKiller.id == monster.GetMonsterData().race.id)
            {
                killerRate = (heroPartner.raceKillerAddRate + raceKillerAddRate) / 100f;
            }
        }
        return killerRate;
    }
    /// <summary>
    /// 族系額外計算公式
    /// </summary>
    private static float GetStyleKillerAddRateCurrent(Hero hero, Hero defHero)
    {
        float killerRate = 0;
        int styleKillerAddRate = hero.GetPartnerBonusValue().StyleKillerBonusAdd;
        PartnerData heroPartner = hero.GetPartnerData();
        // Mirrors the race killer check, matching the partner's styleKiller against the defending
        // hero's style.
        if (heroPartner.styleKiller != null)
        {
            if (heroPartner.styleKiller.id == defHero.GetPartnerData().style.id)
            {
                killerRate = (heroPartner.styleKillerAddRate + styleKillerAddRate) / 100f;
            }
        }
        return killerRate;
    }
    /// <summary>
    /// 暴擊額外加成計算公式
    /// </summary>
    private static float GetCriAddRateCurrent(Actor atkActor, Actor defActor)
    {
        float cri_base = GetCriBase();

        float atkCri = atkActor.model.attributes.cri.value;
        float defCri = defActor.model.attributes.cri.value;
        // The defender's crit stat lowers the attacker's chance: criBase 100, attacker 200 and
        // defender 50 give 250 / 1000 = 0.25, clamped below at 0.
        float criChance = ((cri_base + atkCri - defCri) / 10 / 100);
        criChance = Mathf.Max(0, criChance);
        float cri_fac = 0;
        float cri_add_rate = GetCriAddRate();
        int random = Random.Range(1, 10001);
        if (random <= criChance * 10000)
        {
            // The crit bonus is all or nothing: criAddRate 50 gives a factor of 0.5 on a crit and
            // 0 otherwise.
            cri_fac = cri_add_rate / 100;
        }
        return cri_fac;
    }

    /// <summary>
    /// 獲得減免傷害百分比
    /// </summary>
    /// <param name="atkType">攻擊類型</param>
    /// <param name="defActor">受攻擊角色</param>
    private static float GetMitigatePercent(int atkType, Actor defActor)
    {
        float mitigate = 0;
        foreach (var buff in defActor.model.buffPool)
        {

            // A buff counts when its mitigateDamageType matches the attack type or equals 4; the
            // percentages of matching buffs add up.
            if (buff.buffData.mitigateDamageType == atkType || buff.buffData.mitigateDamageType == 4)
            {
                mitigate += buff.buffData.mitigateDamage;
            }

        }
        // Capped at 100, so the multiplier never goes below 0: buffs of 30 and 20 give 0.5, and
        // buffs of 70 and 50 give 0.
        mitigate = Mathf.Min(mitigate, 100);
        return (100 - mitigate) / 100;
    }

    /// <summary>
    /// 最後計算浮動
    /// </summary>
    private static int GetFinalFloatingDamage(float value, float negativeRate)
    {
        var floatingRate = GetDamageFloatingRate();
        // Float Random.Range spreads the value by ±floatingRate percent: 150 with rate 10 lands in
        // 135..165.
        var rs = Random.Range(value * (100 - floatingRate) / 100, value * (100 + floatingRate) / 100);
        rs *= negativeRate;
        // Rounded after the miss multiplier and kept at 1 or more, then negated so damage is
        // reported as a negative HP change.
        var roundedDamage = Mathf.Max(1, Mathf.RoundToInt(rs));
        return roundedDamage * -1;
    }

    /// <summary>
    /// 攻击结算
    /// </summary>
    private static float GetAtkDamage(Actor hero, float atkRate, Actor defActor, int atkPropertyType)
    {
        float value = 0;

        float atkAtk = hero.model.attributes.physicalAtk.value;
        float atkMag = hero.model.attributes.magicAtk.value;

        float defAtk = defActor.model.attributes.physicalDef.value;
        float defMag = defActor.model.attributes.magicDef.value;
        // Type 1 uses physical attack and defence; every other type uses magic attack and defence.
        if (atkPropertyType == 1)
        {
            value = atkAtk * atkRate - defAtk;
        }
        else
        {
            value = atkMag * atkRate - defMag;
        }

        return value;
    }

}
