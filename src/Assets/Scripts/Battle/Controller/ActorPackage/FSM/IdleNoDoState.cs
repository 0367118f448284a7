/*
 * An idle state that ignores input. It plays Idle on entry and reacts to only two notifications:
 * RemoveIdleNoDo moves the actor to the normal idle state, and Hurt goes through ToHurt. Movement,
 * roll and AI events are not handled here, so they have no effect while the actor is in this
 * state.
 */
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 空闲状态
    /// </summary>
    public class IdleNoDoState : ActorFSMState
    {
        private Transition toIdle;
        private Transition toHurt;

        public IdleNoDoState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toIdle = new Transition(IdleState);
            this.toHurt = new Transition(HurtState);
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            actorView.AnimatorPlay("Idle");
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.RemoveIdleNoDo.ToString())
            {
                actor.PerformTransition(this.toIdle);
            }
            else if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Hurt.ToString())
            {
                // The NormalEventArgs payload is forwarded unchanged to ToHurt.
                NormalEventArgs args = e as NormalEventArgs;
                ToHurt(args.model);
            }
        }
    }
}
