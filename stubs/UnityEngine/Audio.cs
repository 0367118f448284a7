// Stands in for the Unity engine: AudioClip, AudioSource and AudioListener. No sound is played: a source keeps its
// settings and reports playing from Play until the clip's length has passed (or Stop).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private int m_Samples;
		private int m_Channels = 1;
		private int m_Frequency = 44100;

		public float length
		{
			get { return m_Frequency == 0 ? 0f : (float)m_Samples / m_Frequency; }
		}

		public int samples
		{
			get { return m_Samples; }
		}

		public int channels
		{
			get { return m_Channels; }
		}

		public int frequency
		{
			get { return m_Frequency; }
		}

		public AudioDataLoadState loadState
		{
			get { return AudioDataLoadState.Loaded; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Channels = channels;
			clip.m_Frequency = frequency;
			return clip;
		}

		public bool LoadAudioData()
		{
			return true;
		}

		public bool UnloadAudioData()
		{
			return true;
		}
	}

	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}

	public class AudioSource : Behaviour
	{
		private float m_StartedAt = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying
		{
			get
			{
				if (m_StartedAt < 0f)
				{
					return false;
				}
				if (loop)
				{
					return true;
				}
				float length = clip != null ? clip.length : 0f;
				return Time.unscaledTime - m_StartedAt < length;
			}
		}

		public void Play()
		{
			m_StartedAt = Time.unscaledTime;
		}

		/// <summary>
		/// Both delayed overloads ignore the delay and start at once. Unity waits the given samples
		/// or seconds before playing.
		/// </summary>
		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		/// <summary>
		/// Both one-shot overloads do nothing and leave isPlaying untouched. Unity plays the clip
		/// once without replacing the source's clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
			m_StartedAt = -1f;
		}

		/// <summary>
		/// This works like Stop, so UnPause has nothing to resume. Unity keeps the playback
		/// position and resumes from it.
		/// </summary>
		public void Pause()
		{
			m_StartedAt = -1f;
		}

		public void UnPause()
		{
		}

		// No sound is played, so the output is silence.
		public void GetOutputData(float[] samples, int channel)
		{
			System.Array.Clear(samples, 0, samples.Length);
		}

		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			System.Array.Clear(samples, 0, samples.Length);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public enum FFTWindow
	{
		Rectangular,
		Triangle,
		Hamming,
		Hanning,
		Blackman,
		BlackmanHarris
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
