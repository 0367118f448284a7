using UnityEngine;

namespace Assets.Scripts.Battle.View.ActorPackage
{
    /// <summary>
    /// The area an actor searches for targets in, a collider under the actor.
    /// </summary>
    public class SearchRange : MonoBehaviour
    {
        public float GetRadius()
        {
            return FindRange.RangeRadius(gameObject);
        }
    }
}
