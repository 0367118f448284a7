/*
 * Defensive projectile: when a collider on another FlyItem, or on its children, enters it, this
 * item plays its own hit effects and ends that other item, while it stays in flight itself.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using UnityEngine;

namespace Assets.Scripts.Battle.View.Effect.FlyPackage
{
    public class FlyItemDef : FlyItem
    {
        public FlyItemDef()
        {
        }

        private void OnTriggerEnter(Collider other)
        {
            var flyItem = other.GetComponentInParent<FlyItem>();
            if (flyItem != null)
            {
                CreateHitEffect();
                flyItem.Over();
            }
        }
    }
}
