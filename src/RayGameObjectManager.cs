/*
 * Runs the shared ray pass once per frame, except while the game is paused.
 */
using UnityEngine;

public class RayGameObjectManager : MonoBehaviour
{
	private void Update()
	{
		if (!GameManager.Instance.Paused)
		{
			RayGameObject.Raycast();	
		}
	}
}
