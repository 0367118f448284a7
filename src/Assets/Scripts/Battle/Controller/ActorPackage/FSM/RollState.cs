/*
 * Rolls an actor toward a point and returns to idle once the roll animation has played. The point
 * comes from index 1 of the message array; if the array is shorter, it defaults to one unit ahead
 * along the actor's forward. A hero whose paraclete type is Soldier also drops its attack target
 * when the roll starts.
 */
using System;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.View.Effect;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    public class RollState : ActorFSMState
    {
        private Vector3 point;
        private bool start;

        public RollState(Actor lbc, int state)
            : base(lbc, state)
        {
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {

            object[] param = message as object[];

            UnityEngine.Vector3 point = actorMove.transform.position + actorMove.transform.forward;
            if (param.Length > 1)
            {
                point = (UnityEngine.Vector3)param[1];
            }
            EffectManager.Instance.ShowMovePoint(false);
            actorMove.FaceToTarget(point);
            actorView.AnimatorPlay("Roll");
            this.start = false;
            actorMove.RollMove(point, 0.5f, null);
            if (this.actor is Hero)
            {
                Hero hero = this.actor as Hero;
                if (hero.GetParacleteData().paracleteType == Constants.ParacleteType.Soldier)
                {
                    hero.RemoveAttackTarget();
                }
            }
        }

        public override void Update()
        {
            if (actorView.IsAnimatorName("Roll"))
            {
                // start flips only once Roll is current, so an Idle reported in the frames before
                // the roll animation takes over does not end the state early.
                this.start = true;
            }
            if (actorView.IsAnimatorName("Idle") && this.start)
            {
                ToIdle();
            }
        }

        public override void OnExit()
        {
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
        }


    }
}
