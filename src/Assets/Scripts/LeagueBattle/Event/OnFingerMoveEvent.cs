using System;

namespace Assets.Scripts.LeagueBattle.Event
{
    /// <summary>
    /// Carries a finger drag on the league battle map to the controller.
    /// </summary>
    public class OnFingerMoveEvent : EventArgs
    {
        public FingerMotionEvent moveEvent;

        private static OnFingerMoveEvent instance;

        /// <summary>
        /// Hands back one shared instance with its moveEvent replaced.
        /// </summary>
        public static OnFingerMoveEvent GetInstance(FingerMotionEvent moveEvent)
        {
            if (instance == null) instance = new OnFingerMoveEvent();

            instance.moveEvent = moveEvent;

            return instance;
        }
    }
}
