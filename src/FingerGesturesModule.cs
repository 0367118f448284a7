/*
 * Looks up the gesture recognizers and detectors on the same GameObject at Start and caches them
 * in public fields. It installs a global touch filter that rejects any touch whose ray from
 * Camera.main hits a collider, so gestures only register over empty 3D space. Set3DCamera swaps
 * the camera that the ScreenRaycaster uses first.
 */
using System.Linq;
using UnityEngine;

public class FingerGesturesHandler : MonoBehaviour
{
 
}

public class FingerGesturesModule : TeldatiaModule
{
    public ScreenRaycaster screenRaycaster     = null; 
    public TapRecognizer tapRecognizer1        = null;
    public TapRecognizer tapRecognizer2        = null;
    public FingerMotionDetector fingerMotionDetector = null;
    public FingerDownDetector fingerDownDetector = null;
    public FingerUpDetector fingerUpDetector   = null;
    public FingerGestures fingerGestures       = null;
    public PointCloudRegognizer pointCloudRegognizer = null;
    public PinchRecognizer pinchRecognizer     = null;
    public SwipeRecognizer swipeRecognizer     = null;
    public LongPressRecognizer longPressRecognizer = null;

    void Start()
    {

        this.fingerGestures = this.gameObject.GetComponent< FingerGestures >();
        
        this.screenRaycaster = this.gameObject.GetComponent< ScreenRaycaster >();
        // The two TapRecognizers are told apart by RequiredTaps; a field is null when no
        // recognizer matches, and the first match is used when several do.
        this.tapRecognizer1 = this.gameObject.GetComponents< TapRecognizer >().FirstOrDefault(x => x.RequiredTaps == 1);
        this.tapRecognizer2 = this.gameObject.GetComponents< TapRecognizer >().FirstOrDefault(x => x.RequiredTaps == 2);
        this.fingerMotionDetector = this.gameObject.GetComponent< FingerMotionDetector >();
        this.fingerDownDetector = this.gameObject.GetComponent< FingerDownDetector >();
        this.fingerUpDetector = this.gameObject.GetComponent< FingerUpDetector >();
        this.pointCloudRegognizer = this.gameObject.GetComponent< PointCloudRegognizer >();
        this.pinchRecognizer = this.gameObject.GetComponent< PinchRecognizer >();
        this.swipeRecognizer = this.gameObject.GetComponent< SwipeRecognizer >();
        this.longPressRecognizer = this.gameObject.GetComponent< LongPressRecognizer >();

        // GlobalTouchFilter is static, so the Start that runs last sets the filter for all
        // gestures.
        FingerGestures.GlobalTouchFilter = ShouldProcessTouch;
    }

    private bool ShouldProcessTouch(int fingerIndex, Vector2 position)
    {
        // Uses Camera.main rather than the raycaster's cameras and casts with no distance limit; a
        // touch over any collider returns false and is ignored.
        var ray = Camera.main.ScreenPointToRay(position);
        var raycast = Physics.Raycast(ray, float.PositiveInfinity);
        return !raycast;
    }

    public void Set3DCamera(Camera camera)
    {
        // A null camera is ignored; the raycaster needs at least one entry in Cameras for the
        // assignment to succeed.
        if(camera == null)  return;
        GetComponent<ScreenRaycaster>().Cameras[0] = camera;
    }
}
