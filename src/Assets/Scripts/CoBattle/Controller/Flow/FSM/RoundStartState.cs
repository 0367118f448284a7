/*
 * Opens a round. When the round's map differs from the loaded scene it hands off to the
 * change-scene transition. Otherwise it closes the round's doors and goes to round-build, first
 * showing a final-round banner for 1.5 s when that applies.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;

using Assets.Scripts.Battle.Controller.FSM;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class RoundStartState : FlowFSMState<CoBattleController>
    {
        private StageManager stageManager;

        private StageModel stageModel;

        private IBattleService battleService;

        private Transition toRoundBuild;

        private Transition toChangeScene;

        private RoundData roundData;

        private StageUIView stageUI;

        public RoundStartState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundBuild = new Transition(Transition.TransType.TT_ROUND_BUILD);
            toChangeScene = new Transition(Transition.TransType.TT_CHANGE_SCENE);
            stageUI = BattleView.instance.stageUI;
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            battleService = TeldatiaModuleManager.dataModule.battleService;
            Boss boss = ActorManager.instance.GetBoss();
            bool isBoss = boss != null;
            roundData = stageModel.GetCurrentRoundData();

            // Returns before the door step, so doors are only closed once the round runs in its
            // own scene.
            if (roundData.mapAssetId != battleService.SceneName)
            {
                controller.fsm.PerformTransition(toChangeScene);
                return;
            }

            // CloseDoor
            stageManager.DoorControl(roundData.closerDoor, StageManager.CloseDoor);
            // 关卡大于一次且是最后一次刷怪
            if (stageModel.roundGroup.Count > 1 && stageModel.IsFinalRoundGroup() && !isBoss)
            {
                // The banner needs more than one round group, the final group current and no boss
                // alive. With 3 groups, the last one current and no boss, it shows; a single-group
                // stage goes straight to build.
                controller.StartCoroutine(ShowFinalRound());
            }
            else
            {
                controller.fsm.PerformTransition(toRoundBuild);
            }
        }

        public override void Update()
        {
        }

        /// <summary>
        /// Runs on the controller, so the transition to round-build happens 1.5 s after OnEnter has
        /// returned, not inside it.
        /// </summary>
        private IEnumerator ShowFinalRound()
        {
            stageUI.ShowFinalRound();
            yield return new WaitForSeconds(1.5f);
            controller.fsm.PerformTransition(toRoundBuild);
        }
    }
}
