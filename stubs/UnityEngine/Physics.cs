// Stand-in for the Unity engine's 3D physics, plain: axis-aligned boxes from Box and Capsule
// colliders, Rigidbody velocity with gravity and forces, bodies pushed out of solid colliders, simple friction, the layer collision matrix,
// trigger and collision messages, and raycasts against the boxes. No rotation physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates 3D physics with world-axis boxes: Simulate moves each non-kinematic Rigidbody,
	/// pushes it out of solid colliders along the shortest axis, then compares this step's contact
	/// and trigger pairs with the last step's to send messages, and Raycast tests the same boxes.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum PhysicMaterialCombine { Average, Multiply }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

	public enum RigidbodyInterpolation { None, Interpolate }

	public class PhysicMaterial : ScriptableAsset
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public PhysicMaterialCombine frictionCombine;
		public PhysicMaterialCombine bounceCombine;

		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		private bool _enabled = true;
		private PhysicMaterial _material;
		public bool isTrigger;
		public Vector3 center;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public PhysicMaterial material
		{
			get { return _material ?? (_material = new PhysicMaterial("Default (Instance)")); }
			set { _material = value; }
		}

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal bool Live { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }

		protected virtual Vector3 LocalSize { get { return Vector3.one; } }

		/// <summary>
		/// The box ignores rotation, keeping unrotated extents where Unity's bounds enclose the
		/// rotated shape; all overlaps, push-outs and raycasts here use this box, so capsules act
		/// as boxes.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), size);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		protected override Vector3 LocalSize
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2f;
				float h = Math.Max(height, radius * 2f);
				if (direction == 0) s.x = h; else if (direction == 1) s.y = h; else s.z = h;
				return s;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		private bool _isKinematic;

		/// <summary>A kinematic body keeps no velocity of its own.</summary>
		public bool isKinematic
		{
			get { return _isKinematic; }
			set
			{
				_isKinematic = value;
				if (value) velocity = Vector3.zero;
			}
		}
		public float mass = 1f;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

		/// <summary>
		/// The mode is ignored and torque goes straight into angularVelocity, which nothing here
		/// integrates, so bodies never turn, unlike Unity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += torque; }

		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private const float Skin = 0.001f;

		private static readonly HashSet<(Collider, Collider)> _ignored = new HashSet<(Collider, Collider)>();
		private static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();
		private static List<(Collider, Collider)> _triggers = new List<(Collider, Collider)>();
		private static List<(Collider, Collider)> _contacts = new List<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }

		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) { _ignored.Add((a, b)); _ignored.Add((b, a)); }
			else { _ignored.Remove((a, b)); _ignored.Remove((b, a)); }
		}

		/// <summary>The layer collision matrix of the project's physics settings (set by the start program).</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { _ignoredLayers.Add((layer1, layer2)); _ignoredLayers.Add((layer2, layer1)); }
			else { _ignoredLayers.Remove((layer1, layer2)); _ignoredLayers.Remove((layer2, layer1)); }
		}

		private static bool Ignored(Collider a, Collider b)
		{
			return _ignored.Contains((a, b)) || _ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
		}

		internal static void Reset()
		{
			_ignored.Clear();
			_ignoredLayers.Clear();
			_triggers.Clear();
			_contacts.Clear();
		}

		private static bool Overlap(Bounds a, Bounds b, float tolerance)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x + tolerance && bmin.x < amax.x + tolerance && amin.y < bmax.y + tolerance &&
				bmin.y < amax.y + tolerance && amin.z < bmax.z + tolerance && bmin.z < amax.z + tolerance;
		}

		private static float Friction(Collider a, Collider b)
		{
			PhysicMaterial ma = a.material, mb = b.material;
			return ma.frictionCombine == PhysicMaterialCombine.Multiply || mb.frictionCombine == PhysicMaterialCombine.Multiply
				? ma.dynamicFriction * mb.dynamicFriction
				: (ma.dynamicFriction + mb.dynamicFriction) / 2f;
		}

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = Host.FindAll<Collider>().Where(c => c.Live).ToList();
			List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();
			foreach (Rigidbody body in Host.FindAll<Rigidbody>().Where(b => !b.isKinematic).ToList())
			{
				if (body.useGravity) body.velocity += gravity * dt;
				// Freeze flags only zero velocity; the push-out below can still move a frozen
				// axis, which Unity holds fixed.
				if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) body.velocity.x = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0f;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) body.velocity.z = 0f;
				body.transform.position += body.velocity * dt;
				List<Collider> own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
				foreach (Collider mine in own)
					foreach (Collider other in colliders)
					{
						if (other.isTrigger || own.Contains(other) || Ignored(mine, other) || !body || body.destroyed) continue;
						Bounds a = mine.bounds, b = other.bounds;
						if (!Overlap(a, b, Skin)) continue;
						contacts.Add((mine, other));
						Vector3 push = PushOut(a, b);
						body.transform.position += push;
						Vector3 n = push.normalized;
						float into = Vector3.Dot(body.velocity, n);
						if (into < 0f) body.velocity -= n * into;
						if (n.y > 0.5f)
						{
							float f = Friction(mine, other) * -gravity.y * dt;
							Vector3 v = body.velocity;
							float side = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
							float k = side <= f ? 0f : (side - f) / side;
							body.velocity = new Vector3(v.x * k, v.y, v.z * k);
						}
					}
			}
			// No OnCollisionStay is ever sent, unlike Unity, which sends it each step a contact
			// persists.
			foreach ((Collider a, Collider b) in contacts.Where(p => !_contacts.Contains(p) && !_contacts.Contains((p.Item2, p.Item1))))
				SendCollision("OnCollisionEnter", a, b);
			foreach ((Collider a, Collider b) in _contacts.Where(p => !contacts.Contains(p) && p.Item1 && p.Item2 && p.Item1.Live && p.Item2.Live))
				SendCollision("OnCollisionExit", a, b);
			_contacts = contacts;

			List<(Collider, Collider)> triggers = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					if (Ignored(a, b) || !Overlap(a.bounds, b.bounds, 0f)) continue;
					triggers.Add((a, b));
				}
			foreach ((Collider a, Collider b) in triggers)
			{
				string message = _triggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				if (a.Live && b.Live) SendTrigger(message, a, b);
			}
			foreach ((Collider a, Collider b) in _triggers.Where(p => !triggers.Contains(p)).ToList())
				if (a.Live && b.Live) SendTrigger("OnTriggerExit", a, b);
			_triggers = triggers;
		}

		private static Vector3 PushOut(Bounds a, Bounds b)
		{
			float right = b.max.x - a.min.x, left = a.max.x - b.min.x;
			float up = b.max.y - a.min.y, down = a.max.y - b.min.y;
			float front = b.max.z - a.min.z, back = a.max.z - b.min.z;
			float best = Math.Min(Math.Min(Math.Min(right, left), Math.Min(up, down)), Math.Min(front, back));
			if (best == up) return new Vector3(0f, up, 0f);
			if (best == down) return new Vector3(0f, -down, 0f);
			if (best == right) return new Vector3(right, 0f, 0f);
			if (best == left) return new Vector3(-left, 0f, 0f);
			return best == front ? new Vector3(0f, 0f, front) : new Vector3(0f, 0f, -back);
		}

		private static void Deliver(Collider self, string message, object arg)
		{
			if (!self || !self.gameObject) return;
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		private static void SendTrigger(string message, Collider a, Collider b)
		{
			Deliver(a, message, b);
			Deliver(b, message, a);
		}

		private static void SendCollision(string message, Collider a, Collider b)
		{
			Deliver(a, message, new Collision { gameObject = b.gameObject });
			Deliver(b, message, new Collision { gameObject = a.gameObject });
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Host.FindAll<Collider>())
			{
				// Triggers are always skipped, while Unity hits them by default through
				// Physics.queriesHitTriggers.
				if (!c.Live || c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (!RayBox(origin, d, c.bounds, out float t, out Vector3 normal) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { collider = c, normal = normal };
			}
			return found;
		}

		private static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 normal)
		{
			// Starting tmin at zero makes an origin inside a box hit at t = 0, while Unity ignores
			// colliders containing the ray origin.
			float tmin = 0f, tmax = float.MaxValue;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { t = 0f; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float sign = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
				}
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) { t = 0f; return false; }
			}
			t = tmin;
			return true;
		}
	}
}
