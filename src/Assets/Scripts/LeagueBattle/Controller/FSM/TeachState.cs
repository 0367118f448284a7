/*
 * Shows the tutorial view while the FSM is in this state and returns to InitState when the view
 * reports Close. Leaving by any route calls LeagueBattleModel.SaveTeach before the view is hidden.
 * InitState's IsTeach check in the Fight phase decides whether this state is entered.
 */
using UnityEngine;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.View;

namespace Assets.Scripts.LeagueBattle.Controller.FSM
{
    /// <summary>
    /// 教學畫面
    /// </summary>
    public class TeachState : FSMState
    {
        TeachView teachView;
        int step = 0;
        public Transition toInit;

        public TeachState(LeagueBattleControl lbc, StateID state)
            : base(lbc, state)
        {
            teachView = lbc.transform.Find("2D/TeachUI").gameObject.GetComponent<TeachView>();
            toInit = new Transition(StateID.InitState);
        }

        public override void OnEnter(FSMState preState, object message = null)
        {
            step = 0;
            teachView.Show(true);
        }

        public override void OnExit()
        {
            // SaveTeach runs on every exit, not only after a Close click.
            LeagueBattleModel.SaveTeach();
            teachView.Show(false);
        }

        public override void Update()
        {
            
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            if (sender is TeachView)
            {
                if (e.ToString() == OnClickEventArgs.Action.Close.ToString())
                {
                    lbc.fsm.PerformTransition(toInit);
                }
            }
        }
    }
}
