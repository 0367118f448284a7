/*
 * Shows FightNoJoinView while current and hides it on exit. Each update checks the game-over time
 * and moves to the fight-over state once it has arrived.
 */
using Assets.Scripts.LeagueBattle.View;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightNoJoinState : FSMState
    {
        private FightNoJoinView viewWait;

        private Transition toFightOver;

        public FightNoJoinState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            viewWait = lbc.transform.Find("2D/FightNoJoinUI").GetComponent<FightNoJoinView>();
            toFightOver = new Transition(StateID.FightOverState);
        }

        public override void OnEnter(FSMState preState, object message)
        {
            viewWait.Show(true);
        }

        public override void OnExit()
        {
            viewWait.Show(false);
        }

        public override void Update()
        {
            // Checked on every Update, so the transition happens on the first update after the
            // time is reached.
            if (lbc.GetModel().gameTime.gameOverTime.IsArriver())
            {
                lbc.fsm.PerformTransition(toFightOver);
            }
        }
    }
}
