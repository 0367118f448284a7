// Stands in for the Unity engine: colliders, rigidbodies and Physics. Bodies are not simulated (no forces, gravity or
// contacts), and ray or line casts hit nothing. Triggers are: each physics step, a trigger collider that overlaps a
// solid one (their bounds, axis-aligned boxes), both enabled on active objects, one of them with a rigidbody and not
// the same one, tells the scripts of both objects OnTriggerEnter when the overlap starts and OnTriggerExit when it
// ends; a collider that goes off forgets its overlaps, so that on again it tells their enters anew. Two triggers don't
// tell each other: no trigger of the game waits for another. Two layers set to ignore each other (the project's layer
// collision matrix, IgnoreLayerCollision) don't meet.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> s_Colliders = new List<Collider>();

		public Collider()
		{
			s_Colliders.Add(this);
		}

		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				if (!value)
				{
					Physics.Forget(this);
				}
			}
		}

		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		public Bounds bounds
		{
			// The box keeps the local size scaled per axis and ignores the collider's rotation,
			// unlike Unity, whose bounds enclose the rotated shape in world space.
			get { return new Bounds(transform.TransformPoint(Center), Vector3.Scale(Size, Abs(transform.lossyScale))); }
		}

		internal virtual Vector3 Center
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 Size
		{
			// A MeshCollider keeps this zero size, so its bounds are a point at its position,
			// unlike Unity, which sizes them from the mesh.
			get { return Vector3.zero; }
		}

		private static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}

		// The rigidbody the collider moves with, found without a placeholder's blank one.
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					Rigidbody body = (Rigidbody)t.gameObject.FindComponent(typeof(Rigidbody));
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		internal bool IsLive
		{
			get { return !m_Destroyed && enabled && m_GameObject.activeInHierarchy; }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 Center
		{
			get { return center; }
		}

		internal override Vector3 Size
		{
			get { return size; }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Vector3 Center
		{
			get { return center; }
		}

		internal override Vector3 Size
		{
			get { return Vector3.one * radius * 2f; }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Vector3 Center
		{
			get { return center; }
		}

		internal override Vector3 Size
		{
			get
			{
				Vector3 size = Vector3.one * radius * 2f;
				size[direction] = Mathf.Max(height, radius * 2f);
				return size;
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}

	public class CharacterController : Collider
	{
		public bool isGrounded
		{
			// Always true here, unlike Unity, which reports whether the last Move touched ground
			// below.
			get { return true; }
		}

		public CollisionFlags Move(Vector3 motion)
		{
			// Moves the full motion through anything and reports no contact, unlike Unity, which
			// stops the controller at colliders and sets the sides it touched.
			transform.position += motion;
			return CollisionFlags.None;
		}

		public bool SimpleMove(Vector3 speed)
		{
			// Adds the whole speed, y included, with no gravity, unlike Unity, where SimpleMove
			// ignores the speed along y and applies gravity itself.
			transform.position += speed * Time.deltaTime;
			return true;
		}
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; }
		public float staticFriction { get; set; }
	}

	public class Rigidbody : Component
	{
		private bool m_Sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			// Sets the position at once; Unity moves the body there during the next physics step.
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Only wakes the body and leaves velocity as it is, unlike Unity, where a force
			// changes it.
			m_Sleeping = false;
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddTorque(Vector3 torque)
		{
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		public void Sleep()
		{
			m_Sleeping = true;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	public enum CollisionDetectionMode
	{
		Discrete,
		Continuous,
		ContinuousDynamic
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody rigidbody
		{
			get { return collider != null ? collider.attachedRigidbody : null; }
		}
	}

	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;

		// The trigger overlaps of the last step: (trigger, solid).
		private static HashSet<(Collider, Collider)> s_Overlaps = new HashSet<(Collider, Collider)>();

		// Each frame, after the scripts' FixedUpdate: the triggers' enters and exits.
		internal static void Step()
		{
			Collider.s_Colliders.RemoveAll(x => x.m_Destroyed);
			List<Collider> live = Collider.s_Colliders.FindAll(x => x.IsLive);
			HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in live)
			{
				if (!trigger.isTrigger)
				{
					continue;
				}
				Rigidbody triggerBody = trigger.Body;
				Bounds area = trigger.bounds;
				foreach (Collider solid in live)
				{
					Rigidbody solidBody = solid.isTrigger ? null : solid.Body;
					if (!solid.isTrigger && !GetIgnoreLayerCollision(trigger.gameObject.layer, solid.gameObject.layer) && (triggerBody != null || solidBody != null) && triggerBody != solidBody && area.Intersects(solid.bounds))
					{
						overlaps.Add((trigger, solid));
					}
				}
			}
			foreach ((Collider, Collider) pair in s_Overlaps)
			{
				if (!overlaps.Contains(pair) && pair.Item1 && pair.Item2)
				{
					Tell(pair, "OnTriggerExit");
				}
			}
			foreach ((Collider, Collider) pair in overlaps)
			{
				if (!s_Overlaps.Contains(pair) && pair.Item1.IsLive && pair.Item2.IsLive)
				{
					// Only enters and exits are told; Unity also sends OnTriggerStay each step
					// while a pair overlaps.
					Tell(pair, "OnTriggerEnter");
				}
			}
			s_Overlaps = overlaps;
		}

		// A collider that goes off (disabled, or its object inactive) loses its overlaps without an exit: on again, it
		// tells OnTriggerEnter anew.
		internal static void Forget(Collider collider)
		{
			s_Overlaps.RemoveWhere(x => x.Item1 == (object)collider || x.Item2 == (object)collider);
		}

		private static void Tell((Collider, Collider) pair, string message)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			if (pair.Item2)
			{
				pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Every ray and line cast here returns false and an empty hit, unlike Unity, which tests
		/// them against the scene's colliders.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray)
		{
			return false;
		}

		public static bool Raycast(Ray ray, float maxDistance)
		{
			return false;
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask)
		{
			return new RaycastHit[0];
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// Always empty, unlike Unity, which returns the colliders touching the sphere.
			return new Collider[0];
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return new Collider[0];
		}

		/// <summary>
		/// Does nothing, so the two colliders still trigger each other, unlike Unity, where they
		/// stop meeting.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
		}

		// Each layer's layers it ignores, one bit a layer.
		private static readonly int[] s_IgnoredLayers = new int[32];

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			s_IgnoredLayers[layer1] = ignore ? s_IgnoredLayers[layer1] | 1 << layer2 : s_IgnoredLayers[layer1] & ~(1 << layer2);
			s_IgnoredLayers[layer2] = ignore ? s_IgnoredLayers[layer2] | 1 << layer1 : s_IgnoredLayers[layer2] & ~(1 << layer1);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (uint)layer1 < 32 && (uint)layer2 < 32 && (s_IgnoredLayers[layer1] & 1 << layer2) != 0;
		}
	}
}
