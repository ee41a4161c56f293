// Stand-in for Unity's physics, kept plain: every collider is the axis-aligned box around its shape
// (turned and scaled by its transform). Rigidbodies fall, move, turn, are pushed out of other
// colliders (but not of other bodies in flight), tip towards the face nearest to world up while
// resting, send OnCollisionEnter for new contacts and sleep when slow, lying on that face.
// CharacterController moves and is pushed out the same way. Triggers send OnTriggerEnter.
// Raycast, OverlapSphere and SweepTest test the same boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs the stubbed physics through Step, which moves every awake body, pushes it out through
	/// PushOut, then raises contact and trigger messages through Engine.Send; ForceMode offers only
	/// Impulse and VelocityChange, without Unity's Force and Acceleration.
	/// </summary>
	public enum ForceMode { Impulse, VelocityChange }

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	/// <summary>
	/// Carries only the other collider and its transform; Unity's Collision also gives contact
	/// points, relative velocity, the rigidbody and the gameObject.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		[NonSerialized] Vector3 theMin, theMax;
		[NonSerialized] int theStamp = -1;

		// The shape in local space: centre and half size, and whether it turns with the transform.
		internal virtual void Shape(out Vector3 center, out Vector3 extents, out bool isTurning) { center = extents = Vector3.zero; isTurning = true; }
		internal void Changed() { theStamp = -1; }

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			if (theStamp != transform.theStamp)
			{
				Vector3 center, extents;
				bool isTurning;
				Shape(out center, out extents, out isTurning);
				Vector3 s = transform.lossyScale;
				Vector3 e = Vector3.Scale(extents, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				if (isTurning)
				{
					Quaternion q = transform.rotation;
					Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
					e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				}
				Vector3 c = transform.TransformPoint(center);
				theMin = c - e;
				theMax = c + e;
				theStamp = transform.theStamp;
			}
			min = theMin;
			max = theMax;
		}

		internal bool isSolid { get { return enabled && !isTrigger && !isDestroyed && gameObject.isLive; } }

		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float t;
			Vector3 min, max;
			Bounds(out min, out max);
			if (!enabled || !Physics.RayBox(ray.origin, ray.direction, min, max, out t) || t > distance) return false;
			hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 theCenter, theSize = Vector3.one;
		public Vector3 center { get { return theCenter; } set { theCenter = value; Changed(); } }
		public Vector3 size { get { return theSize; } set { theSize = value; Changed(); } }
		internal override void Shape(out Vector3 c, out Vector3 e, out bool isTurning) { c = theCenter; e = theSize / 2; isTurning = true; }

		// As in Unity, a box added to an object with a mesh fits the mesh.
		internal override void OnAdded()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null) { theCenter = filter.sharedMesh.theCenter; theSize = filter.sharedMesh.theExtents * 2; }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Shape(out Vector3 c, out Vector3 e, out bool isTurning) { c = Vector3.zero; e = Vector3.one * radius; isTurning = false; }
	}

	public class MeshCollider : Collider
	{
		Mesh theMesh;
		public Mesh sharedMesh { get { return theMesh; } set { theMesh = value; Changed(); } }
		internal override void Shape(out Vector3 c, out Vector3 e, out bool isTurning)
		{
			c = theMesh == null ? Vector3.zero : theMesh.theCenter;
			e = theMesh == null ? Vector3.zero : theMesh.theExtents;
			isTurning = true;
		}
	}

	// An upright capsule: it keeps its box whichever way it faces.
	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		[NonSerialized] float theFallSpeed;

		internal override void Shape(out Vector3 c, out Vector3 e, out bool isTurning) { c = Vector3.zero; e = new Vector3(radius, Math.Max(height / 2, radius), radius); isTurning = false; }

		/// <summary>
		/// Returns nothing, whereas Unity's Move returns CollisionFlags telling which sides were
		/// touched.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;
			isGrounded = false;
			foreach (Vector3 normal in Physics.PushOut(this)) if (normal.y > 0.5f) isGrounded = true;
			velocity = (transform.position - start) / Time.deltaTime;
		}

		public bool SimpleMove(Vector3 speed)
		{
			theFallSpeed += 9.81f * Time.deltaTime;
			Move(new Vector3(speed.x, -theFallSpeed, speed.z) * Time.deltaTime);
			if (isGrounded) theFallSpeed = 0;
			return isGrounded;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// This is internal here, so scripts cannot read or set it as they can on Unity's
		/// Rigidbody.
		/// </summary>
		internal Vector3 angularVelocity;
		public float mass = 1, angularDrag = 0.05f, maxAngularVelocity = 7;
		public bool useGravity = true, isKinematic;
		[NonSerialized] internal bool isSleeping;
		[NonSerialized] internal int theSlowFrames;
		[NonSerialized] internal HashSet<Collider> theContacts = new HashSet<Collider>();

		public bool IsSleeping() { return isSleeping; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += mode == ForceMode.Impulse ? force / mass : force;
			WakeUp();
		}
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity += mode == ForceMode.Impulse ? torque / Inertia() : torque;
			WakeUp();
		}

		void WakeUp() { isSleeping = false; theSlowFrames = 0; }

		// A plain moment of inertia from the size of the body's collider: mass times 2/9 of its
		// squared half size, as a solid box has about each axis on average.
		float Inertia()
		{
			Collider own = Physics.SolidOf(gameObject);
			if (own == null) return mass;
			Vector3 center, extents;
			bool isTurning;
			own.Shape(out center, out extents, out isTurning);
			return Math.Max(mass * Vector3.Scale(extents, transform.lossyScale).sqrMagnitude * 2 / 9, 1e-3f);
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// Moves the body's box along the direction and reports the first collider it would meet.
		public bool SweepTest(Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Collider own = Physics.SolidOf(gameObject);
			if (own == null) return false;
			Vector3 min, max, omin, omax;
			own.Bounds(out min, out max);
			Vector3 half = (max - min) / 2, center = (max + min) / 2, dir = direction.normalized;
			float best = distance;
			foreach (Collider other in Physics.Colliders())
			{
				if (!other.isSolid || other.transform.root == transform.root) continue;
				other.Bounds(out omin, out omax);
				float t;
				if (Physics.Overlaps(min, max, omin, omax, 1e-4f) || !Physics.RayBox(center, dir, omin - half, omax + half, out t) || t > best) continue;
				best = t;
				hit = new RaycastHit { point = center + dir * t, distance = t, collider = other };
			}
			return hit.collider != null;
		}
	}

	public static class Physics
	{
		static List<Collider> theColliders;
		static List<Rigidbody> theBodies;
		static HashSet<KeyValuePair<Collider, Collider>> theTriggerPairs = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Changed() { theColliders = null; }

		internal static List<Collider> Colliders()
		{
			if (theColliders == null)
			{
				theColliders = new List<Collider>();
				theBodies = new List<Rigidbody>();
				foreach (GameObject o in Engine.theObjects)
					foreach (Component c in o.theComponents)
					{
						if (c is Collider) theColliders.Add((Collider)c);
						if (c is Rigidbody) theBodies.Add((Rigidbody)c);
					}
			}
			return theColliders;
		}

		internal static Collider SolidOf(GameObject o)
		{
			foreach (Component c in o.theComponents) if (c is Collider && ((Collider)c).isSolid) return (Collider)c;
			return null;
		}

		internal static bool Overlaps(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float margin)
		{
			return amin.x < bmax.x - margin && bmin.x < amax.x - margin && amin.y < bmax.y - margin && bmin.y < amax.y - margin && amin.z < bmax.z - margin && bmin.z < amax.z - margin;
		}

		// Slab test; a ray that starts inside the box does not hit it.
		internal static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float t)
		{
			float near = 0, far = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f) { if (origin[i] < min[i] || origin[i] > max[i]) return false; continue; }
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far && near > 0;
		}

		// Pushes the collider's object out of every solid collider outside its own hierarchy but
		// those of bodies in flight, along the axis of least overlap; gives the normals it was
		// pushed along.
		internal static List<Vector3> PushOut(Collider own)
		{
			List<Vector3> normals = new List<Vector3>();
			Transform root = own.transform.root;
			Vector3 min, max, omin, omax;
			foreach (Collider other in Colliders())
			{
				if (other == own || !other.isSolid || other.transform.root == root) continue;
				Rigidbody body = other.gameObject.rigidbody;
				if (body != null && !body.isKinematic && !body.isSleeping) continue;
				own.Bounds(out min, out max);
				other.Bounds(out omin, out omax);
				if (!Overlaps(min, max, omin, omax, 1e-4f)) continue;
				Vector3 push = Vector3.zero;
				float least = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float up = omax[i] - min[i], down = max[i] - omin[i];
					if (up < least) { least = up; push = Vector3.zero; push[i] = up; }
					if (down < least) { least = down; push = Vector3.zero; push[i] = -down; }
				}
				own.transform.position += push;
				normals.Add(push.normalized);
			}
			return normals;
		}

		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			foreach (Rigidbody body in theBodies.ToArray())
			{
				if (body.isDestroyed || !body.gameObject.isLive || body.isKinematic || body.isSleeping) continue;
				Collider own = SolidOf(body.gameObject);
				float dt = Time.deltaTime;
				// Gravity is fixed at 9.81 downward, since this stub has no Physics.gravity to
				// change it as Unity has.
				if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * dt;
				body.angularVelocity *= Math.Max(0, 1 - body.angularDrag * dt);
				if (body.angularVelocity.magnitude > body.maxAngularVelocity) body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;
				body.transform.position += body.velocity * dt;
				float turn = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (turn > 0) body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
				if (own == null) continue;
				bool isResting = false;
				foreach (Vector3 normal in PushOut(own))
				{
					float into = Vector3.Dot(body.velocity, normal);
					if (into < 0) body.velocity -= normal * into;
					// A ball rolls on; anything else slides to a stop.
					Vector3 along = normal * Vector3.Dot(body.velocity, normal);
					body.velocity = along + (body.velocity - along) * (own is SphereCollider ? 0.998f : 0.9f);
					body.angularVelocity *= 0.9f;
					if (normal.y > 0.5f) isResting = true;
				}
				// Gravity tips a body that rests on something towards its face nearest to world up.
				if (isResting && !(own is SphereCollider))
				{
					Vector3 upmost = Upmost(body.transform);
					body.angularVelocity += Vector3.Cross(upmost, Vector3.up).normalized * (Vector3.Angle(upmost, Vector3.up) * Mathf.Deg2Rad * 30 * dt);
				}
				Contacts(body, own, colliders);
				if (body.velocity.sqrMagnitude < 0.01f && body.angularVelocity.sqrMagnitude < 0.04f) body.theSlowFrames++;
				else body.theSlowFrames = 0;
				if (body.theSlowFrames >= 25) Sleep(body);
			}
			Triggers(colliders);
		}

		static void Contacts(Rigidbody body, Collider own, List<Collider> colliders)
		{
			Vector3 min, max, omin, omax;
			own.Bounds(out min, out max);
			HashSet<Collider> touching = new HashSet<Collider>();
			foreach (Collider other in colliders)
			{
				if (!other.isSolid || other.transform.root == body.transform.root) continue;
				other.Bounds(out omin, out omax);
				if (Overlaps(min, max, omin, omax, -0.01f)) touching.Add(other);
			}
			// Only the entry is reported: no OnCollisionStay or OnCollisionExit is ever sent, as
			// Unity would send.
			foreach (Collider other in touching)
			{
				if (body.theContacts.Contains(other)) continue;
				Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { collider = other });
				if (other.gameObject.isLive) Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own });
			}
			body.theContacts = touching;
		}

		static void Sleep(Rigidbody body)
		{
			body.isSleeping = true;
			body.velocity = body.angularVelocity = Vector3.zero;
			body.transform.rotation = Quaternion.FromToRotation(Upmost(body.transform), Vector3.up) * body.transform.rotation;
		}

		// The body's own axis, either way, that points nearest to world up.
		static Vector3 Upmost(Transform t)
		{
			Vector3[] axes = { t.rotation * Vector3.right, t.rotation * Vector3.up, t.rotation * Vector3.forward };
			Vector3 best = axes[0];
			foreach (Vector3 axis in axes) if (Math.Abs(axis.y) > Math.Abs(best.y)) best = axis;
			return best.y < 0 ? -best : best;
		}

		static void Triggers(List<Collider> colliders)
		{
			HashSet<KeyValuePair<Collider, Collider>> pairs = new HashSet<KeyValuePair<Collider, Collider>>();
			Vector3 min, max, omin, omax;
			foreach (Collider trigger in colliders)
			{
				if (!trigger.enabled || !trigger.isTrigger || trigger.isDestroyed || !trigger.gameObject.isLive) continue;
				trigger.Bounds(out min, out max);
				foreach (Collider mover in colliders)
				{
					Rigidbody body = mover.gameObject.rigidbody;
					if (!mover.isSolid || (!(mover is CharacterController) && (body == null || body.isKinematic)) || mover.transform.root == trigger.transform.root) continue;
					mover.Bounds(out omin, out omax);
					if (!Overlaps(min, max, omin, omax, 0)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, mover);
					pairs.Add(pair);
					// Only the trigger's object hears of the entry, and no OnTriggerStay or
					// OnTriggerExit follows; Unity also sends OnTriggerEnter to the entering
					// collider's object.
					if (!theTriggerPairs.Contains(pair)) Engine.Send(trigger.gameObject, "OnTriggerEnter", mover);
				}
			}
			theTriggerPairs = pairs;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			RaycastHit candidate;
			foreach (Collider c in Colliders())
				if (!c.isDestroyed && c.gameObject.isLive && c.Raycast(ray, out candidate, distance) && (hit.collider == null || candidate.distance < hit.distance)) hit = candidate;
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			Vector3 min, max;
			foreach (Collider c in Colliders())
			{
				if (!c.enabled || c.isDestroyed || !c.gameObject.isLive) continue;
				c.Bounds(out min, out max);
				if ((Vector3.Max(min, Vector3.Min(position, max)) - position).magnitude <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
