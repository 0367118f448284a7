// Stand-in for HOTween (Holoville.HOTween): one field or property of a tween's target, interpolated from its start to its end value.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	internal class PropTween
	{
		private object target;
		private FieldInfo field;
		private PropertyInfo property;
		private object start;
		private object end;

		internal static PropTween Create(object target, string name, object endValue)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropTween pt = new PropTween();
			pt.target = target;
			Type type = target.GetType();
			pt.property = type.GetProperty(name, flags);
			if (pt.property == null || !pt.property.CanRead || !pt.property.CanWrite)
			{
				pt.property = null;
				pt.field = type.GetField(name, flags);
				if (pt.field == null)
					return null;
			}
			Type valueType = pt.property != null ? pt.property.PropertyType : pt.field.FieldType;
			pt.start = pt.property != null ? pt.property.GetValue(target, null) : pt.field.GetValue(target);
			// Numbers come as int or double literals (Prop("alpha", 1)); they take the member's type.
			pt.end = (endValue is IConvertible && valueType.IsPrimitive) ? Convert.ChangeType(endValue, valueType) : endValue;
			return pt;
		}

		internal void Apply(float t)
		{
			object value = Lerp(start, end, t);
			if (property != null)
				property.SetValue(target, value, null);
			else
				field.SetValue(target, value);
		}

		private static object Lerp(object a, object b, float t)
		{
			if (a is float)
				return (float)a + ((float)b - (float)a) * t;
			if (a is double)
				return (double)a + ((double)b - (double)a) * t;
			if (a is int)
				return (int)Math.Round((int)a + ((int)b - (int)a) * (double)t);
			if (a is Vector3)
			{
				Vector3 va = (Vector3)a, vb = (Vector3)b;
				return new Vector3(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t, va.z + (vb.z - va.z) * t);
			}
			if (a is Vector2)
			{
				Vector2 va = (Vector2)a, vb = (Vector2)b;
				return new Vector2(va.x + (vb.x - va.x) * t, va.y + (vb.y - va.y) * t);
			}
			if (a is Color)
			{
				Color ca = (Color)a, cb = (Color)b;
				return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
			}
			// A type that cannot be interpolated jumps to its end value when the tween finishes.
			return t >= 1f ? b : a;
		}
	}
}
