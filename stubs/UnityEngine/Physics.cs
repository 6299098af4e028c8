// Stand-in for Unity's 3D physics (PhysX) kept simple: Rigidbody integration (gravity, drag, forces), box and
// sphere colliders as world-space boxes, trigger and collision messages, AABB push-out, raycasts and
// OverlapSphere, fixed joints; plus the data types Collision, ContactPoint, RaycastHit and the enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		/// <summary>
		/// sleepVelocity is never read, so a body sleeps here only after Sleep(), whereas Unity
		/// also puts slow bodies to sleep on its own.
		/// </summary>
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, sleepVelocity = 0.14f;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		internal Vector3 m_accel, m_angAccel;
		internal Vector3? m_movePosition;
		internal Quaternion? m_moveRotation;
		internal bool m_sleeping, m_moved;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			m_sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: m_accel += force / mass; break;
				case ForceMode.Acceleration: m_accel += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			m_sleeping = false;
			// Torque in Force and Impulse modes is divided by mass rather than by an inertia
			// tensor as in Unity, so the shape and size of the body do not change its angular
			// response.
			switch (mode)
			{
				case ForceMode.Force: m_angAccel += torque / mass; break;
				case ForceMode.Acceleration: m_angAccel += torque; break;
				case ForceMode.Impulse: angularVelocity += torque / mass; break;
				default: angularVelocity += torque; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque), ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			var dir = position - explosionPosition;
			float dist = dir.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			if (upwardsModifier != 0f) dir.y += upwardsModifier;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? dir.normalized : Vector3.up) * explosionForce * falloff, mode);
		}
		public void MovePosition(Vector3 position) { m_movePosition = position; }
		public void MoveRotation(Quaternion rot) { m_moveRotation = rot; }
		public void Sleep() { m_sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; }
		public bool IsSleeping() { return m_sleeping; }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		internal void Integrate(float dt, Vector3 gravity)
		{
			var t = transform;
			// A kinematic body moved by MovePosition reports that move's velocity for the step (and none once it stops).
			if (isKinematic && (m_movePosition.HasValue || m_moved)) velocity = m_movePosition.HasValue ? (m_movePosition.Value - t.position) / dt : Vector3.zero;
			m_moved = m_movePosition.HasValue;
			if (m_movePosition.HasValue) { t.position = m_movePosition.Value; m_movePosition = null; }
			if (m_moveRotation.HasValue) { t.rotation = m_moveRotation.Value; m_moveRotation = null; }
			if (isKinematic || m_sleeping) { m_accel = m_angAccel = Vector3.zero; return; }
			var acc = m_accel + (useGravity ? gravity : Vector3.zero);
			velocity = (velocity + acc * dt) * Mathf.Max(0f, 1f - drag * dt);
			angularVelocity = (angularVelocity + m_angAccel * dt) * Mathf.Max(0f, 1f - angularDrag * dt);
			m_accel = m_angAccel = Vector3.zero;
			var c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			var joint = GetComponent<FixedJoint>();
			if (joint != null && joint.Hold(this, dt)) return;
			t.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
		}
	}

	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.m_parent) { var rb = t.m_gameObject.GetComponent<Rigidbody>(); if (rb) return rb; }
				return null;
			}
		}
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds { get { Vector3 min, max; WorldBox(out min, out max); return new Bounds((min + max) * 0.5f, max - min); } }
		/// <summary>
		/// Any collider is reduced here to the world-space axis-aligned box around its eight
		/// corners, so a rotated box overlaps and is raycast as that larger box, not as its true
		/// oriented shape as in Unity.
		/// </summary>
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			var m = transform.localToWorldMatrix;
			Vector3 c = LocalCenter, h = LocalSize * 0.5f;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				var p = m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			return Vector3.Max(min, Vector3.Min(max, position));
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return RayHit(ray.origin, ray.direction, maxDistance, out hitInfo); }

		internal virtual bool RayHit(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 min, max;
			WorldBox(out min, out max);
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			for (int a = 0; a < 3; a++)
			{
				float o = origin[a], d = dir[a];
				if (Mathf.Abs(d) < 1e-9f) { if (o < min[a] || o > max[a]) return false; continue; }
				float t1 = (min[a] - o) / d, t2 = (max[a] - o) / d;
				if (t1 > t2) { var x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = a; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0) return false;
			var n = Vector3.zero;
			n[axis] = dir[axis] > 0 ? -1f : 1f;
			hit = new RaycastHit { point = origin + dir * tmin, normal = n, distance = tmin, m_Collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		/// <summary>
		/// A sphere likewise counts as a cube of its world radius for overlaps and push-out, and
		/// only raycasts use its round shape.
		/// </summary>
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			var r = new Vector3(WorldRadius, WorldRadius, WorldRadius);
			min = WorldCenter - r; max = WorldCenter + r;
		}
		internal override bool RayHit(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			var d = dir.normalized;
			var oc = origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(oc, d), c = oc.sqrMagnitude - r * r;
			if (c < 0f) return false;
			float disc = b * b - c;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance) return false;
			var p = origin + d * t;
			hit = new RaycastHit { point = p, normal = (p - WorldCenter).normalized, distance = t, m_Collider = this };
			return true;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis = Vector3.right;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}

	public class FixedJoint : Joint
	{
		Vector3 offset;
		Rigidbody offsetFrom;
		bool held;

		// Keeps the body at its place (or at its offset from the connected body); a reaction force beyond
		// breakForce breaks the joint (OnJointBreak).
		internal bool Hold(Rigidbody body, float dt)
		{
			var other = connectedBody;
			if (!held || other != offsetFrom)
			{
				held = true;
				offsetFrom = other;
				offset = other != null ? body.position - other.position : body.position;
			}
			var target = other != null ? other.position + offset : offset;
			var keptVelocity = other != null ? other.velocity : Vector3.zero;
			// The breaking force is estimated from the velocity change the joint cancels in one
			// step, and breakTorque is never checked, unlike Unity.
			float force = body.mass * (body.velocity - keptVelocity).magnitude / dt;
			if (force > breakForce)
			{
				Engine.DestroyNow(this);
				// The argument is the breakForce threshold, while Unity passes the force that
				// broke the joint.
				body.gameObject.SendMessage("OnJointBreak", breakForce, SendMessageOptions.DontRequireReceiver);
				return false;
			}
			body.velocity = keptVelocity;
			// Only a world-space position offset is kept, so the body does not swing or turn with
			// the connected body as it would under Unity's FixedJoint.
			body.position = target;
			return true;
		}
	}

	/// <summary>
	/// This holds fields only, since Integrate consults FixedJoint alone, so a SpringJoint pulls
	/// nothing here, unlike Unity.
	/// </summary>
	public class SpringJoint : Joint
	{
		public float spring = 2f, damper = 0.2f, minDistance, maxDistance;
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public ContactPoint[] contacts { get; internal set; }
		public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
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
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public sealed class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		class Contact { public Collider a, b; public bool trigger; public Vector3 point, normal, relA; }

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			ignoredPairs.Clear(); contacts.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (ignore) ignoredPairs.Add(Key(collider1, collider2)); else ignoredPairs.Remove(Key(collider1, collider2));
		}
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers[layer1, layer2]; }

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (var go in Engine.objects)
				if (go.live) foreach (var c in go.m_components) { var col = c as Collider; if (col != null && col.m_enabled && !col.m_destroyed) list.Add(col); }
			return list;
		}

		// One fixed step: move bodies, then find overlaps and send trigger/collision messages.
		internal static void Step(float dt)
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.live) foreach (var rb in go.m_components.OfType<Rigidbody>().ToArray()) if (!rb.m_destroyed) rb.Integrate(dt, gravity);
			var cols = Colliders();
			var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
			var now = new Dictionary<long, Contact>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = 0; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null || (rb != null && j <= i) || ra == rb) continue;
					if (ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains(Key(a, b))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && !ra.isKinematic && ra.detectCollisions, dynB = rb != null && !rb.isKinematic && rb.detectCollisions;
					if (!trigger && !dynA && !dynB) continue;
					Vector3 amin, amax, bmin, bmax;
					a.WorldBox(out amin, out amax);
					b.WorldBox(out bmin, out bmax);
					float eps = trigger ? 0f : 1e-3f;
					if (!Overlap(amin, amax, bmin, bmax, eps)) continue;
					var ct = new Contact { a = a, b = b, trigger = trigger };
					if (!trigger) Resolve(ct, dynA ? ra : null, dynB ? rb : null, amin, amax, bmin, bmax);
					now[Key(a, b)] = ct;
				}
			var before = contacts;
			contacts = now;
			foreach (var kv in now)
			{
				Contact old;
				bool stay = before.TryGetValue(kv.Key, out old) && old.trigger == kv.Value.trigger;
				Notify(kv.Value, stay ? "Stay" : "Enter");
			}
			foreach (var kv in before)
				if (!now.ContainsKey(kv.Key) && Alive(kv.Value.a) && Alive(kv.Value.b))
					Notify(kv.Value, "Exit");
		}

		static bool Alive(Collider c) { return c && c.m_enabled && c.gameObject.live; }

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float eps)
		{
			for (int k = 0; k < 3; k++) if (amin[k] >= bmax[k] + eps || bmin[k] >= amax[k] + eps) return false;
			return true;
		}

		// Pushes the moving body (or both, half each) out along the axis of least penetration.
		static void Resolve(Contact ct, Rigidbody ra, Rigidbody rb, Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			// Only the part of the velocity heading into the contact is zeroed, with no bounciness
			// or friction as Unity's physics would apply.
			int axis = -1;
			float depth = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				if (Frozen(ra, k) && Frozen(rb, k)) continue;
				float d = Mathf.Min(amax[k] - bmin[k], bmax[k] - amin[k]);
				if (d < depth) { depth = d; axis = k; }
			}
			if (axis < 0) axis = 1;
			float dir = (amin[axis] + amax[axis]) >= (bmin[axis] + bmax[axis]) ? 1f : -1f;
			var n = Vector3.zero;
			n[axis] = dir;
			ct.normal = n;
			var pmin = Vector3.Max(amin, bmin);
			var pmax = Vector3.Min(amax, bmax);
			var p = (pmin + pmax) * 0.5f;
			p[axis] = dir > 0 ? amin[axis] : amax[axis];
			ct.point = p;
			ct.relA = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
			if (depth <= 0f) return;
			float share = ra != null && rb != null ? 0.5f : 1f;
			if (ra != null)
			{
				ra.transform.position += n * (depth * share);
				if (ra.velocity[axis] * dir < 0f) { var v = ra.velocity; v[axis] = 0f; ra.velocity = v; }
			}
			if (rb != null)
			{
				rb.transform.position -= n * (depth * share);
				if (rb.velocity[axis] * dir > 0f) { var v = rb.velocity; v[axis] = 0f; rb.velocity = v; }
			}
		}
		static bool Frozen(Rigidbody r, int axis)
		{
			return r == null || (r.constraints & (RigidbodyConstraints)(2 << axis)) != 0;
		}

		static void Notify(Contact ct, string phase)
		{
			if (ct.trigger)
			{
				Deliver(ct.a, "OnTrigger" + phase, ct.b);
				Deliver(ct.b, "OnTrigger" + phase, ct.a);
				return;
			}
			Deliver(ct.a, "OnCollision" + phase, MakeCollision(ct.b, ct.a, ct.relA, ct.point, ct.normal));
			Deliver(ct.b, "OnCollision" + phase, MakeCollision(ct.a, ct.b, -ct.relA, ct.point, -ct.normal));
		}
		static Collision MakeCollision(Collider other, Collider self, Vector3 relative, Vector3 point, Vector3 normal)
		{
			// Each Collision carries a single contact point on a face of the overlap box, where
			// Unity can report several.
			return new Collision
			{
				collider = other, rigidbody = other.attachedRigidbody, relativeVelocity = relative,
				contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } }
			};
		}
		// To the collider's object and, when the body sits on a parent, to the body's object too.
		static void Deliver(Collider to, string message, object arg)
		{
			if (!to || !to.gameObject.live) return;
			DeliverTo(to.gameObject, message, arg);
			var body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) DeliverTo(body.gameObject, message, arg);
		}
		static void DeliverTo(GameObject go, string message, object arg)
		{
			foreach (var c in go.m_components.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed && go.live) Engine.Send(b, message, arg, true);
			}
		}

		// ---- queries ----
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var all = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray.origin, ray.direction, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return RaycastAll(ray.origin, ray.direction, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			var dir = direction.normalized;
			if (dir == Vector3.zero) return hits.ToArray();
			foreach (var c in Colliders())
			{
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.RayHit(origin, dir, distance, out h)) hits.Add(h);
			}
			// Hits come back sorted nearest first here, while Unity leaves the order of RaycastAll
			// results undefined.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			// Colliders are tested by their axis-aligned world box, not by their true shape as in
			// Unity, so the query can report a collider that the sphere does not touch.
			return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
				&& (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}
}
