/*
 * Keeps a UI element on its target through UIFollowTarget and also toggles two optional children,
 * "Target" and "Shield". SetHateTarget and SetShield only record the wanted state. OnUpdate
 * applies it each update together with the visibility the base class passes in. Each child is
 * looked up once on first use and cached.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.View.BattleUI
{
    public class HeadUIFollow : UIFollowTarget
    {
        /// <summary>
        /// Marks that the lookup has been done, so a missing "Target" child is not searched for on
        /// every update.
        /// </summary>
        private bool checkHateTarget = false;
        private bool hateTargetShow = false;
        private GameObject hateTarget;

        private bool checkShield = false;
        private bool shieldShow = false;
        private GameObject shield;

        public GameObject GetHateTarget()
        {
            if (hateTarget == null && !checkHateTarget)
            {
                checkHateTarget = true;
                Transform child = gameObject.transform.Find("Target");
                if (child != null)
                {
                    hateTarget = child.gameObject;
                }
            }
            return hateTarget;
        }

        public GameObject GetShield()
        {
            if (shield == null && !checkShield)
            {
                checkShield = true;
                Transform child = gameObject.transform.Find("Shield");
                if (child != null)
                {
                    shield = child.gameObject;
                }
            }
            return shield;
        }

        public void SetHateTarget(bool show)
        {
            hateTargetShow = show;
        }

        public void SetShield(bool show)
        {
            shieldShow = show;
        }

        protected override void OnUpdate(bool isVisible)
        {
            GameObject target = GetHateTarget();
            if (target != null)
            {
                // A child shows only when it is requested and the followed point is visible;
                // otherwise it is hidden.
                target.SetActive(hateTargetShow && isVisible);
            }

            GameObject shield = GetShield();
            if (shield != null)
            {
                shield.SetActive(shieldShow && isVisible);
            }
        }
    }
}
