/*
 * Turns this object every frame to face the main camera, using the camera's up vector.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;
    void Start()
    {
        // Replaces any camera assigned in the inspector with Camera.main.
        m_Camera = Camera.main;
    }

    void Update()
    {
        transform.LookAt(m_Camera.transform.position, m_Camera.transform.up);
    }
}
