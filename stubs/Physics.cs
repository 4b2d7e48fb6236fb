// Plain stand-in for Unity's physics: linear motion only (gravity, Force and Impulse, no rotation
// dynamics, torque or drag), bodies held by a joint anchored to the world or carried by a connected
// joint, axis-aligned world boxes for colliders, trigger and collision messages, push-out with
// friction from fixed solid colliders, and Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;

		/// <summary>
		/// Both modes change the velocity at once in this stub, using the frame's deltaTime for
		/// Force; Unity applies the change during its next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
	}

	public class Joint : Component
	{
		Rigidbody body;
		internal Vector3 offset;

		/// <summary>A connected body keeps the offset it has now, and the carrier's velocity.</summary>
		public Rigidbody connectedBody
		{
			get => body;
			set
			{
				body = value;
				if (value != null)
					offset = value.transform.position - transform.position;
			}
		}
	}

	public class FixedJoint : Joint { }

	public class HingeJoint : Joint { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

		internal virtual (Vector3 center, Vector3 size) Local => (Vector3.zero, Vector3.zero);

		// The local box put through the transform, axis-aligned.
		internal (Vector3 min, Vector3 max) WorldBox()
		{
			(Vector3 c, Vector3 s) = Local;
			var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = -min;
			for (int i = 0; i < 8; i++)
			{
				var corner = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
				Vector3 p = transform.TransformPoint(c + Vector3.Scale(s, corner));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return (min, max);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override (Vector3, Vector3) Local => (center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is treated as its bounding box, so it touches things at the box corners where a
		/// Unity sphere would not.
		/// </summary>
		internal override (Vector3, Vector3) Local => (center, Vector3.one * 2 * radius);
	}

	/// <summary>Along its local Y.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		internal override (Vector3, Vector3) Local => (center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius));
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider.transform;
		public GameObject gameObject => collider.gameObject;
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

		internal static void Step()
		{
			float dt = Time.deltaTime;
			var joints = Engine.Live<Joint>().ToList();
			bool Held(Rigidbody b) => b != null && joints.Any(j => j.gameObject == b.gameObject && j.connectedBody == null);
			var free = Engine.Live<Rigidbody>().Where(b => !Held(b) && !joints.Any(j => j.connectedBody == b)).ToList();
			foreach (Rigidbody b in free)
			{
				if (b.useGravity)
					b.velocity += gravity * dt;
				b.transform.position += b.velocity * dt;
			}
			// Carried bodies follow their carriers, again once those have been pushed out.
			void Carry()
			{
				foreach (Joint j in joints.Where(j => j.connectedBody != null))
				{
					j.connectedBody.transform.position = j.transform.position + j.offset;
					Rigidbody carrier = j.GetComponent<Rigidbody>();
					if (carrier != null)
						j.connectedBody.velocity = carrier.velocity;
				}
			}
			Carry();

			var colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
			var bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var boxes = colliders.ToDictionary(c => c, c => c.WorldBox());
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int k = i + 1; k < colliders.Count; k++)
				{
					Collider a = colliders[i], b = colliders[k];
					if ((bodies[a] != null || bodies[b] != null) && bodies[a] != bodies[b] && Overlap(boxes[a], boxes[b]))
						now.Add((a, b));
				}
			var started = now.Where(p => !touching.Contains(p)).ToList();
			var ended = touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)).ToList();
			touching = now;

			// Push moving bodies out of solid colliders that have no body or a held one.
			var fixedSolids = colliders.Where(c => !c.isTrigger && (bodies[c] == null || Held(bodies[c]))).ToList();
			foreach (Collider c in colliders.Where(c => !c.isTrigger && free.Contains(bodies[c])))
				foreach (Collider s in fixedSolids)
				{
					var a = c.WorldBox();
					var b = s.WorldBox();
					if (!Overlap(a, b))
						continue;
					int axis = 0;
					float depth = float.MaxValue, sign = 1;
					for (int i = 0; i < 3; i++)
					{
						float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
						if (Math.Min(up, down) < depth)
						{
							axis = i;
							depth = Math.Min(up, down);
							sign = up < down ? 1 : -1;
						}
					}
					Rigidbody body = bodies[c];
					Vector3 normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
					body.transform.position += normal * depth;
					Vector3 v = body.velocity;
					if (v[axis] * sign < 0)
						v = v - normal * (v[axis] * sign);
					if (axis == 1 && sign > 0)
						v = new Vector3(v.x * 0.8f, v.y, v.z * 0.8f);
					body.velocity = v;
				}

			Carry();

			foreach ((Collider a, Collider b) in started)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerEnter", b);
					Tell(b, "OnTriggerEnter", a);
					continue;
				}
				var (amin, amax) = boxes[a];
				var (bmin, bmax) = boxes[b];
				var point = new Vector3(
					(Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) / 2,
					(Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) / 2,
					(Math.Max(amin.z, bmin.z) + Math.Min(amax.z, bmax.z)) / 2);
				var contacts = new[] { new ContactPoint { point = point } };
				Tell(a, "OnCollisionEnter", new Collision { collider = b, contacts = contacts });
				Tell(b, "OnCollisionEnter", new Collision { collider = a, contacts = contacts });
			}
			// Only pairs with a trigger get an exit message; this stub sends no OnCollisionExit
			// and no Stay messages, which Unity does send.
			foreach ((Collider a, Collider b) in ended)
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerExit", b);
					Tell(b, "OnTriggerExit", a);
				}
		}

		static void Tell(Collider to, string message, object arg)
		{
			foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
				Engine.Send(mb, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
					continue;
				var (min, max) = c.WorldBox();
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f)
					{
						if (origin[i] < min[i] || origin[i] > max[i])
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				// A ray that starts inside a collider does not hit it.
				if (near <= far && near >= 0 && near <= best)
				{
					best = near;
					hit = true;
					hitInfo.point = origin + d * near;
				}
			}
			return hit;
		}
	}
}
