// Stands in for the Unity engine: MonoBehaviour, the base of the game's scripts, with its life cycle
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines and Invoke, run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Live;
		internal bool m_Started;

		public bool useGUILayout { get; set; }

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// The game object has become active in the hierarchy (or the component was added to an active one).
		internal void OnBecameActive()
		{
			if (m_Destroyed)
			{
				return;
			}
			if (!m_Awoken)
			{
				m_Awoken = true;
				if (m_FillOnWake)
				{
					m_FillOnWake = false;
					Placeholder.fillOnWake(this);
				}
				CallMessage("Awake");
				if (m_Destroyed || !m_GameObject.activeInHierarchy)
				{
					return;
				}
			}
			if (m_Enabled && !m_Live)
			{
				m_Live = true;
				CallMessage("OnEnable");
			}
		}

		// The game object stops being active in the hierarchy (or the component goes): OnDisable, coroutines stop.
		internal void OnBecameInactive()
		{
			if (m_Live)
			{
				m_Live = false;
				CallMessage("OnDisable");
			}
			EngineLoop.StopCoroutines(this, null);
		}

		internal void OnDestroying()
		{
			if (m_Awoken)
			{
				CallMessage("OnDestroy");
			}
			EngineLoop.StopCoroutines(this, null);
			EngineLoop.CancelInvokes(this, null);
		}

		internal override void OnEnabledChanged()
		{
			if (m_Destroyed || !m_Awoken || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (m_Enabled && !m_Live)
			{
				m_Live = true;
				CallMessage("OnEnable");
			}
			else if (!m_Enabled && m_Live)
			{
				m_Live = false;
				CallMessage("OnDisable");
			}
		}

		// Calls a message method (private, protected or public, declared here or in a base class) if the script has one.
		internal bool CallMessage(string methodName)
		{
			MethodInfo m = FindMessage(GetType(), methodName, 0);
			if (m == null)
			{
				return false;
			}
			object result = EngineLoop.SafeInvoke(m, this, null);
			IEnumerator routine = result as IEnumerator;
			// Any message that returns an IEnumerator is started as a coroutine whatever its name,
			// so an IEnumerator Awake runs as one here, while Unity runs Start as a coroutine but
			// not Awake.
			if (routine != null && m_GameObject.activeInHierarchy)
			{
				StartCoroutine(routine);
			}
			return true;
		}

		internal bool InvokeMessage(string methodName, object value)
		{
			MethodInfo m = FindMessage(GetType(), methodName, value == null ? -1 : 1);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			object result = EngineLoop.SafeInvoke(m, this, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && m_GameObject.activeInHierarchy)
			{
				StartCoroutine(routine);
			}
			return true;
		}

		internal bool HasMessage(string methodName)
		{
			return FindMessage(GetType(), methodName, 0) != null;
		}

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

		// argCount: 0 = no parameters only; 1 = one parameter (or none); -1 = none preferred, else one.
		internal static MethodInfo FindMessage(Type type, string methodName, int argCount)
		{
			(Type, string, int) key = (type, methodName, argCount);
			MethodInfo found;
			lock (s_Messages)
			{
				if (s_Messages.TryGetValue(key, out found))
				{
					return found;
				}
			}
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo m0 = null;
				MethodInfo m1 = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int n = m.GetParameters().Length;
					if (n == 0 && m0 == null)
					{
						m0 = m;
					}
					else if (n == 1 && m1 == null)
					{
						m1 = m;
					}
				}
				if (argCount == 0)
				{
					found = m0;
				}
				else if (argCount == 1)
				{
					found = m1 ?? m0;
				}
				else
				{
					found = m0 ?? m1;
				}
			}
			lock (s_Messages)
			{
				s_Messages[key] = found;
			}
			return found;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!IsAlive || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMessage(GetType(), methodName, value == null ? -1 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!IsAlive || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = EngineLoop.SafeInvoke(m, this, args) as IEnumerator;
			if (routine == null)
			{
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null)
			{
				EngineLoop.StopCoroutine(this, routine);
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}

		public void StopCoroutine(string methodName)
		{
			EngineLoop.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineLoop.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineLoop.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineLoop.IsInvoking(this, methodName);
		}
	}
}
