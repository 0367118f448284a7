/*
 * Moves the party into a new scene for the current round. On entry it clears the stage's born
 * positions and reads the round data. It stops camera follow, disables clickable UI and makes the
 * player's hero run forward. When the boss UI fade-out finishes, a coroutine loads the scene and
 * closes the round's door. It then places the heroes at their start points, paused and facing the
 * born point, restores camera follow and moves to FadeInScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using UnityEngine;
using Assets.Scripts.Battle.View.BattleUI;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    /**
     * 改变场景状态,直接转换场景，转换场景出生位置，怪物进场。
     * */
    public class ChangeSceneState : FlowFSMState
    {
        private StageManager stageManager;
        private StageModel stageModel;
        private RoundData roundData;
        Transition toFadeInScene;
        private Hero thisHero;

        private BossUIView bossUIView;
        public ChangeSceneState(BattleController lbc, int state) : base(lbc, state)
        {
            toFadeInScene = new Transition((int)StateId.FadeInScene);
            bossUIView = BattleView.instance.bossUI;
        }


        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            stageManager.bornPositionArray = null;
            // Round data is captured once here and passed to the coroutine, so later changes to
            // the stage model don't affect this scene change.
            roundData = stageModel.GetCurrentRoundData();
            // Camera follow is turned off during the run-out and turned back on with the hero once
            // the heroes have been repositioned.
            CameraManager.instance.EnableMoving(null);
            BattleView.instance.SetClickedUIActived(false);

            thisHero = ActorManager.instance.GetUseHero();
            thisHero.GetActorView().AnimatorPlay(AnimStateName.Run);
            // Target point is the hero's position plus its forward direction times
            // bossSceneMoveDist. For example, at the origin facing +Z with a distance of 5, the
            // target is (0,0,5).
            thisHero.GetActorMove().SetMoveTarget(thisHero.transform.position + thisHero.transform.forward * BattleParam.Inst.bossSceneMoveDist);
            // The scene change starts only after the fade-out completes, so the load happens
            // behind a faded screen.
            bossUIView.FadeOut(()=>
            {
                controller.StartCoroutine(
                    ChangeScene(roundData)
                    );
            });
        }


        public override void Update()
        {

        }

        protected IEnumerator ChangeScene(RoundData roundData)
        {
            // Waits for StageManager's scene change, run on StageManager's own coroutine runner,
            // to finish before the actors are touched.
            yield return StageManager.instance.StartCoroutine(StageManager.instance.ChangeScene(roundData));
            StageManager.instance.DoorControl(roundData.closerDoor, StageManager.CloseDoor);
            SetCharactorPosition(roundData);
            CameraManager.instance.EnableMoving(thisHero);
            // Heroes stay paused here, and FadeInSceneState resumes them.
            controller.fsm.PerformTransition(toFadeInScene);
        }

        /// <summary>
        /// 設置CharactorPositon，主角及鳩
        /// </summary>
        /// <param name="roundData"></param>
        protected void SetCharactorPosition(RoundData roundData)
        {
            Vector3 target = SceneRoot.Inst.GetBornPoint(roundData);
            List<Transform> HeroStart = SceneRoot.Inst.GetHeroStartBegin();
            Hero userHero = ActorManager.instance.GetUseHero();
            Hero friendHero = ActorManager.instance.GetFriend();
            // HeroStart[1] is read even when there is no friend hero, so the scene must provide at
            // least two start points.
            SetHeroPosition(userHero, HeroStart[0].position, target);
            SetHeroPosition(friendHero, HeroStart[1].position, target);

        }

        private void SetHeroPosition(Hero hero, Vector3 pos, Vector3 target)
        {
            // A missing hero, such as no friend, is skipped.
            if (hero != null)
            {
                hero.transform.position = pos;
                hero.Pause();
                hero.GetActorMove().FaceToTarget(target);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string action = e.ToString();
        }
    }
}
