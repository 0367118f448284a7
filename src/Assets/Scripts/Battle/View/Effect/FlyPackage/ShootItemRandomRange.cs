/*
 * Emitter that scatters shots. The start and target settings each choose whether to keep the given
 * point or move it to a random spot within radius in the horizontal plane; the target can also be
 * placed above the start or around it.
 */
using Assets.Scripts.Battle.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class ShootItemRandomRange : ShootItem
    {
        public enum PosType
        {
            Self,
            Random,
            StartHeight,
            RandomByStart,
        }

        public int radius;
        public PosType start, target;
        public int moveHeight = 1;

        /// <summary>
        /// Offsets x and z by a random point inside a circle of the given radius; y is kept.
        /// </summary>
        private Vector3 GetRandPos(Vector3 targetPos)
        {
            Vector2 vt = UnityEngine.Random.insideUnitCircle * radius;
            targetPos.x += vt.x;
            targetPos.z += vt.y;
            return targetPos;
        }

        public override void FireFlyItem(Vector3 startPos, Vector3? targetPos, GameObject attackTarget)
        {
            if (start == PosType.Random)
            {
                startPos = GetRandPos(startPos);
            }

            Vector3? newTarget = targetPos;

            // RandomByStart aims around the already scattered start, even when no target was
            // given. The other types leave a missing target null, and Self keeps the given target.
            if (target == PosType.RandomByStart)
            {
                newTarget = GetRandPos(startPos);
            }
            else if (targetPos != null)
            {
                var p = targetPos.Value;
                if (target == PosType.Random)
                {
                    p = GetRandPos(p);
                }
                else if (target == PosType.StartHeight)
                {
                    // The target sits moveHeight straight above the start, so the shot flies
                    // vertically.
                    p = startPos;
                    p.y += moveHeight;
                }

                newTarget = p;
            }
            base.FireFlyItem(startPos, newTarget, attackTarget);
        }
    }
}
