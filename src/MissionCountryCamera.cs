/*
 * Drives the 3D camera over the mission map and keeps the camera2D transform in step with it,
 * offset 5000 units along x. StartZoomIn and Complete bring the camera to a map item and report to
 * MissionCountryView.ZoomInFinish. StartZoomOut raises the camera and reports ZoomOutFinish before
 * panning back to the map view. Move, Reset and finger drags pan inside
 * MissionCountryView.CameraRange. The fields mapItem and isZoomIn are shared by all of these:
 * mapItem records the zoomed item, and isZoomIn disables dragging. Initialize must run before
 * SetCamreaEdgeColor, because mapCamera is only fetched there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class MissionCountryCamera : MonoBehaviour
{
    // 放大時間制
    public const float zoomTime = 0.6f;
    // 放大鏡頭 位置
    private const float CAMERA_ZOOM_IN_X = 73f;
    /// <summary>
    /// Zoomed position relative to the item: x is 73 to its right (22 more when the node is
    /// locked), y is fixed at 500, and z is 400 closer than the item.
    /// </summary>
    private const float CAMERA_ZOOM_IN_Y = 500f;
    private const float CAMERA_ZOOM_IN_Z = -400f;
    // 鏡頭Z軸偏移量
    private const float cameraZAdjust = -842f;

    [SerializeField]
    private Transform camera2D;

    private Camera mapCamera;
    public Camera MapCamera { get { return mapCamera; } }

    MissionMapItem mapItem;
    bool isZoomIn;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        mapItem = null;

        if (mapCamera == null)
            mapCamera = GetComponent<Camera>();

        isZoomIn = false;
    }

    /// <summary>
    /// 設定邊緣顏色
    /// </summary>
    /// <param name="camreaEdgeColor"></param>
    public void SetCamreaEdgeColor(Color camreaEdgeColor)
    {
        mapCamera.backgroundColor = camreaEdgeColor;
    }

    /// <summary>
    /// 開始將鏡頭拉近至close的node中央
    /// </summary>
    /// <param name="_mapItem"></param>
    public void StartZoomIn(MissionMapItem _mapItem)
    {
        // Asking for the item already zoomed to does nothing, so it never gets a second
        // ZoomInFinish. ZoomOut, Reset and Move clear mapItem, which allows the same item again.
        if (_mapItem == null)
            return;

        // 若是第一次執行，或是跟上次放大的Node不一樣時
        if (mapItem != null && mapItem == _mapItem)
            return;

        mapItem = _mapItem;
        // Started by name so StartZoomOut and OnDisable can stop it with StopCoroutine("ZoomIn").
        StartCoroutine("ZoomIn");
    }

    /// <summary>
    /// 放大鏡頭: 開始與結束都有一段等待時間(緩衝後退)
    /// </summary>
    /// <returns></returns>
    IEnumerator ZoomIn()
    {
        float delay = 0.35f;

        // 將目前的y調高讓lock地圖不會閃爍
        HOTween.To(transform, delay,
            new TweenParms()
                .Prop("localPosition", new Vector3(mapItem.transform.localPosition.x + 200, 1000, mapItem.transform.localPosition.z + cameraZAdjust))
                .Ease(EaseType.Linear));

        yield return new WaitForSeconds(delay);

        // 相機放大至指定位置(y由1000-->500)
        isZoomIn = true;

        // Second stage to the zoomed position. For the same unlocked item this is (173, 500,
        // -100).
        HOTween.To(transform, zoomTime,
            new TweenParms()
                .Prop("localPosition", GetCameraZoomPos(mapItem))
                .Ease(EaseType.EaseInQuart));

        yield return new WaitForSeconds(zoomTime);

        //完成動作
        MissionCountryView.Inst.ZoomInFinish(mapItem);

        yield return null;
    }

    /// <summary>
    /// 取得相機放大的位置
    /// </summary>
    /// <param name="_mapItem"></param>
    /// <returns></returns>
    Vector3 GetCameraZoomPos(MissionMapItem _mapItem)
    {
        Vector3 pos = Vector3.zero;
        // Locked nodes shift the target 22 further on x; y and z come from the constants, not from
        // the item's own y.
        bool isLock = ExtNodeData.IsLock(_mapItem.nodeData);

        pos = (_mapItem.transform.localPosition + new Vector3(CAMERA_ZOOM_IN_X + (isLock ? 22 : 0), 0, 0));
        pos.y = CAMERA_ZOOM_IN_Y;
        pos.z = CAMERA_ZOOM_IN_Z + _mapItem.transform.localPosition.z;

        return pos;
    }

    /// <summary>
    /// 將相機縮小回當下可是範圍的整個場景
    /// </summary>
    public void StartZoomOut()
    {
        // Stopping the zoom-in first keeps both coroutines from tweening the camera at once.
        StopCoroutine("ZoomIn");
        StartCoroutine("ZoomOut");
    }

    /// <summary>
    /// 開啟地圖的檢查
    /// </summary>
    void OnEnable()
    {
        // 將這個鏡頭的資訊給 FingerGesturesModule 父物件，統一進行鏡頭的管理
        TeldatiaModuleManager.fingerGesturesModule.Set3DCamera(gameObject.GetComponent<Camera>());
        TeldatiaModuleManager.fingerGesturesModule.fingerMotionDetector.MessageTarget = gameObject;
        TeldatiaModuleManager.fingerGesturesModule.pinchRecognizer.EventMessageTarget = gameObject;
    }

    /// <summary>
    /// 關閉此地圖的檢查
    /// </summary>
    void OnDisable()
    {
        // Hands gesture events back to the gesture module's own object. HOTween.Kill() with no
        // target stops every running HOTween tween, not only this camera's.
        if (TeldatiaModuleManager.fingerGesturesModule == null)
            return;

        TeldatiaModuleManager.fingerGesturesModule.fingerMotionDetector.MessageTarget = TeldatiaModuleManager.fingerGesturesModule.gameObject;
        TeldatiaModuleManager.fingerGesturesModule.pinchRecognizer.EventMessageTarget = TeldatiaModuleManager.fingerGesturesModule.gameObject;

        HOTween.Kill();
        StopCoroutine("ZoomIn");
        StopCoroutine("ZoomOut");
    }

    /// <summary>
    /// 縮小畫面
    /// </summary>
    /// <returns></returns>
    IEnumerator ZoomOut()
    {
        // 將目前的y調高讓lock地圖不會閃爍
        HOTween.To(transform, zoomTime,
            new TweenParms()
                .Prop("localPosition", new Vector3(mapItem.transform.localPosition.x + 200, 1000, mapItem.transform.localPosition.z + cameraZAdjust))
                .Ease(EaseType.EaseInQuart));

        yield return new WaitForSeconds(zoomTime);
        // While the camera is raised, camera2D snaps to it (plus the 5000 x offset) before both
        // pan together.
        camera2D.localPosition = transform.localPosition + Vector3.right * 5000;

        Vector3 cameraPos = mapItem.transform.localPosition;
        // 將移動回來的鏡頭換回原本的位置
        isZoomIn = false;
        mapItem = null;

        // Reported before the final pan starts, and mapItem is already cleared at this point.
        MissionCountryView.Inst.ZoomOutFinish();

        // Targets are clamped to x in [-Range.x, Range.x] and z in [Range.z, Range.y]. For
        // example, an item at x 100 gives 170, kept only if Range.x ≥ 170.
        float toPosX = Mathf.Clamp(cameraPos.x + 70f, -MissionCountryView.Inst.CameraRange.x, MissionCountryView.Inst.CameraRange.x);
        float toPosZ = Mathf.Clamp(cameraPos.z + cameraZAdjust, MissionCountryView.Inst.CameraRange.z, MissionCountryView.Inst.CameraRange.y);

        HOTween.To(transform, 0.35f,
            new TweenParms()
                .Prop("localPosition", new Vector3(toPosX, 1000, toPosZ))
                .Ease(EaseType.Linear));

        HOTween.To(camera2D, 0.35f,
           new TweenParms()
               .Prop("localPosition", new Vector3(toPosX + 5000, 1000, toPosZ))
               .Ease(EaseType.Linear));
    }

    /// <summary>
    /// 直接瞬移啦近至定點的中央
    /// </summary>
    /// <param name="_mapItem"></param>
    public void Complete(MissionMapItem _mapItem)
    {
        if (_mapItem == null)
            return;

        // 若是第一次執行，或是跟上次放大的Node不一樣時
        if (mapItem != null && mapItem == _mapItem)
        {
            // Repeating the same item skips the jump but still reports ZoomInFinish.
            MissionCountryView.Inst.ZoomInFinish(mapItem);
            return;
        }

        mapItem = _mapItem;
        isZoomIn = true;

        // Jumps straight to the zoomed position with no tween and no raised first stage.
        transform.localPosition = GetCameraZoomPos(mapItem);
        MissionCountryView.Inst.ZoomInFinish(mapItem);
    }


    /// <summary>
    /// 將相機回復到輸入的地點 (目標為Grid)
    /// </summary>
    /// <param name="targetGrid"></param>
    public void Reset(Transform targetGrid)
    {
        isZoomIn = false;
        mapItem = null;

        float toPosX = Mathf.Clamp(targetGrid.localPosition.x + 70f, -MissionCountryView.Inst.CameraRange.x, MissionCountryView.Inst.CameraRange.x);
        float toPosZ = Mathf.Clamp(targetGrid.localPosition.z + cameraZAdjust, MissionCountryView.Inst.CameraRange.z, MissionCountryView.Inst.CameraRange.y);

        // Snaps both transforms to the clamped map-view position. camera2D then gets its 5000 x
        // offset.
        camera2D.localPosition = transform.localPosition = new Vector3(toPosX, 1000f, toPosZ);
        camera2D.localPosition += Vector3.right * 5000f;
    }

    /// <summary>
    /// 將相機移動至輸入的地點 (目標為Grid)
    /// </summary>
    /// <param name="targetGrid"></param>
    public IEnumerator Move(Transform targetGrid, Action callBack = null)
    {
        // A coroutine: the caller must start it. It does not stop an ongoing ZoomIn or ZoomOut.
        isZoomIn = false;
        mapItem = null;

        float toPosX = Mathf.Clamp(targetGrid.localPosition.x + 70f, -MissionCountryView.Inst.CameraRange.x, MissionCountryView.Inst.CameraRange.x);
        float toPosZ = Mathf.Clamp(targetGrid.localPosition.z + cameraZAdjust, MissionCountryView.Inst.CameraRange.z, MissionCountryView.Inst.CameraRange.y);

        HOTween.To(transform, 0.5f,
            new TweenParms()
                .Prop("localPosition", new Vector3(toPosX, 1000, toPosZ))
                .Ease(EaseType.EaseInOutQuad));

        HOTween.To(camera2D, 0.5f,
           new TweenParms()
               .Prop("localPosition", new Vector3(toPosX + 5000, 1000, toPosZ))
               .Ease(EaseType.EaseInOutQuad));

        yield return new WaitForSeconds(0.5f);

        // Runs after the 0.5 s wait, regardless of whether the tweens were killed meanwhile.
        if (callBack != null)
            callBack();
    }

    void OnFingerMove(FingerMotionEvent move)
    {
        if (move.Phase == FingerMotionPhase.Updated)
        {
            // && binds before ||, so drags are ignored when zoomed in, or when the main list is
            // shown and AngelEyeStatus returns true together.
            if (isZoomIn || MissionCountryView.Inst.isShowMainList && MissionCountryView.Inst.AngelEyeStatus())
                return;

            // Screen x maps to map x and screen y to map z.
            Vector3 target = Vector3.zero;
            target.x += move.Finger.DeltaPosition.x;
            target.z += move.Finger.DeltaPosition.y;
            //反轉
            target = (transform.localPosition - (target));

            //鏡頭移動有限制範圍
            target.x = Mathf.Clamp(target.x, -MissionCountryView.Inst.CameraRange.x, MissionCountryView.Inst.CameraRange.x);
            target.z = Mathf.Clamp(target.z, MissionCountryView.Inst.CameraRange.z, MissionCountryView.Inst.CameraRange.y);

            // camera2D follows every drag step with its 5000 x offset.
            camera2D.localPosition = transform.localPosition = target;
            camera2D.localPosition += Vector3.right * 5000f;
        }
    }
}
