/*
 * Base for inventory entries, which draws a unit square outline plus thicker bottom and right
 * edges in local space with GL every render.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	private Vector2 dim = Vector2.zero;

	private void Awake()
	{
		// Dividing by local scale keeps edges 0.045 parent units thick, e.g. x scale 0.3 gives a
		// 0.15-wide local strip.
		dim.x = 0.045f * (1f / transform.localScale.x);
		dim.y = 0.045f * (1f / transform.localScale.y);
	}

	public virtual void OnMouse()
	{
	}

	private void OnRenderObject()
	{
		var bgMat = Resources.Load("line_mat") as Material;
		bgMat.SetPass(0);
		GL.PushMatrix();
		GL.MultMatrix(transform.localToWorldMatrix);

		// LINES takes vertices in pairs and QUADS in fours.
		GL.Begin(GL.LINES);
		GL.Vertex3(0.5f, 0.5f, 0f);
		GL.Vertex3(-0.5f, 0.5f, 0f);
		GL.Vertex3(0.5f, -0.5f, 0f);
		GL.Vertex3(-0.5f, -0.5f, 0f);
		GL.Vertex3(0.5f, 0.5f, 0f);
		GL.Vertex3(0.5f, -0.5f, 0f);
		GL.Vertex3(-0.5f, 0.5f, 0f);
		GL.Vertex3(-0.5f, -0.5f, 0f);
		GL.End();

		GL.Begin(GL.QUADS);
		GL.Vertex3(-0.5f, -0.5f + dim.y, 0f);
		GL.Vertex3(0.5f, -0.5f + dim.y, 0f);
		GL.Vertex3(0.5f, -0.5f, 0f);
		GL.Vertex3(-0.5f, -0.5f, 0f);

		GL.Vertex3(0.5f - dim.x, 0.5f, 0f);
		GL.Vertex3(0.5f, 0.5f, 0f);
		GL.Vertex3(0.5f, -0.5f, 0f);
		GL.Vertex3(0.5f - dim.x, -0.5f, 0f);
		GL.End();

		GL.PopMatrix();
	}

}
