/*
 * Fever throwing for a hero. Entry is allowed only while the model can fever, and it starts a
 * throw at the actor's position. Update calls Throwing every frame and moves to FeverReleaseState
 * once the throw view reports a fever-adding hit and fever is at or below zero. FingerUp or
 * JoystickFeverUp also release early, and every other notification is forwarded to the throw view.
 * Exit always calls ThrowEnd.
 */
using System;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class FeverState : ActorFSMState
    {
        Transition toFeverRelease;

        Hero hero;
        public FeverState(Actor lbc, int state) : base(lbc, state)
        {
            toFeverRelease = new Transition((int)StateID.FeverReleaseState);

            this.hero = this.actor as Hero;
        }

        public override void OnEnter(FSMState<Actor> preState, object message = null)
        {
            object[] args = (object[])message;
            hero.ThrowStart(actor.transform.position, true);
        }

        public override bool CanChange(int id, object message)
        {
            // A non-Hero actor leaves hero null, so the change is refused.
            if(hero!=null && hero.GetModel().CanFever())
            {
                return true;
            }
            return false;
        }

        public override void OnExit()
        {
            hero.ThrowEnd();
        }


        public override void Update()
        {
            hero.Throwing();
            // Both conditions are required: a fever-adding hit alone does not release while fever
            // remains above zero.
            if(hero.GetThrowView().IsHitAddFever() && hero.GetModel().GetFever() <= 0)
            {
                actor.PerformTransition(toFeverRelease);
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            String target = e.ToString();
            if (target == NormalEventArgs.Action.FingerUp.ToString())
            {
                actor.PerformTransition(toFeverRelease);
            }
            else if(target == NormalEventArgs2.Action.JoystickFeverUp.ToString())
            {
                actor.PerformTransition(toFeverRelease);
            }
            else
            {
                hero.GetThrowView().OnNotification(sender, e);
            }
        }
    }
}
