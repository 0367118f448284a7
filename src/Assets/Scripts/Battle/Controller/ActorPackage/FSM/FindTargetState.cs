/*
 * An actor FSM state whose entry and per-frame hooks do nothing. It caches the actor's view when
 * it is built and reacts only to Hurt notifications.
 */
using System;
using Assets.Scripts.Battle.Event;
namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 找寻目标
    /// </summary>
    public class FindTargetState : ActorFSMState
    {
        private Assets.Scripts.Battle.View.ActorPackage.ActorView actorView;

        public FindTargetState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.actorView = lbc.GetActorView();
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            // The event's string form is compared with the name of the Hurt enum member. On a
            // match the event is cast to NormalEventArgs and its model payload is passed to
            // ToHurt.
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
