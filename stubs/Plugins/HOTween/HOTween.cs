// Stand-in for HOTween (Holoville.HOTween): HOTween.To moves a target's fields or properties to their end values over the duration as frames run
// (driven by HOTweenRunner); HOTween.Kill stops every tween, or those of one target.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween
	{
		private static readonly List<Tweener> tweens = new List<Tweener>();
		private static HOTweenRunner runner;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			if (p_target == null || p_parms == null)
				return null;
			Tweener tweener = new Tweener(p_target, p_duration, p_parms);
			tweens.Add(tweener);
			EnsureRunner();
			return tweener;
		}

		/// <summary>Kills every running tween; their targets stay where they are.</summary>
		public static int Kill()
		{
			int count = tweens.Count;
			tweens.Clear();
			return count;
		}

		/// <summary>Kills the running tweens of one target; it stays where it is.</summary>
		public static int Kill(object p_target)
		{
			return tweens.RemoveAll(t => t.Target == p_target);
		}

		private static void EnsureRunner()
		{
			if (runner != null)
				return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<HOTweenRunner>();
		}

		internal static void Update(float deltaTime)
		{
			// A copy, so tweens started from a property setter during this step wait for the next frame.
			Tweener[] running = tweens.ToArray();
			foreach (Tweener tweener in running)
			{
				if (!tweener.Step(deltaTime))
					tweens.Remove(tweener);
			}
		}
	}
}
