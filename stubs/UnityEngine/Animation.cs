// Stands in for the Unity engine: Animator and its controller and state machine types. Nothing is drawn: a played
// state runs for its clip's length (a plain second when the controller has no clip of that name), its normalized
// time advancing with the animator's speed each frame, and the clip's events are sent to the scripts of the
// animator's object as that time reaches them (one at the clip's end as its state ends). Once a state has run its length, the animator goes back to its entry
// state, the first state it played (a controller's default state); the entry state loops. A state that has
// transitions in its controller (which Unity's controller asset holds; AddTransition gives them) instead stays till
// one is taken: once it has run its length, to the state that one names, whose int parameter, if it names one, is
// not 0. An animator whose controller has transitions starts at its entry state whenever its object is shown (before it
// played any, the first transition's state).
// A blank clip carries no events. The animator keeps its parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// A state's length when its controller has no clip for it.
		private const float PlainLength = 1f;

		private static readonly List<Animator> s_Animators = new List<Animator>();

		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		private int m_StateHash;
		private int m_EntryHash;
		private float m_StateTime;
		private AnimationClip m_Clip;

		public Animator()
		{
			s_Animators.Add(this);
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public Avatar avatar { get; set; }

		public bool isInitialized
		{
			get { return runtimeAnimatorController != null; }
		}

		public int layerCount
		{
			get { return 1; }
		}

		public static int StringToHash(string name)
		{
			// A stable hash of the name (Unity uses a CRC; only equality of hashes matters to callers).
			unchecked
			{
				uint crc = 0xFFFFFFFF;
				foreach (char ch in name ?? string.Empty)
				{
					crc ^= ch;
					for (int k = 0; k < 8; k++)
					{
						crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
					}
				}
				return (int)~crc;
			}
		}

		public void Play(string stateName)
		{
			Play(StringToHash(stateName), -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(StringToHash(stateName), layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash)
		{
			Play(stateNameHash, -1, float.NegativeInfinity);
		}

		public void Play(int stateNameHash, int layer)
		{
			Play(stateNameHash, layer, float.NegativeInfinity);
		}

		// With no time given, a state that is playing goes on; another starts from its beginning.
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (float.IsNegativeInfinity(normalizedTime) && stateNameHash == m_StateHash)
			{
				return;
			}
			if (m_EntryHash == 0)
			{
				m_EntryHash = stateNameHash;
			}
			m_StateHash = stateNameHash;
			m_Clip = FindClip(stateNameHash);
			m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength();
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName, layer);
		}

		public void CrossFade(int stateNameHash, float transitionDuration)
		{
			Play(stateNameHash);
		}

		public void CrossFadeInFixedTime(string stateName, float transitionDuration)
		{
			Play(stateName);
		}

		private AnimationClip FindClip(int stateNameHash)
		{
			if (runtimeAnimatorController == null)
			{
				return null;
			}
			foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
			{
				if (clip != null && StringToHash(clip.name) == stateNameHash)
				{
					return clip;
				}
			}
			return null;
		}

		private float StateLength()
		{
			return m_Clip != null && m_Clip.length > 0f ? m_Clip.length : PlainLength;
		}

		// Its object has just become active: a controller with a state machine (transitions) starts over at its default
		// state, its entry state (or the one its first transition leaves), as Unity's animator starts at its controller's default state.
		internal void OnBecameActive()
		{
			if (runtimeAnimatorController != null && runtimeAnimatorController.m_Transitions.Count > 0)
			{
				Play(m_EntryHash != 0 ? m_EntryHash : runtimeAnimatorController.m_Transitions[0].from, -1, 0f);
			}
		}

		// Each frame, after the scripts' Update: the animators that are on advance their state.
		internal static void UpdateAll()
		{
			s_Animators.RemoveAll(x => x.m_Destroyed);
			foreach (Animator animator in s_Animators.ToArray())
			{
				if (animator.isActiveAndEnabled && animator.m_StateHash != 0)
				{
					animator.Advance(animator.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
				}
			}
		}

		private void Advance(float deltaTime)
		{
			int state = m_StateHash;
			float from = m_StateTime;
			m_StateTime += deltaTime * speed;
			if (m_Clip != null && m_Clip.events.Length > 0)
			{
				foreach (AnimationEvent e in m_Clip.events)
				{
					if ((e.time > from || from == 0f) && e.time <= m_StateTime && m_StateHash == state && !m_Destroyed)
					{
						gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			List<RuntimeAnimatorController.Transition> transitions = runtimeAnimatorController == null || runtimeAnimatorController.m_Transitions.Count == 0 ? null : runtimeAnimatorController.m_Transitions.FindAll(x => x.from == state);
			if (m_StateHash == state && transitions != null && transitions.Count > 0)
			{
				RuntimeAnimatorController.Transition taken = transitions.Find(x => x.parameter == null || GetInteger(x.parameter) != 0);
				if (taken != null && m_StateTime >= StateLength())
				{
					Play(taken.to, -1, 0f);
				}
			}
			else if (m_StateHash == state && state != m_EntryHash && m_StateTime >= StateLength())
			{
				float over = m_StateTime - StateLength();
				Play(m_EntryHash, -1, 0f);
				m_StateTime = over;
			}
		}

		public void Stop()
		{
		}

		public void Rebind()
		{
		}

		public void Update(float deltaTime)
		{
			if (m_StateHash != 0)
			{
				Advance(deltaTime);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_FullPathHash = m_StateHash;
			info.m_ShortNameHash = m_StateHash;
			info.m_NormalizedTime = m_StateTime / StateLength();
			info.m_Length = StateLength();
			info.m_Speed = speed;
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public bool HasState(int layerIndex, int stateID)
		{
			return true;
		}

		public void SetTrigger(string name)
		{
			m_Parameters[StringToHash(name)] = true;
		}

		public void SetTrigger(int id)
		{
			m_Parameters[id] = true;
		}

		public void ResetTrigger(string name)
		{
			m_Parameters[StringToHash(name)] = false;
		}

		public void ResetTrigger(int id)
		{
			m_Parameters[id] = false;
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetBool(int id, bool value)
		{
			m_Parameters[id] = value;
		}

		public bool GetBool(string name)
		{
			return GetBool(StringToHash(name));
		}

		public bool GetBool(int id)
		{
			object v;
			return m_Parameters.TryGetValue(id, out v) && v is bool && (bool)v;
		}

		public void SetInteger(string name, int value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetInteger(int id, int value)
		{
			m_Parameters[id] = value;
		}

		public int GetInteger(string name)
		{
			return GetInteger(StringToHash(name));
		}

		public int GetInteger(int id)
		{
			object v;
			return m_Parameters.TryGetValue(id, out v) && v is int ? (int)v : 0;
		}

		public void SetFloat(string name, float value)
		{
			m_Parameters[StringToHash(name)] = value;
		}

		public void SetFloat(int id, float value)
		{
			m_Parameters[id] = value;
		}

		public float GetFloat(string name)
		{
			return GetFloat(StringToHash(name));
		}

		public float GetFloat(int id)
		{
			object v;
			return m_Parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			return null;
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			return new T[0];
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPathHash;
		internal int m_ShortNameHash;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal float m_Speed;

		public int fullPathHash
		{
			get { return m_FullPathHash; }
		}

		public int shortNameHash
		{
			get { return m_ShortNameHash; }
		}

		public int nameHash
		{
			get { return m_FullPathHash; }
		}

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}

		public float length
		{
			get { return m_Length; }
		}

		public float speed
		{
			get { return m_Speed; }
		}

		public bool loop
		{
			get { return false; }
		}

		public int tagHash
		{
			get { return 0; }
		}

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPathHash || hash == m_ShortNameHash;
		}

		public bool IsTag(string tag)
		{
			return false;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
		internal readonly List<Transition> m_Transitions = new List<Transition>();

		internal class Transition
		{
			public int from;
			public int to;
			public string parameter;
		}

		// A transition of the controller's state machine: from a state, once it has run, to another, when the int
		// parameter named (if any) is not 0.
		public void AddTransition(string from, string to, string parameter)
		{
			m_Transitions.Add(new Transition { from = Animator.StringToHash(from), to = Animator.StringToHash(to), parameter = parameter });
		}

		public AnimationClip[] animationClips
		{
			get { return m_Clips.ToArray(); }
		}
	}

	// Its clips stand in for those of the controller it overrides, by name; a name it lacks gets the clip set for it.
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get { return m_Clips.Find(x => x.name == name); }
			set
			{
				m_Clips.RemoveAll(x => x.name == name);
				value.name = name;
				m_Clips.Add(value);
			}
		}
	}

	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set { m_Events.Clear(); m_Events.AddRange(value); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
	}

	public class Avatar : Object
	{
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullUpdateTransforms,
		CullCompletely
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(System.Type type)
		{
			return (ScriptableObject)System.Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
