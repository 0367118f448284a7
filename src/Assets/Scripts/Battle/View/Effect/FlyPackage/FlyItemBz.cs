/*
 * Moves a projectile along a quadratic Bezier curve in the XZ plane from its start to its target,
 * keeping its height. A random sideways bend is chosen on each Fire, and once the straight-line
 * distance is covered the item continues straight along its facing.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemBz : FlyItem
    {
        private const float Curvature = 5f;//曲率

        float[] bx, bz;
        public override void InitTemp()
        {
            base.InitTemp();
            // base.InitTemp clears runDistance; the curve is built from startPos and targetPos,
            // which Fire sets before calling InitTemp.
            initBzPoint(startPos, targetPos);
        }

        public override void Move()
        {
            // When targetDistance is 0, as with StartType.Target, this branch is always taken, so
            // BzMove never divides by zero. The curve never rotates the item, so the straight leg
            // follows the facing set in Fire.
            if (runDistance >= targetDistance)
            {
                var moveForce = speed * Time.deltaTime;
                runDistance += moveForce;
                var v = transform.forward * moveForce;
                transform.Translate(v, Space.World);
            }
            else
            {
                BzMove();
            }
        }

        private void initBzPoint(UnityEngine.Vector3 startPos, UnityEngine.Vector3 targetPos)
        {
            Vector3 pos1 = startPos;
            Vector3 pos3 = targetPos - pos1;
            Vector3 pos2 = pos3 * 0.3f + pos1;
            // The control point lies 30% of the way to the target, pushed perpendicular in the
            // horizontal plane: from (0,0,0) to (10,0,0) it sits at x 3, with z between -5 and 5.
            Vector3 p0 = Quaternion.AngleAxis(90, Vector3.up) * (pos2 - pos1);
            Vector3 controlPoint = pos2 + p0.normalized * UnityEngine.Random.Range(5.0f, -5.0f);
            if (bx == null)
            {
                bx = new float[3];
            }
            bx[0] = pos1.x;
            bx[1] = controlPoint.x;
            bx[2] = targetPos.x;
            if (bz == null)
            {
                bz = new float[3];
            }
            bz[0] = pos1.z;
            bz[1] = controlPoint.z;
            bz[2] = targetPos.z;
        }

        private void BzMove()
        {
            var moveForce = speed * Time.deltaTime;
            runDistance += moveForce;
            // For that example, at t 0.5, x = 0.25·0 + 0.5·3 + 0.25·10 = 4.
            float t = runDistance / targetDistance;
            float x = BezierFunc(t, bx);
            float z = BezierFunc(t, bz);
            transform.position = new Vector3(x, transform.position.y, z);
        }
        float BezierFunc(float t, float[] points)
        {
            float p1 = points[0];
            float p2 = points[1];
            float p3 = points[2];
            return (1 - t) * (1 - t) * p1 + 2 * t * (1 - t) * p2 + t * t * p3;
        }
    }
}
