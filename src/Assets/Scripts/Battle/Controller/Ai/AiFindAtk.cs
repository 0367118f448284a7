/*
 * Runs one attack with an optional approach for an actor, with the behaviour chosen by a
 * FindRange's moveType. Run stores the range, target and attack callback and starts AtkFlow as a
 * coroutine on the actor. AtkFlow either attacks at once, walks toward the target, lunges after a
 * delay or teleports next to it. FindRunAndAtk reports completion by returning true and calls
 * Over, which stops movement, restores run speed and hides the range object. atkStep is shared: 2
 * means the attack has fired.
 */
namespace Assets.Scripts.Battle.Controller.Ai
{
    using Assets.Scripts.Battle.Controller.ActorPackage;
    using Assets.Scripts.Battle.View.ActorPackage;
    using System;
    using System.Collections;
    using UnityEngine;

    public class AiFindAtk
    {
        private Action atkAction;
        /// <summary>
        /// -2 after Run, 0 while approaching in FindToAtk mode, and 2 once the attack callback has
        /// fired.
        /// </summary>
        private int atkStep;
        private Actor target;
        private ActorMove actorMove;
        private ActorView actorView;
        private Actor actor;
        private FindRange range;
        private float tempTime;

        public AiFindAtk(Actor actor)
        {
            this.actor = actor;
            this.actorView = actor.GetActorView();
            this.actorMove = actor.GetActorMove();
        }

        public void AtkAction()
        {
            this.atkAction();
            this.atkStep = 2;
        }

        public IEnumerator AtkFlow()
        {
            // Falls back to the view's forward vector when no target was given.
            Vector3 targetDirection = this.actorView.transform.forward;
            if (this.target != null)
            {
                targetDirection = this.target.transform.position;
            }
            this.actorMove.StopMove();
            // Without a range the actor faces the target and attacks on the spot.
            if (this.range == null)
            {
                this.actorMove.FaceToTarget(targetDirection);
                this.AtkAction();
            }
            else
            {
                // The range object is hidden first; only the FindToAtk branch turns it back on
                // while it approaches.
                this.range.gameObject.SetActive(false);
                if ((this.range.moveType == FindRange.MoveType.AtkNow) || (this.range.moveType == FindRange.MoveType.InRangeAtk))
                {
                    this.actorMove.FaceToTarget(targetDirection);
                    this.AtkAction();
                }
                else if (this.range.moveType == FindRange.MoveType.FindToAtk)
                {
                    this.actorMove.FaceToTarget(targetDirection);
                    this.range.gameObject.SetActive(true);
                    this.actorView.AnimatorPlay("Run");
                    this.actorMove.SetMoveTarget(this.GetAtkTargetPos(), null, null);
                    this.tempTime = 0f;
                    // Step 0 leaves the attack to FindRunAndAtk, which fires it once the range
                    // triggers on the target.
                    this.atkStep = 0;
                }
                else if (this.range.moveType == FindRange.MoveType.MoveToTarget)
                {
                    this.actorMove.FaceToTarget(targetDirection);
                    this.AtkAction();
                    yield return new WaitForSeconds(this.range.delayTime);
                    this.actorMove.SetRunSpeed(this.range.speed);
                    this.tempTime = 0f;
                    // The attack plays first; after delayTime the actor runs at the range's speed,
                    // and RunAction ends the dash after moveTime.
                    this.actorMove.SetMoveTarget(this.GetAtkTargetPos(), new Vector3?(this.actorMove.transform.forward), this.RunAction);
                }
                else if (this.range.moveType == FindRange.MoveType.InstantMove)
                {
                    this.AtkAction();
                    yield return new WaitForSeconds(this.range.delayTime);
                    Actor attackTarget = this.actor.GetAttackTarget();
                    if (attackTarget != null)
                    {
                        // After delayTime the actor is moved straight to a position the target
                        // reports as free within 2 units, if there is one.
                        Vector3? canPos = attackTarget.GetCanPos(2f);
                        if (canPos.HasValue)
                        {
                            this.actorView.GetRigibody().MovePosition(canPos.Value);
                        }
                    }
                    this.actorMove.FaceToTarget(targetDirection);
                }
            }
        }

        /// <summary>
        /// Adds frame time and reports done, marking the attack fired, once moveTime is exceeded;
        /// the distance argument is not read.
        /// </summary>
        private bool RunAction(float dis)
        {
            this.tempTime += Time.deltaTime;
            if (this.tempTime > this.range.moveTime)
            {
                this.atkStep = 2;
                return true;
            }
            return false;
        }

        public bool FindRunAndAtk()
        {
            Actor attackTarget = this.actor.GetAttackTarget();
            // A MoveToTarget dash ends only when the animator is back in Idle or Wait1, whatever
            // happens to the target.
            if ((this.range != null) && (this.range.moveType == FindRange.MoveType.MoveToTarget))
            {
                if (this.actor.GetActorView().IsAnimatorName("Idle") || this.actor.GetActorView().IsAnimatorName("Wait1"))
                {
                    this.Over();
                    return true;
                }
                return false;
            }
            if (attackTarget == null)
            {
                this.Over();
                return true;
            }
            // A dead target is cleared from the actor before finishing.
            if (attackTarget.IsDie())
            {
                this.actor.SetAttackTarget(null, 0);
                this.Over();
                return true;
            }
            if ((this.atkStep == 2) && (this.actor.GetActorView().IsAnimatorName("Idle") || this.actor.GetActorView().IsAnimatorName("Wait1")))
            {
                this.Over();
                return true;
            }
            // While the attack has not fired, a range trigger on the target stops movement and
            // fires it.
            if (((this.atkStep != 2) && (this.range != null)) && this.range.IsTrigger(this.actor.GetAttackTarget()))
            {
                this.actorMove.StopMove();
                if (this.atkAction != null)
                {
                    this.atkAction();
                }
                this.atkStep = 2;
            }
            else if (((this.atkStep != 2) && (this.range != null)) && (this.range.moveType == FindRange.MoveType.FindToAtk))
            {
                this.tempTime += Time.deltaTime;
                // The move target is refreshed every 0.25 s; at 0.1 s frames, the third frame
                // reaches 0.3 and re-paths.
                if (this.tempTime > 0.25f)
                {
                    this.tempTime = 0f;
                    this.actorMove.SetMoveTarget(this.actor.GetAttackTarget().transform.position, null, null);
                }
            }
            return false;
        }

        public Vector3 GetAtkTargetPos()
        {
            // Falls back to the actor's own position when it has no attack target.
            if (this.actor.GetAttackTarget() == null)
            {
                return this.actor.transform.position;
            }
            return this.actor.GetAttackTarget().transform.position;
        }

        private void Over()
        {
            this.actorMove.StopMove();
            if (this.range != null)
            {
                // Run speed is restored only for MoveToTarget, the one mode that changes it.
                if (this.range.moveType == FindRange.MoveType.MoveToTarget)
                {
                    this.actorMove.SetRunSpeed(this.actor.GetRunSpeed());
                }
                this.range.gameObject.SetActive(false);
            }
        }

        public void Run(FindRange range, Actor target, Action atkAction)
        {
            this.range = range;
            this.target = target;
            this.atkAction = atkAction;
            // -2 marks a run that has neither started approaching nor attacked yet.
            this.atkStep = -2;
            this.actor.StartCoroutine(this.AtkFlow());
        }
    }
}
