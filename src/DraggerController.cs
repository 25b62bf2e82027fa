/*
 * Input handler for a dragger handle. It grows while hovered, and on press it marks its model as
 * dragging and stores the grab offset. While dragged it follows the cursor along its plane; on
 * release it clears the model's target and snaps back to the local position saved when dragging
 * began.
 */
using UnityEngine;

[RequireComponent(typeof(DraggerView))]
public class DraggerController : RayGameObject {

    DraggerModel model;

    public NodeController NController { get; set; }

    public override void Start()
    {
        base.Start();
        model = GetComponent<DraggerModel>();
        transform.localScale = Vector3.one * 0.2f;
    }

    /// <summary>
    /// OnRayMouseOver sets this flag and every Update clears it, so it stays true only while hover
    /// callbacks keep arriving.
    /// </summary>
    bool mouseOver = false;
    void Update()
    {
        // The lerp factor is 12 × smoothDeltaTime; at 60 fps that is about 0.2, moving about a
        // fifth of the way toward 0.25 or 0.2 each frame.
        var speed = Time.smoothDeltaTime * 12.0f;
        var targetScale = mouseOver ? Vector3.one * 0.25f : Vector3.one * 0.2f;

        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, speed);
        mouseOver = false;
    }

    public override void OnRayMouseOver()
    {
        mouseOver = true;
    }

    public override void OnRayMouseDown()
    {
        model.IsDragging = true;
        model.Offset = Draggable.GetOffset(transform);
    }

    public override void OnRayMouseDrag()
    {
        Draggable.DragAlongPlane(transform, model.Offset);
    }

    public override void OnRayMouseUp()
    {
        // StartPoint was captured when IsDragging became true, so the handle returns to where the
        // drag began.
        model.Target = null;
        model.IsDragging = false;
        transform.localPosition = model.StartPoint;
    }
}
