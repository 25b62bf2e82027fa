/*
 * Static helpers that move a transform across its own facing plane under the main camera's view
 * ray. GetOffset records the grab offset at mouse-down, and DragAlongPlane reapplies it on each
 * drag frame so the object does not jump to the cursor.
 */
using UnityEngine;

public class Draggable {
    public static Vector3 GetOffset(Transform transform)
    {
        float distance = float.PositiveInfinity;
        var transformPlane = new Plane(transform.forward, transform.position);

        transformPlane.Raycast(MainCamera.Instance.ViewRay, out distance);

        return transform.position - MainCamera.Instance.ViewRay.GetPoint(distance);
    }

    public static void DragAlongPlane(Transform transform, Vector3 offset)
    {
        float distance = float.PositiveInfinity;
        var transformPlane = new Plane(transform.forward, transform.position);

        transformPlane.Raycast(MainCamera.Instance.ViewRay, out distance);
        transform.position = MainCamera.Instance.ViewRay.GetPoint(distance) + offset;

        // Zeroing local z keeps the object on its parent's plane even if the world-space hit point
        // drifts off it.
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y, 0);
    }
}
