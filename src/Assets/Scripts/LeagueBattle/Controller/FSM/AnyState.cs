/*
 * State that FSMSystem.Start finds by type and runs alongside whatever state is current: it is
 * updated, notified, exited and entered next to it.
 */
using System;
using Assets.Scripts.LeagueBattle;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class AnyState : FSMState
    {
        public AnyState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            string cmd = e.ToString();
        }
    }
}
