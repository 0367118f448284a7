// Stands in for the Unity engine: Time, driven by EngineLoop (each frame advances it by EngineLoop.FrameDeltaTime).
namespace UnityEngine
{
	public static class Time
	{
		private static float s_TimeScale = 1f;
		private static float s_DeltaTime;
		private static float s_UnscaledDeltaTime;
		private static float s_Time;
		private static float s_UnscaledTime;
		private static float s_LevelLoadTime;
		private static int s_FrameCount;

		internal static void BeginFrame(float unscaledDelta)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = unscaledDelta;
			s_DeltaTime = unscaledDelta * s_TimeScale;
			s_UnscaledTime += s_UnscaledDeltaTime;
			s_Time += s_DeltaTime;
		}

		internal static void OnLevelLoaded()
		{
			s_LevelLoadTime = s_Time;
		}

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float smoothDeltaTime
		{
			// Unsmoothed in this stub: it is the same value as deltaTime, unlike Unity, which
			// smooths it over recent frames.
			get { return s_DeltaTime; }
		}

		public static float time
		{
			get { return s_Time; }
		}

		public static float unscaledTime
		{
			get { return s_UnscaledTime; }
		}

		public static float realtimeSinceStartup
		{
			// This stub sums the unscaled frame deltas, unlike Unity, which reads a real clock.
			get { return s_UnscaledTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static float fixedTime
		{
			get { return s_Time; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static int captureFramerate { get; set; }

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}
	}
}
