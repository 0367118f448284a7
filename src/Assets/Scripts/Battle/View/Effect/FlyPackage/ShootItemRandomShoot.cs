/*
 * Emitter that fires untargeted shots from random offsets around its start point at random speeds.
 * Because it passes no target object or position, each FlyItem falls back to a point along the
 * owner's forward.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class ShootItemRandomShoot : ShootItem
    {
        public float startSpeed;
        public float endSpeed;
        public Vector3 randomVectorStart;
        public Vector3 randomVectorEnd;

        public override Vector3 GetStartPos()
        {
            Vector3 vt;
            // Each axis is drawn separately between the matching components of the two vectors.
            vt.x = UnityEngine.Random.Range(randomVectorStart.x, randomVectorEnd.x);
            vt.y = UnityEngine.Random.Range(randomVectorStart.y, randomVectorEnd.y);
            vt.z = UnityEngine.Random.Range(randomVectorStart.z, randomVectorEnd.z);
            return startPos + vt;
        }

        public override void FireFlyItem(Vector3 startPos, Vector3? targetPos, GameObject attackTarget)
        {
            FlyItemManager.Instance.PlayEffect(assetId, startPos, fireParent, null, (gb) =>
            {
                var flyItem = gb.GetComponent<FlyItem>();
                flyItem.Fire(actor, attStateValue, startPos, null, targetPos, GetSpeed());
            });
        }

        public override Vector3? GetTargetPos()
        {
            return null;
        }

        public override float GetSpeed()
        {
            // Drawn for each shot, so every projectile in a round can fly at a different speed.
            return UnityEngine.Random.Range(startSpeed, endSpeed);
        }
    }
}
