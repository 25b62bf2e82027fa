/*
 * Model for an output connector that can be dragged onto droppers. Setting IsDragging sets the
 * static Current and saves the start position. Target assignments collect in a list; Update prunes
 * that list to connectors whose Target still points back here and publishes their nodes as the
 * owning node's Outputs. CheckState decides whether the node holds a usable value, with a short
 * delay after its inputs fill, and shows the solid mesh then; otherwise OnRenderObject draws a
 * type-specific outline. Hide grays this dragger out while another dragger is active, unless a
 * current dropper has the same type.
 */
using UnityEngine;
using System.Collections.Generic;

public class DraggerModel : ConnectorModel
{

    /// <summary>
    /// Indexed with TypeToId(Type) in Start, so it needs an entry for every type index in use.
    /// </summary>
    public Mesh[] meshes;

    private bool isDragging = false;

    private Vector3 screenPoint = Vector3.zero,
                    startPoint = Vector3.zero,
                    offset = Vector3.zero;

    /// <summary>
    /// Static and built by the first Start, then shared by all draggers; each array holds
    /// local-space point pairs drawn as line segments, indexed like meshes.
    /// </summary>
    private static Vector3[][] meshOutlines = null;

    private Renderer mesh;
    private bool currentState = false;
    private bool targetState = false;
    /// <summary>
    /// Seconds left before currentState takes on targetState; Update clamps it to 0..1.
    /// </summary>
    private float stateTimer = 0;

    /// <summary>
    /// The dragger currently being dragged, or null.
    /// </summary>
    public static DraggerModel Current { get; set; }
    public bool Hide
    {
        get
        {
            // A current dropper of the same type keeps this dragger un-grayed even while another
            // dragger is Current.
            if (DropperModel.Currents.Count > 0)
            {
                foreach (var dropper in DropperModel.Currents)
                {
                    if (dropper.Type == Type)
                    {
                        return false;
                    }
                }
            }

            // With Current null or equal to this, the result is false; only while a different
            // dragger is dragging is it true.
            return (Current != this) && (Current != null);
        }
    }

    public bool State
    {
        get {
            return currentState;
        }
    }

    public override ConnectorModel Target
    {
        get
        {
            return base.Target;
        }

        set
        {
            base.Target = value;

            // Only recorded when GUINode is set; null or stale entries are removed in Update.
            if (GUINode != null)
            {
                targets.Add(value);
            }
        }
    }

    List<ConnectorModel> targets = new List<ConnectorModel>();
    public bool IsDragging
    {
        get
        {
            return isDragging;
        }

        set
        {
            isDragging = value;

            // Starting a drag sets Current and snapshots localPosition. Ending one clears Current
            // only if this dragger still owns it, so another dragger's drag is left intact.
            if (value == true)
            {
                Current = this;
                startPoint = transform.localPosition;
            }
            else if (Current == this)
            {
                Current = null;
            }
        }
    }

    public Vector3 ScreenPoint
    {
        get
        {
            return screenPoint;
        }

        set
        {
            screenPoint = value;
        }
    }

    public Vector3 StartPoint
    {
        get
        {
            return startPoint;
        }
    }

    public Vector3 Offset
    {
        get
        {
            return offset;
        }

        set
        {
            offset = value;
        }
    }

    public Vector3 Position
    {
        get
        {
            // While dragging, this reports the snapshot, so callers see the resting spot rather
            // than the position that follows the cursor.
            if (IsDragging)
            {
                return startPoint;
            }

            return transform.localPosition;
        }
    }

    void Awake()
    {
        // Looked up in Awake so that Start and CheckState can use it; this requires a child named
        // "mesh".
        mesh = transform.FindChild("mesh").renderer;
    }

    void Start()
    {
        var filter = mesh.GetComponent<MeshFilter>();
        filter.mesh = meshes[TypeToId(Type)];

        // Only the first dragger to run Start fills the table; entry 4 ("Color") is empty, so that
        // type draws no outline.
        if (meshOutlines == null)
        {
            meshOutlines = new Vector3[5][];

            meshOutlines[0] = new Vector3[]
            {
				new Vector3(1, 0), new Vector3(0, 0.5f),
				new Vector3(1, 0), new Vector3(0, -0.5f),
				new Vector3(0, 0.5f), new Vector3(-0.5f, 0.5f),
				new Vector3(0, -0.5f), new Vector3(-0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f), new Vector3(-0.5f, -0.5f),
			};

            meshOutlines[1] = new Vector3[]
            {
                new Vector3(0.625f, 0.5f), new Vector3(0.375f, 0.25f),
				new Vector3(0.375f, 0.25f), new Vector3(0.625f,0),
				new Vector3(0.625f, 0), new Vector3(0.375f, -0.25f),
				new Vector3(0.375f, -0.25f), new Vector3(0.625f, -0.5f),
				new Vector3(0.625f, -0.5f), new Vector3(-0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f), new Vector3(-0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f), new Vector3(0.625f, 0.5f),
			};

            meshOutlines[2] = new Vector3[]
            {
				new Vector3(1.0f, -0.5f), new Vector3(-0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f), new Vector3(-0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f), new Vector3(0, 0.5f),
				new Vector3(0, 0.5f), new Vector3(1.0f, -0.5f),
			};

            meshOutlines[3] = new Vector3[]
            {
				new Vector3(1.0f, 0f), new Vector3(0, 0),
				new Vector3(0, 0), new Vector3(0, -0.5f),
				new Vector3(0, -0.5f), new Vector3(-0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f), new Vector3(-0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f), new Vector3(1.0f, 0.5f),
				new Vector3(1.0f, 0.5f), new Vector3(1f, 0f)
			};

            meshOutlines[4] = new Vector3[] { };
        }

        // Set trigger collider
        collider.isTrigger = true;
    }

    /// <summary>
    /// currentState takes on targetState only after the timer has run out. targetState is revisited
    /// only when it disagrees with the node's value: if the value is null, it drops to false. If
    /// the value is present, it becomes true once every input exists and its output State is true,
    /// or at once when Inputs is null. For example, if a value appears and two inputs are lit,
    /// targetState becomes true with a 1/16 s timer. Each node along a chain therefore lights up
    /// about 1/16 s after its inputs.
    /// </summary>
    public void CheckState()
    {
        if (stateTimer == 0)
        {
            currentState = targetState;
        }

        // This test is true either when targetState is true but the value is null, or when
        // targetState is false and the value is present.
        if (GUINode.ImplNode.Node.ValueIsNull == targetState)
        {
            if (!GUINode.ImplNode.Node.ValueIsNull)
            {
                var inputsFilled = true;
                if (GUINode.Inputs != null)
                {
                    foreach (var input in GUINode.Inputs)
                    {
                        if (input == null)
                        {
                            inputsFilled = false;
                            break;
                        }

                        if (!input.GetComponent<NodeModel>().Output.State)
                        {
                            inputsFilled = false;
                            break;
                        }
                    }

                    if (inputsFilled)
                    {
                        targetState = true;
                        // An empty Inputs array sets no delay, so currentState follows on the next
                        // call.
                        stateTimer = (GUINode.Inputs.Length > 0) ? 1.0f/16 : 0;
                    }
                }
                else
                {
                    targetState = true;
                }
            }
            else
            {
                targetState = !GUINode.ImplNode.Node.ValueIsNull;
            }
        }

        // Gray when hidden, otherwise black.
        mesh.renderer.SetMaterialColor(Hide ? NodeUtils.GrayedOutColor : Color.black);
        // The solid mesh is shown only in the ready state; OnRenderObject draws the outline in
        // every other case.
        mesh.enabled = currentState;
    }

    public void Update()
    {
        // Clamp01 holds the timer at exactly 0 once it expires, which the == 0 test in CheckState
        // relies on.
        stateTimer -= Time.deltaTime;
        stateTimer = Mathf.Clamp01(stateTimer);

        CheckState();

        // Drops null entries and connectors whose Target has moved elsewhere; i-- rechecks the
        // element that shifted into slot i.
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] == null || targets[i].Target != this)
            {
                targets.RemoveAt(i);
                i--;
            }
        }

        // Outputs is rebuilt every frame from the surviving targets' node transforms, so both this
        // GUINode and each target's GUINode must be set.
        var outputs = new Transform[targets.Count];
        for (int i = 0; i < targets.Count; i++)
        {
            outputs[i] = targets[i].GUINode.transform;
        }

        GUINode.Outputs = outputs;
    }

    private void OnRenderObject()
    {
        // In the ready state the solid mesh is shown, so the outline is skipped.
        if (currentState)
        {
            return;
        }

        mesh.material.SetPass(0);
        GL.PushMatrix();

        //Convert the mesh to world space
        GL.MultMatrix(transform.localToWorldMatrix);

        GL.Begin(GL.LINES);

        // Each consecutive point pair becomes one segment under GL.LINES.
        foreach (var p in meshOutlines[TypeToId(Type)])
        {
            GL.Vertex3(p.x, p.y, p.z);
        }

        GL.End();
        GL.PopMatrix();
    }
}
