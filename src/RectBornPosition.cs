/*
 * Picks spawn points inside the box collider on this object while avoiding the boxes on its
 * children. Awake caches the root box as the allowed area and the child boxes as excluded areas,
 * then disables them all. GetRandomPosition samples x and z from that cache and keeps this
 * object's height.
 */
using System.Linq;
using UnityEngine;

public class RectBornPosition : MonoBehaviour {
    [Tooltip("出生點索引值")]
    public int index;
    private Bounds inclusion;

    private Bounds[] exclusion;

    private void Awake()
    {
        BoxCollider[] childBoxColliders = GetComponentsInChildren<BoxCollider>(true);
        // Needs a BoxCollider on this GameObject itself; without one, FirstOrDefault yields null
        // and reading bounds throws.
        inclusion = childBoxColliders.FirstOrDefault(x => x.gameObject == gameObject).bounds;
        exclusion = childBoxColliders.Where(x => x.gameObject != gameObject).Select(x => x.bounds).ToArray();
        foreach(var box in childBoxColliders)
        {
            box.enabled = false;
        }
    }

    public Vector3 GetRandomPosition()
    {
        Vector3 result = transform.position;
        var random = Range();
        result.x = random.x;
        result.z = random.z;

        return result;
    }

    public Vector3 GetCenterPosition()
    {
        Vector3 result = transform.position;
        result.x = transform.position.x;
        result.z = transform.position.z;

        return result;
    }

    Vector3 Range()
    {
        var min = inclusion.min;
        var max = inclusion.max;
        Vector3 offset = Vector3.zero;
        bool isInExclusion = false;
        // Redraws until the point lies outside every exclusion box. Setting y to each box's centre
        // lets only x and z decide. If the exclusions cover the whole area, this never ends.
        do
        {
            offset = new Vector3(
                Random.Range(min.x, max.x), 
                0, 
                Random.Range(min.z, max.z));
            isInExclusion = false;
            foreach(var item in exclusion)
            {
                offset.y = item.center.y;
                isInExclusion = item.Contains(offset);
                if (isInExclusion)
                {
                    break;
                }
            }
        } while (isInExclusion);

        return offset;
    }
}
