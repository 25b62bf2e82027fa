/*
 * Setters that assign scale, local position or world position only when the new value differs,
 * plus a distance from a point to a collider.
 */
using UnityEngine;

public static class TransformExtension {
	public static void IgnoreParentScale(this Transform transform) {
	}
	
	public static void SetLocalScale(this Transform transform, Vector3 vec) {
		// Vector3 inequality is approximate, so changes below about 1e-5 are skipped.
		if (transform.localScale != vec) {
			transform.localScale = vec;
		}
	}
	
	public static void SetLocalPosition(this Transform transform, Vector3 vec) {
		if (transform.localPosition != vec) {
			transform.localPosition = vec;
		}
	}
	
	public static void SetPosition(this Transform transform, Vector3 vec) {
		if (transform.position != vec) {
			transform.position = vec;
		}
	}

	public static float DistanceToPoint(this Collider collider, Vector3 point) {
		// Measures to the bounding box, not the real surface, so a point inside the bounds gives
		// 0.
		return Vector3.Distance(point, collider.ClosestPointOnBounds(point));
	}
}
