// Stand-in for the Unity engine: Plane. Dot(normal, p) + distance is 0 on the plane.
namespace UnityEngine
{
	public struct Plane
	{
		Vector3 mNormal;
		float mDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			mNormal = inNormal.normalized;
			mDistance = -Vector3.Dot(mNormal, inPoint);
		}

		// Normalizes the normal only; d is kept as given.
		public Plane(Vector3 inNormal, float d)
		{
			mNormal = inNormal.normalized;
			mDistance = d;
		}

		public Vector3 normal { get { return mNormal; } }

		public float GetDistanceToPoint(Vector3 inPt) { return Vector3.Dot(mNormal, inPt) + mDistance; }

		// enter is the distance along the ray (negative when the plane is behind); false when
		// parallel or behind.
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, mNormal);
			float ndot = -GetDistanceToPoint(ray.origin);
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
