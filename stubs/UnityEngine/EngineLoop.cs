// Stands in for the Unity engine: the player loop. The host program and the tests call RunFrame/RunFrames/RunUntil;
// each frame advances Time, starts new scripts, runs FixedUpdate and a physics step, Update, Invoke, coroutines, the
// navigation agents and animators, LateUpdate, end-of-frame coroutines and the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal const int PhaseFixed = 0;
		internal const int PhaseUpdate = 1;
		internal const int PhaseLate = 2;
		internal const int PhaseEndOfFrame = 3;
		internal const int PhaseOutside = 4;

		private sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		private sealed class DestroyEntry
		{
			public Object target;
			public float due;
		}

		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
		private static readonly List<Action> s_BeforeFrame = new List<Action>();
		private static int s_Phase = PhaseOutside;

		// Length of one frame in unscaled seconds (30 frames a second by default).
		public static float FrameDeltaTime = 1f / 30f;

		// When true, each frame lasts at least FrameDeltaTime of wall-clock time (the loop sleeps the rest), so that
		// network replies and other threads keep pace with the game's clock. Off by default: frames run at full speed.
		public static bool Paced;

		private static readonly System.Diagnostics.Stopwatch s_FrameWatch = new System.Diagnostics.Stopwatch();

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		internal static int Phase
		{
			get { return s_Phase; }
		}

		// Runs an action at the start of the next frame (on the loop's thread); used for scene loads.
		internal static void RunAtNextFrame(Action action)
		{
			lock (s_BeforeFrame)
			{
				s_BeforeFrame.Add(action);
			}
		}

		public static void RunFrame()
		{
			if (Paced && s_FrameWatch.IsRunning)
			{
				int rest = (int)(FrameDeltaTime * 1000f - s_FrameWatch.ElapsedMilliseconds);
				if (rest > 0)
				{
					System.Threading.Thread.Sleep(rest);
				}
			}
			s_FrameWatch.Restart();
			Time.BeginFrame(FrameDeltaTime);
			List<Action> before;
			lock (s_BeforeFrame)
			{
				before = new List<Action>(s_BeforeFrame);
				s_BeforeFrame.Clear();
			}
			foreach (Action a in before)
			{
				SafeRun(a);
			}
			s_Behaviours.RemoveAll(b => b.m_Destroyed);

			s_Phase = PhaseUpdate;
			RunStarts();

			// FixedUpdate, the physics step and the WaitForFixedUpdate resumes run exactly once
			// per frame here. Unity runs them zero or more times a frame, as many
			// Time.fixedDeltaTime steps as fit into the time that has passed.
			s_Phase = PhaseFixed;
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_Behaviours))
			{
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
				{
					mb.CallMessage("FixedUpdate");
				}
			}
			Physics.Step();
			RunCoroutines(PhaseFixed);

			s_Phase = PhaseUpdate;
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_Behaviours))
			{
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
				{
					mb.CallMessage("Update");
				}
			}
			RunInvokes();
			RunCoroutines(PhaseUpdate);
			NavMeshAgent.UpdateAll();
			Animator.UpdateAll();

			s_Phase = PhaseLate;
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_Behaviours))
			{
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
				{
					mb.CallMessage("LateUpdate");
				}
			}

			s_Phase = PhaseEndOfFrame;
			RunCoroutines(PhaseEndOfFrame);
			RunDestroys();
			s_Phase = PhaseOutside;
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		// Runs frames until cond() is true (checked before each frame); false if maxFrames ran out first.
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond())
				{
					return true;
				}
				RunFrame();
			}
			return cond();
		}

		// Back to an empty world, for a fresh start (tests): every game object is destroyed now (OnDisable/OnDestroy
		// run), and the pending coroutines, invokes, destroys and scene loads are dropped. Time keeps running.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.AllSnapshot())
			{
				if (go && (object)go.transform.parent == null)
				{
					SafeRun(() => Object.DestroyImmediate(go));
				}
			}
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			lock (s_BeforeFrame)
			{
				s_BeforeFrame.Clear();
			}
			QuitRequested = false;
		}

		internal static void Register(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_Behaviours))
				{
					if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						any = true;
						mb.CallMessage("Start");
					}
				}
				if (!any)
				{
					break;
				}
			}
		}

		internal static object SafeInvoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		private static void SafeRun(Action action)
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

		// Coroutines.

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void Step(Coroutine c)
		{
			if (c.m_Done)
			{
				return;
			}
			c.m_NestedChild = null;
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.m_Done)
			{
				c.m_Done = true;
				return;
			}
			object wait = c.m_Routine.Current;
			IEnumerator nested = wait as IEnumerator;
			if (nested != null && !(wait is CustomYieldInstruction))
			{
				Coroutine child = StartCoroutine(c.m_Owner, nested, null);
				c.m_NestedChild = child;
				wait = child;
			}
			c.m_Wait = wait;
			c.m_WaitFrame = Time.frameCount;
			c.m_WaitPhase = s_Phase;
			WaitForSeconds wfs = wait as WaitForSeconds;
			if (wfs != null)
			{
				c.m_ResumeTime = Time.time + wfs.m_Seconds;
			}
		}

		private static bool IsReady(Coroutine c, int phase)
		{
			object wait = c.m_Wait;
			bool laterFrame = Time.frameCount > c.m_WaitFrame;
			if (wait == null)
			{
				return phase == PhaseUpdate && laterFrame;
			}
			Coroutine other = wait as Coroutine;
			if (other != null)
			{
				// As in Unity, a coroutine waiting on one that was stopped (its script destroyed or deactivated) never goes on.
				return other.m_Done && !other.m_Stopped;
			}
			if (wait is WaitForEndOfFrame)
			{
				return phase == PhaseEndOfFrame && (laterFrame || c.m_WaitPhase < PhaseEndOfFrame);
			}
			if (wait is WaitForFixedUpdate)
			{
				return phase == PhaseFixed && laterFrame;
			}
			if (phase != PhaseUpdate || !laterFrame)
			{
				return false;
			}
			WaitForSeconds wfs = wait as WaitForSeconds;
			if (wfs != null)
			{
				return Time.time >= c.m_ResumeTime;
			}
			CustomYieldInstruction custom = wait as CustomYieldInstruction;
			if (custom != null)
			{
				try
				{
					return !custom.keepWaiting;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					return true;
				}
			}
			AsyncOperation op = wait as AsyncOperation;
			if (op != null)
			{
				return op.isDone;
			}
			return true;
		}

		private static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in new List<Coroutine>(s_Coroutines))
			{
				if (c.m_Done)
				{
					continue;
				}
				if (!c.m_Owner || !c.m_Owner.m_GameObject.activeInHierarchy)
				{
					c.Stop();
					continue;
				}
				if (IsReady(c, phase))
				{
					Step(c);
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if (c.m_Owner == (object)owner && c.m_Routine == routine)
				{
					c.Stop();
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if ((object)c.m_Owner == owner && (methodName == null || c.m_MethodName == methodName))
				{
					c.Stop();
				}
			}
		}

		// Invoke.

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = Time.time + time;
			e.repeat = repeat;
			s_Invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if ((object)e.owner == owner && (method == null || e.method == method))
				{
					e.cancelled = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (!e.cancelled && (object)e.owner == owner && (method == null || e.method == method))
				{
					return true;
				}
			}
			return false;
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in new List<InvokeEntry>(s_Invokes))
			{
				if (e.cancelled || Time.time < e.due)
				{
					continue;
				}
				if (!e.owner)
				{
					e.cancelled = true;
					continue;
				}
				if (e.repeat > 0f)
				{
					e.due += e.repeat;
				}
				else
				{
					e.cancelled = true;
				}
				if (!e.owner.InvokeMessage(e.method, null))
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// Destroy.

		internal static void ScheduleDestroy(Object target, float delay)
		{
			if (target.m_DestroyPending && delay <= 0f)
			{
				foreach (DestroyEntry d in s_Destroys)
				{
					if ((object)d.target == target)
					{
						d.due = Math.Min(d.due, Time.time);
					}
				}
				return;
			}
			target.m_DestroyPending = true;
			DestroyEntry e = new DestroyEntry();
			e.target = target;
			e.due = Time.time + delay;
			s_Destroys.Add(e);
		}

		private static void RunDestroys()
		{
			List<DestroyEntry> due = s_Destroys.FindAll(d => d.due <= Time.time);
			s_Destroys.RemoveAll(d => d.due <= Time.time);
			foreach (DestroyEntry d in due)
			{
				if (d.target)
				{
					try
					{
						d.target.DestroyNow();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}

		// For Application.Quit: every live script hears OnApplicationQuit.
		internal static void BroadcastToAll(string message)
		{
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(s_Behaviours))
			{
				if (mb && mb.m_Awoken)
				{
					mb.CallMessage(message);
				}
			}
		}
	}
}
