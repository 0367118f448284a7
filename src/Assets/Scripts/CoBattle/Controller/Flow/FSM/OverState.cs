/*
 * Ends a co-op battle. OnEnter reads the outcome from the transition message, drops pending sync
 * packets and starts ReportRoutine on the StageManager. ReportRoutine plays the loss or victory
 * presentation. It then either tears the stage down through Over or opens the result view through
 * GotoBattleResult.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.BattleUI;
using UnityEngine;
using System.Collections;
using Assets.Scripts.CoBattle.Controller.Net;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class OverState : FlowFSMState<CoBattleController>
    {
        private IBattleService battleService;
        private Hero thisHero;
        private StageManager stageManager;
        private StageUIView stageUI;

        public OverState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            battleService = TeldatiaModuleManager.dataModule.battleService;
            stageUI = BattleView.instance.stageUI;
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            // The message must be an object[] whose first element is a bool, true for a lost game,
            // in the form ShowStartState.TimeUpGameOver builds.
            var data = (object[])message;
            bool isGameOver = (bool)data[0];

            stageManager = StageManager.instance;
            thisHero = ActorManager.instance.GetUseHero();

            SyncActionController.instance.RemovePacket();

            stageManager.StartCoroutine(ReportRoutine(isGameOver));
        }

        //胜利
        public void GotoBattleResult(bool isGameOver)
        {
            TeldatiaModuleManager.guiModule.ChangeViewToCobattleResult(isGameOver);
        }

        public IEnumerator ReportRoutine(bool isGameOver)
        {
            // Lets the ending run once: if the stage already reports the game ended, the routine
            // returns before any banner, packet or view change.
            if (stageManager.isEndGame)
            {
                yield break;
            }
            stageManager.EndGame();
            stageManager.PauseAllMonsters();
            // 战斗结束画面处理
            if (isGameOver)
            {
                // A time-up loss shows the time-up banner for 1 s, then game-over for 1.5 s. With
                // the later 1 s wait that makes 3.5 s before Over, against 2.5 s for other losses.
                if (stageManager.TimeUp)
                {
                    stageUI.SetActiveTimeUp(true);
                    yield return new WaitForSeconds(1f);
                    stageUI.SetActiveTimeUp(false);
                    stageUI.SetActiveGameover(true);
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    stageUI.SetActiveGameover(true);
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else
            {
                // Victory sets the result type to 1 and waits for the whole victory coroutine to
                // finish before going on.
                battleService.mBattleResultType = 1;
                yield return stageManager.StartCoroutine(stageManager.ShowVictoryAction());
            }
            if (isGameOver)
            {
                yield return new WaitForSeconds(1f);

                Over();
            }
            else
            {
                TeldatiaModuleManager.audioMoule.StopSE();
                // If the battle result packet has not arrived yet, a full-screen loading animation
                // covers the switch to the result view.
                if (!battleService.IsBattleResultPacketReceived())
                {
                    LoadingAnimation.Open(LoadingAnimationType.FullScreen);
                }
                GotoBattleResult(isGameOver);
            }

        }

        // 关卡结束销毁关卡
        private void Over()
        {
            // Resets the result type to 0 and sends the result packet, then hides the battle view.
            // It also destroys the StageManager object, which is the object running ReportRoutine,
            // so Over stays the routine's last step.
            TeldatiaModuleManager.dataModule.battleService.mBattleResultType = 0;
            StageManager.instance.SendResultPacket();

            BattleView.instance.gameObject.SetActive(false);
            GameObject.DestroyImmediate(StageManager.instance.gameObject);
            TeldatiaModuleManager.dataModule.missionService.CobattleBreak();
        }
    }
}
