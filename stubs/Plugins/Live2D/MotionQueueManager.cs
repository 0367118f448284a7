// Stand-in for the Live2D Cubism 2 SDK for Unity (namespace live2d): MotionQueueManager plays the started motion
// and writes its parameter values into a model at each updateParam, looping or stopping at its end.
using System.Diagnostics;

namespace live2d
{
	public class MotionQueueManager
	{
		private Live2DMotion current;
		private readonly Stopwatch clock = new Stopwatch();

		public int startMotion(Live2DMotion motion, bool autoDelete)
		{
			current = motion;
			clock.Reset();
			clock.Start();
			return 0;
		}

		public void stopAllMotions()
		{
			current = null;
			clock.Reset();
		}

		public bool updateParam(Live2DModelUnity model)
		{
			if (current == null)
				return false;
			long elapsed = clock.ElapsedMilliseconds;
			int duration = current.getLoopDurationMSec();
			if (duration > 0 && elapsed >= duration)
			{
				if (!current.IsLoop)
				{
					current.ApplyAt(model, duration, 1f);
					current = null;
					return true;
				}
				elapsed %= duration;
			}
			float weight = current.FadeInMsec > 0 ? System.Math.Min(1f, (float)clock.ElapsedMilliseconds / current.FadeInMsec) : 1f;
			current.ApplyAt(model, elapsed, weight);
			return true;
		}
	}
}
