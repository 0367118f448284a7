/*
 * Applies incoming damage to one actor and picks how it reacts, where negative values mean damage.
 * DoHurt gets a Formula.Result from the weapon, zeroes damage against an invincible actor and
 * rates the reaction level with GetHurtAction. For nonzero damage it then runs hurt buffs, records
 * the attacker, changes HP and shield, and plays the reaction. DoBuffHurt is the shorter path for
 * buff ticks and is applied only when the actor is not a client.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;


namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    public class DoHurtProcess
    {
        Actor actor;
        /// <summary>
        /// Updated by SetHurtWeapon on each nonzero hit; lastWeaponType stays NormalWeapon until
        /// the first such hit.
        /// </summary>
        public Actor lastAttacker;
        public Weapon.WeaponType lastWeaponType = Weapon.WeaponType.NormalWeapon;

        public DoHurtProcess(Actor actor)
        {
            this.actor = actor;
        }

        public void DoBuffHurt(int buffDamage)
        {
            Formula.Result hurtValue = new Formula.Result();
            hurtValue.value = buffDamage;
            // Invincible actors ignore any nonzero buff value, positive ones included; a zero
            // value still reaches ShowHurt and AddHP.
            if (actor.IsInvincible() && buffDamage != 0)
            {
                return;
            }
            if (!actor.isClient)
            {
                actor.GetActorView().ShowHurt(hurtValue);
                actor.model.AddHP(buffDamage, true);
            }
        }

        public virtual Formula.Result DoHurt(Weapon weapon)
        {
            Formula.Result damageValue = new Formula.Result(); 
            damageValue = Formula.GetHurtDamage(weapon, actor);
            if(damageValue.value < 0 && actor.IsInvincible())            
            {
                damageValue.value = 0;
            }

            // The action is computed before the zero check, so callers get tempAction even when no
            // damage is applied.
            var hurtAction = GetHurtAction(weapon.attStateValue.tempAtkLevel,damageValue);
            damageValue.tempAction = hurtAction;
            if (damageValue.value == 0)
            {
                return damageValue;
            }

            // Buffs run before ActorValueChange, so they fire while HP is still unchanged by this
            // hit.
            TriggerBuffer(damageValue);
            Record(weapon, damageValue);
            ActorValueChange(damageValue);

            ActorAction(hurtAction, damageValue);

            return damageValue;
        }

        void Record(Weapon weapon, Formula.Result damageValue)
        {
            SetHurtWeapon(weapon);
            SetThreeStarCondition(damageValue);
        }


        /// <summary>
        /// 扣除角色加载到角色身上的伤害
        /// </summary>
        void ActorValueChange(Formula.Result damageValue)
        {
            actor.model.AddHP(damageValue.value, true);
            actor.model.AddShield(-damageValue.shieldValue);
        }
        /// <summary>
        /// Action 0 does nothing, 1 knocks the actor back from the weapon's position, and 2 to 4 go
        /// to the FSM as a Hurt event carrying the level.
        /// </summary>
        void ActorAction(int action, Formula.Result damageValue)
        {
            if (action == 1)
            {
                var direction = actor.GetDirection(damageValue.weapon.transform);
                actor.GetActorMove().DoRepelMove(direction, BattleModel.instance.repelMove, BattleModel.instance.repelDrag);
            }
            else if (action >= 2)
            {
                actor.fsm.OnNotification(this, NormalEventArgs.GetInstance(NormalEventArgs.Action.Hurt, damageValue, action));
            }
        }
        void TriggerBuffer(Formula.Result damageValue)
        {
          
            Weapon tempWeapon = damageValue.weapon;
            if (tempWeapon == null)
            {
                return;
            }

            // Only damage, a negative value, triggers the attacker's and this actor's hurt buffs.
            if (damageValue.value < 0)
            {
                Actor tempWeaponHolder = tempWeapon.GetHolder();

                BuffManager.instance.ActorHurtToExecuteBuff(damageValue, tempWeaponHolder, actor);
                actor.model.triggerBuffs.ExecuteHurtBuffs(tempWeaponHolder);
            }
        }


        public void SetHurtWeapon(Weapon weapon)
        {
            if(weapon == null)            
            {
                return;
            }
            lastWeaponType = weapon.weaponType;
            lastAttacker = weapon.GetHolder();
        }

        void SetThreeStarCondition(Formula.Result damageValue)
        {
            if(TeldatiaModuleManager.dataModule != null && TeldatiaModuleManager.dataModule.battleService != null )  
            {
                // Only bosses and elites report the element and race bonus flags, and only when
                // the data module and its battle service exist.
                if(actor is Boss || actor is Elite)                 
                {
                    TeldatiaModuleManager.dataModule.battleService.SetBossDamageAddRate(damageValue.elementHurtAdd, damageValue.raceKillerAdd);
                }
            }
        }

        /// <summary>
        /// Race killer damage raises the attack level by one and anything else lowers it. A hit
        /// that would take HP below zero uses defence -1, an actor that cannot be repelled uses 4,
        /// and the result is clamped to 0..4. Example: attack 3 without race killer becomes 2, so
        /// with defence 1 the action is 1, a knockback. The same hit gives 3 if lethal and -2,
        /// clamped to 0, if the actor cannot be repelled. HP landing exactly at 0 keeps the normal
        /// defence.
        /// </summary>
        int GetHurtAction(int atkLevel, Formula.Result damageValue)
        {
            if (damageValue.raceKillerAdd)
            {
                atkLevel++;
            }
            else
            {
                atkLevel--;
            }   
            int defLevel = actor.currentAttValue.defLevel;
            if (actor.GetHP() + damageValue.value < 0)
            {
                defLevel = -1;
            }
            else if (!actor.isRepel)
            {
                defLevel = 4;
                

            }
            int action =atkLevel - defLevel;

            if(action<0)            
            {
                action = 0;
            }
            else if(action>4)
            {
                action = 4;
            }

            return action;
        }

    }
}
