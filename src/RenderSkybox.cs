/*
 * Before its camera culls, moves the object named Sky, which is found once and shared, to that
 * camera's position.
 */
using UnityEngine;

public class RenderSkybox : MonoBehaviour 
{
    static Transform skybox = null;

	void Start () 
    {
        if (skybox == null)
        {
            skybox = GameObject.Find("Sky").transform;
        }
	}

    void OnPreCull()
    {
        skybox.transform.position = transform.position;
    }
}
