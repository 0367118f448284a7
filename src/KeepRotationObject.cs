/*
 * Spins its object around its local up axis at rotationSpeed degrees per second while isRotating
 * is set.
 */
using UnityEngine;

public class KeepRotationObject : MonoBehaviour
{
    [Tooltip("是否開始旋轉")]
    public bool isRotating;
    [Tooltip("順時針每秒轉多少度")]
    public float rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        }
    }
}
