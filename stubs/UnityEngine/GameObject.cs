// Stands in for the Unity engine: GameObject, holding a Transform and components, with activation and lookups.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_Placeholder;
		internal Scene m_Scene;
		private Transform m_Transform;
		private string m_Tag = "Untagged";
		internal int m_Layer;
		internal bool m_LayerSet;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, null)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Init();
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
		}

		// A game object made by the cloner: components are added without running Awake.
		internal GameObject(string name, bool raw)
		{
			this.name = name;
			Init();
		}

		private void Init()
		{
			m_Scene = SceneManager.GetActiveScene();
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			s_All.Add(this);
		}

		internal static List<GameObject> AllSnapshot()
		{
			return new List<GameObject>(s_All);
		}

		internal List<Component> ComponentsSnapshot()
		{
			return new List<Component>(m_Components);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get
			{
				ThrowIfDestroyed();
				return m_Transform;
			}
		}

		public Scene scene
		{
			get { return m_Scene; }
		}

		public bool isStatic { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is kept and null becomes "Untagged"; Unity instead throws when a tag is
			// set that is not defined in its tag manager.
			set { m_Tag = value ?? "Untagged"; }
		}

		// A blank part of a placeholder lies on the layer of what it is part of, as the parts of a prefab do, until one is set.
		public int layer
		{
			get { return m_LayerSet || (object)m_Transform.m_Parent == null || !IsPlaceholder ? m_Layer : m_Transform.m_Parent.m_GameObject.layer; }
			set { m_Layer = value; m_LayerSet = true; }
		}

		public bool CompareTag(string tag)
		{
			// A plain string comparison, so a tag that is not defined simply gives false, where
			// Unity logs an error for it.
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed)
				{
					return false;
				}
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		[Obsolete]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			ThrowIfDestroyed();
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool parentActive = (object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy;
			if (!parentActive)
			{
				m_ActiveSelf = value;
				return;
			}
			if (value)
			{
				m_ActiveSelf = true;
				ActivateTree(this);
			}
			else
			{
				DeactivateTree(this);
				m_ActiveSelf = false;
			}
		}

		// Called when the object has just become active in the hierarchy: Awake/OnEnable on it and its active children, and
		// their animators start.
		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.ComponentsSnapshot())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb && go.activeInHierarchy)
				{
					mb.OnBecameActive();
				}
				Animator animator = c as Animator;
				if ((object)animator != null && animator.enabled && go.activeInHierarchy)
				{
					animator.OnBecameActive();
				}
			}
			foreach (Transform child in go.m_Transform.ChildrenSnapshot())
			{
				if (child && child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
				{
					ActivateTree(child.m_GameObject);
				}
			}
		}

		// Called while the object is still active, just before it stops being active in the hierarchy.
		internal static void DeactivateTree(GameObject go)
		{
			foreach (Transform child in go.m_Transform.ChildrenSnapshot())
			{
				if (child && child.m_GameObject.m_ActiveSelf)
				{
					DeactivateTree(child.m_GameObject);
				}
			}
			foreach (Component c in go.ComponentsSnapshot())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb)
				{
					mb.OnBecameInactive();
				}
				if (c is Collider)
				{
					Physics.Forget((Collider)c);
				}
			}
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponentInternal(componentType, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponentInternal(typeof(T), true);
		}

		internal Component AddComponentInternal(Type componentType, bool runAwake)
		{
			ThrowIfDestroyed();
			if (componentType == typeof(Transform))
			{
				return m_Transform;
			}
			if (runAwake)
			{
				foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					{
						if (req != null && !req.IsAbstract && FindComponent(req) == null)
						{
							AddComponentInternal(req, true);
						}
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				EngineLoop.Register(mb);
				if (runAwake && activeInHierarchy)
				{
					mb.OnBecameActive();
				}
			}
			return c;
		}

		// An object of a placeholder: it or one of its parents was made by Placeholder.Create or cloned from one.
		internal bool IsPlaceholder
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
				{
					if (t.m_GameObject.m_Placeholder)
					{
						return true;
					}
				}
				return false;
			}
		}

		// What a lookup on a placeholder finds when nothing is there: a blank component, filled before it wakes.
		internal Component AddBlank(Type type)
		{
			if (!IsPlaceholder || !Placeholder.CanAdd(type) || (Placeholder.answers != null && !Placeholder.answers(this, type)))
			{
				return null;
			}
			Component c = AddComponentInternal(type, false);
			if (Placeholder.fill != null)
			{
				Placeholder.fill(c);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && activeInHierarchy)
			{
				mb.OnBecameActive();
			}
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			m_Components.Remove(c);
		}

		public Component GetComponent(Type type)
		{
			// Unity's GetComponent only looks; here a placeholder object that lacks the type gets
			// a blank one added, so the answer can be non-null where Unity gives null.
			return FindComponent(type) ?? AddBlank(type);
		}

		internal Component FindComponent(Type type)
		{
			ThrowIfDestroyed();
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.GetType().Name == type && !c.m_Destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			CollectComponents(type, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponents<T>());
		}

		internal void CollectComponents(Type type, List<Component> list)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					list.Add(c);
				}
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			// Unlike Unity, which gives null when nothing active matches, a placeholder also
			// searches its inactive children and then falls back to a blank component.
			return FindInChildren(type, includeInactive) ?? (IsPlaceholder ? FindInChildren(type, true) ?? AddBlank(type) : null);
		}

		private Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component c = FindComponent(type);
			if (c != null)
			{
				return c;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				if ((includeInactive || child.m_GameObject.m_ActiveSelf) && !child.m_Destroyed)
				{
					c = child.m_GameObject.FindInChildren(type, includeInactive);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				result[i] = (T)(object)list[i];
			}
			return result;
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			GetComponentsInChildren(false, results);
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectComponents(type, list);
			foreach (Transform child in m_Transform.m_Children)
			{
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
				{
					child.m_GameObject.CollectInChildren(type, includeInactive, list);
				}
			}
		}

		public Component GetComponentInParent(Type type)
		{
			return GetComponentInParent(type, false);
		}

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (includeInactive || t.m_GameObject.activeInHierarchy)
				{
					Component c = t.m_GameObject.FindComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			// Where Unity gives null, a placeholder gets a blank component here; for any other
			// object AddBlank gives null, as Unity does.
			return AddBlank(type);
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T), false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInParent(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (includeInactive || t.m_GameObject.activeInHierarchy)
				{
					t.m_GameObject.CollectComponents(type, list);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			Component[] found = GetComponentsInParent(typeof(T), includeInactive);
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
			{
				result[i] = (T)(object)found[i];
			}
			return result;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in ComponentsSnapshot())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb)
				{
					received |= mb.InvokeMessage(methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// options is ignored: each level is sent with DontRequireReceiver, so nothing is
			// logged when no component answers, unlike Unity with RequireReceiver.
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				t.m_GameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			// options is only passed down to the children, and every SendMessage call here is
			// DontRequireReceiver, so a broadcast that nobody receives logs nothing, where Unity
			// logs an error.
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in m_Transform.ChildrenSnapshot())
			{
				if (child)
				{
					child.m_GameObject.BroadcastMessage(methodName, parameter, options);
				}
			}
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			string path = name.TrimStart('/');
			bool rooted = name.StartsWith("/");
			string first = path;
			string rest = null;
			int slash = path.IndexOf('/');
			if (slash >= 0)
			{
				first = path.Substring(0, slash);
				rest = path.Substring(slash + 1);
			}
			foreach (GameObject go in s_All)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || go.name != first)
				{
					continue;
				}
				if (rooted && (object)go.m_Transform.m_Parent != null)
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				Transform t = go.m_Transform.Find(rest);
				if (t != null && t.m_GameObject.activeInHierarchy)
				{
					return t.m_GameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in s_All)
			{
				if (!go.m_Destroyed && go.activeInHierarchy && go.m_Tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_All)
			{
				if (!go.m_Destroyed && go.activeInHierarchy && go.m_Tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		// Destroys the game object with its children and components now.
		internal override void DestroyNow()
		{
			if (m_Destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				DeactivateTree(this);
			}
			DestroyTree();
			Transform parent = m_Transform.m_Parent;
			if ((object)parent != null)
			{
				parent.m_Children.Remove(m_Transform);
				m_Transform.m_Parent = null;
			}
		}

		// OnDestroy runs for the whole tree (children first) before any of it counts as destroyed.
		private void DestroyTree()
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
			{
				for (int i = go.m_Components.Count - 1; i >= 0; i--)
				{
					MonoBehaviour mb = go.m_Components[i] as MonoBehaviour;
					if ((object)mb != null && !mb.m_Destroyed)
					{
						mb.OnDestroying();
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
				}
				go.m_Destroyed = true;
			}
			// One pass on the flag: a Remove per object compares each with the whole list through Object.Equals.
			s_All.RemoveAll(x => x.m_Destroyed);
		}

		private void CollectTree(List<GameObject> tree)
		{
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.CollectTree(tree);
			}
			tree.Add(this);
		}

		internal override Object CloneSelf()
		{
			return Cloner.CloneGameObject(this);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
