/*
 * Sets the battle up in a single OnEnter and moves straight on. The camera starts following the
 * hero in use, gestures are routed to BattleController.instance.OnNotification, and the FSM
 * transitions to show-start within the same call.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using UnityEngine;
using System;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class InitState : FlowFSMState<CoBattleController>
    {
        private Transition toShowStart;

        public InitState(CoBattleController lbc, int state)
            : base(lbc, state)
        {

            toShowStart = new Transition(Transition.TransType.TT_SHOW_START);
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            CameraManager.instance.EnableMoving(ActorManager.instance.GetUseHero());
            CameraManager.instance.GetComponent<GestureManager>().addNotify(new System.EventHandler(Battle.Controller.BattleController.instance.OnNotification));
            controller.fsm.PerformTransition(toShowStart);
        }
    }
}
