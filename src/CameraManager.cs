/*
 * Owns the battle camera rig. It follows a chosen actor each frame and builds a hidden SubCamera
 * child used for color correction. It also offers coroutines that tween a camera's position,
 * rotation and field of view, and forwards shake requests to the rig's CameraShake or to the
 * ultimate camera set through SetUltCamera. A static instance is set in Awake and cleared in
 * OnDestroy. Following moves the rig so its center transform approaches the actor;
 * MoveTargetToCenter and its immediate form stop following before they move.
 */
using System.Collections;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraManager : Assets.Scripts.Battle.BaseComponet
{
	public static CameraManager instance;

    public Camera mainCamera;

    public Transform center;
    public float speed = 8f;

    public float FovOriginal = 18;
    public float FovZoomIn = 10;
    public float FovZoomOut = 21;

    private bool zoomIn;

    /// <summary>
    /// Child of the main camera that renders only the SubCamera layer at one depth higher, clearing
    /// depth only, so it draws over the main image.
    /// </summary>
    private Camera subCamera;
    private GameObject ultCamera;
    private CameraShake tempShake;

    /// <summary>
    /// Actor the rig follows in Update; null stops following.
    /// </summary>
    public Actor actor { get; private set; }
    /// <summary>
    /// Looked up on each access from the current ultCamera, so it is null until SetUltCamera is
    /// called.
    /// </summary>
    private CameraShake tempUltShake
    {
        get
        {

            return ultCamera == null ? null : ultCamera.GetComponent<CameraShake>();

        }
    }
    /// <summary>
    /// mainCamera must already be assigned, because the sub camera is parented to it and configured
    /// from it here. The sub camera starts inactive until StartColorCorrection enables it.
    /// </summary>
    void Awake()
	{
		instance = this;

        //set SubCamera
        int mask = 1 << LayerMask.NameToLayer("SubCamera");

        GameObject goSubCamera = new GameObject("SubCamera");
        goSubCamera.gameObject.SetActive(false);

        goSubCamera.transform.parent = mainCamera.transform;

        subCamera = goSubCamera.AddComponent<Camera>();
        subCamera.transform.localPosition = Vector3.zero;
        subCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);

        subCamera.cullingMask = mask;
        subCamera.clearFlags = CameraClearFlags.Depth;
        subCamera.orthographic = mainCamera.orthographic;
        subCamera.fieldOfView = mainCamera.fieldOfView;
        subCamera.depth = mainCamera.depth + 1;

        tempShake = GetComponent<CameraShake>();

        gameObject.AddComponent<GestureManager>();
	}

	// Use this for initialization
	void Start ()
    {
		
	}

    /// <summary>
    /// The rig position becomes the start point minus center's local offset; a point at (10,0,5)
    /// with an offset of (0,0,2) gives (10,0,3).
    /// </summary>
    public void SetStartPos( CrossAreaPoint start)
    {
        transform.position = start.transform.position - center.transform.localPosition;
    }


    public void OnDestroy()
    {
        instance = null;
    }
	
	// Update is called once per frame
	public virtual void Update ()
    {
        if (actor == null)
        {
            return;
        }
        // moveTo center
        Vector3 dv = actor.transform.position - center.position;
        float ds = dv.magnitude;
        if (ds >= 0.2f)
        {
            transform.position += dv * speed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Drops the SubCamera layer from the main camera and turns on the curves effect, so objects on
    /// that layer are drawn by the sub camera without the correction.
    /// </summary>
    public void StartColorCorrection()
    {
        int mask = 1 << LayerMask.NameToLayer("SubCamera");
        mainCamera.cullingMask &= ~mask;

        mainCamera.GetComponent<ColorCorrectionCurves>().enabled = true;
        subCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverses StartColorCorrection by putting the layer back on the main camera and turning the
    /// effect and the sub camera off.
    /// </summary>
    public void CloseColorCorrection()
    {
        int mask = 1 << LayerMask.NameToLayer("SubCamera");
        mainCamera.cullingMask |= mask;

        mainCamera.GetComponent<ColorCorrectionCurves>().enabled = false;
        subCamera.gameObject.SetActive(false);
    }

    public void EnableMoving(Actor a)
    {
        actor = a;
    }

	/// <summary>
	/// 开启关闭主攝影機的相机
	/// </summary>
	public void EnableMainCamera( bool bEnable )
	{
		mainCamera.enabled = bEnable;
	}
	/// <summary>
	/// 移動攝影機到指定位置和方向上 參數：移動對象 持續時間
	/// </summary>
    public IEnumerator MoveTargetToMainCameraPos(Transform moveTrans, float seconds)
    {
        Vector3 from = moveTrans.position;
        Quaternion fromQ = moveTrans.rotation;

        Vector3 toP = mainCamera.gameObject.transform.position;
        Quaternion toQ = mainCamera.gameObject.transform.rotation;

        Camera moveCamera = moveTrans.gameObject.GetComponent<Camera>();

        float fromField = moveCamera.fieldOfView;
        float toField = mainCamera.fieldOfView;
        int cullmask = moveCamera.cullingMask;
        moveCamera.CopyFrom(mainCamera);
        moveCamera.fieldOfView = fromField;
        moveCamera.cullingMask = cullmask;


        float t = 0f;
        do
        {
            t += Time.deltaTime;
            float f = t / seconds;
            moveTrans.position = Vector3.Lerp(from, toP, f);
            moveTrans.rotation = Quaternion.Lerp(fromQ, toQ, f);
            moveCamera.fieldOfView = Mathf.Lerp(fromField, toField, f);

            yield return null;
        }

        while (t <= seconds);
    }
	/// <summary>
	/// 移動攝影機到指定位置和方向上 參數：移動對象 起始位置 結束目標 結束位置 持續時間
	/// </summary>
    public IEnumerator LookAtTargetAndMovePosition(Transform cameraTransform,Vector3 from, Transform lookAt,Vector3 to, float seconds)
    {
		float t =0f;
        do
        {
            t += Time.deltaTime;
            float f = t / seconds;
            cameraTransform.position = Vector3.Lerp(from, to, f);
            cameraTransform.LookAt(lookAt);
            yield return null;
        }

        while (t <= seconds);
    }
	/// <summary>
	/// 移動攝影機到播放指定震動動畫
	/// </summary>
    public void Shake(int index)
    {
        tempShake.Shake(index);
    }
    /// <summary>
    /// 移動攝影機到播放指定震動動畫 參數：震動力量
    /// </summary>
    public void ShakeTheCamera(float power = 1)
    {
        tempShake.ShakeTheCamera(power, CameraShake.Axis.Z);
    }
    /// <summary>
    /// 停止播放震動動畫
    /// </summary>
    public void StopShakingTheCamera()
    {
        tempShake.StopShakingTheCamera();
    }

    /// <summary>
    /// 必殺技使用的震動動畫 參數：震動力量 震動時間 震動最大角度 震動最小角度
    /// </summary>
    public void ShakeTheUltCamera(float power, float shake_Time, Vector3 degree_Max, Vector3 degree_Min)
    {
        if (tempUltShake == null)
        {
            return;
        }
        tempUltShake.ShakeTheCamera(power, shake_Time, degree_Max, degree_Min);
    }

    /// <summary>
    /// 必殺技使用的震動動畫 參數：震動力量
    /// </summary>
    public void ShakeTheUltCamera(float power=1f)
    {
        if (ultCamera == null)
        {
            
            return;
        }
        ultCamera.GetComponent<CameraShake>().ShakeTheCamera(power,CameraShake.Axis.Z);
    }
    /// <summary>
    /// 移動攝影機到英雄
    /// </summary>
    public virtual IEnumerator MoveTargetToCenter(Transform target)
    {
        float t = 0f;
        while(true)
        {
            // stopMoving
            EnableMoving(null);

            // moveTo center
            Vector3 dv = target.transform.position - center.position;
            float ds = dv.magnitude;

            t += Time.deltaTime;

            if(ds >= 0.2f)
            {
                transform.position += dv * speed * Time.deltaTime;
                yield return null;
            }
            else
            {
                yield break;
            }
        } 
    }
    /// <summary>
    /// 移動攝影機到英雄立即執行
    /// </summary>
    public void MoveTargetToCenterImmediately(Transform target)
    {
        // stopMoving
        EnableMoving(null);

        // moveTo center
        Vector3 dv = target.transform.position - center.position;
        float ds = dv.magnitude;

        transform.position += dv;

    }

    /// <summary>
    /// 設置必殺技攝影機
    /// </summary>
    public void SetUltCamera(GameObject ultCamera)
    {
        if (ultCamera == null)
        {
            return;
        }
        this.ultCamera = ultCamera;
    }
}
