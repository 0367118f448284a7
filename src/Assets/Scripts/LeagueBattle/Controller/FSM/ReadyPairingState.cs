/*
 * Shows the waiting-for-pairing screen. Entering closes the screen view, shows the wait view and
 * disables the event and team buttons; leaving hides the wait view and enables the buttons again.
 * Each frame, Update checks the open-over timer. Once it has passed, the FSM goes back to
 * InitState, which asks the server for the new phase, and the start sound plays.
 */
using UnityEngine;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;
using Packet;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 配對等待
    /// </summary>
    public class ReadyPairingState : FSMState
    {
        private Transition toFightNormal;
        private Transition toInit;

        private FightWaitView fightWaitView;
        private ScreenView screenView;

        /// <summary>
        /// 配對等待
        /// </summary>
        public ReadyPairingState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            toFightNormal = new Transition(StateID.FightNormalState);
            toInit = new Transition(StateID.InitState);

            fightWaitView = lbc.transform.Find("2D/FightWaitUI").gameObject.GetComponent<FightWaitView>();
            screenView = lbc.transform.Find("2D/ScreenUI").GetComponent<ScreenView>();
        }

        public override void Update()
        {
            if (lbc.GetModel().gameTime.openOverTime.IsArriver())
            {
                lbc.fsm.PerformTransition(toInit);
                MusicManager.PlaySE_Start();
            }
        }

        public override void OnEnter(FSMState preState, object message)
        {
            screenView.Close();
            fightWaitView.Show(true);
            // Re-enabled in OnExit, so every way out of this state restores the buttons.
            lbc.GetFightUIView().SetEventAndTeamButton(false);
        }

        public override void OnExit()
        {
            fightWaitView.Show(false);
            lbc.GetFightUIView().SetEventAndTeamButton(true);

        }
    }
}
