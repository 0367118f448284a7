// Stands in for the Unity engine: Input. There is no keyboard, mouse or touch screen here: nothing is pressed, but for a
// key that the host or a test presses (PressKey, the device's key, such as Android's back key: Escape), down in the
// next frame.
namespace UnityEngine
{
	public static class Input
	{
		public static bool multiTouchEnabled { get; set; }

		public static bool anyKey
		{
			get { return false; }
		}

		public static bool anyKeyDown
		{
			get { return false; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static Touch GetTouch(int index)
		{
			throw new System.ArgumentException("Index out of bounds.");
		}

		public static Vector3 acceleration
		{
			get { return Vector3.zero; }
		}

		public static string inputString
		{
			get { return string.Empty; }
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetKey(string name)
		{
			return false;
		}

		private static KeyCode s_Pressed;
		private static int s_PressedFrame = -1;

		/// <summary>Presses a key: GetKeyDown tells it in the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			s_Pressed = key;
			s_PressedFrame = Time.frameCount + 1;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key == s_Pressed && Time.frameCount == s_PressedFrame;
		}

		public static bool GetKeyDown(string name)
		{
			return false;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyUp(string name)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return 0f;
		}

		public static bool GetButton(string buttonName)
		{
			return false;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return false;
		}

		public static bool GetButtonUp(string buttonName)
		{
			return false;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}
}
