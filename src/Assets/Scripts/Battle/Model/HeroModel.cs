/*
 * Holds a hero's battle state on top of ActorModel: stats copied from the partner's computed
 * totals, shield and skill data, trigger buffs and three timers. Fever lives in a FeverModel built
 * by SetPartner. Every method here that changes fever sends a FerverChange notification carrying
 * the fever rate and the first-full flag, which keeps listeners in step. The hero-change and
 * friend-ultimate cooldowns count down by Time.deltaTime only when their update methods are
 * called, and report progress through notify. SetPartner must run before InitProperties, which
 * reads partner.detail.
 */
using System;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Packet;
using UnityEngine;

namespace Assets.Scripts.Battle.Model
{
    public class HeroModel : ActorModel
    {
        /// <summary>
        /// Set by SetPartner; InitProperties, ChangeHero and UpdateChangeCD all read its detail.
        /// </summary>
        private Partner                  partner;
        private ParacleteData            paracleteData;
        public  Hero                     hero;
        public  PartnerTotalAbility      partnerTotalAbility;
        public  PartnerTotalSkillAndBuff partnerTotalSkillAndBuff;
        public  PartnerTotalBonusValue   partnerTotalBonusValue;
        public  TreasureData             treasureData;
        public  bool                     isChangeHeroCD;
        public  float                    changeHeroCurrentTime;
        /// <summary>
        /// Created in SetPartner, so every fever method needs SetPartner to have run first.
        /// </summary>
        private FeverModel               feverModel;
        /// <summary>
        /// Full friend-ultimate cooldown loaded from parameter data; SetFriendUltTime divides by it
        /// to get the ratio.
        /// </summary>
        private float                    friendUltCDTime;
        /// <summary>
        /// Remaining friend-ultimate cooldown in seconds; 0 means the ultimate is ready.
        /// </summary>
        private float                    time;
        public  bool                     isFriend;

        public void SetPartner(Partner partner)
        {
            this.partner = partner;
            feverModel   = new FeverModel(partner);
        }

        public Partner GetPartner()
        {
            return partner;
        }

        /// <summary>
        /// Copies each total into a fresh attribute, fills HP and empties SP, loads the shield
        /// values from partner.detail, and builds the trigger buffs and skill slots. For a friend
        /// it also starts the friend cooldown.
        /// </summary>
        public void InitProperties(PartnerTotalAbility partnerTotalAbility,
            PartnerTotalSkillAndBuff partnerTotalSkillAndBuff, PartnerTotalBonusValue partnerTotalBonusValue, bool isFriend)
        {
            // 初始化英雄屬性
            this.partnerTotalAbility      = partnerTotalAbility;
            this.partnerTotalSkillAndBuff = partnerTotalSkillAndBuff;
            this.partnerTotalBonusValue   = partnerTotalBonusValue;

            attributes.physicalAtk = new ActorAttributes.Property(partnerTotalAbility.physicalAtk);
            attributes.magicAtk    = new ActorAttributes.Property(partnerTotalAbility.magicAtk);
            attributes.physicalDef = new ActorAttributes.Property(partnerTotalAbility.physicalDef);
            attributes.magicDef    = new ActorAttributes.Property(partnerTotalAbility.magicDef);
            attributes.cri         = new ActorAttributes.Property(partnerTotalAbility.cri);
            attributes.atkSpeed    = new ActorAttributes.AtkSpeedProperty(partnerTotalAbility.atkSpeed);
            attributes.hit         = new ActorAttributes.Property(partnerTotalAbility.hit);
            attributes.dodge       = new ActorAttributes.Property(partnerTotalAbility.dodge);
            attributes.moveSpeed   = new ActorAttributes.MoveSpeedProperty(partnerTotalAbility.moveSpeed);
            attributes.resistant   = new ActorAttributes.Property(partnerTotalAbility.resistant);
            attributes.hp          = new ActorAttributes.HpSpProperty(partnerTotalAbility.hp);
            attributes.sp          = new ActorAttributes.HpSpProperty(partnerTotalAbility.spMax);

            treasureData = partnerTotalAbility.treasureData;

            // The hero starts at full HP and zero SP.
            attributes.hp.value = attributes.hp.max;
            attributes.sp.value = 0;

            shieldValue.maxShieldValue  = partner.detail.shieldValue;
            shieldValue.recoverShieldValue = partner.detail.shieldRecoverValue;
            shieldValue.recoverTime     = partner.detail.shieldRecoverSpeed;

            paracleteData = partner.detail.paraclete;

            // The trigger buffs read partnerTotalSkillAndBuff, so this call must come after that
            // field is assigned above.
            InitHeroTriggerBuff(GetComponent<Actor>());

            // Three skill slots. A null slot is kept as null, and each present skill takes its
            // final SP cost from the totals.
            skillDatas = new[]
                         {partnerTotalSkillAndBuff.skill_1, partnerTotalSkillAndBuff.skill_2, partnerTotalSkillAndBuff.skill_3};
            if (null != skillDatas[0])
            {
                skillDatas[0].spCost = partnerTotalSkillAndBuff.skillFinalSpCost_1;
            }

            if (null != skillDatas[1])
            {
                skillDatas[1].spCost = partnerTotalSkillAndBuff.skillFinalSpCost_2;
            }

            if (null != skillDatas[2])
            {
                skillDatas[2].spCost = partnerTotalSkillAndBuff.skillFinalSpCost_3;
            }

            this.isFriend = isFriend;
            if (isFriend)
            {
                ResetFriendUltTime();
            }
        }

        /// <summary>
        /// Splits on commas and parses each part with int.Parse, so "1,2,3" gives {1,2,3}; a
        /// non-numeric part throws FormatException.
        /// </summary>
        private int[] GetStringToIntArray(string value)
        {
            var parts   = value.Split(',');
            var numbers = new int[parts.Length];
            for (var i = 0; i < parts.Length; i++)
            {
                numbers[i] = int.Parse(parts[i]);
            }

            return numbers;
        }

        public void InitHeroTriggerBuff(Actor actor)
        {
            triggerBuffs              = new ActorTriggerBuffs(actor);
            triggerBuffs.hpRateBuffs  = partnerTotalSkillAndBuff.hpRateBuffs;
            triggerBuffs.hitsBuffs    = partnerTotalSkillAndBuff.hitsBuffs;
            triggerBuffs.criticalBuffs = partnerTotalSkillAndBuff.criticalBuffs;
            triggerBuffs.attackHitBuffs                = partnerTotalSkillAndBuff.attackHitBuffs;
            triggerBuffs.hurtBuffs               = partnerTotalSkillAndBuff.hurtBuffs;
            triggerBuffs.skillBuffs                 = partnerTotalSkillAndBuff.skillBuffs;
            triggerBuffs.skillHitBuffs              = partnerTotalSkillAndBuff.skillHitBuffs;
            triggerBuffs.throwHitBuffs               = partnerTotalSkillAndBuff.throwHitBuffs;
        }

        public float GetAtkSpeed()
        {
            return attributes.atkSpeed.value;
        }

        public override void Update()
        {
            base.Update();
            // In debug mode every update adds the critical-hit fever amount and 100 SP.
            if (isDebug)
            {
                AddFever(true);
                AddSp(100);
            }
        }

        /// <summary>
        /// When the throw view adds fever on hit, the hero can fever only with fever at or above
        /// its max; in every other case this returns true.
        /// </summary>
        public bool CanFever()
        {
            if (hero.GetThrowView().IsHitAddFever())
            {
                return feverModel.fever >= feverModel.feverMax;
            }
            return true;
        }

        public void NotifyFever()
        {
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        public bool GetFirstFull()
        {
            return feverModel.GetFirstFull();
        }

        public float GetFever()
        {
            return feverModel.fever;
        }

        public float GetFeverRate()
        {
            return feverModel.GetFeverRate();
        }

        public float GetFeverMax()
        {
            return feverModel.feverMax;
        }

        public void AddFever(float value)
        {
            feverModel.AddFever(value);
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        /// <summary>
        /// The amount comes from FeverModel and depends on whether the hit was critical.
        /// </summary>
        public void AddFever(bool isCrit)
        {
            feverModel.AddFever(feverModel.GetAddFeverValue(isCrit));
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        public void SubFever()
        {
            feverModel.SubFever();
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        public void SubBaseFeverCost()
        {
            feverModel.SubBaseFever();
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        public void MaxFever()
        {
            feverModel.MaxFever();
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        public void SetFever(float value)
        {
            feverModel.SetFever(value);
            notify(MvEventArgs.GetInstance(
                MvEventArgs.Action.FerverChange,
                feverModel.GetFeverRate(),
                feverModel.GetFirstFull()
            ));
        }

        /// <summary>
        /// Starts the change cooldown at the partner's changeCoolDown; UpdateChangeCD counts it
        /// down.
        /// </summary>
        public void ChangeHero()
        {
            isChangeHeroCD        = true;
            changeHeroCurrentTime = partner.detail.changeCoolDown;
        }

        /// <summary>
        /// Sends remaining time over total time, so 2 s left of a 4 s cooldown sends 0.5. On the
        /// frame the cooldown expires, the value sent can be 0 or below, because
        /// changeHeroCurrentTime is not clamped.
        /// </summary>
        public void UpdateChangeCD()
        {
            if (isChangeHeroCD)
            {
                changeHeroCurrentTime -= Time.deltaTime;
                if (changeHeroCurrentTime <= 0)
                {
                    isChangeHeroCD = false;
                }
                notify(MvEventArgs.GetInstance(MvEventArgs.Action.ChangeCDTime, changeHeroCurrentTime / partner.detail.changeCoolDown));
            }
        }

        /// <summary>
        /// Restarts the friend cooldown at the full parameter value and sends a ratio of 1.
        /// </summary>
        public void ResetFriendUltTime()
        {
            friendUltCDTime = ParameterData.Find(ParameterEnum.BATTLE_FRIEND_ULT_CD);
            time            = friendUltCDTime;
            SetFriendUltTime(time);
        }

        /// <summary>
        /// Negative time is clamped to 0 so IsFriendUlt can test for exactly 0. Lerp(0, 1, t) also
        /// keeps the ratio within 0..1; for example, 3 s left of 12 sends 0.25.
        /// </summary>
        public void SetFriendUltTime(float time)
        {
            if (time <= 0)
            {
                time = 0;
            }

            this.time = time;
            var cdRatio = Mathf.Lerp(0, 1, time / friendUltCDTime);

            notify(MvEventArgs.GetInstance(MvEventArgs.Action.FriendCDTime, cdRatio));
        }

        /// <summary>
        /// True only for a friend whose countdown has reached exactly 0, which the clamp in
        /// SetFriendUltTime guarantees.
        /// </summary>
        public bool IsFriendUlt()
        {
            return isFriend && time == 0;
        }

        /// <summary>
        /// Counts down only while time remains, so it stops once the time is clamped at 0.
        /// </summary>
        public void UpdateFriendUlt()
        {
            if (isFriend && time > 0)
            {
                time -= Time.deltaTime;
                SetFriendUltTime(time);
            }
        }

        /// <summary>
        /// Unity calls this when the component is disabled; the null check covers a hero disabled
        /// before SetPartner has run.
        /// </summary>
        public void OnDisable()
        {
            if (feverModel != null)
            {
                feverModel.ResetltFirstFull();
            }
        }
    }
}
