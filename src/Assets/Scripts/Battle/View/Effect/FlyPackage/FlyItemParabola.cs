/*
 * Arcs a projectile toward its target position. Each step it faces the target and then pitches
 * upward in proportion to the remaining distance, and it ends within 0.2 units of the target or by
 * the base limits.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemParabola : FlyItem
    {
        public float setAngle = 45;

        public FlyItemParabola()
        {
        }

        public override bool IsOver()
        {
            if (Vector3.Distance(transform.position, targetPos) < 0.2f)
            {
                return true;
            }
            return base.IsOver();
        }

        public override void Move()
        {
            Vector3 vt = targetPos;
            transform.LookAt(vt);
            var moveForce = speed * Time.deltaTime;
            runDistance += moveForce;
            // With setAngle 45, at full distance the pitch is 45, clamped to 42 degrees upward;
            // halfway it is 22.5, and it flattens as the item closes in.
            var at = Mathf.Min(1f, Vector3.Distance(transform.position, vt) / targetDistance) * setAngle;
            transform.rotation *= Quaternion.Euler(Mathf.Clamp(-at, -42, 42), 0, 0);
            transform.Translate(transform.forward * moveForce, Space.World);
        }
    }
}
