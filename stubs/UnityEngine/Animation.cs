// Stands in for the Unity engine: Animator and its controller and state machine types. Nothing is animated: the
// animator keeps its parameters and the state last played, and answers with them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		private int m_StateHash;
		private float m_StateStartTime;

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
			Play(StringToHash(stateName), -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(StringToHash(stateName), layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash)
		{
			Play(stateNameHash, -1, 0f);
		}

		public void Play(int stateNameHash, int layer)
		{
			Play(stateNameHash, layer, 0f);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			m_StateHash = stateNameHash;
			m_StateStartTime = Time.time;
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

		public void Stop()
		{
		}

		public void Rebind()
		{
		}

		public void Update(float deltaTime)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_FullPathHash = m_StateHash;
			info.m_ShortNameHash = m_StateHash;
			info.m_NormalizedTime = Time.time - m_StateStartTime;
			info.m_Length = 1f;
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
		public AnimationClip[] animationClips
		{
			get { return new AnimationClip[0]; }
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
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
