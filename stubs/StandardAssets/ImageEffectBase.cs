// Stand-in for Unity's Standard Assets: ImageEffectBase, the base of image effects. Written from the game's callers; draws nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material made;

	// Made from the shader on first use.
	protected Material material
	{
		get
		{
			if (made == null)
				made = new Material(shader);
			return made;
		}
	}

	protected virtual void OnDisable()
	{
		if (made != null)
		{
			Destroy(made);
			made = null;
		}
	}
}
