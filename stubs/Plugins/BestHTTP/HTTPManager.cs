// Stand-in for BestHTTP: HTTPManager runs the requests' callbacks on the main thread, once a frame (through a hidden
// MonoBehaviour) or when a yielded request is polled.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
	public static class HTTPManager
	{
		private static readonly ConcurrentQueue<Action> callbacks = new ConcurrentQueue<Action>();
		private static HTTPUpdateDelegator delegator;

		internal static void Setup()
		{
			if (delegator != null)
				return;
			GameObject go = new GameObject("HTTP Update Delegator");
			UnityEngine.Object.DontDestroyOnLoad(go);
			delegator = go.AddComponent<HTTPUpdateDelegator>();
		}

		internal static void Post(Action action)
		{
			callbacks.Enqueue(action);
		}

		public static void OnUpdate()
		{
			Action action;
			while (callbacks.TryDequeue(out action))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
