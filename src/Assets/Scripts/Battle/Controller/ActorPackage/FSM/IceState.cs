/*
 * Freezes an actor in place by stopping movement and setting the animator's speed to zero, then
 * restores the previous speed on exit. A Resume notification is the only way out, and it leads to
 * idle.
 */
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.Controller.FSM;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    //冰冻状态
    public class IceState : ActorFSMState
    {
        private Transition toIdle;
        private float oldSpeed;

        public IceState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toIdle = new Transition(IdleState);
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            actorMove.StopMove();
            // Saved so that OnExit restores the exact speed that was in effect before freezing.
            this.oldSpeed = actorView.GetAnimator().speed;
            actorView.GetAnimator().speed = 0;
        }

        public override void OnExit()
        {
            actorView.GetAnimator().speed = this.oldSpeed;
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
