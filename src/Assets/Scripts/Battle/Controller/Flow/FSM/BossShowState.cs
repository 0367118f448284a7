/*
 * Stages the boss entrance. On entry it activates the boss, makes it invincible, pauses heroes and
 * monsters, stops the BGM and disables clickable UI. It then loads the boss's born-camera asset,
 * and the load callback sets up an effect camera that replaces the main camera. The entrance
 * coroutine plays the born animation, shows the 2D name banner and starts the boss BGM. It then
 * blends the effect camera into the main camera's view and restores the main camera. Finally it
 * re-enables UI and the boss HP bar, resumes everyone and moves to Round_Build. The exit hook
 * lifts the boss's invincibility.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class BossShowState : FlowFSMState
    {
        protected string CameraAssetId = "BossBornRoot_Camera";


        protected Vector3 bornPosition = Vector3.zero;
        //BOSS_BORN動作時間
        private float BossBornShowTime = 4f;

        //MOVE_CAMERA_TO_PLAYER時間
        private float MoveCameraToPlayerTime = 1.5f;
        /// <summary>
        /// Seconds the born animation plays before the 2D banner appears.
        /// </summary>
        protected const float hpAddTime = 0.5f;
        private float MoveTopToHide = 1000;
        private bool ShowBackground = true;

        #region camera緩速過場機制
        /// <summary>
        /// Tween Camera
        /// </summary>
       

        protected GameObject CameraEffectObj;

        /// <summary>
        /// Cut-off component on the effect camera, aimed at the boss for the whole show and removed
        /// once the camera has returned.
        /// </summary>
        RaycastCutOff cutOffComponent;

        #endregion

       

        private int defaultHeroLayer;

        Transition toRoundBuild;
        Boss boss;

        public BossShowState(BattleController lbc, int state) : base(lbc, state)
        {
            toRoundBuild = new Transition((int)StateId.Round_Build);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            SetBossShow();
            // The boss stays invincible through the whole entrance. OnExit clears this when the
            // flow leaves this state.
            boss.GetModel().SetInvincible(true);
            ActorManager.instance.GetUseHero().Pause();
            StageManager.instance.PauseAllMonsters();
            Hero firendHero = ActorManager.instance.GetFriend();
            if (firendHero != null)
            {
                firendHero.Pause();
            }
            IAudioModule aM = TeldatiaModuleManager.audioMoule;
            aM.StopBGM();
            BattleView.instance.SetClickedUIActived(false);
            // The camera asset comes from the boss's monster data. The CameraAssetId field is not
            // used for this.
            string cameraAssetId = boss.GetMonsterData().bornCameraAssetId;
            // Both the camera setup and the entrance sequence wait for the asset load callback, so
            // nothing visible happens until the asset arrives.
            controller.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(cameraAssetId, (x) => {
                BossEnterSetupCamera(x);
                controller.StartCoroutine(BossEnterShow());
            }));
        }
        public override void OnExit()
        {
            // Runs when PerformTransition to Round_Build exits this state, after all actors have
            // been resumed.
            boss.GetModel().SetInvincible(false);
        }

        private void SetBossShow()
        {
            StageModel model = StageManager.instance.stageModel;
            boss = ActorManager.instance.GetBoss();
            boss.gameObject.SetActive(true);

        }

        private IEnumerator BossEnterShow()
        {
            // The boss is placed at the born point of the current round before it appears.
            Vector3 pos = SceneRoot.Inst.GetBornPoint(StageManager.instance.stageModel.GetCurrentRoundData());

            boss.transform.position = pos;
            boss.GetActorMove().FaceToTarget(ActorManager.instance.GetUseHero());
            boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());
            yield return new WaitForSeconds(BossBornShowTime);
            // Waits for the whole banner effect to finish before the music changes.
            yield return controller.StartCoroutine(Enter2DEffect());
            PlayBattleBossBgm();
            if (CameraEffectObj != null)
            {
                // Gives the effect camera the main camera's settings but keeps its own pose, FOV
                // and culling mask, so the later move toward the main camera's position blends
                // smoothly.
                CopyCameraSettingToOtherCamera(CameraEffectObj.GetComponentInChildren<Camera>().gameObject, CameraManager.instance.mainCamera);
                yield return controller.StartCoroutine(MoveCameraToPlayer());
                // The cut-off is stopped and removed before the effect object is destroyed.
                if (cutOffComponent != null)
                {
                    cutOffComponent.StopCut();
                    NGUITools.Destroy(cutOffComponent);
                }
                EnterCameraEffectFinished();
            }
            //開啟怪物血條
            BattleView.instance.SetClickedUIActived(true);
            BattleView.instance.bossUI.ShowBossInfoBar(true, boss);
            StageManager.instance.ResumeAllMonsters();
            ActorManager.instance.GetUseHero().Resume();
            Hero firendHero = ActorManager.instance.GetFriend();
            if (firendHero != null)
            {
                firendHero.Resume();
            }
            // Only reached after the entrance is complete, so the flow never moves on while the
            // camera is still animating.
            controller.fsm.PerformTransition(toRoundBuild);
        }

       
        private void BossEnterSetupCamera(GameObject cameraEffectPrefab)
        {
            // The effect object is built from the loaded prefab, with the boss transform passed as
            // the parent argument.
            CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, boss.transform, true);
            Camera effectCamera = CameraEffectObj.GetComponentInChildren<Camera>();

            cutOffComponent = effectCamera.gameObject.GetComponent<RaycastCutOff>();
            // An existing cut-off component on the effect camera is reused. One is only added if
            // missing.
            if (cutOffComponent == null)
            {
                cutOffComponent = effectCamera.gameObject.AddComponent<RaycastCutOff>();
            }

            cutOffComponent.hitTarget = boss.gameObject;
            cutOffComponent.StartCut();

            // ShowBackground is true by default, so normally the full scene stays visible behind
            // the effect.
            if (!ShowBackground)
            {
                Camera camera = CameraEffectObj.GetComponentInChildren<Camera>();
                int onlyCameraEffectLayer = LayerMask.NameToLayer("CameraEffectOnly");

                // A single-layer mask. For example, layer 8 gives 1 << 8 = 256, so only that layer
                // is drawn.
                camera.cullingMask = 1 << onlyCameraEffectLayer;
            }

            // The main camera is disabled while the effect camera renders, and
            // EnterCameraEffectFinished turns it back on.
            CameraManager.instance.EnableMainCamera(false);
        }

        protected void EnterCameraEffectFinished()
        {
            CameraManager.instance.EnableMainCamera(true);
            // DestroyImmediate plus clearing the field means no later code can touch the destroyed
            // object.
            UnityEngine.Object.DestroyImmediate(CameraEffectObj);
            CameraEffectObj = null;
        }


        private IEnumerator Enter2DEffect()
        {
            // The banner call returns how long the effect lasts. For example, a returned 1.5 gives
            // a wait of 1.7 seconds before the banner is hidden.
            float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true, ((MonsterModel)boss.model).monsterData.name);
            yield return new WaitForSeconds(delayTime + 0.2f);
            BattleView.instance.bossUI.BossEnter2DEffect(false, null);
        }

        private IEnumerator MoveCameraToPlayer()
        {
            Animator anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
            // Turning off the Animator stops it from driving the camera, so the scripted move can
            // take over.
            anim.enabled = false;
            // Moves the effect camera's transform onto the main camera's position over
            // MoveCameraToPlayerTime, which is 1.5 seconds.
            yield return controller.StartCoroutine(CameraManager.instance.MoveTargetToMainCameraPos
                (CameraEffectObj.transform.GetComponentInChildren<Camera>().gameObject.transform, MoveCameraToPlayerTime));

        }

        /// <summary>
        /// 複製ＣＡＭＥＲＡ原本設置內容
        /// </summary>
        /// <param name="defaultCamera"></param>
        /// <param name="copyCamera"></param>
        public void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
        {
            // Camera.CopyFrom also copies the source camera's transform. The target's position,
            // rotation, FOV and culling mask are saved here and written back afterwards.
            Vector3 tempPos = defaultCamera.transform.position;

            Quaternion tempRotation = defaultCamera.transform.rotation;

            float FOVSetting = defaultCamera.GetComponent<Camera>().fieldOfView;

            int tempMask = defaultCamera.GetComponent<Camera>().cullingMask;

            // defaultCamera receives the settings and copyCamera is the source, whatever the
            // parameter names suggest.
            defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);

            defaultCamera.transform.position = tempPos;

            defaultCamera.transform.rotation = tempRotation;

            defaultCamera.GetComponent<Camera>().fieldOfView = FOVSetting;

            defaultCamera.GetComponent<Camera>().cullingMask = tempMask;
        }

        /// <summary>
        /// 播放Boss戰的音樂
        /// </summary>
        private void PlayBattleBossBgm()
        {
            string bgm = BattleModel.instance.GetBattleData().bossBGM;
            // "-1" in the battle data means no boss track is set, so a fixed default track plays
            // instead.
            if (bgm == "-1")
            {
                TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_03", false);
            }
            else
            {
                TeldatiaModuleManager.audioMoule.PlayBGM(bgm, false);
            }
        }
    }
}
