using UnityEngine;

public class EffectRotationWithCenter : MonoBehaviour
{
    [Tooltip("特效物件")]
    public GameObject effectObj;

    [Tooltip("以此中心公轉")]
    public Transform centerPoint;

    [Tooltip("生成與中心的距離")]
    public float distance = 0;

    [Tooltip("旋轉速度")]
    public float rotationSpeed = 0;

    private bool isRotation = false;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isRotation){
            // rotationSpeed is in degrees per frame, not per second, so the speed depends on frame
            // rate.
            effectObj.transform.RotateAround(centerPoint.position, Vector3.up, rotationSpeed); // rotate around the axis running through the origin point parallel to 'up'
        }
    }

    void OnGUI()
    {
        if (GUILayout.Button("Play"))
        {
            if (effectObj != null)
            {
                isRotation = false;
            }
            SetEffect();
        }
    }


    void SetEffect()
    {
        //設定一開始在display圓心套出距離
        Vector3 centerVector = centerPoint.forward * distance;
        // The start point is centerPoint.forward times distance from centerPoint.
        effectObj.transform.position = centerPoint.position + centerVector;
        isRotation = true;
    }
}
