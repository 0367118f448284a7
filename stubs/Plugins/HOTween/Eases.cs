// Stand-in for HOTween (Holoville.HOTween): the ease curves of EaseType.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	internal static class Eases
	{
		internal static float Evaluate(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.Linear:
					return t;
				case EaseType.EaseInQuad:
					return t * t;
				case EaseType.EaseOutQuad:
					return -t * (t - 2f);
				case EaseType.EaseInOutQuad:
					return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case EaseType.EaseInQuart:
					return t * t * t * t;
				case EaseType.EaseOutBack:
					{
						const float s = 1.70158f;
						float u = t - 1f;
						return u * u * ((s + 1f) * u + s) + 1f;
					}
				default:
					return t;
			}
		}
	}
}
