/*
 * Shows a battle tutorial before play begins. Entry runs one coroutine that pauses the player's
 * hero and loads the TutorialTip prefab into the battle view panel. It shows the tip picked by the
 * battle service's index and waits for the tip's callback. Then it starts the 180-second alarm,
 * resumes the hero and moves to RoundStart.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;
using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class TutorialTipState : FlowFSMState
    {
        Transition toRoundStart;

        TutorialTipManager tutorialTipManager;
        /// <summary>
        /// Starts true; the tip's callback sets it false to end the wait loop.
        /// </summary>
        bool isTutorialTip = true;

        public TutorialTipState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundStart = new Transition((int)BattleFSM.RoundStart);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            controller.StartCoroutine(WaitTimeToEnd());
        }

        void SetContorlType()
        {
        }

        IEnumerator WaitTimeToEnd()
        {
            ActorManager.instance.GetUseHero().Pause();
            // Each step is awaited as a nested coroutine, so the tip exists before it is shown.
            yield return controller.StartCoroutine(CreateTutorialTip());
            yield return controller.StartCoroutine(ShowBattleTutorialTip());
            BattleView.instance.stageUI.InitAlarm(180f, TimeUpGameOver);
            ActorManager.instance.GetUseHero().Resume();
            controller.fsm.PerformTransition(toRoundStart);
        }

        IEnumerator CreateTutorialTip()
        {
            AssetWork assetWork = TeldatiaModuleManager.assetModule.CreateWork();
            assetWork.list.Add("TutorialTip");
            // The work must finish loading before Load is called for the same name.
            yield return controller.StartCoroutine(assetWork.Wait());

            GameObject parent = BattleView.instance.panel;
            GameObject tutorialTip = NGUITools.AddChild(parent, assetWork.Load<GameObject>("TutorialTip"));
            tutorialTipManager = tutorialTip.GetComponent<TutorialTipManager>();
        }

        IEnumerator ShowBattleTutorialTip()
        {
            // If the prefab has no TutorialTipManager, the wait is skipped and the flow goes on at
            // once.
            if (tutorialTipManager != null)
            {
                int tipIndex = TeldatiaModuleManager.dataModule.battleService.isTutorialTipMossion;
                // Tip 0 also switches to control mode 1 before the tip is shown.
                if (tipIndex == 0)
                {
                    SetControlMode(1);
                }

                // SetIsFriendTip is the callback that ends the loop below.
                tutorialTipManager.ShowTutorialTipActive(tipIndex, true, SetIsFriendTip);

                while (isTutorialTip)
                {
                    // Polls once per frame, and the hero stays paused until the callback runs.
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        private void SetControlMode(int type)
        {
            // Types above 3 are ignored. Any other type is stored in OutSideData, saved to
            // PlayerPrefs under ControlType, passed to ActorManager.SetAiType and shown in the
            // mode UI.
            if (type > 3)
            {
                return;
            }
            
            OutSideData.ControlType = type;
            PlayerPrefs.SetInt("ControlType", type);
            ActorManager.instance.SetAiType(OutSideData.ControlType);
            BattleView.instance.modeUI.UpdateUIView(OutSideData.ControlType);
        }

        /// <summary>
        /// Performs the same GameOver transition with message true that ShowStartState uses.
        /// </summary>
        void TimeUpGameOver()
        {
            Transition tr = new Transition((int)BattleFSM.GameOver);
            tr.SetMessage(true);
            BattleController.instance.fsm.PerformTransition(tr);
        }

        void SetIsFriendTip()
        {
            isTutorialTip = false;
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            
        }
    }
}
