// Stand-in for Unity (UnityEngine): colliders, rigidbodies, ray casts and the nav mesh.
// Bounds are spheres from the collider's size and its object's scale; the ground is the plane y = 0.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual float LocalRadius { get { return 0.5f; } }
		internal Vector3 WorldCenter { get { return transform.TransformPoint(LocalCenter); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return radius; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public Vector3 center = Vector3.zero;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return Math.Max(radius, height / 2); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return Math.Max(size.x, Math.Max(size.y, size.z)) / 2; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f, slopeLimit = 45, stepOffset = 0.3f;
		public Vector3 center = Vector3.zero;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float LocalRadius { get { return Math.Max(radius, height / 2); } }

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			float bottom = center.y - height / 2;
			isGrounded = p.y + bottom <= 0 && motion.y <= 0;
			if (isGrounded) p.y = -bottom;
			// The controller moves straight through other colliders and only reports them, unlike
			// Unity, where a collider stops the move or makes it slide.
			transform.position = p;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			foreach (Collider c in Host.Colliders().Where(c => c != this && !c.isTrigger && Host.Touching(this, c)))
				foreach (var m in GetComponents<MonoBehaviour>())
					Host.Send(m, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
			// Only Below or None is returned in this stub, unlike Unity, which also reports Sides
			// and Above when the move hits something.
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}



	public static class Physics
	{

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Host.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 oc = origin - c.WorldCenter;
				float r = c.WorldRadius, b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r;
				if (q <= 0) continue; // starts inside: not hit, as in Unity
				float disc = b * b - q;
				if (disc < 0) continue;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0 || t > maxDistance || t >= best) continue;
				best = t;
				Vector3 p = origin + d * t;
				hit = new RaycastHit { collider = c, point = p, distance = t, normal = (p - c.WorldCenter).normalized };
			}
			return hit.collider != null;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public bool hit;
		public float distance;
	}

	public static class NavMesh
	{
		// the whole plane is walkable: the nearest point is the point itself
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, hit = true };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		internal bool stopped, going;
		Vector3 target;
		public Vector3 destination { get { return target; } set { target = value; going = true; } }
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void Stop() { stopped = true; }
		public void Stop(bool stopUpdates) { stopped = true; }
		public void Resume() { stopped = false; }

		// called each frame by the stand-in's loop
		internal void Walk()
		{
			if (!isActiveAndEnabled || stopped || !going) return;
			transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		}
	}
}
