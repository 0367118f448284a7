// Stands in for the Unity engine: Random, a seeded generator (Range with float bounds inclusive, int max exclusive).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Random = new System.Random();
		private static int s_Seed;

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Random = new System.Random(seed);
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			// NextDouble stays below 1, so max is never returned here, unlike Unity's float Range,
			// which can return max.
			return min + (float)s_Random.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_Random.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Random.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(s_Random.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 dir = onUnitSphere;
				float r = (float)Math.Pow(s_Random.NextDouble(), 1.0 / 3.0);
				return dir * r;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				double z = s_Random.NextDouble() * 2.0 - 1.0;
				double angle = s_Random.NextDouble() * Math.PI * 2.0;
				double r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}

		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}
	}
}
