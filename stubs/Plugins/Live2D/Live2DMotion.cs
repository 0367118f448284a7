// Stand-in for the Live2D Cubism 2 SDK for Unity (namespace live2d): a motion read from a .mtn file (text lines
// "$fps=30" and "PARAM_ID=v0,v1,..."), whose frames give the parameter values over time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace live2d
{
	public class Live2DMotion
	{
		private const float DEFAULT_FPS = 30f;

		private float fps = DEFAULT_FPS;
		private readonly Dictionary<string, float[]> curves = new Dictionary<string, float[]>();
		private int frameCount;
		private bool loop;
		private int fadeInMsec;

		public static Live2DMotion loadMotion(byte[] bytes)
		{
			Live2DMotion motion = new Live2DMotion();
			string text = Encoding.UTF8.GetString(bytes ?? new byte[0]);
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line[0] == '#')
					continue;
				int eq = line.IndexOf('=');
				if (eq <= 0)
					continue;
				string key = line.Substring(0, eq).Trim();
				string value = line.Substring(eq + 1).Trim();
				if (key[0] == '$')
				{
					float f;
					if (key == "$fps" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) && f > 0f)
						motion.fps = f;
					continue;
				}
				List<float> frames = new List<float>();
				foreach (string part in value.Split(','))
				{
					float f;
					if (float.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
						frames.Add(f);
				}
				motion.curves[key] = frames.ToArray();
				motion.frameCount = Math.Max(motion.frameCount, frames.Count);
			}
			return motion;
		}

		public void setLoop(bool loop)
		{
			this.loop = loop;
		}

		public void setFadeIn(int fadeInMsec)
		{
			this.fadeInMsec = fadeInMsec;
		}

		/// <summary>The length of one play in milliseconds (frames / fps).</summary>
		public int getLoopDurationMSec()
		{
			return (int)(frameCount * 1000f / fps);
		}

		internal bool IsLoop
		{
			get { return loop; }
		}

		internal int FadeInMsec
		{
			get { return fadeInMsec; }
		}

		/// <summary>Sets the model's parameters to their values at the given time of the motion.</summary>
		internal void ApplyAt(Live2DModelUnity model, long timeMsec, float weight)
		{
			if (frameCount == 0)
				return;
			int frame = (int)(timeMsec * fps / 1000f);
			foreach (KeyValuePair<string, float[]> curve in curves)
			{
				float[] frames = curve.Value;
				if (frames.Length == 0)
					continue;
				float target = frames[Math.Min(frame, frames.Length - 1)];
				float current = model.getParamFloat(curve.Key);
				model.setParamFloat(curve.Key, current + (target - current) * weight);
			}
		}
	}
}
