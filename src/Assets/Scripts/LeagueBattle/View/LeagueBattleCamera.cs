using Assets.Scripts.LeagueBattle.Event;
using UnityEngine;

namespace Assets.Scripts.LeagueBattle.View
{
    /// <summary>
    /// The camera over the territory map. Finger drags are sent to the controller, whose state
    /// decides whether to move the camera; moves stay inside the map texture.
    /// </summary>
    public class LeagueBattleCamera : BaseComponet
    {
        private float rangeX;
        private float rangeZ;
        private Vector3 center;

        void Start()
        {
            center = transform.localPosition;
            addNotify(BaseApp.GetControl().OnNotification);
        }

        /// <summary>
        /// Sets the movable range from the map texture's size, less half the camera's view.
        /// </summary>
        public void Initialize(int width, int height)
        {
            Camera cam = GetComponent<Camera>();
            float halfHeight = cam != null && cam.orthographic ? cam.orthographicSize : 0;
            float halfWidth = cam != null ? halfHeight * cam.aspect : 0;
            rangeX = Mathf.Max(0, width / 2f - halfWidth);
            rangeZ = Mathf.Max(0, height / 2f - halfHeight);
        }

        void OnFingerMove(FingerMotionEvent move)
        {
            notify(OnFingerMoveEvent.GetInstance(move));
        }

        public void MoveCamera(FingerMotionEvent move)
        {
            if (move.Phase != FingerMotionPhase.Updated)
                return;
            Vector3 target = transform.localPosition;
            target.x -= move.Finger.DeltaPosition.x;
            target.z -= move.Finger.DeltaPosition.y;
            target.x = Mathf.Clamp(target.x, center.x - rangeX, center.x + rangeX);
            target.z = Mathf.Clamp(target.z, center.z - rangeZ, center.z + rangeZ);
            transform.localPosition = target;
        }
    }
}
