// Stands in for the engine's colliders (UnityEngine.Collider, BoxCollider). A collider is its
// world-space bounding box; Physics casts rays against it and overlaps it with others.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		/// <summary>World-space bounds of the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return IntersectRay(ray.origin, ray.direction.normalized, distance, out hitInfo);
		}

		// Slab test of the ray against the bounds; a ray starting inside hits nothing, as in the
		// engine.
		internal bool IntersectRay(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z)
				return false;
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			float side = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = Axis(origin, i), d = Axis(dir, i), lo = Axis(min, i), hi = Axis(max, i);
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d, n = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; n = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; side = n; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax)
					return false;
			}
			Vector3 normal = axis == 0 ? new Vector3(side, 0f, 0f) : axis == 1 ? new Vector3(0f, side, 0f) : axis == 2 ? new Vector3(0f, 0f, side) : -dir;
			hit.point = origin + dir * tmin;
			hit.normal = normal;
			hit.distance = tmin;
			hit.collider = this;
			return true;
		}

		static float Axis(Vector3 v, int i)
		{
			return i == 0 ? v.x : i == 1 ? v.y : v.z;
		}

		// Bounds of a local box after the transform (position, rotation, scale): the box's centre,
		// and for each world axis the reach of its three rotated half edges.
		internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Quaternion rot = t.rotation;
			Vector3 scale = t.lossyScale;
			Vector3 e = Vector3.Scale(scale, size * 0.5f);
			Vector3 x = rot * new Vector3(e.x, 0f, 0f), y = rot * new Vector3(0f, e.y, 0f), z = rot * new Vector3(0f, 0f, e.z);
			Vector3 reach = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Bounds(t.position + rot * Vector3.Scale(scale, center), reach * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return LocalBoxToWorld(center, size); }
		}
	}
}
