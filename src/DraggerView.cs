/*
 * View for draggers that passes a line to ConnectorView on each LateUpdate. While dragging, the
 * line runs from the drag start point, converted from parent-local to world space, to the handle's
 * current position; at rest the line has zero length.
 */
using UnityEngine;

public class DraggerView : ConnectorView<DraggerModel, DraggerController>
{
    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        if (Model.IsDragging)
        {
            createLine(this.transform.parent.TransformPoint(Model.StartPoint), this.transform.position);
        }
        else
        {
            createLine(this.transform.position, this.transform.position);
        }
    }
}
