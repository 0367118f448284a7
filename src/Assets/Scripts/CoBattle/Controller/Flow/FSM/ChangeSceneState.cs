/*
 * Moves the party to the next round's map. On entry the camera stops following, input is disabled
 * and the local hero runs forward while the boss UI fades out. After the fade, ChangeScene
 * replaces the map, sets up doors, places and pauses the heroes facing the born point, and
 * switches to FadeInSceneState. That state, or the boss show after it, resumes the heroes.
 */
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using UnityEngine;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
	public class ChangeSceneState : FlowFSMState<CoBattleController>
	{
		private StageManager stageManager;

		private StageModel stageModel;

		private RoundData roundData;
        private Transition toFadeInScene;
        private Hero thisHero;

        private BossUIView bossUIView;

        public ChangeSceneState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            // Uses the boss UI's fade, which FadeInSceneState later fades back in.
            toFadeInScene = new Transition((int)StateID.FadeInSceneState);
            bossUIView = BattleView.instance.bossUI;
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
		{
			stageManager = StageManager.instance;
			stageModel = stageManager.stageModel;
			roundData = stageModel.GetCurrentRoundData();

			// Passing null stops the camera from following anyone during the transition.
			CameraManager.instance.EnableMoving(null);
			
			BattleView.instance.SetClickedUIActived(false);

			thisHero = ActorManager.instance.GetUseHero();
			//设置主角一直朝前跑的动作
			//设置过场的朝前移动
			thisHero.GetActorView().AnimatorPlay(AnimStateName.Run);
			// Sends the hero forward by the configured distance so it keeps running while the
			// screen fades.
			thisHero.GetActorMove().SetMoveTarget(thisHero.transform.position + thisHero.transform.forward * BattleParam.Inst.bossSceneMoveDist);

            bossUIView.FadeOut(() => 
			{
                // The scene swap starts only after the fade-out completes.
                controller.StartCoroutine(ChangeScene(roundData));
            });
		}

		public override void Update()
		{
		}

		protected IEnumerator ChangeScene(RoundData roundData)
		{
			// The old map root is destroyed before the next map loads, and SceneRoot.go refers to
			// the new map afterward.
			Object.Destroy(SceneRoot.go);

			yield return controller.StartCoroutine(TeldatiaModuleManager.assetModule.LoadScene(roundData.mapAssetId));
            TeldatiaModuleManager.dataModule.battleService.SceneName = roundData.mapAssetId;

			GameObject map = SceneRoot.go;
			map.transform.parent = SceneRoot.go.transform;
			StageManager.instance.stageModel.initDoor(map.transform);
			// Applies the round's door setting with the close action.
			StageManager.instance.DoorControl(roundData.closerDoor, StageManager.CloseDoor);
			
			SetCharactorPosition(roundData);

			CameraManager.instance.EnableMoving(thisHero);

            controller.fsm.PerformTransition(toFadeInScene);
		}

		/// <summary>
		/// 设置角色的位置
		/// </summary>
		/// <param name="roundData"></param>
		protected void SetCharactorPosition(RoundData roundData)
		{
			// Slot 0 of the start points is for the local hero and slot 1 for the friend; both
			// face the round's born point.
			Vector3 targetPosition = SceneRoot.Inst.GetBornPoint(roundData);
			var heroPosList = SceneRoot.Inst.GetHeroStartBegin();
            Hero hero = ActorManager.instance.GetUseHero();
            Hero friend = ActorManager.instance.GetFriend();
            SetHeroPosition(hero, heroPosList[0].position, targetPosition);
            SetHeroPosition(friend, heroPosList[1].position, targetPosition);
        }

        /// <summary>
        /// Skips a missing hero, such as when no friend is present. A placed hero stays paused
        /// until a later state resumes it.
        /// </summary>
        private void SetHeroPosition(Hero hero, Vector3 pos, Vector3 target)
        {
            if (hero != null)
            {
                hero.transform.position = pos;
                hero.Pause();
                hero.GetActorMove().FaceToTarget(target);
            }
        }
		/// <summary>
		/// Events received during the transition are read but not acted on.
		/// </summary>
		public override void OnNotification(object sender, System.EventArgs e)
		{
			string eventName = e.ToString();
		}
	}
}
