using System.Collections.Generic;
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// An attack or skill range under an actor: a trigger collider that is shown while the attack
    /// runs, with how the actor closes in on its target for that attack.
    /// </summary>
    public class FindRange : MonoBehaviour
    {
        public enum RangeType
        {
            None,
            Att01,
            Att02,
            Att03,
            Skill01,
            Skill02,
            Skill03,
            Skill04,
            Skill05,
        }

        public enum MoveType
        {
            /// <summary>Attack at once, then dash forward for moveTime at speed after delayTime.</summary>
            MoveToTarget,
            /// <summary>Run to the target until it is inside the range, then attack.</summary>
            FindToAtk,
            /// <summary>Attack, then jump next to the target after delayTime.</summary>
            InstantMove,
            /// <summary>Attack where the actor stands when the target is in range.</summary>
            InRangeAtk,
            /// <summary>Attack where the actor stands.</summary>
            AtkNow,
        }

        public RangeType rangeType;
        public MoveType moveType = MoveType.AtkNow;
        public float delayTime;
        public float moveTime;
        public float speed;

        private readonly List<Collider> triggers = new List<Collider>();

        void OnDisable()
        {
            triggers.Clear();
        }

        void OnTriggerEnter(Collider other)
        {
            if (!triggers.Contains(other))
                triggers.Add(other);
        }

        void OnTriggerExit(Collider other)
        {
            triggers.Remove(other);
        }

        /// <summary>
        /// True while the target's collider is inside the shown range.
        /// </summary>
        public bool IsTrigger(Actor target)
        {
            if (target == null)
                return false;
            Collider collider = target.GetActorView().GetColider();
            return collider != null && triggers.Contains(collider);
        }

        /// <summary>
        /// True when the collider overlaps the range's collider.
        /// </summary>
        public bool IsIntersects(Collider target)
        {
            Collider own = GetComponent<Collider>();
            if (own == null || target == null)
                return false;
            return own.bounds.Intersects(target.bounds);
        }

        /// <summary>
        /// True when the collider's centre is within the range's radius (plus the collider's own
        /// half width) on the ground plane; works while the range is hidden.
        /// </summary>
        public bool IsInRange(Collider target)
        {
            if (target == null)
                return false;
            Vector3 center = target.bounds.center;
            Vector3 own = transform.position;
            center.y = 0;
            own.y = 0;
            return Vector3.Distance(center, own) <= GetRadius() + target.bounds.extents.x;
        }

        public float GetRadius()
        {
            return RangeRadius(gameObject);
        }

        /// <summary>
        /// The radius of the sphere collider on the object, scaled; half the larger ground side of
        /// any other collider.
        /// </summary>
        public static float RangeRadius(GameObject go)
        {
            Vector3 scale = go.transform.lossyScale;
            SphereCollider sphere = go.GetComponent<SphereCollider>();
            if (sphere != null)
                return sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box != null)
                return Mathf.Max(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.z * scale.z)) / 2f;
            return 0f;
        }
    }
}
