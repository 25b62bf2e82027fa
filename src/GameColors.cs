using UnityEngine;

/// <summary>
/// The game's palette, and the platforms that the ambient occlusion shades.
/// </summary>
public static class GameColors
{
	public static readonly Color Red = new Color(0.9f, 0.1f, 0.15f);
	public static readonly Color Pink = new Color(1.0f, 0.4f, 0.7f);
	public static readonly Color White = new Color(1.0f, 1.0f, 1.0f);

	public static GameObject[] Platforms { get { return GameObject.FindGameObjectsWithTag("Platform"); } }
}
