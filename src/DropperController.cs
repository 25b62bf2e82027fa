/*
 * Controller for an input connector that receives draggers. Trigger contact with objects tagged
 * "ScriptNodeDragger" tries to connect when the types match, both nodes are placed and the lock
 * rules allow it; a connection sets the model's and the dragger's targets toward each other.
 * Clicking a connected dropper disconnects it unless both ends are locked, in which case it plays
 * a failure sound and shows lock indicators. Hovering enlarges the handle and shows this input's
 * details on the owning node.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(DropperModel))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class DropperController : RayGameObject
{
    DropperModel model;
    NodeController nodeController;

    Renderer mesh;

    /// <summary>
    /// The label passed to ShowInput while hovering.
    /// </summary>
    public string display = string.Empty;
    public NodeController NController
    {
        get
        {
            return nodeController;
        }
        set
        {
            nodeController = value;
        }
    }

    /// <summary>
    /// Only its alpha changes later, copied from the mesh material when original is first captured.
    /// </summary>
    static Color highlight = new Color(218f / 255, 33f / 255, 92f/255);
    /// <summary>
    /// White serves as the "not yet captured" marker. Because the field is static, the first
    /// dropper whose material color is not white fixes it for all droppers.
    /// </summary>
    static Color original = Color.white;

    public bool ConnectionLocked
    {
        get
        {
            // True only when this connector and its current target are both locked; having no
            // target counts as unlocked.
            var targetLocked = model.Target != null ? model.Target.Locked : false;

            return (model.Locked && targetLocked);
        }
    }

    void Awake()
    {
        model = gameObject.SafeGetComponent<DropperModel>();
    }

    public override void Start()
    {
        base.Start();
        // Kinematic with no gravity, so physics never moves the dropper and the rigidbody only
        // enables trigger events.
        var rigidbody = transform.rigidbody;

        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;

        mesh = transform.FindChild("mesh").renderer;
        if (original == Color.white)
        {
            original = mesh.material.color;
            highlight.a = original.a;
        }
    }

    bool mouseOver = false;
    void Update()
    {
        var speed = Time.smoothDeltaTime * 12.0f;
        var targetScale = mouseOver ? Vector3.one * 0.25f : Vector3.one * 0.2f;

        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, speed);
        mouseOver = false;
    }

    private void ConnectWithDragger(DraggerModel dragger)
    {
        var targetLocked = model.Target != null ? model.Target.Locked : false;

        // This side counts as locked only if its node is locked and either the incoming dragger or
        // the current target is locked. For example, a locked node, an unlocked dragger and no
        // target give false, so the connection may proceed.
        var thisLocked = model.Locked && (dragger.Locked || targetLocked);
        var draggerPlaced = dragger.GetComponent<DraggerController>().NController.Placed;
        var thisPlaced = this.NController.Placed;


        // Failure feedback is given only for a same-type dragger, even when placement would also
        // block the connection.
        if (thisLocked && dragger.Type == model.Type)
        {
            AudioManager.Instance.nodeConnectionFail.Play();

            NController.ShowLock();
        }

        var mayConnect = !thisLocked && draggerPlaced && thisPlaced;

        // Connect
        if (dragger.Type == model.Type && mayConnect)
        {
            // The connect sound plays only for a new link; re-linking the same dragger is silent.
            if (model.Target != dragger)
            {
                AudioManager.Instance.nodeConnect.Play();
            }

            model.Target = dragger;
            // The DraggerModel Target setter also adds this dropper to the dragger's targets list,
            // so this node appears in the dragger node's Outputs.
            dragger.Target = model;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ScriptNodeDragger")
        {
            model.IsHovered = true;

            // On entry, a connection is tried only while either node is being dragged as a whole.
            var draggerIsDragging = other.GetComponent<DraggerController>().NController.IsDragging;
            var parentIsDragging = this.NController.IsDragging;
            if (draggerIsDragging || parentIsDragging)
            {
                ConnectWithDragger(other.GetComponent<DraggerModel>());
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "ScriptNodeDragger")
        {
            var otherModel = other.gameObject.SafeGetComponent<DraggerModel>();
            // On exit, a connection is tried only when neither the handle nor either node is
            // dragging. This is the release case: DraggerController clears IsDragging and then
            // snaps the handle home, which leaves the trigger.
            if (!otherModel.IsDragging && !other.GetComponent<DraggerController>().NController.IsDragging && !this.NController.IsDragging)
            {
                ConnectWithDragger(otherModel);
            }

            model.IsHovered = false;
        }
    }

    public override void OnRayMouseDown()
    {
        // Clearing only this side is enough, because the dragger's Update drops any target whose
        // Target no longer points back to it.
        if (model.Target != null)
        {
            if (!model.Target.Locked || !model.Locked)
            {
                AudioManager.Instance.nodeDisconnect.Play();
                model.Target = null;
            }
            else
            {
                AudioManager.Instance.nodeConnectionFail.Play();
                NController.ShowLock();
                if (model.Target != null)
                {
                    model.Target.GUINode.GetComponent<NodeController>().ShowLock();
                    GetComponent<DropperView>().ShowLock();
                }
            }
        }
    }

    public override void OnRayMouseExit()
    {
        // Restores the node's output display; both hover paths require a visible cursor and an
        // assigned NController.
        if (MainCamera.Instance.ShowCursor && NController != null)
        {
            NController.Model.ShowOutput();
        }
    }

    public override void OnRayMouseOver()
    {
        mouseOver = true;
        if (MainCamera.Instance.ShowCursor && NController != null)
        {
            NController.Model.ShowInput(display, model.Index, model.Type);
        }
    }
}
