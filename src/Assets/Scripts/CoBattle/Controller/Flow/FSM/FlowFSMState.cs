/*
 * Base class for the co-op battle flow states. It keeps the controller that each state transitions
 * through, and NotificationHero lets a state pass player input on to the hero currently in use.
 */
using UnityEngine;

using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;
namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class FlowFSMState<CoBattleController> : FSMState<CoBattleController>
    {
        public CoBattleController controller;

        public FlowFSMState(CoBattleController controller, int state)
            : base(controller, state)
        {
            this.controller = controller;
            this.stateID = state;
        }

        public void NotificationHero(System.Object sender, System.EventArgs e)
        {
            string action = e.ToString();
            // FingerDown events must carry their touch point as a Vector3 at model[1], where the
            // move-point effect is played. Every event, FingerDown or not, then goes on to the
            // hero.
            if (action == NormalEventArgs.Action.FingerDown.ToString())
            {
                Vector3 touchPoint = (Vector3)(((NormalEventArgs)e).model[1]);
                EffectManager.Instance.PlayMovePointAt(touchPoint);
            }
            Hero hero = ActorManager.instance.GetUseHero();
            hero.OnNotification(sender, e);
        }
    }
}
