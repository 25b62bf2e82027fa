using UnityEngine;

public class StretchObject : MonoBehaviour 
{
    Vector3 initialScale = Vector3.one;

    void Awake()
    {
        initialScale = transform.localScale;
    }

    void FixedUpdate()
    {
        // up swings between 0 and 1, so targetScale.y runs from 20% to 100% of the initial height.
        float up = (Mathf.Sin(Time.time) + 1.0f) * 0.5f;
        Vector3 targetScale = initialScale;
        targetScale.y = up * 0.8f * initialScale.y + 0.2f * initialScale.y;
        transform.localScale = targetScale;
    }
}
