/*
 * Handles the stagger after a hit. OnEnter reads an object array whose index 1 is the hit result
 * and index 2 the action code. Codes above 3 pass straight on to the hurt-fly state, code 2 pushes
 * the actor back and plays Beaten, and other codes only stop movement. After 0.35 seconds Update
 * calls Result on each frame, which resolves to idle or death based on the current animation.
 */
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 受到攻击 硬直状态
    /// </summary>
    public class HurtState : ActorFSMState
    {
        private Transition toHurtFly;
        private Transition toDie;
        /// <summary>
        /// Stagger length in seconds, set to 0.35 on each entry.
        /// </summary>
        private float standTime;
        private float tempStandTime;
        private int action;

        public HurtState(Actor lbc, int state)
            : base(lbc, state)
        {
            this.toHurtFly = new Transition(Hurt_FlyState);
            this.toDie = new Transition(DieState);
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            object[] param = message as object[]; 
            Formula.Result resultData = param[1] as Formula.Result;

            this.action = (int)param[2];

            this.tempStandTime = 0;
            this.standTime = 0.35f;
            actorMove.StopMove();
            if (action > 3)
            {
                // The hurt-fly state receives a fresh two-element array {result, action}, so the
                // index layout differs from this state's own message.
                this.toHurtFly.SetMessage(new object[] { resultData, action });
                this.actor.PerformTransition(this.toHurtFly);
            }
            else if (action == 2)
            {
                Vector3 direction = actor.GetDirection(resultData.weapon.transform);
                actorMove.DoRepelMove(direction, BattleModel.instance.repelMoveBig, BattleModel.instance.repelDrag);
                actorView.AnimatorPlay(AnimStateName.Beaten);
            }
        }

        /// <summary>
        /// Returns false unless index 1 of the message array is a Formula.Result, so a hurt message
        /// without a hit result is refused.
        /// </summary>
        public override bool CanChange(int id, object message)
        {
            object[] param = message as object[];
            Formula.Result resultData = param[1] as Formula.Result;

            if (resultData == null)
            {
                return false;
            }
            return true;
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
            this.tempStandTime += Time.deltaTime;
            if (this.tempStandTime > this.standTime)
            {
                this.Result();
            }
        }

        private void Result()
        {
            // While Beaten is still playing, the animator's idle flag is set and nothing else
            // happens, so Result runs again next frame. Once Recover plays, the flag is cleared
            // and the actor dies or idles depending on IsDie. Any other animation goes straight to
            // idle.
            if (actorView.IsAnimatorName("Beaten"))
            {
                actorView.GetAnimator().SetBool("idle", true);
            }
            else if (actorView.IsAnimatorName("Recover"))
            {
                actorView.GetAnimator().SetBool("idle", false);
                if (actor.IsDie())
                {
                    actor.PerformTransition(this.toDie);
                }
                else
                {
                    ToIdle();
                }
            }else
            {
                ToIdle();
            }
        }

        public override void OnNotification(object sender, System.EventArgs e)
        {
            string action = e.ToString();
            if (action == Assets.Scripts.Battle.Event.NormalEventArgs.Action.Hurt.ToString())
            {
                NormalEventArgs args = e as NormalEventArgs;
                // A new Hurt during the stagger goes through ToHurt with the new payload.
                ToHurt(args.model);
            }
        }
    }
}
