/*
 * Swings a projectile around a vertical axis through its parent, its start or its target at
 * setAngle times speed degrees per second. Unless loop is set, it ends after turning setAngle
 * degrees in total, and the base lifetime and distance limits also apply.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemRotateAround : FlyItem
    {
        public float distance = 5;

        public float setAngle = 45;

        public bool local;

        public bool loop;

        public FlyItemRotateAround()
        {
        }

        public override void Fire(Actor actor, AttStateValue attValue, Vector3 currentPos, GameObject target, Vector3? tp = null, float speed = -1)
        {
            base.Fire(actor, attValue, currentPos, target, tp, speed);
            // Base Fire has already turned the item toward its target, so this offset places it
            // distance units ahead along that line before circling begins.
            transform.position += transform.forward * distance;
        }

        public override void Move()
        {
            var moveAngle = setAngle * speed * Time.deltaTime;
            tempRotate += moveAngle;
            if (startType == StartType.Self)
            {
                // local pivots around the parent transform, so the item needs a parent.
                if (local)
                {
                    transform.RotateAround(transform.parent.position, Vector3.up, moveAngle);
                }
                else
                {
                    transform.RotateAround(startPos, Vector3.up, moveAngle);
                }
            }
            else if (startType == StartType.Target)
            {
                if (local)
                {
                    transform.RotateAround(transform.parent.position, Vector3.up, moveAngle);
                }
                else
                {
                    transform.RotateAround(targetPos, Vector3.up, moveAngle);
                }
            }
        }

        public override bool IsOver()
        {
            if (!loop)
            {
                // With setAngle 45 and speed 10, the item turns 450 degrees per second and,
                // without loop, ends after about 0.1 seconds.
                if (tempRotate >= setAngle)
                {
                    return true;
                }
            }

            return base.IsOver();
        }
    }
}
