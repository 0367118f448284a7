// Stands in for the Unity engine's prefab assets, which can't be had: a blank placeholder answers the lookups its
// own code makes. On an object of a placeholder (or of its clone), a component lookup that finds nothing adds a
// blank component of that kind (but where Placeholder.answers says no), and a child lookup by name adds a blank child of
// that name. A blank whose fields lie deeper than the blanks went gets them as it wakes.
using System;

namespace UnityEngine
{
	public static class Placeholder
	{
		/// <summary>Fills a blank component before it wakes (set by the game's asset module).</summary>
		public static Action<Component> fill;

		/// <summary>Whether a lookup on the object that finds nothing gets a blank of that kind (set by the game's asset module); unset, every one does.</summary>
		public static Func<GameObject, Type, bool> answers;

		/// <summary>Fills a blank component whose fields the blanks did not reach, as it wakes (set by the game's asset module).</summary>
		public static Action<Component> fillOnWake;

		/// <summary>Has the blank component's fields filled by fillOnWake before its Awake, on it and on its clones.</summary>
		public static void FillOnWake(Component component)
		{
			component.m_FillOnWake = true;
		}

		/// <summary>A blank game object whose lookups, its children's and its clones' are answered with blanks.</summary>
		public static GameObject Create(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Placeholder = true;
			return go;
		}

		internal static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)
				&& type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
	}
}
