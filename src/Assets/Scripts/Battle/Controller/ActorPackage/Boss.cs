/*
 * Controls a boss monster's death cutscene and its shield break check. Start puts the object on
 * its group's layer, plays the boss entry sound and subscribes the boss UI to model notifications.
 * DeadShow is a coroutine that halts the battle and loads a death camera through AddAsset. It then
 * either tweens a temporary camera from the ultimate camera to the death camera or centers the
 * main camera on the boss. ShowDeadCamera switches the views, and after a slowed-time pause the
 * loot goes to the hero and the boss is hidden. Camera_Top, cameraCam, rayCutOff and tweenCamera
 * are filled along that path and read by later steps.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Battle.Controller.ActorPackage
{
    public class Boss : Monster
    {
        GameObject Camera_Top;
        Camera cameraCam;
        RaycastCutOff rayCutOff;

        /// <summary>
        /// Created by CreatTweenCamera on first use under the boss's parent and reused on later
        /// calls; ShowDeadCamera hides it once the death camera takes over.
        /// </summary>
        protected GameObject tweenCamera;
        void Start()
        {
            // The layer name is built from the group, so a boss in group 2 goes on layer
            // "ActorGroup2".
            gameObject.layer = LayerMask.NameToLayer("ActorGroup" + group);
            TeldatiaModuleManager.audioMoule.PlaySE("se_battle_boss_born");
            GetModel().addNotify(BattleView.instance.bossUI.OnNotification);
        }

        public override void CreateView()
        {
            tempActorView = gameObject.AddComponent<Assets.Scripts.Battle.View.ActorPackage.BossView>();
        }

        protected void OnSetTimeScaleOne()
        {
            Time.timeScale = 1;
        }

        /// <summary>
        /// Loads the camera prefab and, in the load callback, instantiates it at the boss's local
        /// position under the same parent, publishes it as StageManager's Dead_Camera, and keeps it
        /// hidden until ShowDeadCamera runs; cameraCam is the first Camera found in its children.
        /// </summary>
        IEnumerator AddAsset(string cameraAsset)
        {
            yield return StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(cameraAsset, (cameraEffectPrefab) =>
            {
                Camera_Top = GameObject.Instantiate(cameraEffectPrefab);
                Camera_Top.transform.parent = gameObject.transform.parent;
                Camera_Top.transform.localPosition = gameObject.transform.localPosition;
                StageManager.instance.Dead_Camera = Camera_Top;                
                cameraCam = Camera_Top.GetComponentInChildren<Camera>();
                Camera_Top.SetActive(false);
            }));
        }

        /// <summary>
        /// Needs AddAsset to have set Camera_Top first, since it is used without a null check. The
        /// hurt text moves to the death camera, and a RaycastCutOff on that camera, added if
        /// missing, is aimed at the boss.
        /// </summary>
        void ShowDeadCamera()
        {
            if (tweenCamera != null)
            {
                tweenCamera.SetActive(false);
            }
            Camera_Top.SetActive(true);
            Camera_Top.GetComponent<Animator>().Play("MonsterDead_01");
            CameraManager.instance.EnableMainCamera(false);
            if (cameraCam != null)
            {
                HurtTextManager.Instance.Change3DCamera(cameraCam);
                rayCutOff = cameraCam.gameObject.GetComponent<RaycastCutOff>();
                if (rayCutOff == null)
                {
                    rayCutOff = cameraCam.gameObject.AddComponent<RaycastCutOff>();
                }
                rayCutOff.hitTarget = gameObject;
                rayCutOff.StartCut();
            }
        }
                
        public IEnumerator DeadShow(bool isUlt)
        {
            // Pausing the hero, stopping the music, killing the other monsters and blocking clicks
            // all happen before the awaited loading begins.
            ActorManager.instance.GetUseHero().Pause();
            TeldatiaModuleManager.audioMoule.StopBGM();
            ActorManager.instance.KillAllMonsterForEnd();
            BattleView.instance.SetClickedUIActived(false);

            if (ActorManager.instance.IsUltUsing())
            {
                SceneRoot.Inst.TurnOffTerrainMat();
            }

            // Waits for the camera load so that cameraCam exists as the tween's end camera below.
            yield return StartCoroutine(AddAsset("MonsterDeadCamera01"));

            if (isUlt)
            {
                var ultCam = BattleView.instance.ultUI.GetTempCamera();
                // If GetTempCamera returns null, CreatTweenCamera ends at once and the view jumps
                // straight to the death camera.
                yield return StartCoroutine(CreatTweenCamera(ultCam, cameraCam, BattleParam.Inst.bossTweenMoveTime));
            }
            else
            {
                yield return StartCoroutine(CameraManager.instance.MoveTargetToCenter(this.transform));
            }

            ShowDeadCamera();
            TeldatiaModuleManager.audioMoule.PlaySE("se_MonsterEffect_009");
            GetActorView().AnimatorPlay(Assets.Scripts.Battle.Model.AnimStateName.Dead);
            Time.timeScale = BattleParam.Inst.bossDeadShowTimeScale;
            // WaitForSeconds counts scaled time, so with the slowed time scale these 1.67 seconds
            // last longer in real time; at a scale of 0.5 they take about 3.34 real seconds.
            yield return new WaitForSeconds(1.17f);
            yield return new WaitForSeconds(0.5f);
            OnSetTimeScaleOne();
            // This delay runs at normal speed because the scale was restored just before.
            yield return new WaitForSeconds(BattleParam.Inst.bossDropsTime);

            if (rayCutOff != null)
            {
                rayCutOff.StopCut();
            }
            // Loot is gathered only after the drop delay; then the dead-show flag is cleared and
            // the boss object is disabled, which ends the show.
            LootManager.instance.GetAllLootToTarget(ActorManager.instance.GetUseHero());
            StageManager.instance.IsBossDeadShow = false;
            gameObject.SetActive(false);
        }


        #region 相机插值
        /// <summary>
        /// Places the temporary camera exactly on the source camera and copies its settings, then
        /// animates it toward toCam; a null source skips the tween entirely.
        /// </summary>
        protected IEnumerator CreatTweenCamera(Camera fromCam, Camera toCam, float moveTime)
        {
            if (fromCam == null)
            {
                yield break;
            }

            Camera _camera = null;
            if (tweenCamera == null)
            {
                tweenCamera = new GameObject("tweenCamera");
                _camera = tweenCamera.AddComponent<Camera>();
                tweenCamera.transform.parent = transform.parent;
            }
            else
            {
                _camera = tweenCamera.GetComponent<Camera>();
            }

            _camera.transform.position = fromCam.transform.position;
            _camera.transform.rotation = fromCam.transform.rotation;
            _camera.CopyFrom(fromCam);

            yield return StartCoroutine(CameraMoveRoutine(_camera, toCam, moveTime));
        }

        /// <summary>
        /// Interpolates position, rotation and field of view from the start values to the target's
        /// values, all captured once at entry. The Lerp calls clamp f to 1, so the last frame lands
        /// exactly on the target: with seconds 0.5 and frames of 0.2 s, f runs 0.4, 0.8, then 1.2
        /// clamped to 1, and the loop ends. The do-while always applies at least one step.
        /// </summary>
        protected IEnumerator CameraMoveRoutine(Camera current, Camera to, float seconds)
        {
            var from = current.transform.position;
            var fromQ = current.transform.rotation;
            var toP = to.transform.position;
            var toQ = to.transform.rotation;
            var fromField = current.fieldOfView;
            var toField = to.fieldOfView;

            float t = 0;
            do
            {
                t += Time.deltaTime;
                var f = t / seconds;
                current.transform.position = Vector3.Lerp(from, toP, f);
                current.transform.rotation = Quaternion.Lerp(fromQ, toQ, f);
                current.fieldOfView = Mathf.Lerp(fromField, toField, f);
                yield return null;
            } while (t < seconds);
        }

        #endregion

        /// <summary>
        /// A boss counts as broken when its model's shield reports broken.
        /// </summary>
        public override bool IsBreak()
        {
            return model.shieldValue.IsBreak();
        }
    }
}
