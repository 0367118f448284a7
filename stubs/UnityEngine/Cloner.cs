// Stands in for the Unity engine: what Object.Instantiate does. A game object is cloned with its children and
// components; the serialized fields (public or [SerializeField], not [NonSerialized]) are copied, and references to
// objects inside the cloned hierarchy are pointed at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceGo = original as GameObject;
			Component sourceComponent = original as Component;
			if ((object)sourceGo == null && (object)sourceComponent != null)
			{
				sourceGo = sourceComponent.gameObject;
			}
			if ((object)sourceGo == null)
			{
				Object copy = original.CloneSelf();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map;
			GameObject clone = CloneTree(sourceGo, out map);
			clone.name = sourceGo.name + "(Clone)";
			Transform t = clone.transform;
			if ((object)parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
				clone.m_Scene = parent.gameObject.m_Scene;
				// Without worldPositionStays the local values are kept as they were on the original.
				if (worldPositionStays && !position.HasValue)
				{
					Transform src = sourceGo.transform;
					t.position = src.position;
					t.rotation = src.rotation;
				}
			}
			else if (!position.HasValue && (object)sourceGo.transform.parent != null)
			{
				// A clone without parent stands where the original stands in the world.
				t.localPosition = sourceGo.transform.position;
				t.localRotation = sourceGo.transform.rotation;
			}
			if (position.HasValue)
			{
				t.position = position.Value;
			}
			if (rotation.HasValue)
			{
				t.rotation = rotation.Value;
			}
			if (clone.activeInHierarchy)
			{
				GameObject.ActivateTree(clone);
			}
			if ((object)sourceComponent != null)
			{
				return map[sourceComponent];
			}
			return clone;
		}

		// The clone of a game object without parent and without Awake (used by Component/GameObject.CloneSelf).
		internal static GameObject CloneGameObject(GameObject source)
		{
			Dictionary<Object, Object> map;
			return CloneTree(source, out map);
		}

		private static GameObject CloneTree(GameObject source, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CreateShell(source, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			return clone;
		}

		private static GameObject CreateShell(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.m_Layer = source.m_Layer;
			go.m_LayerSet = source.m_LayerSet;
			go.hideFlags = source.hideFlags;
			go.m_Placeholder = source.IsPlaceholder;
			map[source] = go;
			Transform st = source.transform;
			Transform ct = go.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component cc = go.AddComponentInternal(c.GetType(), false);
				cc.m_FillOnWake = c.m_FillOnWake;
				Behaviour b = c as Behaviour;
				if ((object)b != null)
				{
					((Behaviour)cc).m_Enabled = b.m_Enabled;
				}
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			go.m_ActiveSelf = false;
			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed)
				{
					continue;
				}
				GameObject childClone = CreateShell(child.gameObject, map, pairs);
				childClone.transform.m_Parent = ct;
				ct.m_Children.Add(childClone.transform);
			}
			go.m_ActiveSelf = source.m_ActiveSelf;
			return go;
		}

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result))
			{
				return result;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				// The engine's own components keep their settings in private fields (Unity serializes them natively).
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					{
						continue;
					}
					if (!IsSerializableType(f.FieldType, 0))
					{
						continue;
					}
					list.Add(f);
				}
			}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		private static bool IsSerializableType(Type t, int depth)
		{
			if (depth > 2)
			{
				return false;
			}
			// decimal counts as serializable here, so its value is copied. Unity's serializer
			// skips decimal fields, so in Unity a clone leaves them at their default.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
			{
				return true;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
			}
			// Here a list or one-dimensional array of lists or arrays passes, down to the depth
			// limit, and its contents are copied. Unity's serializer does not serialize such
			// nested collections directly.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			}
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
			{
				return false;
			}
			if (t.IsValueType)
			{
				return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !(t.Namespace ?? string.Empty).StartsWith("System.");
		}

		private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
			}
		}

		private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null stays null in the clone here. Unity's serializer cannot keep null in a field
			// of a [Serializable] class and gives it a fresh default instance instead.
			if (value == null)
			{
				return null;
			}
			Object uo = value as Object;
			if ((object)uo != null)
			{
				Object mapped;
				if (map.TryGetValue(uo, out mapped))
				{
					return mapped;
				}
				return uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
			{
				return value;
			}
			if (depth > 8)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type element = t.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				Type element = t.GetGenericArguments()[0];
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, element, map, depth + 1));
				}
				return copy;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				return value;
			}
			if (!IsSerializableType(t, 0))
			{
				return value;
			}
			object clone;
			try
			{
				clone = Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			CopyPlainFields(value, clone, t, map, depth + 1);
			return clone;
		}

		private static void CopyPlainFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					if (!IsSerializableType(f.FieldType, 0))
					{
						continue;
					}
					f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
				}
			}
		}

		private sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
			}
		}
	}
}
