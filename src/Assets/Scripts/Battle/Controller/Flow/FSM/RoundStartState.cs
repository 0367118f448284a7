/*
 * Starts a round group. When the current round's map asset differs from the loaded scene, it goes
 * to ChangeScene. Otherwise it closes the round's doors and moves on to round building, first
 * showing a 1.5-second final-round banner when the stage has more than one round group, this is
 * the final group and no boss exists.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class RoundStartState : FlowFSMState
    {
        StageManager stageManager;
        StageModel stageModel;
        IBattleService battleService;

        Transition toRoundBuild;
        Transition toChangeScene;

        RoundData roundData;

        StageUIView stageUI;

        public RoundStartState(BattleController lbc, int state)
            : base(lbc, state)
        {
            // toRoundBuild targets the RoundNext state id.
            toRoundBuild = new Transition((int)BattleFSM.RoundNext);
            toChangeScene = new Transition((int)BattleFSM.ChangeScene);

            stageUI = BattleView.instance.stageUI;
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            stageManager = StageManager.instance;
            stageModel = stageManager.stageModel;
            battleService = TeldatiaModuleManager.dataModule.battleService;

            Boss boss = ActorManager.instance.GetBoss();

            roundData = stageModel.GetCurrentRoundData();

            // Doors are closed only on the same-scene path.
            if (roundData.mapAssetId != battleService.SceneName)
            {
                controller.fsm.PerformTransition(toChangeScene);
            }
            else
            {
                stageManager.DoorControl(roundData.closerDoor, StageManager.CloseDoor);

                // Example: a stage with three round groups, now on its third and with no boss,
                // shows the banner; a one-group stage never does.
                if (stageModel.roundGroup.Count > 1 && stageModel.IsFinalRoundGroup() && boss == null)
                {
                    controller.StartCoroutine(ShowFinalRound());
                }
                else
                {
                    controller.fsm.PerformTransition(toRoundBuild);
                }
            }
        }

        public override void Update()
        {

        }
        
        /// <summary>
        /// The transition waits out the banner time, and Update does nothing in the meantime.
        /// </summary>
        IEnumerator ShowFinalRound()
        {
            stageUI.ShowFinalRound();
            yield return new WaitForSeconds(1.5f);
            controller.fsm.PerformTransition(toRoundBuild);
        }
    }
}
