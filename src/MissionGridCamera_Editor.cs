/*
 * Moves the editor camera in response to finger drags and pinches. editorMode, set by SetMode,
 * decides which axes both handlers use. In NormalMap mode the camera sits high and tilts 50° down,
 * so dragging moves it across the x/z plane and pinching changes its height. In any other mode it
 * faces straight ahead, so dragging moves it in x/y and pinching changes its depth.
 */
using UnityEngine;

public class MissionGridCamera_Editor : MonoBehaviour {
    [SerializeField] Camera missionEditorCamera;    

    MissionGridMapManager_Editor.EditorMode editorMode;

    //===================================================================================
    public Camera GetCamera() { return missionEditorCamera; }
    //===================================================================================
    public void SetMode( MissionGridMapManager_Editor.EditorMode _editorMode )
    {
        editorMode = _editorMode;

        if ( editorMode == MissionGridMapManager_Editor.EditorMode.NormalMap) {
            // Height 1000, pulled back 800, looking down over the map.
            transform.localPosition = new Vector3(0f, 1000f, -800f);
            transform.localRotation = Quaternion.Euler( new Vector3(50f, 0f, 0f) );
        }
        else {
            // No rotation; a flat front view at depth -1060.
            transform.localPosition = new Vector3(90f, -40f, -1060f);
            transform.localRotation = Quaternion.Euler( new Vector3(0f, 0f, 0f) );
        }
    }
    //===================================================================================
    void OnFingerMove( FingerMotionEvent move )
    {
        // Only the Updated phase moves the camera, so the start and end of a drag have no effect.
        if ( move.Phase == FingerMotionPhase.Updated ) {
            var moveRange = Vector3.zero;
            float delta = move.Finger.DeltaPosition.y;
            if ( editorMode == MissionGridMapManager_Editor.EditorMode.NormalMap ) {
                moveRange.z += delta;
            }
            else {
                moveRange.y += delta;
            }
            
            delta = move.Finger.DeltaPosition.x;
            moveRange.x += delta;
            
            // Subtracting the drag moves the camera against the finger, so the scene appears to
            // follow it.
            transform.localPosition -= moveRange;
        }
    }
    //===================================================================================
    void OnPinch( PinchGesture gesture )
    {
        if (gesture.Phase == ContinuousGesturePhase.Updated) {
            Vector3 zoomaVec = transform.localPosition;
            // The pinch delta is doubled to speed up zooming.
            float zoomDelta = gesture.Delta * 2f;
            
            if ( editorMode == MissionGridMapManager_Editor.EditorMode.NormalMap ) {
                zoomaVec.y -= zoomDelta;
                // With height 1000 and delta 10, y becomes 980; the height is kept between 500 and
                // 1800.
                zoomaVec.y = Mathf.Clamp(zoomaVec.y, 500, 1800);
            }
            else {
                zoomaVec.z += zoomDelta;
                // Depth is kept between -3000 (farthest) and -350 (nearest).
                zoomaVec.z = Mathf.Clamp(zoomaVec.z, -3000, -350);
            }

            transform.localPosition = zoomaVec;
        }
    }
    //===================================================================================

}
