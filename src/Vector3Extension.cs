/*
 * Helpers for random vectors, replacing invalid components and taking absolute values.
 */
using UnityEngine;

public static class Vector3Extension {
	public static Vector3 Rand(float min, float max) {
		// Each axis is drawn on its own, so the results fill a cube rather than a sphere.
		return new Vector3(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
	}
	
	public static Vector3 MakeValid(this Vector3 vec, float max) {
		// Infinity of either sign becomes +max, so (-∞, NaN, 2) with max 5 turns into (5, 0, 2).
		float x = float.IsInfinity(vec.x) ? max : vec.x;
		float y = float.IsInfinity(vec.y) ? max : vec.y;
		float z = float.IsInfinity(vec.z) ? max : vec.z;

		// The NaN check runs after the infinity swap, so a NaN max also ends up as 0.
		x = float.IsNaN(x) ? 0 : x;
		y = float.IsNaN(y) ? 0 : y;
		z = float.IsNaN(z) ? 0 : z;
		
		return new Vector3(x, y, z);
	}

	public static Vector3 Abs(this Vector3 vec) {
		return new Vector3(Mathf.Abs(vec.x), Mathf.Abs(vec.y), Mathf.Abs(vec.z));
	}
}
