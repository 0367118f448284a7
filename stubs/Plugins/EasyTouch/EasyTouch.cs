// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the static touch events src subscribes to. There is no touch
// screen here: an event fires only when code raises it with RaiseEvent.
namespace HedgehogTeam.EasyTouch
{
	public class EasyTouch : UnityEngine.MonoBehaviour
	{
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void TouchUpHandler(Gesture gesture);
		public delegate void LongTapHandler(Gesture gesture);
		public delegate void DoubleTapHandler(Gesture gesture);

		public enum EvtType
		{
			On_TouchDown,
			On_TouchUp,
			On_LongTap,
			On_DoubleTap
		}

		public static event TouchDownHandler On_TouchDown;
		public static event TouchUpHandler On_TouchUp;
		public static event LongTapHandler On_LongTap;
		public static event DoubleTapHandler On_DoubleTap;

		private static float longTapTime = 1f;

		/// <summary>Seconds a finger must stay down for a long tap.</summary>
		public static void SetLongTapTime(float time)
		{
			longTapTime = time;
		}

		public static void RaiseEvent(EvtType evnt, Gesture gesture)
		{
			switch (evnt)
			{
				case EvtType.On_TouchDown:
					if (On_TouchDown != null) On_TouchDown(gesture);
					break;
				case EvtType.On_TouchUp:
					if (On_TouchUp != null) On_TouchUp(gesture);
					break;
				case EvtType.On_LongTap:
					if (On_LongTap != null) On_LongTap(gesture);
					break;
				case EvtType.On_DoubleTap:
					if (On_DoubleTap != null) On_DoubleTap(gesture);
					break;
			}
		}
	}
}
