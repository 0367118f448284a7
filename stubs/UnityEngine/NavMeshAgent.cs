// Stands in for the Unity engine: NavMeshAgent (namespace UnityEngine, as in the Unity version the game was written
// for). There is no navigation mesh: the path to the destination is the straight line, and each frame an agent that
// is on and not stopped moves its object along it at its speed (when it updates the position), until it is within
// the stopping distance.
using System.Collections.Generic;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		private static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

		private Vector3 m_Destination;
		private bool m_HasPath;

		public NavMeshAgent()
		{
			s_Agents.Add(this);
		}

		// Each frame, after the scripts' Update.
		internal static void UpdateAll()
		{
			s_Agents.RemoveAll(x => x.m_Destroyed);
			foreach (NavMeshAgent agent in s_Agents.ToArray())
			{
				if (agent.isActiveAndEnabled && agent.m_HasPath && !agent.isStopped && agent.updatePosition)
				{
					Vector3 position = agent.transform.position;
					float left = Vector3.Distance(position, agent.m_Destination) - agent.stoppingDistance;
					float step = Mathf.Min(agent.speed * Time.deltaTime, Mathf.Max(left, 0f));
					agent.velocity = step > 0f ? (agent.m_Destination - position).normalized * agent.speed : Vector3.zero;
					agent.transform.position = position + (agent.m_Destination - position).normalized * step;
				}
			}
		}

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool isStopped { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int areaMask { get; set; } = -1;
		public Vector3 velocity { get; set; }

		public bool isOnNavMesh
		{
			get { return true; }
		}

		public bool hasPath
		{
			get { return m_HasPath; }
		}

		public bool pathPending
		{
			get { return false; }
		}

		public Vector3 destination
		{
			get { return m_Destination; }
			set { SetDestination(value); }
		}

		public Vector3 nextPosition
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public float remainingDistance
		{
			get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
		}

		// With no navigation mesh the path is the straight line to the target.
		public Vector3 steeringTarget
		{
			get { return m_HasPath ? m_Destination : transform.position; }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		public void ResetPath()
		{
			m_HasPath = false;
		}

		public void Stop()
		{
			isStopped = true;
		}

		public void Resume()
		{
			isStopped = false;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			m_HasPath = false;
			return true;
		}

		public void Move(Vector3 offset)
		{
			transform.position += offset;
		}
	}

	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance,
		LowQualityObstacleAvoidance,
		MedQualityObstacleAvoidance,
		GoodQualityObstacleAvoidance,
		HighQualityObstacleAvoidance
	}
}
