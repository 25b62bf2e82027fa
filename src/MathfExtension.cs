/*
 * Frac takes the part above the floor, so Frac(-1.25) is 0.75, not 0.25.
 */
using UnityEngine;

public static class MathfExtension {
	public static float Frac(float val) {
		return val - Mathf.Floor(val);
	}
}
