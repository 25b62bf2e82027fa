/*
 * Static helper that supplies a faint transparent black for greyed-out items and sets a node
 * material's world-to-local matrix and a render queue offset from 3000.
 */
using UnityEngine;

public static class NodeUtils
{
	static Color gray = new Color(0f, 0f, 0f, 0.05f);
	
	static int fixedRenderQueue = 3000;
	
	public static Color GrayedOutColor {
		get { return gray; }
	}
	
	public static void SetNodeMaterial(Renderer renderer, Transform transform, int renderQueue)
	{
		renderer.material.SetMatrix("_WorldToScreen", transform.worldToLocalMatrix);
		renderer.material.renderQueue = fixedRenderQueue + renderQueue;
	}
}
