/*
 * Keeps a single 3D arrow that points from a source transform toward a world position. Awake
 * registers the instance and hides it. All the static members go through that instance, so it must
 * exist before they are called. Each frame the arrow turns toward target, using the source's up
 * vector.
 */
using UnityEngine;

public class BattleMoveArrow3D : MonoBehaviour
{
    public static BattleMoveArrow3D instance;
   
    public Transform from;
    public Vector3 target;

    void Awake()
    {
        instance = this;
        this.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        instance = null;
    }

	void Update ()
    {
        if (from != null)
        {
            this.transform.LookAt(target, from.transform.up);
        }
	}

    /// <summary>
    /// Returns null while the arrow is hidden, and the stored target while it is shown.
    /// </summary>
    public static Vector3? GetTarget()
    {
        if (instance.gameObject.activeSelf)
        {
            return instance.target;
        }
        return null;
    }

    public static void Show(Transform from, Vector3 to)
    {
        instance.from = from;
        // Parenting at local zero keeps the arrow on the source as the source moves. The world
        // height is then matched to the source.
        instance.transform.parent = from.transform;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.position = new Vector3(instance.transform.position.x, from.position.y, instance.transform.position.z);
        instance.target = to;
        instance.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        instance.gameObject.SetActive(false);
    }

    public static bool IsShow()
    {
        return instance.gameObject.activeSelf;
    }

    /// <summary>
    /// Shows the arrow again with its previous source and target.
    /// </summary>
    public static void Show()
    {
        instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-anchors a visible arrow to a new source and keeps the same target. It does nothing while
    /// the arrow is hidden.
    /// </summary>
    public static void Change(Transform from)
    {
        if (!instance.gameObject.activeSelf)
        {
            return;
        }
        Show(from, instance.target);
    }
}
