/*
 * Knocks an actor back along a flight path after a heavy hit and returns it to idle. OnEnter reads
 * a two-element message (hit result, action code), plays Beaten, records the starting height and
 * launches the flight. FixedUpdate pulls the actor back to that height when it hits a wall. Update
 * waits one second, then asks for Recover and leaves once the animator reaches Idle. OnExit
 * restores default collision and makes the rigidbody non-kinematic again.
 */
using UnityEngine;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Event;
namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 受到攻击 飞行状态
    /// </summary>
    public class HurtFlyPathState : ActorFSMState
    {
        /// <summary>
        /// 是否下落
        /// </summary>
        private bool isDown;
        /// <summary>
        /// Seconds spent in this state, reset on every entry.
        /// </summary>
        private float tempTime;
        /// <summary>
        /// Height recorded on entry; a wall hit tweens the actor back to it.
        /// </summary>
        private float oldY;

        public HurtFlyPathState(Actor lbc, int state)
            : base(lbc, state)
        {
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            object[] param = message as object[];
            Formula.Result resultData = param[0] as Formula.Result;
            int action = (int)param[1];
            this.tempTime = 0f;
            this.isDown = false;
            actorView.AnimatorPlay("Beaten");
            this.oldY = actor.transform.position.y;

            // Without a hit result the actor is knocked straight backward; otherwise the direction
            // is taken from the weapon's transform.
            UnityEngine.Vector3 direction = -actor.transform.forward;
            if (resultData != null)
            {
                direction = actor.GetDirection(resultData.weapon.transform);
            }
            // Action 3 uses the normal fly distance and action 4 the big one; any other code
            // launches nothing but still plays Beaten.
            if (action == 3)
            {
                this.actorMove.DoFlyPath(direction, BattleModel.instance.repelFly, 1);
            }
            else if (action == 4)
            {
                this.actorMove.DoFlyPath(direction, BattleModel.instance.repelFlyBig, 1);
            }
        }

        public override void OnExit()
        {
            actorView.SetDefaultCollision();
            actorMove.GetRigibody().isKinematic = false;
        }

        public override void FixedUpdate()
        {
            if (actorMove.isHitWall)
            {
                // The running tween is stopped before a 0.5 second move to the same x and z at
                // oldY. Clearing isHitWall afterwards makes this happen once per wall hit.
                iTween.Stop(actorMove.gameObject);
                Vector3 pos = actorMove.transform.position;
                pos.y = this.oldY;
                iTween.MoveTo(actorMove.gameObject, iTween.Hash("position", pos, "time", 0.5f));
                actorMove.isHitWall = false;
            }
        }

        public override void Update()
        {
            this.tempTime += Time.deltaTime;
            // After more than one second, Recover is requested on every frame until the animator
            // reports Idle, which ends the state.
            if (this.tempTime > 1.0f)
            {
                actorView.AnimatorPlay("Recover");
                if (actorView.IsAnimatorName("Idle"))
                {
                    ToIdle();
                }
            }
        }
    }
}
