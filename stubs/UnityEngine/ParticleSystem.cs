// Stands in for the Unity engine: ParticleSystem. Nothing is simulated: it is playing from Play until Stop.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool m_Playing;
		private bool m_Paused;

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused; }
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get { return !m_Playing; }
		}

		public bool isEmitting
		{
			get { return isPlaying; }
		}

		public int particleCount
		{
			// Always 0, unlike Unity, which counts the live particles.
			get { return 0; }
		}

		public float time { get; set; }
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public float simulationSpeed { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;

		private void ForEachChild(bool withChildren, System.Action<ParticleSystem> action)
		{
			action(this);
			if (withChildren)
			{
				foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
				{
					if (ps != this)
					{
						action(ps);
					}
				}
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			ForEachChild(withChildren, ps =>
			{
				ps.m_Playing = true;
				ps.m_Paused = false;
			});
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			ForEachChild(withChildren, ps =>
			{
				ps.m_Playing = false;
				ps.m_Paused = false;
			});
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			ForEachChild(withChildren, ps => ps.m_Paused = true);
		}

		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		public void Simulate(float t)
		{
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
		}

		/// <summary>
		/// Emits nothing, unlike Unity, where Emit spawns count particles at once.
		/// </summary>
		public void Emit(int count)
		{
		}

		public bool IsAlive()
		{
			// Unity keeps a stopped system alive while particles remain; here it follows
			// isPlaying.
			return isPlaying;
		}

		public bool IsAlive(bool withChildren)
		{
			return isPlaying;
		}
	}
}
