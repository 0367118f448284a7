/*
 * Shows the fight action panel found under 2D/FightActionUI. The panel is filled from
 * TempData.actionList on each entry and hidden on exit, and a close action from the panel sends
 * the machine back to its previous state.
 */
using System;
using Assets.Scripts.LeagueBattle.View;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightActionState : FSMState
    {
        private FightActionView fightActionView;
        public FightActionState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            // The child path is resolved once, at construction, so the panel must already exist
            // when the states are built.
            fightActionView = lbc.transform.Find("2D/FightActionUI").gameObject.GetComponent<FightActionView>();
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            fightActionView.Show(true);
            fightActionView.UpdateView(TempData.actionList);
        }

        public override void OnExit()
        {
            fightActionView.Show(false);
        }

        public override void Update() {}

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is FightActionView)
            {
                string cmd = e.ToString();
                // Commands arrive as strings from e.ToString() and are matched against the enum's
                // name.
                if (cmd == OnClickEventArgs.Action.ActionClose.ToString())
                    lbc.fsm.ReturnPreState();
            }
        }
    }
}
