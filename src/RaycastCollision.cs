using UnityEngine;

/// <summary>
/// Keeps a fast body from passing through solid colliders between physics steps: a step that
/// crosses one is cut short just before it.
/// </summary>
public class RaycastCollision : MonoBehaviour
{
	Vector3 lastPosition;
	bool hasLastPosition = false;

	/// <summary>
	/// Forgets the last position, so a teleport is not undone.
	/// </summary>
	public void reset()
	{
		hasLastPosition = false;
	}

	void FixedUpdate()
	{
		if (hasLastPosition)
		{
			Vector3 step = transform.position - lastPosition;
			float distance = step.magnitude;
			RaycastHit hit;
			if (distance > 0 && Physics.Raycast(lastPosition, step / distance, out hit, distance))
			{
				if (!hit.collider.isTrigger && hit.collider.gameObject != gameObject)
				{
					transform.position = lastPosition + step / distance * Mathf.Max(0.0f, hit.distance - 0.01f);
				}
			}
		}
		lastPosition = transform.position;
		hasLastPosition = true;
	}
}
