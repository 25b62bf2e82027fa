/*
 * IsWithinFrustrum tests a renderer's world bounds against the camera's frustum planes, and
 * SetMaterialColor writes a color only when it differs from the current one.
 */
using UnityEngine;

public static class RendererExtension {
	public static bool IsWithinFrustrum(this Renderer renderer, Camera camera) {
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
	
	public static void SetMaterialColor(this Renderer renderer, Color color) {
		if (renderer.material.color != color) {
			renderer.material.color = color;
		}
	}
}
