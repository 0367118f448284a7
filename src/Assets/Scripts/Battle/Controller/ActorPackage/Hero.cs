/*
 * Runs a player-side battle character on top of the shared actor base. Awake attaches a HeroView
 * and a HeroModel, fills in missing attack-speed and attack-order arrays, and reads three SP
 * regeneration rates. During play, SP grows from landed hits, from damage taken, and once per
 * accumulated second in Update. Normal attacks walk atkOrder through atkIndex and wrap back to the
 * first entry. Ultimate skills spend SP, fire skill buffs and play one of three animations.
 * SetAiMode and InitAiData attach an AIController and choose between the support and auto AIData
 * lists.
 */
namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    using Assets.Scripts.Battle.Controller.Ai;
    using Assets.Scripts.Battle.Event;
    using Assets.Scripts.Battle.Model;
    using Assets.Scripts.Battle.View.ActorPackage;
    using Assets.Scripts.Battle.View.ActorPackage.Throw;
    using System;
    using UnityEngine;

    public class Hero : Actor
    {
        /// <summary>
        /// Animation numbers for the normal-attack chain, indexed by atkIndex through GetAtkNumber;
        /// Awake replaces an empty array with {0, 1, 2}.
        /// </summary>
        public int[] atkOrder;
        private int atkIndex;
        /// <summary>
        /// Per-step speed factors read at the same atkIndex as atkOrder; Awake replaces any array
        /// with fewer than three entries with three 1s.
        /// </summary>
        public float[] atkSpeed;
        public AIData[] aiDataAuto;
        public AIData[] aiDataSupport;
        /// <summary>
        /// Reset to 0 whenever SetAtkIndex moves the chain.
        /// </summary>
        private float atkTempTime;
        private const float ComboTime = 2f;
        /// <summary>
        /// Raised together with hitcount on every successful hit; GetComboPercent scales it against
        /// 999.
        /// </summary>
        private int combo;
        public int hitcount;
        /// <summary>
        /// SP granted per landed hit, computed in Awake as the parameter value divided by 100.
        /// </summary>
        private float hitAddSp;
        [HideInInspector]
        public int index;
        private float hurtAddSp;
        public string playerName;
        /// <summary>
        /// Accumulates frame time so Update can grant timeAddSp once per elapsed second.
        /// </summary>
        private float tempTimeAddSp;
        /// <summary>
        /// Cached throw view, created in InitCompleted and otherwise fetched lazily by
        /// GetThrowView.
        /// </summary>
        private ThrowView tempThrowView;
        private float timeAddSp;

        public void AddAtkIndex()
        {
            this.SetAtkIndex(this.atkIndex + 1);
        }

        public void AddCombo()
        {
            this.combo++;
            this.hitcount++;
        }

        public void AddHitSp()
        {
            this.GetModel().AddSp(this.hitAddSp);
        }

        public void AddHurtSp()
        {
            this.GetModel().AddSp(this.hurtAddSp);
        }

        /// <summary>
        /// The view and model components are added and the model gets its back reference to this
        /// hero before base.Awake is called.
        /// </summary>
        public override void Awake()
        {
            base.tempActorView = base.gameObject.AddComponent<HeroView>();
            base.model = base.gameObject.AddComponent<HeroModel>();
            ((HeroModel)base.model).hero = this;
            if (this.atkSpeed.Length < 3)
            {
                this.atkSpeed = new float[] { 1f, 1f, 1f };
            }
            if (this.atkOrder.Length == 0)
            {
                this.atkOrder = new int[] { 0, 1, 2 };
            }
            // All three SP rates are stored as hundredths of their parameter value, so a parameter
            // of 5 gives 0.05 SP per grant.
            this.hitAddSp = ParameterData.Find(ParameterEnum.SP_REG_VALUE) / 100f;
            this.hurtAddSp = ParameterData.Find(ParameterEnum.SP_REG_VALUE_HURT) / 100f;
            this.timeAddSp = ParameterData.Find(ParameterEnum.SP_REG_VALUE_SEC) / 100f;
            base.Awake();
        }

        /// <summary>
        /// Fever is only gained when the hero is not already in FeverState, the weapon exists and
        /// is not in fever itself, and the throw view reports that hits add fever.
        /// </summary>
        private bool IsAddHitFever(Weapon weapon)
        {
            return (!this.IsFever() && ((weapon != null) && (!weapon.IsFever() && this.GetThrowView().IsHitAddFever())));
        }

        public bool IsAuto()
        {
            return this.aiControll.isRun;
        }

        public bool IsCanChange()
        {
            return (!this.GetModel().isChangeHeroCD && this.IsIdle());
        }

        /// <summary>
        /// An empty skill slot reports false; otherwise the current SP must be at least the skill's
        /// cost.
        /// </summary>
        public bool IsCanUseSkill(int skillIndex)
        {
            SkillData data = base.model.skillDatas[skillIndex];
            if (data == null)
            {
                return false;
            }
            return (base.model.attributes.sp.value >= data.spCost);
        }

        public bool IsChangeOut()
        {
            // True in any of five states: ultimate, change-in, change-out, hurt-fly or pause.
            return (((((base.fsm.currentState.stateID == (int)FSM.StateID.UltState) || (base.fsm.currentState.stateID == (int)FSM.StateID.ChangeInState)) || ((base.fsm.currentState.stateID == (int)FSM.StateID.ChangeOutState) || (base.fsm.currentState.stateID == (int)FSM.StateID.HurtFlyState))) || (base.fsm.currentState.stateID == (int)FSM.StateID.PauseState)) ? true : false);
        }

        public override bool IsBreak()
        {
            return base.model.shieldValue.IsBreak();
        }

        public bool IsFever()
        {
            return (base.fsm.currentState.stateID == (int)FSM.StateID.FeverState);
        }

        public bool IsFeverRelease()
        {
            return (base.fsm.currentState.stateID == (int)FSM.StateID.FeverReleaseState);
        }

        public bool IsIdle()
        {
            return (base.fsm.currentState.stateID == (int)FSM.StateID.IdleState);
        }

        public bool IsLastAtk()
        {
            return (this.atkIndex == (this.atkOrder.Length - 1));
        }

        public bool IsUseHero()
        {
            return (this == ActorManager.instance.GetUseHero());
        }

        public void PlayComboAttack()
        {
            base.GetActorMove().FaceToTarget(base.GetAttackTarget());
            base.GetActorView().PlayNoramlAtk(this.GetAtkNumber());
        }

        /// <summary>
        /// SP is subtracted here without comparing it to the cost, so IsCanUseSkill is where that
        /// comparison happens.
        /// </summary>
        public void PlayUltSkill(int skillIndex)
        {
            SkillData data = base.model.skillDatas[skillIndex];
            base.lastUseSkillData = data;
            this.GetModel().AddSp(-data.spCost);
            base.model.triggerBuffs.ExecuteSkillBuffs(data);
            // A nearest target is only searched for when none is set; if the search still finds
            // none, the hero keeps its current facing.
            this.SetDistanceMinTarget();
            Actor attackTarget = base.GetAttackTarget();
            if (attackTarget != null)
            {
                base.GetActorMove().FaceToTarget(attackTarget);
            }
            this.ShowHeroAnimation(skillIndex);
        }

        /// <summary>
        /// Step factor divided by the model's attack speed, e.g. atkSpeed[1] = 1.2 with model speed
        /// 1.5 gives 1.2 × (1 / 1.5) = 0.8.
        /// </summary>
        public float GetAtkSpeed()
        {
            return (this.atkSpeed[this.atkIndex] * (1f / this.GetModel().GetAtkSpeed()));
        }

        public int GetAtkNumber()
        {
            return this.atkOrder[this.atkIndex];
        }

        public string GetBattleIcon()
        {
            return this.GetModel().GetPartner().detail.battleIcon;
        }

        public int GetCombo()
        {
            return this.combo;
        }

        public float GetComboPercent()
        {
            // combo 333 gives 0.333; counts above 999 give values greater than 1.
            return (this.combo / 999f);
        }

        public string GetIcon()
        {
            return this.GetModel().GetPartner().detail.icon;
        }

        public float GetMaxSp()
        {
            return this.GetModel().GetMaxSp();
        }

        public string GetNameNumber()
        {
            // Takes the last three characters of the GameObject name; Substring throws when the
            // name is shorter than three characters.
            return base.gameObject.name.Substring(base.gameObject.name.Length - 3);
        }

        public ParacleteData GetParacleteData()
        {
            // Returns null when the model has no partner, instead of dereferencing it.
            PartnerData partnerData = this.GetPartnerData();
            if (partnerData == null)
            {
                return null;
            }
            return this.GetPartnerData().paraclete;
        }

        public PartnerData GetPartnerData()
        {
            Packet.Partner partner = this.GetModel().GetPartner();
            if (partner == null)
            {
                return null;
            }
            return this.GetModel().GetPartner().detail;
        }

        public Packet.Partner GetPartner()
        {
            return this.GetModel().GetPartner();
        }

        public float GetSp()
        {
            return this.GetModel().GetSp();
        }

        protected override void InitCompleted()
        {
            base.InitCompleted();
            this.tempThrowView = base.GetActorView().GetEffectView().InitThrow(base.gameObject);
            // Rigidbody mass comes from entry 1 of the battle model's SizeMass table.
            base.tempActorView.GetRigibody().mass = BattleModel.instance.SizeMass[1];
        }

        public override Formula.Result HitTarget(Weapon weapon, Actor target)
        {
            // A null result from the base hit means nothing landed, so no combo, SP, fever or
            // critical effects follow.
            Formula.Result result = base.HitTarget(weapon, target);
            if (result == null)
            {
                return null;
            }
            this.AddCombo();
            base.GetActorView().AttackHitPlaySE(this, weapon.weaponType);
            if (this.IsAddHitFever(weapon))
            {
                this.GetModel().AddFever(result.isCrit());
            }
            this.AddHitSp();
            // Critical hits additionally play a voice, run critical-trigger buffs on the target
            // and shake the camera.
            if (result.isCrit())
            {
                base.GetActorView().PlayCriVoice();
                base.model.triggerBuffs.ExecuteCriticalBuffs(target);
                CameraManager.instance.Shake(0);
            }
            return result;
        }

        public void ShowHeroAnimation(int ultIndex)
        {
            // Indexes 0 to 2 map to the three special-skill animation states; any other index
            // plays nothing.
            switch (ultIndex)
            {
                case 0:
                    base.GetActorView().AnimatorPlay(AnimStateName.SpecialSkill_01.ToString());
                    break;

                case 1:
                    base.GetActorView().AnimatorPlay(AnimStateName.SpecialSkill_02.ToString());
                    break;

                case 2:
                    base.GetActorView().AnimatorPlay(AnimStateName.SpecialSkill_03.ToString());
                    break;
            }
        }

        public override void Update()
        {
            base.Update();
            // At most one SP grant happens per frame and the remainder carries over, e.g. 0.98 +
            // 0.03 = 1.01 grants once and leaves 0.01.
            this.tempTimeAddSp += Time.deltaTime;
            if (this.tempTimeAddSp >= 1f)
            {
                this.tempTimeAddSp--;
                this.GetModel().AddSp(this.timeAddSp);
            }
            // Time-based SP above runs even after death; friend ultimates and HP-rate and
            // hit-count buffs only update while alive.
            if (!this.IsDie())
            {
                HeroModel model = this.GetModel();
                model.UpdateFriendUlt();
                if (model.triggerBuffs != null)
                {
                    model.triggerBuffs.ExecuteHpRateBuffs();
                    model.triggerBuffs.ExecuteHitsBuffs();
                }
            }
        }

        public override Formula.Result DoHurt(Weapon weapon)
        {
            // Hurt SP is added whatever the base returns, including null.
            Formula.Result result = base.DoHurt(weapon);
            this.AddHurtSp();
            return result;
        }

        /// <summary>
        /// The AIController is added on first use and reused afterwards. Joystick stops the AI,
        /// Support and Auto start it with their own AIData list, and any other type leaves isRun
        /// unchanged.
        /// </summary>
        public void SetAiMode(int type)
        {
            if (this.aiControll == null)
            {
                this.aiControll = base.gameObject.AddComponent<AIController>();
            }
            this.aiControll.actor = this;
            if (type == (int)OutSideData.ControllerType.Joystick)
            {
                this.aiControll.isRun = false;
            }
            else if (type == (int)OutSideData.ControllerType.Support)
            {
                this.aiControll.isRun = true;
                this.aiControll.InitAiData(this, this.aiDataSupport);
            }
            else if (type == (int)OutSideData.ControllerType.Auto)
            {
                this.aiControll.isRun = true;
                this.aiControll.InitAiData(this, this.aiDataAuto);
            }
        }

        /// <summary>
        /// Any index at or past the end wraps to 0; with three entries, AddAtkIndex from 2 gives 3
        /// and then 0.
        /// </summary>
        public void SetAtkIndex(int index)
        {
            this.atkIndex = index;
            this.atkTempTime = 0f;
            if (this.atkIndex >= this.atkOrder.Length)
            {
                this.atkIndex = 0;
            }
        }

        public void SetDistanceMinTarget()
        {
            if (base.GetAttackTarget() == null)
            {
                base.SetAttackTarget(base.FindTarget(7, 1, null), 0);
            }
        }

        public void ThrowEnd(int level = -1)
        {
            ThrowView tempThrowView = this.GetThrowView();
            // A level of -1 keeps the throw view's existing tempLevel.
            if (level != -1)
            {
                tempThrowView.tempLevel = level;
            }
            this.GetThrowView().ThrowEnd();
            // Listeners get a ThrowEnd notification after the view finishes; ThrowStart also
            // passes the target point.
            base.notify(NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.ThrowEnd }));
        }

        public void ThrowStart(Vector3 point, bool isZoom)
        {
            this.GetThrowView().ThrowStart(point, isZoom);
            base.notify(NormalEventArgs.GetInstance(new object[] { NormalEventArgs.Action.ThrowStart, point }));
        }

        public void Throwing()
        {
            this.GetThrowView().Throwing();
        }

        public PartnerTotalAbility GetPartnerAbility()
        {
            return this.GetModel().partnerTotalAbility;
        }

        public PartnerTotalBonusValue GetPartnerBonusValue()
        {
            return this.GetModel().partnerTotalBonusValue;
        }

        public PartnerTotalSkillAndBuff GetPartnerSkillAndBuff()
        {
            return this.GetModel().partnerTotalSkillAndBuff;
        }

        public HeroModel GetModel()
        {
            return (HeroModel)base.model;
        }

        public float GetAtkSpeedPercent()
        {
            // Reciprocal of the model's attack speed, e.g. speed 2 gives 0.5.
            return (1f / this.GetModel().GetAtkSpeed());
        }

        public ThrowView GetThrowView()
        {
            // Falls back to a ThrowView component on the same GameObject when the cache is empty.
            if (this.tempThrowView == null)
            {
                this.tempThrowView = base.GetComponent<ThrowView>();
            }
            return this.tempThrowView;
        }

        /// <summary>
        /// Both lists are stored first. Non-friend heroes go through SetAiMode with the given
        /// controller type; friends always start the base AI with the auto list.
        /// </summary>
        public void InitAiData(AIData[] supportData, AIData[] autoData, int controllType)
        {
            this.aiDataSupport = supportData;
            this.aiDataAuto = autoData;
            if (!this.IsFriend())
            {
                this.SetAiMode(controllType);
            }
            else
            {
                base.InitAI(autoData);
            }
        }

        public bool IsFriend()
        {
            return this.GetModel().isFriend;
        }
    }
}
