// Stands in for the engine's physics (UnityEngine.Physics, RaycastHit, LayerMask, Collision,
// ContactPoint, ForceMode). Plain: rays and lines are cast against the world bounds of the active,
// enabled colliders in the scene; Simulate moves rigidbodies by their forces and velocity, pushes
// solid colliders of moving bodies out of other solid colliders, and sends the trigger and
// collision messages of overlapping bounds. The engine host calls Simulate once per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		// The project's layers (the engine keeps them in its tag manager).
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "GUILayer", "", "", "", "", "LocalPlayer", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] : "";
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		// How far apart two solid bounds may be and still count as touching.
		const float contactOffset = 0.01f;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// ---- casts ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, distance, layerMask).ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in ActiveColliders(null))
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x),
					Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		// Every hit of the ray on the layers of the mask, nearest first.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f || distance < 0f)
				return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in ActiveColliders(null))
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				RaycastHit hit;
				if (c.IntersectRay(origin, dir, distance, out hit))
					hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Colliders found by the last full search and its frame: casts reuse them within a frame,
		// leaving out those destroyed, switched off or deactivated since (one added since waits for
		// the next frame).
		static List<Collider> frameColliders = new List<Collider>();
		static int frameSearched = -1;

		// The enabled colliders on active objects; with bodies given, also the rigidbodies there.
		static List<Collider> ActiveColliders(List<Rigidbody> bodies)
		{
			if (bodies == null && frameSearched == Time.frameCount)
				return frameColliders.FindAll(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go == null || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					if (c.destroyed)
						continue;
					Collider collider = c as Collider;
					if (collider != null && collider.enabled)
						list.Add(collider);
					else if (bodies != null && c is Rigidbody)
						bodies.Add((Rigidbody)c);
				}
			}
			frameColliders = list;
			frameSearched = Time.frameCount;
			return new List<Collider>(list);
		}

		// ---- simulation ----

		struct Pair
		{
			public Collider a, b;
		}

		static Dictionary<long, Pair> triggerPairs = new Dictionary<long, Pair>();
		static Dictionary<long, Pair> collisionPairs = new Dictionary<long, Pair>();

		// Engine.Reset starts the frame count again, so the last search must not pass for a new frame's.
		internal static void Reset()
		{
			frameSearched = -1;
			triggerPairs.Clear();
			collisionPairs.Clear();
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}

		/// <summary>One physics step of dt seconds (the engine host calls it once per frame).</summary>
		public static void Simulate(float dt)
		{
			if (dt <= 0f)
				return;
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> colliders = ActiveColliders(bodies);

			foreach (Rigidbody r in bodies)
				r.Integrate(dt);

			// Each collider's body, trigger flag and bounds, read once a step (bounds are costly).
			int n = colliders.Count;
			Rigidbody[] body = new Rigidbody[n];
			bool[] trigger = new bool[n];
			Bounds[] box = new Bounds[n];
			for (int i = 0; i < n; i++)
			{
				body[i] = colliders[i].attachedRigidbody;
				trigger[i] = colliders[i].isTrigger;
				box[i] = colliders[i].bounds;
			}

			Dictionary<long, Pair> collisions = new Dictionary<long, Pair>(collisionPairs.Count);
			List<int> own = new List<int>();
			foreach (Rigidbody r in bodies)
			{
				if (r.isKinematic)
					continue;
				own.Clear();
				for (int i = 0; i < n; i++)
					if (ReferenceEquals(body[i], r))
						own.Add(i);
				foreach (int i in own)
				{
					if (trigger[i])
						continue;
					for (int j = 0; j < n; j++)
					{
						if (j == i || trigger[j] || ReferenceEquals(body[j], r))
							continue;
						Vector3 push;
						if (Resolve(r, box[i], box[j], body[j] != null && !body[j].isKinematic ? 0.5f : 1f, out push))
							collisions[Key(colliders[i], colliders[j])] = new Pair { a = colliders[i], b = colliders[j] };
						// The body moved: so did the bounds of all its colliders.
						if (push != Vector3.zero)
							foreach (int k in own)
								box[k].center += push;
					}
				}
			}

			Dictionary<long, Pair> triggers = new Dictionary<long, Pair>(triggerPairs.Count);
			for (int i = 0; i < n; i++)
			{
				Rigidbody ra = body[i];
				if (ra == null)
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (!trigger[i] && !trigger[j]) || ReferenceEquals(body[j], ra))
						continue;
					if (Overlap(box[i], box[j], 0f))
						triggers[Key(colliders[i], colliders[j])] = new Pair { a = colliders[i], b = colliders[j] };
				}
			}

			List<Action> messages = new List<Action>();
			Compare(triggerPairs, triggers, messages, false);
			Compare(collisionPairs, collisions, messages, true);
			triggerPairs = triggers;
			collisionPairs = collisions;
			foreach (Action m in messages)
				m();
		}

		// Pushes body r (through its collider with bounds ba) out of the collider with bounds bb;
		// true while they touch. push is how far r moved.
		static bool Resolve(Rigidbody r, Bounds ba, Bounds bb, float share, out Vector3 push)
		{
			push = Vector3.zero;
			float ox = Mathf.Min(ba.max.x - bb.min.x, bb.max.x - ba.min.x);
			float oy = Mathf.Min(ba.max.y - bb.min.y, bb.max.y - ba.min.y);
			float oz = Mathf.Min(ba.max.z - bb.min.z, bb.max.z - ba.min.z);
			if (ox < -contactOffset || oy < -contactOffset || oz < -contactOffset)
				return false;
			if (ox > 0f && oy > 0f && oz > 0f)
			{
				Vector3 n;
				float depth;
				if (ox <= oy && ox <= oz) { n = new Vector3(ba.center.x < bb.center.x ? -1f : 1f, 0f, 0f); depth = ox; }
				else if (oy <= oz) { n = new Vector3(0f, ba.center.y < bb.center.y ? -1f : 1f, 0f); depth = oy; }
				else { n = new Vector3(0f, 0f, ba.center.z < bb.center.z ? -1f : 1f); depth = oz; }
				push = n * (depth * share);
				r.transform.position += push;
				float vn = Vector3.Dot(r.velocity, n);
				if (vn < 0f)
					r.velocity -= n * vn;
			}
			return true;
		}

		static bool Overlap(Bounds a, Bounds b, float slop)
		{
			return a.min.x <= b.max.x + slop && b.min.x <= a.max.x + slop
				&& a.min.y <= b.max.y + slop && b.min.y <= a.max.y + slop
				&& a.min.z <= b.max.z + slop && b.min.z <= a.max.z + slop;
		}

		static void Compare(Dictionary<long, Pair> before, Dictionary<long, Pair> now, List<Action> messages, bool collision)
		{
			string prefix = collision ? "OnCollision" : "OnTrigger";
			foreach (KeyValuePair<long, Pair> p in now)
			{
				string name = prefix + (before.ContainsKey(p.Key) ? "Stay" : "Enter");
				Pair pair = p.Value;
				messages.Add(() => Deliver(pair, name, collision));
			}
			foreach (KeyValuePair<long, Pair> p in before)
			{
				if (now.ContainsKey(p.Key))
					continue;
				Pair pair = p.Value;
				// Colliders switched off or destroyed get no exit message, as in the engine.
				if (!Live(pair.a) || !Live(pair.b))
					continue;
				messages.Add(() => Deliver(pair, prefix + "Exit", collision));
			}
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Deliver(Pair pair, string message, bool collision)
		{
			if (pair.a == null || pair.b == null)
				return;
			if (collision)
			{
				Send(pair.a, message, MakeCollision(pair.a, pair.b));
				if (pair.a != null && pair.b != null)
					Send(pair.b, message, MakeCollision(pair.b, pair.a));
			}
			else
			{
				Send(pair.a, message, pair.b);
				if (pair.a != null && pair.b != null)
					Send(pair.b, message, pair.a);
			}
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero;
			Vector3 vo = ro != null ? ro.velocity : Vector3.zero;
			Bounds bs = self.bounds, bo = other.bounds;
			Vector3 point = new Vector3(Mathf.Clamp(bs.center.x, bo.min.x, bo.max.x),
				Mathf.Clamp(bs.center.y, bo.min.y, bo.max.y), Mathf.Clamp(bs.center.z, bo.min.z, bo.max.z));
			Vector3 normal = (bs.center - point).sqrMagnitude > 1e-12f ? (bs.center - point).normalized : Vector3.up;
			Collision c = new Collision();
			c.collider = other;
			c.relativeVelocity = vs - vo;
			c.contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } };
			return c;
		}

		// The message goes to the collider's object and to its rigidbody's object.
		static void Send(Collider self, string message, object arg)
		{
			GameObject go = self.gameObject;
			Rigidbody r = self.attachedRigidbody;
			GameObject body = r != null ? r.gameObject : null;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && !ReferenceEquals(body, go))
				body.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
