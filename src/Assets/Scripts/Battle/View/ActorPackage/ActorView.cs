/*
 * Holds the visual side of an Actor. It fetches its animator, rigidbody, collider, effect view and
 * buff-root transforms on first use and keeps them. Start hides every attack-range child and
 * freezes vertical movement. Each Update keeps the shadow at a fixed height and advances the
 * hit-stop animator. Hurt results become floating numbers, hit effects and sounds, and animations
 * are played by state name while listeners are notified of each play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;


/// <summary>
/// Actor 的視覺表現
/// </summary>
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Event;
using System;

namespace Assets.Scripts.Battle.View.ActorPackage
{

    public class ActorView : BaseComponet
    {
        private const float LightTime = 0.1f;
        private const int LightCount = 1;

        /////// 資料

        public Renderer
            actorRender;

        /////// 視覺表現
        private int normalAtkIndex;

        Effect.EffectView effectView;
        GameObject effectRoot;

        public GameObject shadow;
        Vector3 shadowPosition;


        ///////
        protected Transform headTrans;
        protected Transform centerTrans;
        protected Transform footTrans;
        protected Actor actor;

        Animator tempAni;
        Rigidbody tempRigibody;
        Collider tempCollider;

        /// <summary>
        /// Set by AttState when an attack state begins and reset to 0 when it ends.
        /// </summary>
        public float hitStopTime = 0;


        /// <summary>
        /// Wraps this view's animator. Update ticks it every frame, and HitStop starts a pause on
        /// it.
        /// </summary>
        StopAnimator stopAni;

        /// <summary>
        /// Every FindRange child, including inactive ones. Start hides them all, and ShowRange
        /// turns on one type at a time.
        /// </summary>
        public FindRange[] ranges;


        public SearchRange searchRange;


        public virtual void Start()
        {

            actor = GetComponent<Actor>();
            // Must be created here before the first Update, because Update calls stopAni
            // unconditionally.
            stopAni = new StopAnimator(this.GetAnimator());

            // Passing true finds ranges that are already disabled, so each one can be hidden
            // uniformly in the loop below.
            ranges = GetComponentsInChildren<FindRange>(true);
            foreach (FindRange r in ranges)
            {
                r.gameObject.SetActive(false);
            }
            searchRange = GetComponentInChildren<SearchRange>();


            this.GetAnimator().applyRootMotion = false;

            // Leaves the body free to move only along x and z.
            SetDefaultCollision();
            // Falls back to the first renderer under this object when none was assigned; DoLight
            // depends on it.
            if (actorRender == null)
            {
                actorRender = this.GetComponentInChildren<Renderer>();
            }
        }


        /// <summary>
        /// 獲取頭邦方塊
        /// </summary>
        /// <returns></returns>
        public Transform GetBuffRootHead()
        {
            // InitBuffRoot fills head, center and foot together. A part with no BuffRoot stays
            // null, so every later call rescans the children.
            if (headTrans == null)
            {
                InitBuffRoot();
            }
            return headTrans;
        }
        /// <summary>
        /// 獲取中間邦方塊
        /// </summary>
        /// <returns></returns>
        public Transform GetBuffRootCenter()
        {
            if (centerTrans == null)
            {
                InitBuffRoot();
            }
            return centerTrans;
        }
        /// <summary>
        /// 獲取腳底邦方塊
        /// </summary>
        /// <returns></returns>
        public Transform GetBuffRottFoot()
        {
            if (footTrans == null)
            {
                InitBuffRoot();
            }
            return footTrans;
        }

        private void InitBuffRoot()
        {
            BuffRoot[] roots = this.GetComponentsInChildren<BuffRoot>(true);

            // Only the first BuffRoot of each part is used; any further ones marked with the same
            // part are ignored.
            BuffRoot head = roots.FirstOrDefault(x => x.parts == BuffRoot.Parts.head);
            this.headTrans = (null == head) ? null : head.transform;

            BuffRoot center = roots.FirstOrDefault(x => x.parts == BuffRoot.Parts.center);
            this.centerTrans = (null == center) ? null : center.transform;

            BuffRoot foot = roots.FirstOrDefault(x => x.parts == BuffRoot.Parts.foot);
            this.footTrans = (null == foot) ? null : foot.transform;
        }

        void Update()
        {
            if (shadow != null)
            {
                shadowPosition.x = shadow.transform.position.x;
                // Follows the shadow's x and z but pins its height to the LightTime constant, 0.1.
                shadowPosition.y = LightTime;
                shadowPosition.z = shadow.transform.position.z;
                shadow.transform.position = shadowPosition;
            }

            // Advances any running hit-stop pause every frame.
            stopAni.Update();
        }



        public GameObject GetEffectRoot()
        {
            if (effectRoot == null)
            {
                effectRoot = gameObject.FindInChildren("EffectRoot");
            }
            return effectRoot;
        }

        /// <summary>
        /// 獲取 effect 模組
        /// </summary>
        /// <returns></returns>
        public EffectView GetEffectView()
        {

            if (effectView == null)
            {
                // Transform.Find looks only for a direct child with this name. A miss is not
                // cached, so later calls search again.
                Transform root = transform.Find("EffectRoot");
                if (root == null)
                    return null;
                effectView = root.GetComponent<EffectView>();
            }
            return effectView;
        }

        /// <summary>
        /// 載入技能資料
        /// </summary>
        /// <param name="actor"></param>
        public void LoadSkill(Actor actor)
        {
            EffectView evc = GetEffectView();
            if (evc != null) evc.LoadSkill(actor);
        }

        /// <summary>
        /// Maps 1-based indexes: 1, 2 and 3 give Att01, Att02 and Att03, and any other value,
        /// including 0, gives Att01. PlayNoramlAtk uses 0-based indexes instead.
        /// </summary>
        public FindRange.RangeType GetAttRangeType(int index)
        {
            if (index == 1)
                return FindRange.RangeType.Att01;
            if (index == 2)
                return FindRange.RangeType.Att02;
            if (index == 3)
                return FindRange.RangeType.Att03;
            return FindRange.RangeType.Att01;
        }

        public FindRange GetRange(FindRange.RangeType type)
        {
            // Returns the first range of the requested type, or null.
            return ranges.FirstOrDefault(x => type == x.rangeType);

        }

        public FindRange ShowRange(FindRange.RangeType type)
        {

            // Ranges is null until Start has run.
            if (ranges == null) return null;


            var re = GetRange(type);
            if (re == null) return null;
            // Only Start deactivates ranges in this class, so a shown range stays active until
            // other code hides it.
            re.gameObject.SetActive(true);

            return re;
        }


        /// <summary>
        /// The hurt text always plays. The hit effect plays only when a weapon caused the hit, and
        /// its holder is treated as a Hero, or null when it is not one.
        /// </summary>
        public virtual void ShowHurt(Formula.Result result)
        {
            ShowHurtText(result);

            if (result.weapon != null)
            {
                HitEffect(result.weapon.GetHolder() as Assets.Scripts.Battle.Controller.ActorPackage.Hero, result.isCrit());
            }

        }

        public void HitEffect(Hero hero, bool isCrit)
        {
            // This default asset plays when there is no hero or when the hero's effect view
            // supplies no id for this crit state.
            string hitAssetId = "Hit_001";
            if (hero != null)
            {
                string result = hero.GetActorView().GetEffectView().GetHitAssetId(isCrit);
                if (result != null)
                {
                    hitAssetId = result;
                }
            }
            EffectManager.Instance.PlayHit(hitAssetId, GetBuffRootCenter());

        }

        public virtual void ShowHurtText(Formula.Result result)
        {

            // A zero result shows no text at all.
            if (result.value == 0)
                return;

            // A negative value is damage and is shown as its size, so -120 shows 120 with the crit
            // and hit flags. A positive value such as 50 is shown as green text.
            if (result.value < 0)
            {
                int damage = Mathf.Abs(result.value); //防止負負得正
                // Uses GetBuffRootHead, which runs InitBuffRoot on first use.
                HurtTextManager.Instance.Play(GetBuffRootHead(), damage,
                    result.elementHurtAdd,
                    result.isCrit(),
                    result.isHit);
            }
            else
            {

                HurtTextManager.Instance.Play(GetBuffRootHead(), result.value, HurtText.Type.Green);
            }

        }


        /// <summary>
        /// 播放受巇音
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="weaponType"></param>
        public void AttackHitPlaySE(Hero attacker, Weapon.WeaponType weaponType)
        {

            // Only normal and thrown weapons play a sound; any other type is silent.
            switch (weaponType)
            {
                case Weapon.WeaponType.NormalWeapon:
                    GetEffectView().PlayHitSound();
                    break;
                case Weapon.WeaponType.ThrownWeapon:
                    GetEffectView().PlayThrowHitSound();
                    break;
            }
        }

        /// <summary>
        /// 爆擊音
        /// </summary>
        public void PlayCriVoice()
        {
            GetEffectView().PlayCritSound();
        }

        protected void OnPlaySound(string id){
            IAudioModule audioModel = TeldatiaModuleManager.audioMoule;
            // Skips the sound when no audio module is registered.
            if(null != audioModel)
                audioModel.PlaySE(id);
        }

        public void HitStop(float hitStopTime)
        {

            // A zero or negative duration starts no pause.
            if (hitStopTime > 0)
                stopAni.StopAniWithTime(hitStopTime);
        }

        public void PlayNoramlAtk(int index)
        {
            // The index is 0-based: 0, 1 and 2 play Att01 to Att03. Other values are still stored
            // but play nothing.
            normalAtkIndex = index;

            if (index == 0)
            {
                AnimatorPlay("Att01");
            }
            else if (index == 1)
            {
                AnimatorPlay("Att02");
            }
            else if (index == 2)
            {
                AnimatorPlay("Att03");
            }
        }

        /// <summary>
        /// 播放特效id 透過 effectView
        /// 播放出來的東西會掛在 effectRoot上
        /// </summary>
        /// <param name="assetId"></param>
        public virtual void PlayEffect(string assetId)
        {
            // A comma-separated id such as "A,B" is split into an array and played as several
            // effects; otherwise the single id is played.
            if (assetId.IndexOf(',') != -1)
            {
                this.GetEffectView().Play(assetId.Split(','), actor);
            }else{
                this.GetEffectView().Play(assetId, actor);
            }
        }

        /// <summary>
        /// 判斷此 Actor 是否有 StateName 的state
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        public bool HasState(string stateName)
        {
            // Checks only base layer 0 of the animator.
            return GetAnimator().HasState(0, Animator.StringToHash(stateName));
        }

        /// <summary>
        /// 播放 Animator的GameObject
        /// </summary>
        /// <param name="stateName"></param>
        public void AnimatorPlay(string stateName)
        {
            GetAnimator().Play(stateName);
            // Listeners are notified with the state name right after Play is requested.
            notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.PlayAnimation, stateName));
        }

        public void AnimatorPlay(AnimStateName animStateName)
        {
            AnimatorPlay(animStateName.ToString());
        }


        /// <summary>
        /// 回傳Animator
        /// </summary>
        /// <returns></returns>
        public Animator GetAnimator()
        {
            if (tempAni == null)
            {
                // GetComponentInChildren also checks this object itself before its children.
                tempAni = this.GetComponentInChildren<Animator>();
            }
            return tempAni;
        }

        /// <summary>
        /// 判斷指定的名字是不是目前state的Name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool IsAnimatorName(string name)
        {
            // Looks only at layer 0.
            return GetAnimator().GetCurrentAnimatorStateInfo(0).IsName(name);
        }

        /// <summary>
        /// 獲取物理模擬器
        /// </summary>
        /// <returns></returns>
        public Rigidbody GetRigibody()
        {
            if (tempRigibody == null)
                tempRigibody = this.GetComponent<Rigidbody>();
            return tempRigibody;
        }

        /// <summary>
        /// 把所有方向改成沒有外力介入
        /// </summary>
        public void SetRigibodyFreezeAll()
        {
            GetRigibody().constraints = RigidbodyConstraints.FreezeAll;
        }


        /// <summary>
        /// 旋轉加上Y軸的位移 （Actor狀態 應該不會有這種狀況
        /// </summary>
        public void SetRigibodyFreezeRotation()
        {
            GetRigibody().constraints = RigidbodyConstraints.FreezeRotation;
        }

        /// <summary>
        /// 讓位置改成高度改成0
        /// </summary>
        public void SetRigiBodyFreezePositionY()
        {
            // Stops vertical movement and all rotation together, leaving only x and z motion.
            GetRigibody().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        }

        //重設回 主角狀態;
        public void SetDefaultCollision()
        {
            SetRigiBodyFreezePositionY();
        }




        void OnCollisionEnter(Collision collision)
        {
        }





        /// ====================================================================
        #region 受傷閃白
        /// <summary>
        /// 受傷 執行聚件閃白
        /// </summary>
        /// <param name="action"></param>
        /// <param name="time"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IEnumerator DoLight(int action, float time = LightTime, int count = LightCount)
        {
            // Action is clamped to at least 1 and scales each flash. With the defaults and action
            // 2, each white flash lasts 0.1 / 1 * 2 = 0.2 s before the colour turns black.
            if (action < 1)
                action = 1;
            for (int i = 0; i < count; i++)
            {
                // Reading renderer.material gives this renderer its own material instance, so only
                // this actor changes colour.
                actorRender.material.color = Color.white;
                yield return new WaitForSeconds(time / count * action);
                actorRender.material.color = Color.black;

            }
        }

        #endregion

        /// <summary>
        /// HP、SP開關
        /// </summary>
        /// <returns></returns>
        public bool IsShowHpSp()
        {
            // Shows HP and SP bars by default when no battle service exists.
            if (TeldatiaModuleManager.dataModule.battleService == null)
                return true;
            return TeldatiaModuleManager.dataModule.battleService.BattleHeroHpSpShow;
        }

        /// <summary>
        /// 獲取角色的Colider;
        /// </summary>
        /// <returns></returns>
        public Collider GetColider()
        {
            // Searches only this object, not its children.
            if (tempCollider == null)
                tempCollider = GetComponent<Collider>();
            return tempCollider;
        }
    }




}
