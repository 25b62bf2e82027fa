using UnityEngine;

/// <summary>
/// Jolts the gun avatar away from its rest place; it eases back over about a quarter of a second.
/// </summary>
public class GunAvatar : MonoBehaviour
{
	Vector3 restPosition;
	Vector3 offset = Vector3.zero;

	void Awake()
	{
		restPosition = transform.localPosition;
	}

	/// <summary>
	/// Drops the avatar, when a program is applied or removed.
	/// </summary>
	public void PlayRippAnimation()
	{
		offset = -Vector3.up * 0.1f;
	}

	/// <summary>
	/// Kicks the avatar back towards the view.
	/// </summary>
	public void PlayFireAnimation()
	{
		offset = -Vector3.forward * 0.05f;
	}

	void Update()
	{
		offset = Vector3.Lerp(offset, Vector3.zero, Time.deltaTime * 10.0f);
		transform.localPosition = restPosition + offset;
	}
}
