// Stand-in for the Unity engine: colliders, each a box in its transform. Written from the game's callers.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Box box = GetBox();
				return new Bounds(box.c, box.e * 2f);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		// A ray starting inside the box does not hit it.
		internal bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Box box = GetBox();
			Vector3 dir = direction * (1f / direction.magnitude);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				Vector3 u = box.Axis(k);
				float h = box.Half(k), o = Vector3.Dot(origin - box.c, u), d = Vector3.Dot(dir, u);
				if (System.MathF.Abs(d) < 1e-9f)
				{
					if (o < -h || o > h)
						return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
					near = t1;
				far = System.MathF.Min(far, t2);
			}
			if (near > far || near < 0 || near > maxDistance)
				return false;
			hitInfo.distance = near;
			hitInfo.collider = this;
			return true;
		}

		// The box in the collider's own space: a unit cube unless a subclass says otherwise.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		internal Box GetBox()
		{
			Vector3 center, size;
			LocalBox(out center, out size);
			Transform t = transform;
			Vector3 scale = t.lossyScale;
			Box box = new Box();
			box.c = t.TransformPoint(center);
			box.ux = t.right;
			box.uy = t.up;
			box.uz = t.forward;
			box.hx = System.MathF.Abs(size.x * scale.x) * 0.5f;
			box.hy = System.MathF.Abs(size.y * scale.y) * 0.5f;
			box.hz = System.MathF.Abs(size.z * scale.z) * 0.5f;
			box.e = new Vector3(box.Radius(Vector3.right), box.Radius(Vector3.up), box.Radius(Vector3.forward));
			return box;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			center = this.center;
			size = this.size;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		// The bounds of sharedMesh, or of the MeshFilter's mesh when it is unset.
		internal override void LocalBox(out Vector3 center, out Vector3 size)
		{
			Mesh mesh = sharedMesh;
			MeshFilter filter = GetComponent<MeshFilter>();
			if (mesh == null && filter != null)
				mesh = filter.sharedMesh != null ? filter.sharedMesh : filter.mesh;
			if (mesh == null)
			{
				base.LocalBox(out center, out size);
				return;
			}
			center = mesh.bounds.center;
			size = mesh.bounds.size;
		}
	}

	// An oriented box in world space: centre, unit axes, half sizes along them, and the extents
	// of its world AABB.
	internal struct Box
	{
		public Vector3 c, e, ux, uy, uz;
		public float hx, hy, hz;

		public Vector3 Axis(int k) { return k == 0 ? ux : k == 1 ? uy : uz; }
		public float Half(int k) { return k == 0 ? hx : k == 1 ? hy : hz; }

		// Half the box's length along the unit vector n.
		public float Radius(Vector3 n)
		{
			return System.MathF.Abs(Vector3.Dot(ux, n)) * hx + System.MathF.Abs(Vector3.Dot(uy, n)) * hy + System.MathF.Abs(Vector3.Dot(uz, n)) * hz;
		}

		public Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 result = c;
			for (int k = 0; k < 3; k++)
				result += Axis(k) * System.Math.Clamp(Vector3.Dot(p - c, Axis(k)), -Half(k), Half(k));
			return result;
		}
	}
}
