using UnityEngine;

/// <summary>
/// Keeps this object at the followed player's head, turned with it.
/// </summary>
public class FollowObject : MonoBehaviour
{
	Transform target;

	public void follow(Transform player)
	{
		target = player.FindChild("UpperBody/Head");
		LateUpdate();
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
