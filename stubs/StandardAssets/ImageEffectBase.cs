// Stand-in for Unity's Standard Assets: ImageEffectBase, the base of image effects. Written from the game's callers; draws nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material m_Material;

	// Made from the shader on first use.
	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material != null)
		{
			Destroy(m_Material);
			m_Material = null;
		}
	}
}
