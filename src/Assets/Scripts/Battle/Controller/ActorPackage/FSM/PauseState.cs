/*
 * Halts an actor until a Resume notification, which sends it to idle; no other notification is
 * handled. On entry movement stops, and Idle plays unless actor.isYMove is set.
 */
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class PauseState : ActorFSMState
    {
        private Transition toIdle;
        private Transition toDown;
        private Transition toHurt;

        public PauseState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toIdle = new Transition(IdleState);
            this.toDown = new Transition(DownState);
            this.toHurt = new Transition(HurtState);
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            actorMove.StopMove();
            // With isYMove set, the current animation is left playing.
            if (!actor.isYMove)
            {
                actorView.AnimatorPlay("Idle");
            }
        }

        public override void OnExit()
        {
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Resume.ToString())
            {
                actor.PerformTransition(this.toIdle);
            }
        }
    }
}
