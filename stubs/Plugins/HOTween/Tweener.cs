// Stand-in for HOTween (Holoville.HOTween): one running tween: its target, duration, ease and the members it moves.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		private readonly object target;
		private readonly float duration;
		private readonly EaseType easeType;
		private readonly List<PropTween> props = new List<PropTween>();
		private float elapsed;

		internal object Target { get { return target; } }

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			easeType = parms.easeType;
			foreach (KeyValuePair<string, object> prop in parms.props)
			{
				PropTween pt = PropTween.Create(target, prop.Key, prop.Value);
				if (pt != null)
					props.Add(pt);
				else
					Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property " + prop.Key);
			}
		}

		/// <summary>Advances the tween; false once it is finished or its target was destroyed.</summary>
		internal bool Step(float deltaTime)
		{
			UnityEngine.Object unityTarget = target as UnityEngine.Object;
			if (target is UnityEngine.Object && unityTarget == null)
				return false;
			elapsed += deltaTime;
			float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
			float eased = Eases.Evaluate(easeType, t);
			foreach (PropTween prop in props)
				prop.Apply(eased);
			return t < 1f;
		}
	}
}
