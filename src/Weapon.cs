/*
 * A trigger collider that deals attacks for the actor holding it. SetHolder or Init fills in its
 * attack values and attack type, taken from the holder, a skill or a saved table. OnTriggerEnter
 * hits every actor that enters. Buffs for the weapon type run first; damage then goes through the
 * holder's HitTarget, unless the target is in the holder's group or the weapon causes no hurt.
 * Update can switch the collider off for one frame at a set interval.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Model;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Packet;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Controller.Manager;

public class Weapon : BaseComponet
{
    public enum WeaponType
    {
        SkillWeapon = 0,
        NormalWeapon = 1, //常規
        ThrownWeapon = 2,  //投擲

    }

    [Tooltip("Weapon類型")]
    public WeaponType weaponType = WeaponType.NormalWeapon;

    private Actor holder;
    private int holderStateId;
    public int atkLevel;
    public AttStateValue attStateValue;
    public SkillData skillData;
    /// <summary>
    /// Seconds between collider pulses; a value of 0 or less turns pulsing off in Update.
    /// </summary>
    public float closeColiderTime = 0;
    private Collider tempCollider;
    private float tempTime = 0;

    [Tooltip("此Weapon是否會造成傷害")]
    public bool causeHurt = true;

    private int atkType;

    /// <summary>
    /// Actors currently inside the trigger, held without duplicates and cleared on disable.
    /// </summary>
    private List<Actor> targetList;
    private List<Actor> tempHitList;

    public Weapon()
    {
        attStateValue = new AttStateValue();
        targetList = new List<Actor>();
        tempHitList = new List<Actor>();
    }

    public void Init(Actor actor, System.Collections.Hashtable table)
    {
        holder = actor;
        // The table's value entry must be a list of four numbers, read in this order: attack
        // level, attack rate, damage rate and attack type.
        ArrayList arr = table["value"] as ArrayList;
        attStateValue = new AttStateValue();
        attStateValue.tempAtkLevel = System.Convert.ToInt32(arr[0]);
        attStateValue.tempAtkRate = System.Convert.ToSingle(arr[1]);
        attStateValue.tempDamageRate = System.Convert.ToSingle(arr[2]);
        this.atkType = System.Convert.ToInt32(arr[3]);
    }

    public void SetJsonTable(System.Collections.Hashtable table)
    {
        // Writes the same four values in the order Init reads them. Hashtable.Add throws if the
        // table already has a value key.
        float[] valueFloat = { attStateValue.tempAtkLevel, attStateValue.tempAtkRate, attStateValue.tempDamageRate, atkType };
        table.Add("value", valueFloat);
    }

    void Start()
    {
        if (BattleController.instance != null)
        {
            // Notifications are routed to the battle controller only if one exists when the weapon
            // starts.
            addNotify(new System.EventHandler(BattleController.instance.OnNotification));
        }
    }

    public void Open()
    {
        SetColider(true);
    }

    public void Close()
    {
        SetColider(false);
    }

    public void OnDisable()
    {
        // Disabling resets the pulse timer and forgets tracked targets.
        tempTime = 0;
        targetList.Clear();
        tempHitList.Clear();
    }

    void Update()
    {
        Collider temp = GetColider();
        if (temp == null) return;

        // Example with closeColiderTime 0.5 and 0.2-second frames: the timer reaches 0.6, the
        // collider turns off and 0.1 carries over, and the collider is turned on again next frame.
        if (closeColiderTime > 0f)
        {
            if (temp.enabled)
            {
                tempTime += Time.deltaTime;
                if (tempTime > closeColiderTime)
                {
                    temp.enabled = false;
                    tempTime -= closeColiderTime;
                }
            }
            else
            {
                temp.enabled = true;
            }
        }
    }

    public Actor GetHolder()
    {
        return holder;
    }

    public void SetHolder(Actor holder, SkillData skillData, AttStateValue attValue)
    {
        this.holder = holder;

        // Starts from a copy of the holder's values, then overrides three of them: attack level is
        // the weapon's atkLevel plus the holder's defLevel, damage rate takes atkRate, and attack
        // rate takes pAtkRate.
        this.attStateValue.Copy(attValue);
        this.attStateValue.tempAtkLevel = this.atkLevel + attValue.defLevel;
        this.attStateValue.tempDamageRate = attValue.atkRate;
        this.attStateValue.tempAtkRate = attValue.pAtkRate;
        this.skillData = skillData;
        if (skillData != null)
        {
            // A skill scales the attack rate by its percentage, so pAtkRate 2 with percentValue
            // 150 gives 3.
            this.attStateValue.tempAtkRate *= (skillData.percentValue / 100f);
        }

        // Monsters take the attack type from monster data or the skill, and heroes from paraclete
        // data or the skill; any other combination keeps the previous type.
        if (holder is Monster)
        {
            Monster monster = (Monster)holder;
            if (weaponType == WeaponType.NormalWeapon)
            {
                this.atkType = monster.GetMonsterData().attackType;
            }
            else if (weaponType == WeaponType.SkillWeapon)
            {
                if (skillData != null)
                {
                    atkType = GetSkillData().attackType;
                }
            }
        }
        else if (holder is Hero)
        {
            var paraclete = ((Hero)holder).GetParacleteData();
            // A hero without paraclete data keeps its previous attack type.
            if (paraclete == null) return;

            if (weaponType == WeaponType.NormalWeapon)
            {
                this.atkType = ((Hero)holder).GetParacleteData().attackType;
            }
            else if (weaponType == WeaponType.ThrownWeapon)
            {
                this.atkType = ((Hero)holder).GetParacleteData().thrownAttackType;
            }
            else if (weaponType == WeaponType.SkillWeapon)
            {
                if (skillData != null)
                {
                    atkType = GetSkillData().attackType;
                }
            }
        }
    }

    public void SetColider(bool run)
    {
        if (GetColider() != null)
        {
            GetColider().enabled = run;
        }
    }

    public Collider GetColider()
    {
        // The collider is looked up once and then cached.
        if (tempCollider == null)
        {
            tempCollider = GetComponent<Collider>();
        }
        return tempCollider;
    }

    void OnTriggerEnter(Collider other)
    {
        Actor tempActor = other.transform.GetComponent<Actor>();
        if (tempActor != null)
        {
            // Each entering actor is hit, even one already listed; the list itself holds no
            // duplicates.
            if (!targetList.Contains(tempActor)) targetList.Add(tempActor);
            Hit(tempActor);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        Actor tempActor = other.transform.GetComponent<Actor>();
        if (tempActor != null)
        {
            targetList.Remove(tempActor);
        }
    }

    public bool IsFever()
    {
        // True when the recorded holder state is either of the two fever states.
        return holderStateId == (int)StateID.FeverState || holderStateId == (int)StateID.FeverReleaseState;
    }

    void HitAll()
    {
        if (holder == null) return;

        for (int i = 0; i < targetList.Count; i++)
        {
            Hit(targetList[i]);
        }
    }

    void Hit(Actor targetActor)
    {
        if (holder == null) return;
        // Hit buffs run before the checks below, so they apply even to allies and to targets that
        // take no damage.
        ExecutionBuff(targetActor);

        if (weaponType == WeaponType.SkillWeapon)
        {
            var skillData = GetSkillData();
            if (skillData != null)
            {
                // A skill whose skillTarget is 1 applies only its buffs and deals no damage.
                if (skillData.skillTarget == 1) return;
            }
        }

        // No damage is dealt to same-group targets or by weapons with causeHurt turned off.
        if (targetActor.group == holder.group) return;
        if (!this.causeHurt) { return; }
        holder.HitTarget(this, targetActor);
        float hitStopTime = holder.GetActorView().hitStopTime;
    }

    public int GetAtkType()
    {
        return atkType;
    }

    public SkillData GetSkillData()
    {
        return skillData;
    }

    public bool IsBigSkill()
    {
        // This is the big skill only for a skill weapon that uses the holder's first skill.
        if (weaponType == WeaponType.SkillWeapon && holder.model.skillDatas[0] == skillData)
        {
            return true;
        }
        return false;
    }

    public void ExecutionBuff(Actor hitActor)
    {
        // Nothing runs when the holder has no trigger buffs; otherwise, the weapon type decides
        // which buff set runs.
        if (holder.model.triggerBuffs == null) return;

        if (weaponType == WeaponType.NormalWeapon)
        {
            holder.model.triggerBuffs.ExecuteAttackHitBuffs(hitActor);
        }
        else if (weaponType == WeaponType.SkillWeapon)
        {
            holder.model.triggerBuffs.ExecuteSkillHitBuffs(hitActor);
            holder.model.triggerBuffs.ActorSkillHitAddBuff(GetSkillData(), hitActor);
        }
        else if (weaponType == WeaponType.ThrownWeapon)
        {
            holder.model.triggerBuffs.ExecuteThrowHitBuffs(hitActor);
        }
    }

    public float GetDamageRate()
    {
        return attStateValue.tempDamageRate;
    }

    public float GetAtkRate()
    {
        return attStateValue.tempAtkRate;
    }
}
