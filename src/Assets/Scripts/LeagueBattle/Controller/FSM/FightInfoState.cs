/*
 * Shows the InfoWindow panel under the fight UI while this state is current and hides it on exit;
 * it ignores updates and notifications.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    public class FightInfoState : FSMState
    {
        private GameObject gbView;

        public FightInfoState(LeagueBattleControl lbc, StateID state) : base(lbc, state)
        {
            // The panel is looked up once at construction, so it must exist under 2D/FightUI/Panel
            // when the state is built.
            gbView = lbc.transform.Find("2D/FightUI/Panel/InfoWindow").gameObject;
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            gbView.SetActive(true);
        }

        public override void OnExit()
        {
            gbView.SetActive(false);
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, EventArgs e)
        {
        }
    }
}
