/*
 * Runs the boss entrance scene. It activates the boss, pauses monsters and makes the local hero
 * invincible, loads the boss's camera prefab and plays a born animation, a name banner and a
 * camera move back to the player. It then restores UI, music and control and goes to the round
 * start state. OnEnter starts the sequence, the asset-load callback sets up the camera before
 * BossEnterShow runs, and OnExit removes the invincibility.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;
using Assets.Scripts.CoBattle.View;
using Packet;


namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class BossShowState : FlowFSMState<CoBattleController>
    {
        /// <summary>
        /// Not read here; the prefab actually loaded comes from the boss's monster data.
        /// </summary>
        protected string CameraAssetId = "BossBornRoot_Camera";
        protected GameObject CameraEffectObj;
        protected Vector3 bornPosition = Vector3.zero;
        protected int defaultLayer = -1;
        private RaycastCutOff cutOffComponent;
        protected const float hpAddTime = 0.5f;
        /// <summary>
        /// Seconds the born animation plays before the name banner appears.
        /// </summary>
        private float BossBornShowTime = 4.0f;
        private float MoveCameraToPlayerTime = 1.5f;
        /// <summary>
        /// With the default of true, the effect camera keeps its normal culling and the boss is not
        /// moved to the effect-only layer.
        /// </summary>
        private bool ShowBackground = true;
		private Transition toRoundStart;
		private float MoveTopToHide = 1000;
		private int defaultHeroLayer;
		private Boss boss;

		public BossShowState(CoBattleController lbc, int state)
			: base(lbc, state)
		{
			toRoundStart = new Transition((int)StateID.RoundStartState);
		}

		public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
		{
            SetBossShow();
            StageManager.instance.PauseAllMonsters();
            // Invincibility lasts until OnExit, which covers the whole show and the wait for the
            // asset load.
            ActorManager.instance.GetUseHero().GetModel().SetInvincible(true);

			IAudioModule audio = TeldatiaModuleManager.audioMoule;
			audio.StopBGM();
			BattleView.instance.SetClickedUIActived(false);

            string id = boss.GetMonsterData().bornCameraAssetId;
            // Camera setup and the show run only after the prefab loads; until then the boss is
            // active and everything else is paused.
            controller.StartCoroutine(TeldatiaModuleManager.assetModule.LoadAsset(id, delegate(GameObject x) 
            {
                BossEnterSetupCamera(x);
                controller.StartCoroutine(BossEnterShow());
            }));
		}

		public override void OnExit()
		{
			ActorManager.instance.GetUseHero().GetModel().SetInvincible(false);
		}

		private void SetBossShow()
		{
			StageModel stage = StageManager.instance.stageModel;
            boss = ActorManager.instance.GetBoss();

			boss.gameObject.SetActive(true);
		}

		private IEnumerator BossEnterShow()
		{
            // The boss is placed at the current round's born point and turned toward the local
            // hero before its born animation starts.
            Vector3 pos = SceneRoot.Inst.GetBornPoint(StageManager.instance.stageModel.GetCurrentRoundData());
			boss.transform.position = pos;
            boss.GetActorMove().FaceToTarget(ActorManager.instance.GetUseHero());
			boss.GetActorView().AnimatorPlay(AnimStateName.Born.ToString());

			yield return new WaitForSeconds(BossBornShowTime);

            // The banner step waits for its own delay, so the music changes only after the banner
            // is gone.
            yield return controller.StartCoroutine(Enter2DEffect());

            PlayBattleBossBgm();

            // Camera hand-off runs only when the effect camera exists; otherwise the flow skips
            // straight to restoring control.
            if (CameraEffectObj != null)
            {
                // The effect camera takes the main camera's settings while keeping its own pose,
                // so the move back to the player starts from where the effect left off.
                CopyCameraSettingToOtherCamera(CameraEffectObj.GetComponentInChildren<Camera>().gameObject, CameraManager.instance.mainCamera);
                yield return controller.StartCoroutine(MoveCameraToPlayer());

                if (cutOffComponent != null)
                {
                    cutOffComponent.StopCut();
                    NGUITools.Destroy(cutOffComponent);
                }

                EnterCameraEffectFinished();
            }

            BattleView.instance.SetClickedUIActived(true);
            BattleView.instance.bossUI.ShowBossInfoBar(true, boss);

            // Monsters, the local hero and the friend, if any, resume before the state changes, so
            // the round begins with everyone active.
            StageManager.instance.ResumeAllMonsters();
            ActorManager.instance.GetUseHero().Resume();

            Hero friend = ActorManager.instance.GetFriend();
            if (friend != null)
                friend.Resume();

            controller.fsm.PerformTransition(toRoundStart);
		}
        
		/// <summary>
		/// Instantiates the camera effect as a child of the boss and makes sure its camera carries
		/// a RaycastCutOff aimed at the boss, then starts cutting. The main camera is switched off,
		/// and EnterCameraEffectFinished switches it back on.
		/// </summary>
		private void BossEnterSetupCamera(GameObject cameraEffectPrefab)
		{
			CameraEffectObj = CreateUtils.CreateByPrefab(cameraEffectPrefab, boss.transform, true);
            Camera targetCamera = CameraEffectObj.GetComponentInChildren<Camera>();
            cutOffComponent = targetCamera.gameObject.GetComponent<RaycastCutOff>();
                
            if (cutOffComponent == null)
                cutOffComponent = targetCamera.gameObject.AddComponent<RaycastCutOff>();

            cutOffComponent.hitTarget = boss.gameObject;
            cutOffComponent.StartCut();

			if (!ShowBackground)
			{
				Camera cutOffCamera = CameraEffectObj.GetComponentInChildren<Camera>();
				int layerMask = LayerMask.NameToLayer("CameraEffectOnly");
				// Limits the effect camera to that single layer and saves the boss's layer so it
				// can be restored later.
				cutOffCamera.cullingMask = (1 << layerMask);
				defaultLayer = boss.gameObject.layer;
				boss.gameObject.SetLayerRecursively(layerMask);
			}

			CameraManager.instance.EnableMainCamera(false);
		}

		/// <summary>
		/// Undoes BossEnterSetupCamera: turns the main camera back on, destroys the effect and
		/// restores the boss's layer when it was changed.
		/// </summary>
		protected void EnterCameraEffectFinished()
		{
			CameraManager.instance.EnableMainCamera(true);
			UnityEngine.Object.DestroyImmediate(CameraEffectObj);
			CameraEffectObj = null;
			if (!ShowBackground)
				boss.gameObject.SetLayerRecursively(defaultLayer);
		}

		private IEnumerator Enter2DEffect()
		{
			float delayTime = BattleView.instance.bossUI.BossEnter2DEffect(true, ((MonsterModel)boss.model).monsterData.name);
			// Waits for the banner's reported length plus 0.2 seconds, then hides it.
			yield return new WaitForSeconds(delayTime + 0.2f);
			BattleView.instance.bossUI.BossEnter2DEffect(false, null);
		}

		private IEnumerator MoveCameraToPlayer()
		{
			Animator anim = CameraEffectObj.transform.GetComponentInChildren<Animator>();
			// Turns off the prefab's Animator so it no longer drives the camera while the camera
			// is moved to the main camera's position over MoveCameraToPlayerTime.
			anim.enabled = false;

			yield return controller.StartCoroutine(CameraManager.instance.MoveTargetToMainCameraPos(CameraEffectObj.transform.GetComponentInChildren<Camera>().gameObject.transform, MoveCameraToPlayerTime));
		}

		/// <summary>
		/// copyCamera is the source. CopyFrom overwrites defaultCamera's settings and its
		/// transform, so the saved position, rotation, field of view and culling mask are written
		/// back afterward.
		/// </summary>
		public void CopyCameraSettingToOtherCamera(GameObject defaultCamera, Camera copyCamera)
		{
            Vector3 pos = defaultCamera.transform.position;
            Quaternion quaternion = defaultCamera.transform.rotation;
            float fieldOfView = defaultCamera.GetComponent<Camera>().fieldOfView;
            int cullingMask = defaultCamera.GetComponent<Camera>().cullingMask;

            defaultCamera.GetComponent<Camera>().CopyFrom(copyCamera);
            defaultCamera.transform.position = pos;
            defaultCamera.transform.rotation = quaternion;
			defaultCamera.GetComponent<Camera>().fieldOfView = fieldOfView;
			defaultCamera.GetComponent<Camera>().cullingMask = cullingMask;
		}

		//播放战斗中的boss的bgm
		private void PlayBattleBossBgm()
		{
			string bgm = BattleModel.instance.GetBattleData().bossBGM;
			// "-1" in the battle data selects a fixed fallback boss track.
			if (bgm == "-1")
				TeldatiaModuleManager.audioMoule.PlayBGM("bgm_battle_03", false);
			else
				TeldatiaModuleManager.audioMoule.PlayBGM(bgm, false);
		}
    }
}
