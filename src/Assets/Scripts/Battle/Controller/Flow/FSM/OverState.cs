/*
 * Ends a battle when the flow reaches the over state. OnEnter reads a lose flag from the message
 * and starts one of three coroutines on the stage manager, chosen by battle type. League PVE
 * battles store the result for the league model and load the league view, and infinite battles
 * hand over to the infinite battle view's routine. Other battles either show the time-up or
 * game-over banners and call the loss handler, or, on a win, send the result packet, play the
 * victory action and switch to the result view. The two routines defined here return at once when
 * the stage manager already counts the game as ended.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using System.Collections.Generic;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.View.BattleUI;
using System.Collections;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class OverState : FlowFSMState
    {
        IBattleService battleService;
        Hero thisHero;
        Hero friendHero;

        StageManager stageManager;
        StageUIView stageUI;

        public OverState(BattleController lbc, int state)
            : base(lbc, state)
        {
            // Fetched once at construction, so BattleView.instance must exist when this state is
            // built.
            battleService = TeldatiaModuleManager.dataModule.battleService;
            stageUI = BattleView.instance.stageUI;
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            // The message must be an object[] whose first element is a bool; true takes the losing
            // path in the report routines.
            object[] messageArray = (object[])message;
            bool isGameOver = (bool)messageArray[0];
            
            // The stage manager and heroes are read again on each entry instead of being cached in
            // the constructor.
            stageManager = StageManager.instance;
            thisHero = ActorManager.instance.GetUseHero();
            friendHero = ActorManager.instance.GetFriend();

            if (BattleModel.instance.battleType == CommonBattleType.LeaguePVEBattle)
            {
                stageManager.StartCoroutine(LeaguePVEBattleReportRoutine(isGameOver));
            }
            else if (BattleModel.instance.battleType == CommonBattleType.InfiniteBattle)
            {
                // The cast requires BattleView.instance to be an InfiniteBattleView whenever the
                // battle type is InfiniteBattle.
                stageManager.StartCoroutine(((InfiniteBattleView)BattleView.instance).StageOverRoutine(isGameOver));
            }
            else
            {
                stageManager.StartCoroutine(ReportRoutine(isGameOver));
            }
        }

        public IEnumerator ReportRoutine(bool isGameOver)
        {
            // Stops at once when the game is already marked as ended, so the ending steps below do
            // not run again.
            if (stageManager.isEndGame)
            {
                yield break;
            }

            stageManager.EndGame();
            stageManager.PauseAllMonsters();

            if (isGameOver)
            {
                // With time-up, its banner shows for 1 second before the game-over banner, so the
                // loss path waits 1 + 1.5 + 1 = 3.5 seconds, against 1.5 + 1 = 2.5 seconds without
                // it.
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
                
                yield return new WaitForSeconds(1f);
                stageManager.OnLoseMessageConfirm(false);
            }
            else
            {
                // On a win the result packet is sent before the victory action plays. The routine
                // then waits for that action to finish, and if the reply has not arrived, a
                // full-screen loading animation covers the switch to the result view. isGameOver
                // is always false on this branch.
                battleService.mBattleResultType = (int)BattleResult.Win;
                stageManager.SendResultPacket();

                yield return stageManager.StartCoroutine(stageManager.ShowVictoryAction());

                TeldatiaModuleManager.audioMoule.StopSE();

                if (!battleService.IsBattleResultPacketReceived())
                {
                    LoadingAnimation.Open(LoadingAnimationType.FullScreen);
                }

                TeldatiaModuleManager.guiModule.ChangeViewToBattleResult(isGameOver);
            }
        }

        public IEnumerator LeaguePVEBattleReportRoutine(bool isGameOver)
        {
            if (stageManager.isEndGame)
            {
                yield break;
            }

            // Unlike the normal path, no monsters are paused and no banners are shown; only the
            // battle view's clickable UI is turned off before the result is recorded.
            stageManager.EndGame();

            ((LeaguePVEBattleView)BattleView.instance).SetClickedUIActived(false);

            // The flag is the win against the monsters that the grid attack reports (FightMonsterOverState), so it is set when the game is not over.
            LeagueBattleModel.monsterWin = !isGameOver;

            // Previous view ids are cleared and the gesture module, if present, is reactivated
            // before the league view loads.
            ViewManager.ClearPrevViewIds();
            if (TeldatiaModuleManager.fingerGesturesModule != null)
            {
                TeldatiaModuleManager.fingerGesturesModule.gameObject.SetActive(true);
            }

            ViewManager.LoadView("LeagueBattleView");
        }
    }
}
