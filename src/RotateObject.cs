/*
 * Tumbles the object about its x axis and orbits that about world y, both at 20 degrees per second
 * and wrapping at 360.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour 
{
    void Start()
    {
        
    }

    void Update()
    {
        float angle = Mathf.Repeat(Time.time * 20, 360);
        transform.rotation =
            // orbit rotation
            Quaternion.Euler(0.0f, angle, 0.0f) *
            Quaternion.Euler(angle, 0.0f, 0.0f);
    }
}
