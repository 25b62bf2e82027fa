/*
 * Replaces the scene's MainCamera with a camera prefab and creates the player 0.48 above this
 * spawner. The new camera is set to follow the player and, when it has an OVRCameraController, to
 * follow the player's orientation.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {

	public Transform playerPrefab;
	public Transform cameraPrefab;
    public Transform altCamPrefab;
	
	public void Spawn () 
	{
		Transform defaultCamTransform = GameObject.Find ("MainCamera").transform;

        // A saved Rift value of 0 selects cameraPrefab; any other value selects altCamPrefab.
        Transform prefab = GameSave.Rift.Value == 0 ? cameraPrefab : altCamPrefab;
		
		Transform playerCamera = Instantiate (prefab, defaultCamTransform.position, defaultCamTransform.rotation) as Transform;
		// The clone is renamed so that lookups by the name "MainCamera" still succeed after the
		// old camera is destroyed.
		playerCamera.name = "MainCamera";

		MainCamera.Instance.View.gameObject.AddComponent<PreCull>();

		Destroy (defaultCamTransform.gameObject);
				
		Transform player = Instantiate (playerPrefab, transform.position + Vector3.up*0.48f, Quaternion.identity) as Transform;
		player.name = "Player";
		
		playerCamera.GetComponent<FollowObject> ().follow (player);

        OVRCameraController ovrCamera = playerCamera.GetComponent<OVRCameraController>();
        if (ovrCamera != null)
        {
            ovrCamera.FollowOrientation = player;
        }
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = new Color (0.0f, 0.749f, 1.0f, 0.5f);
		// Draws the spawner's scaled box in the editor.
		Gizmos.DrawWireCube (transform.position, transform.localScale);
	}
}
