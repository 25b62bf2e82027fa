// Stand-in for the Unity engine: Plane. Dot(normal, p) + distance is 0 on the plane.
namespace UnityEngine
{
	public struct Plane
	{
		Vector3 dir;
		float offset;

		public Plane(Vector3 normal, Vector3 point)
		{
			dir = normal.normalized;
			offset = -Vector3.Dot(dir, point);
		}

		// Normalizes the normal only; d is kept as given.
		public Plane(Vector3 normal, float d)
		{
			dir = normal.normalized;
			offset = d;
		}

		public Vector3 normal { get { return dir; } }

		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(dir, point) + offset; }

		// enter is the distance along the ray (negative when the plane is behind); false when
		// parallel or behind.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, dir);
			float toPlane = -GetDistanceToPoint(ray.origin);
			if (Mathf.Approximately(along, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
