/*
 * Holds the flow in a pause. Entry, update and notifications all do nothing, so the battle stays
 * here until other code performs a transition out.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class PauseState : FlowFSMState
    {
        public PauseState(BattleController lbc, int state)
            : base(lbc, state)
        {

        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {

        }

        public override void Update()
        {

        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}
