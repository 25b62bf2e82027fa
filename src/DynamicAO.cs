/*
 * Feeds per-object ambient-occlusion data to this object's material. When dirty, it gathers nearby
 * colliders named "Platform", "Cube", "Tile" or "Object" and writes the positions and extents of
 * up to 16 of them into numbered material properties, filling unused slots with zeros. An object
 * within range of the player is marked dirty again on every call, unless it is named "Tile".
 */
using UnityEngine;

public class DynamicAO: MonoBehaviour
{
    const int maxObjects = 16;
    const float sqrtTwo = 1.41421356f;
    const float updateDistance = 120;

    public bool Dirty { get; set; }

    Color color = new Color(112.0f / 255, 150.0f / 255, 182.0f / 255, 1);

    Collider[] colliders = new Collider[0];

    // Use this for initialization
    void Awake ()
    {
        Dirty = true;
        renderer.material.SetColor("_AO", color);
    }

    public void UploadShaderInfo()
    {
        // Within 120 units of the player, the occluder data is refreshed on each call instead of
        // only once.
        if (collider.DistanceToPoint(PlayerController.GetPlayer().position) < updateDistance && name != "Tile")
        {
            Dirty = true;
        }

        if (Dirty)
        {
            var extents = renderer.bounds.extents;
            var mag = Mathf.Max(Mathf.Max(extents.x, extents.y), extents.z);
            // The radius is √2 × the largest extent + 5; for example, extents (2, 1, 3) give about
            // 9.24.
            colliders = Physics.OverlapSphere(renderer.transform.position, sqrtTwo * mag + 5);

            int colliderIndex = 0;
            // colliderIndex advances on every pass, but i advances only when a slot is written, so
            // filtered colliders use no slot. Once the colliders run out, the remaining slots are
            // written as zeros.
            for (int i = 0; i < maxObjects; colliderIndex++)
            {
                Vector3 position = Vector3.zero;
                Vector3 extent = Vector3.zero;

                if (colliderIndex < colliders.Length)
                {
                    if (colliders[colliderIndex].name != "Platform" && colliders[colliderIndex].name != "Cube" && colliders[colliderIndex].name != "Tile" && colliders[colliderIndex].name != "Object")
                    {
                        continue;
                    }

                    position = colliders[colliderIndex].transform.position;
                    extent = colliders[colliderIndex].bounds.extents;
                }

                // Slot numbers are padded to two digits; slot 3 writes "_Position03" and
                // "_Scale03".
                string slot = i.ToString("D2");

                renderer.material.SetVector("_Position" + slot, new Vector4(position.x, position.y, position.z, 0));
                renderer.material.SetVector("_Scale" + slot, new Vector4(extent.x, extent.y, extent.z, 0));
                i++;
            }

            Dirty = false;
        }
    }
}
