/*
 * Homing projectile. Fire falls back to the owner's attack target. Each step turns the item toward
 * that target's current position by at most setAngle degrees per second, then moves it forward by
 * speed times frame time.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemTrack : FlyItem
    {
        public float maxTrackAngle = 180;

        public float setAngle = 45;

        public FlyItemTrack()
        {
        }

        public override void Fire(Actor actor, AttStateValue attValue, Vector3 currentPos, GameObject target, Vector3? tp = null, float speed = -1)
        {
            if (target == null && actor.GetAttackTarget() != null)
            {
                target = actor.GetAttackTarget().gameObject;
            }
            base.Fire(actor, attValue, currentPos, target, tp, speed);
        }

        public override void Move()
        {
            // Without a target the item neither moves nor adds to runDistance, so only its
            // lifetime can end it.
            if (target == null)
            {
                return;
            }

            Vector3 vt = target.transform.position;
            var stepDistance = speed * Time.deltaTime;
            runDistance += stepDistance;

            Vector3 importForward = vt - transform.position;
            if (!IsYMove)
            {
                // With IsYMove false, the homing ignores height differences.
                importForward.y = 0;
            }

            // The item turns only while the target lies within maxTrackAngle degrees of its
            // facing; the default of 180 covers nearly every direction.
            if (Vector3.Angle(transform.forward, importForward) < maxTrackAngle)
            {
                // setAngle is in degrees per second here, and the turn each step is scaled by the frame time.
                Vector3 v = Vector3.RotateTowards(transform.forward, importForward, setAngle * Mathf.Deg2Rad * Time.deltaTime, stepDistance);
                transform.rotation = Quaternion.LookRotation(v);
            }
            
            transform.Translate(transform.forward * stepDistance, Space.World);
        }
    }
}
