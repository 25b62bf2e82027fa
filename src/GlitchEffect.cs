using UnityEngine;

/// <summary>
/// The respawn glitch on the view; its intensity is handed to the effect's material.
/// </summary>
public class GlitchEffect : ImageEffectBase
{
	public float intensity = 0.0f;

	void Update()
	{
		material.SetFloat("_Intensity", intensity);
	}
}
