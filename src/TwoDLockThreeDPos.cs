/*
 * Each frame keeps this object over a 3D target by projecting the target through the 3D camera
 * into viewport space and back out through the 2D camera, flattening z to 0.
 */
using UnityEngine;

public class TwoDLockThreeDPos : MonoBehaviour
{
    public Camera twoCamera;
    public Camera threeCamera;

    public GameObject threeTarget;

    Vector3 twoPos;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // If any reference is unset, the position is left unchanged.
        if ( twoCamera == null || threeCamera == null || threeTarget == null)
            return;

        Vector3 targetPoint = threeCamera.WorldToViewportPoint(threeTarget.transform.position);


        targetPoint = twoCamera.ViewportToWorldPoint(targetPoint);
        gameObject.transform.position = new Vector3(targetPoint.x, targetPoint.y, 0f);
    }
}
