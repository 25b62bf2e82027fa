using UnityEngine;

/// <summary>
/// Darkens the camera's image: Fade 1 is clear, 0 is black.
/// </summary>
public class FadeOut : MonoBehaviour
{
	public float Fade = 1.0f;

	void OnPostRender()
	{
		// Fade is driven past 0 and 1 by the respawn, so it is clamped here.
		float alpha = 1.0f - Mathf.Clamp01(Fade);
		GL.PushMatrix();
		GL.LoadPixelMatrix(0, Screen.width, 0, Screen.height);
		GL.Begin(GL.QUADS);
		GL.Color(new Vector4(0, 0, 0, alpha));
		GL.Vertex3(0, 0, 0);
		GL.Vertex3(0, Screen.height, 0);
		GL.Vertex3(Screen.width, Screen.height, 0);
		GL.Vertex3(Screen.width, 0, 0);
		GL.End();
		GL.PopMatrix();
	}
}
