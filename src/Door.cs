/*
 * Keeps the bound collider's enabled state in step with this component's own enabled state, and
 * ignores a missing collider.
 */
using UnityEngine;

public class Door : MonoBehaviour {

    public int index;
    [Tooltip("綁定的控制器")]
    public Collider collider;

    void OnEnable()
    {
        if (collider)
        {
            collider.enabled = true;
        }
    }

    void OnDisable()
    {
        if (collider)
        {
            collider.enabled = false;
        }
    }
}
