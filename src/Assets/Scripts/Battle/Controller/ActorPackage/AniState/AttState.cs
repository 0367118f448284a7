/*
 * Drives an actor through one attack animation state. On entering, it turns on root motion and,
 * for a Hero, saves the animator speed and swaps in the hero's attack speed. It also writes the
 * hit-stop time into the actor's view and registers itself as the actor's current attack state. On
 * exiting, a Hero advances its attack index, and the hit-stop, speed, root motion and
 * current-state registration are all undone.
 */
using UnityEngine;

/// <summary>
/// 作用於攻擊狀態
/// </summary>
namespace Assets.Scripts.Battle.Controller.ActorPackage.AniState
{
    public class AttState : StateMachineBehaviour
    {
        /// <summary>
        /// Holds the Actor found on the animator's object, so the component lookup runs only until
        /// it first succeeds.
        /// </summary>
        private Actor tempActor;
		public int atkLevel = 0;
        public float patkRate = 1;
        public float atkRate = 1;
        public float defRate = 1;
		public int shieldValue = 50;

        /// <summary>
        /// Recorded only when the actor is a Hero. It stays 0 until a Hero enters, and exit uses
        /// that 0 to leave the speed alone.
        /// </summary>
        protected float originSpeed;
        public float maxStopFrame = 0;
        //取得連結的Actor

        public Actor GetActor(Animator animator)
        {
            if (tempActor == null)
            {
                tempActor = animator.GetComponent<Actor>();
            }
            return tempActor;
        }




        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

            animator.applyRootMotion = true;
            Actor actor = GetActor(animator);
            Hero h = actor as Hero;
            if (h != null)
            {
                originSpeed = animator.speed;
                animator.speed = h.GetAtkSpeed();
            }
            // Converts a frame count into seconds using this frame's deltaTime. For example, 3
            // frames at 0.016 s gives 0.048 s. Exit resets it to 0.
            actor.GetActorView().hitStopTime = maxStopFrame * Time.deltaTime;
            actor.SetCurrentAttState(this);
        }



        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Actor actor = GetActor(animator);
            Hero h = actor as Hero;
            if (h != null)
            {
                h.AddAtkIndex();
            }

            actor.GetActorView().hitStopTime = 0;

            // Restores the speed only if one was saved, so a non-Hero actor keeps whatever speed
            // the animator had.
            if (originSpeed != 0)
                animator.speed = originSpeed;
            
            //還原
            animator.applyRootMotion = false;
            actor.ResultCurrentAttState();

        }




    }
}
