// Stands in for the Unity engine: coroutines and the things a coroutine can wait for.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal bool m_Stopped;
		internal object m_Wait;
		internal int m_WaitFrame;
		internal int m_WaitPhase;
		internal float m_ResumeTime;
		internal Coroutine m_NestedChild;

		internal Coroutine()
		{
		}

		internal void Stop()
		{
			m_Stopped |= !m_Done;
			m_Done = true;
			if (m_NestedChild != null)
			{
				m_NestedChild.Stop();
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private readonly float m_Seconds;
		private float m_Until = -1f;

		public WaitForSecondsRealtime(float time)
		{
			m_Seconds = time;
		}

		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0f)
				{
					m_Until = Time.realtimeSinceStartup + m_Seconds;
				}
				if (Time.realtimeSinceStartup < m_Until)
				{
					return true;
				}
				m_Until = -1f;
				return false;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal Action m_OnActivate;
		private bool m_AllowSceneActivation = true;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		/// <summary>
		/// Progress here takes only three values: 1 when done, 0.9 while activation is held back,
		/// and otherwise 0. Unity reports loading progress as it goes, rising toward 0.9 before
		/// activation.
		/// </summary>
		public float progress
		{
			get { return m_IsDone ? 1f : (m_AllowSceneActivation ? 0f : 0.9f); }
		}

		public int priority { get; set; }

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}

		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			m_IsDone = true;
			if (completed != null)
			{
				completed(this);
			}
		}
	}
}
