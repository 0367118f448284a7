/*
 * Knocked-down state: entry plays Down and freezes rigidbody rotation, and exit restores default
 * collision and turns gravity off. Update moves a dead actor to DeadState while the Down animation
 * shows, and a living one to idle once the Up animation plays. Hurt notifications go to the hurt
 * state.
 */
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class DownState : ActorFSMState
    {
        Transition toIdle;
        Transition toDie;
        Weapon weapon;
        public DownState(Actor lbc, int state) : base(lbc, state)
        {
            toIdle = new Transition((int)StateID.IdleState);
            toDie = new Transition((int)StateID.DeadState);
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            actorView.AnimatorPlay(AnimatorName.Down);
            actorView.SetRigibodyFreezeRotation();
            
        }

        public override void OnExit()
        {
            actorView.SetDefaultCollision();
            // Gravity is switched off on every exit, whatever it was before entry.
            actorView.GetRigibody().useGravity = false;
        }

        public override void Update()
        {
            // A dead actor waits here until the animator reports Down, so death is shown only from
            // that animation.
            if (actor.IsDie())
            {
                if (actorView.IsAnimatorName(AnimatorName.Down))
                {
                    actor.PerformTransition(toDie);
                }
            }
            else if (actorView.IsAnimatorName(AnimatorName.Up))
            {
                actor.PerformTransition(toIdle);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            String target = e.ToString();
            if (target == NormalEventArgs.Action.Hurt.ToString())
            {
                ToHurt(((NormalEventArgs)e).model);
            }
        }
    }
}
