/*
 * Fans shots out around the owner's facing. Each target lies one unit from the start, turned by
 * fireDAngle times an index that alternates sides: shot counts 0, 1, 2, 3, 4 give steps 0, -1, 1,
 * -2, 2.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class ShootItemSector : ShootItem
    {
        public float fireDAngle;

        public override Vector3? GetTargetPos()
        {
            int sign = 0;
            if (shootCount % 2 == 0)
            {
                sign = shootCount / 2;
            }
            else
            {
                sign = -(shootCount / 2 + 1);
            }

            var turn = Quaternion.Euler(0, fireDAngle * sign, 0);
            return startPos + (turn * actor.transform.forward);
        }
    }
}
