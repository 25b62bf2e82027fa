/*
 * A projectile that adds its own ProgrammableValues; after each program run it eases its scale
 * toward the target and matches trigger state and transparency. Finish waits 5 s, removes the
 * rigidbody and shrinks the object to zero before destroying it, and deleting stops PostExecution
 * from overriding the shrink.
 */
using UnityEngine;
using System.Collections;

public class ProgrammableBullet : MonoBehaviour
{
    ProgrammableValues values;
    bool deleting = false;

    void Awake()
    {
        values = gameObject.AddComponent<ProgrammableValues>();
        values.SetPostExecutionDelegate(PostExecution);
        // The target becomes the authored scale while the object starts at unit size, so
        // PostExecution grows it back.
        values.TargetScale = values.InitialScale;
        transform.localScale = Vector3.one;
    }

    public void Finish()
    {
        StartCoroutine(Deleting());
    }

    IEnumerator Deleting()
    {
        yield return new WaitForSeconds(5.0f);

        deleting = true;
        Destroy(rigidbody);
        float t = 1.0f;
        while (t > 0.0f)
        {
            // t falls by 0.8 per second, so the shrink takes about 1.25 s while the lerp factor 1
            // - t rises toward 1.
            t -= Time.deltaTime * 0.8f;

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 1.0f - t);
            yield return null;
        }
        Destroy(this.gameObject);
    }

    void PostExecution()
    {
        if (!deleting)
        {
            GetComponent<OnCollisionInfo>().Reset();

            // Scale never goes below 1 on any axis and moves 20% of the way each run.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.Max(Vector3.one, values.TargetScale), 0.2f);
            collider.isTrigger = values.TargetTrigger;
            if (values.HitByRaycast)
            {
                values.HitByRaycast = false;
            }

            Color color = renderer.material.color;
            color.a = Mathf.Lerp(color.a, collider.isTrigger ? 0.25f : 1.0f, 0.2f);

            if (renderer.material.color != color)
            {
                renderer.material.color = color;
            }
        }
    }
}
