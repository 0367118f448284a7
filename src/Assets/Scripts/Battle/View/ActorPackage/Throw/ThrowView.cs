/*
 * Holds the throw flow the throw views build on. ThrowStart resets charge state, shows the ball
 * and fever light, and stops the hero. Throwing runs every frame to drain or charge fever and
 * re-aim the target. ThrowEnd plays the release sound and closes the throw, and IsReleaseEnd
 * reports when the release is over. Subclasses override these steps, mostly calling the base. They
 * share the EffectManager fever target as the ball position that aiming, zoom and release effects
 * read.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.View.Effect;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage.Throw
{
    public abstract class ThrowView : BaseComponet
    {
        public enum FeverType
        {
            HitFever,           //打怪加Fever
            ChargeFever,        //計時加Fever
        }
        /// <summary>
        /// Set in each subclass Awake; decides whether Throwing drains fever or adds charge time.
        /// </summary>
        public FeverType feverType;

        public Camera mainCamera;
        public Transform ballTarget;
        public Hero hero;
        public ActorMove actorMove;
        public ActorView actorView;
        public EffectView effectView;
        public ParacleteData paracleteData;
        public float chargeTime;                    //計時時間
        /// <summary>
        /// Seconds charged in the current throw; reset in ThrowStart and capped at chargeTime.
        /// </summary>
        private float tempTime;
        public int maxChargeLevel;                  //最大層級
        /// <summary>
        /// Level GetThrowBoom returned on the previous frame, which UpdateChargeLevel compares
        /// against to spot a change.
        /// </summary>
        public int tempLevel;                       //當前層級
        /// <summary>
        /// Half of this value is the ball distance at which the camera reaches full zoom-out.
        /// </summary>
        public float atkRang = 8;                    //目前設定最大範圍

        void Start()
        {
            // Requires a Hero on the same GameObject, and the other references come from it, so
            // none of them are set before Start runs.
            hero = GetComponent<Hero>();
            actorMove = hero.GetActorMove();
            actorView = hero.GetActorView();
            effectView = actorView.GetEffectView();
            paracleteData = hero.GetParacleteData();
        }

        public virtual void ThrowStart(Vector3 point, bool isZoom)
        {
            // Reset so each throw charges from zero and the first level change plays its effect
            // again.
            tempLevel = 0;
            tempTime = 0;

            mainCamera = CameraManager.instance.mainCamera;

            ShowUI ();

            // This transform is the ball that subclasses rescale or hide.
            ballTarget = hero.GetActorView().GetEffectView().PlayThrow(hero);

            EffectManager.Instance.feverTarget.transform.position = point;

            //stop move
            actorMove.StopMove();

            OpenThrownMode();
        }

        private void ShowUI()
        {
            // Only the hero the player is using turns on the skill UI fever light.
            if (hero != ActorManager.instance.GetUseHero ()) {
                return;
            }

            if (BattleView.instance != null && BattleView.instance.skillUI != null) {
                BattleView.instance.skillUI.SetFeverLight(true);
            }
        }

        public Vector3 GetThrowTarget()
        {
            return EffectManager.Instance.feverTarget.transform.position;
        }

        public virtual void Throwing()
        {
            // Called every frame of the throw: hit types drain fever on each call, and charge
            // types add this frame's time.
            if (IsHitAddFever())
            {
                var model = hero.GetModel();
                model.SubFever();
            }
            else if(IsChargeFever())
            {
                UpdateChargeLevel();
            }

            //設定目標點
            if (OutSideData.ControlType != (int)OutSideData.ControllerType.Joystick)
            {
                // Outside joystick control, the fever target is re-aimed every frame; with the
                // joystick it moves only on finger-down in OnNotification.
                AutoToTarget();
            }
            else
            {
                //自由控制不自動
            }
        }

        public void AutoToTarget()
        {
            // Without a target, it calls SetDistanceMinTarget and for this frame aims straight
            // ahead at the search-range radius, e.g. 5 units in front for a radius of 5.
            Actor target = hero.GetAttackTarget();
            if (target != null)
            {
                MoveTarget(target.transform.position);
            }
            else
            {
                hero.SetDistanceMinTarget();
                MoveTarget(hero.transform.position + hero.transform.forward * actorView.searchRange.GetRadius());
            }
        }

        public virtual void ThrowEnd()
        {
            //音效
            TeldatiaModuleManager.audioMoule.PlaySE("se_char_dragskill_02");

            if (BattleView.instance != null && BattleView.instance.skillUI != null) {
                BattleView.instance.skillUI.SetFeverLight(false);
            }

            effectView.CloseThrow();
        }

        public virtual bool IsReleaseEnd()
        {
            // The release counts as over once the animator is back in Idle; several subclasses
            // replace this test.
            return actorView.IsAnimatorName("Idle");
        }

        public void OpenThrownMode()
        {
            var model = hero.GetModel();

            //anim
            actorView.AnimatorPlay("Drag");

            //語音
            effectView.PlayThrowSound();
            TeldatiaModuleManager.audioMoule.PlaySE(hero.GetPartnerData().voiceThrown);

            //目標點特效
            EffectManager.Instance.PlayFeverBormAt(actorView.GetEffectRoot().transform.position);
            //怪物雙Fever托播放特效
            Hero friend = ActorManager.instance.GetFriend();
            // The second fever bloom is shown on the friend hero only while it is alive.
            if (friend != null && !friend.IsDie() )
            {
                EffectManager.Instance.PlayFeverBormAt(friend.GetActorView().GetEffectRoot().transform.position);
            }

            //音效 球體氣息
            TeldatiaModuleManager.audioMoule.PlaySE("se_soul_blast");
        }

        public virtual void MoveTarget(Vector3 point)
        {
            EffectManager.Instance.feverTarget.transform.position = point;
        }

        public float GetDistanceToBall()
        {
            return Vector3.Distance(GetThrowTarget(), hero.transform.position);
        }

        public bool IsHitAddFever()
        {
            return feverType == FeverType.HitFever;
        }

        public bool IsChargeFever()
        {
            return feverType == FeverType.ChargeFever;
        }

        public float TimePercent()
        {
            // Fraction of chargeTime charged so far; it stays within 0 to 1 because tempTime is
            // capped.
            return tempTime / chargeTime;
        }

        /// <summary>
        /// Throws without charge levels always report 0; the charge views override this.
        /// </summary>
        public virtual int GetThrowBoom()
        {
            return 0;
        }

        public void UpdateChargeLevel() {
            //update time
            tempTime += Time.deltaTime;
            // The cap keeps TimePercent at exactly 1 once fully charged, which the level checks
            // compare against.
            if (tempTime > chargeTime) {
                tempTime = chargeTime;
            }

            int lvl = GetThrowBoom();

            //計時使用積累爆炸
            if (lvl != tempLevel) {
                // Plays only on the frame the level changes, because tempLevel is updated right
                // after. With chargeTime 2 and the two-level views, that happens once past 1 s and
                // once on reaching 2 s.
                EffectManager.Instance.PlayEffectWithRecycle (
                    "Effect_Att_202",
                    actorView.GetEffectRoot().transform.position);
            }

            tempLevel = lvl;
        }

        /// <summary>
        /// Tries a shoot item first, then a fly item aimed at the fever target. Only when neither
        /// handles assetId is it played as a plain pooled effect at pos.
        /// </summary>
        public void PlayReleaseEffect(string assetId, Vector3 pos)
        {
            // submit by shoot item
            if (effectView.FireShootItem(hero, pos,assetId)) {
                return;
            }

            // submit by fly item
            if (effectView.FireFlyItem(hero, pos, EffectManager.Instance.feverTarget,assetId))
            {
                return;
            }

            EffectManager.Instance.PlayEffectWithRecycle(
                assetId,
                pos);
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            if (action == NormalEventArgs.Action.FingerDown.ToString())
            {
                // Item 1 of a FingerDown event's model carries the touch point as a Vector3.
                Vector3 key = (Vector3)((NormalEventArgs)e).model[1];
                
                if (OutSideData.ControlType == (int)OutSideData.ControllerType.Joystick) {
                    MoveTarget(key);
                }
            }
        }

        public void ThrownBallZooming()
        {
            if (ActorManager.instance.GetUseHero () != hero) {
                return;
            }

            //distance to ball
            var distToBall = GetDistanceToBall();
            // Mathf.Lerp clamps its factor, so beyond atkRang / 2 the view stays at FovZoomOut.
            // With atkRang 8, a ball 2 units away gives a view halfway between the two.
            var zoom = Mathf.Lerp(CameraManager.instance.FovOriginal, 
                CameraManager.instance.FovZoomOut, distToBall / (atkRang / 2));
            mainCamera.fieldOfView = zoom;
        }

        protected IEnumerator CameraFieldOfViewRoutine(float toFov, float seconds) {
            if (ActorManager.instance.GetUseHero () != hero) {
                yield break;
            }

            // Starts from the current field of view, so easing back after a zoom begins where the
            // zoom left off.
            var fromField = mainCamera.fieldOfView;
            var toField = toFov;

            var t = 0.0f;
            while (t < seconds)
            {
                t += Time.deltaTime;
                var progress = t / seconds;
                // On the last frame progress can pass 1, but Lerp clamps it, so the view ends
                // exactly at toFov.
                mainCamera.fieldOfView = Mathf.Lerp(fromField,toField,progress);

                yield return null;
            }
        }
    }
}
