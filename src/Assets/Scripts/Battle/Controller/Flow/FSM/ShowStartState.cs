/*
 * Shows the battle-start banner and waits 2 seconds. It then resumes the player's hero and any
 * friend and enables the battle view's clickable UI. Next it goes to TutorialTip when a tutorial
 * tip index is set, or else starts the 180-second alarm and goes to RoundStart.
 */
using System;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.BattleUI;
using Assets.Scripts.Battle.Controller.ActorPackage;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class ShowStartState : FlowFSMState
    {
        Transition toRoundStart;
        Transition toBossShow;
        Transition toTutorialTipStart;

        StageUIView stageUI;

        public ShowStartState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundStart = new Transition((int)BattleFSM.RoundStart);
            toBossShow = new Transition((int)BattleFSM.BossShow);
            toTutorialTipStart = new Transition((int)BattleFSM.TutorialTip);
            stageUI = BattleView.instance.stageUI;

        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            stageUI.ShowBattleStart();
            controller.StartCoroutine(WaitTimeToEnd(2f));
        }

        IEnumerator WaitTimeToEnd(float time)
        {
            yield return new WaitForSeconds(time);
            Hero humanHero = ActorManager.instance.GetUseHero();
            Hero friend = ActorManager.instance.GetFriend();
            humanHero.Resume();

            if (friend != null)
            {
                friend.Resume();
            }
             
            BattleView.instance.SetClickedUIActived(true);
            // -1 means no tutorial tip. Any other value, 0 included, routes through
            // TutorialTipState, which starts the same alarm itself.
            if (TeldatiaModuleManager.dataModule.battleService.isTutorialTipMossion != -1)
            {
                controller.fsm.PerformTransition(toTutorialTipStart);
            }
            else
            {
                // When the 180 seconds run out, TimeUpGameOver is called.
                stageUI.InitAlarm(180f, TimeUpGameOver);
                controller.fsm.PerformTransition(toRoundStart);
            }
        }

        /// <summary>
        /// Performs the GameOver transition with message true, going through the controller
        /// singleton rather than this state's controller field.
        /// </summary>
        public void TimeUpGameOver()
        {
            Transition tr = new Transition((int)BattleFSM.GameOver);
            tr.SetMessage(true);
            BattleController.instance.fsm.PerformTransition(tr);
        }

        public override void Update()
        {

        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}
