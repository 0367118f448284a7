/*
 * Plays the battle-start intro, then starts play. After 2 s it arms a 180 s alarm whose expiry
 * ends the battle as lost through TimeUpGameOver. It also resumes the hero in use and the friend
 * hero if there is one, re-enables UI clicks and moves to round-start.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.BattleUI;
using UnityEngine;
using System.Collections;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class ShowStartState : FlowFSMState<CoBattleController>
    {
        private Transition toRoundStart;

        private StageUIView stageUI;

        public ShowStartState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toRoundStart = new Transition(Transition.TransType.TT_ROUND_START);
            stageUI = BattleView.instance.stageUI;
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            stageUI.ShowBattleStart();
            // Runs on the controller, so OnEnter returns at once and the transition to round-start
            // comes from the coroutine.
            controller.StartCoroutine(WaitTimeToEnd(2.0f));
        }

        IEnumerator WaitTimeToEnd(float time)
        {
            yield return new WaitForSeconds(time);
            stageUI.InitAlarm(180f, TimeUpGameOver);

            ActorManager.instance.GetUseHero().Resume();

            Hero friend = ActorManager.instance.GetFriend();
            if (friend != null)
                friend.Resume();

            BattleView.instance.SetClickedUIActived(true);
            controller.fsm.PerformTransition(toRoundStart);
        }

        /// <summary>
        /// Ends the battle as lost: a game-over transition with message { true }, the form OverState
        /// reads.
        /// </summary>
        public void TimeUpGameOver()
        {
            Transition t = new Transition(Transition.TransType.TT_OVER);
            t.SetMessage(new object[] { true });
            controller.fsm.PerformTransition(t);
        }

        public override void Update()
        {
        }

        /// <summary>
        /// Input is dropped while the intro plays; the round states that follow forward it to the
        /// hero.
        /// </summary>
        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
        }
    }
}
