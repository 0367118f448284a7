/*
 * Launches an actor into the air after a heavy hit and follows the arc through its rigidbody's
 * vertical velocity until it lands and recovers. OnEnter takes the same {hit result, action code}
 * message that HurtState builds, launches a repel fly and sets the mass from the actor's size.
 * Update walks a step counter from rising to falling to landed, waits, plays Recover and returns
 * to idle. A 2.5 second cap forces idle whatever the step. OnExit snaps the actor to a fixed
 * ground height and turns gravity off.
 */
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.Model;

namespace Assets.Scripts.Battle.Controller.ActorPackage.FSM
{
    /// <summary>
    /// 受到攻击 飞行状态
    /// </summary>
    public class HurtFlyState : ActorFSMState
    {
        private UnityEngine.Vector3 origin;
        private UnityEngine.Vector3 tempPos;

        /// <summary>
        /// Phase of the flight: 0 waiting to rise, 1 rising, 2 falling, 3 landed and waiting, 4
        /// recovering.
        /// </summary>
        private int step;
        /// <summary>
        /// Total seconds in the state, checked against the 2.5 second cap.
        /// </summary>
        private float tempTime;
        /// <summary>
        /// Seconds since landing; Recover starts once this passes 0.5.
        /// </summary>
        private float recoverTime;

        private Rigidbody rigiBody;

        public HurtFlyState(Actor lbc, int state)
            : base(lbc, state)
        {
        }

        public override void OnEnter(Assets.Scripts.Battle.Controller.FSM.FSMState<Actor> preState, object message = null)
        {
            object[] param = message as object[];
            Formula.Result resultData = param[0] as Formula.Result;

            int action = (int)param[1];

            rigiBody = actorMove.GetRigibody();
            step = 0;

            tempTime = 0;
            recoverTime = 0;
            actorView.AnimatorPlay("Beaten");

            UnityEngine.Vector3 direction = -actor.transform.forward;
            if (resultData != null)
            {
                direction = actor.GetDirection(resultData.weapon.transform);
            }
            origin = actor.transform.position;
            tempPos = origin;
            if (action == 3)
            {
                this.actorMove.DoRepelFly(direction, BattleModel.instance.repelFly, BattleModel.instance.repelFlyDrag);
            }
            else if (action == 4)
            {
                this.actorMove.DoRepelFly(direction, BattleModel.instance.repelFlyBig, BattleModel.instance.repelFlyDrag);
            }
            // Mass is looked up in the battle model's per-size table, so the actor's size must be
            // a valid index there.
            actorMove.GetRigibody().mass = BattleModel.instance.SizeMass[actor.model.size];
        }

        public override void OnExit()
        {
            float groundY = 33.16750f;
            actorMove.transform.position = new Vector3(actorMove.transform.position.x, groundY, actorMove.transform.position.z);
            actorView.SetDefaultCollision();
            actorMove.GetRigibody().useGravity = false;
            actorView.GetAnimator().SetBool("idle", false);
        }

        public override void Update()
        {
            if (step == 0)//向上
            {
                if (rigiBody.velocity.y > 0)
                {
                    this.tempPos = actorMove.transform.position;
                    step = 1;
                }
            }
            else if (step == 1)//停止
            {
                if (rigiBody.velocity.y < 0)
                {
                    step = 2;
                }
            }
            else if (step == 2)//下落
            {
                // Landing is detected by a vertical velocity of exactly zero. Collision then goes
                // back to default and gravity is turned off so the actor stays where it landed.
                if (rigiBody.velocity.y == 0)
                {
                    actorView.SetDefaultCollision();
                    actorMove.GetRigibody().useGravity = false;
                    step = 3;
                }
            }
            else if (step == 3)
            {
                recoverTime += Time.deltaTime;
                if (recoverTime > 0.5)
                {
                    actorView.AnimatorPlay("Recover");
                    step = 4;
                }
            }
            else if (step == 4)
            {
                if (actorView.IsAnimatorName("Idle"))
                {
                    ToIdle();
                }
            }

            tempTime += Time.deltaTime;
            // This cap runs ToIdle after 2.5 seconds even if landing was never detected. For
            // example, a flight stuck in step 2 still ends here.
            if (tempTime > 2.5f)
            {
                ToIdle();
            }
        }
    }
}
