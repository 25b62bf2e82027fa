/*
 * Generic view that finds its model K and controller T on the same object and registers the child
 * "mesh" renderer with the NodeScreen found on its screen transform. It draws one GL line each
 * render, using endpoints that subclasses set through createLine, normally from LateUpdate. Nodes
 * created from a resource are registered in Start; other nodes get the placeholder SetMaterial
 * call until their parent's NodeController reports Placed, and Update then registers them once.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ConnectorView<K, T>: MonoBehaviour where K : MonoBehaviour where T : MonoBehaviour
{
    private K model;
    private T controller;
    private Transform screen;
    private Renderer meshRenderer;

    public Transform Screen
    {
        get
        {
            return screen;
        }

        set
        {
            screen = value;
        }
    }

    private bool addedToRenderList = false;

    private NodeScreen context;
    protected NodeScreen Context
    {
        get
        {
            return context;
        }
    }

    public K Model
    {
        get
        {
            return model;
        }
    }

    public T Controller
    {
        get
        {
            return controller;
        }
    }

    /// <summary>
    /// If no screen was assigned, the view falls back to its own transform and logs an error, so
    /// context is then looked up on this object.
    /// </summary>
    public virtual void Start()
    {
        if (Screen == null)
        {
            Screen = this.transform;
            Debug.LogError("Connector: has no screen area defined.", transform);
        }

        model = GetComponent(typeof(K)) as K;
        controller = GetComponent(typeof(T)) as T;

        if (model == null)
        {
            Debug.LogError("Connect: Can't find Model", transform);
        }

        if (controller == null)
        {
            Debug.LogError("Connect: Can't find Controller", transform);
        }

        // Requires a child named "mesh" and a parent carrying both NodeModel and NodeController.
        meshRenderer = transform.FindChild("mesh").renderer;
        context = Screen.GetComponent<NodeScreen>();

        if (transform.parent.GetComponent<NodeModel>().ImplNode.CreatedFromResource)
        {
            context.AddItem(meshRenderer);
            addedToRenderList = true;
        }
        else
        {
            // An unplaced connector gets the same SetMaterial call that Update repeats until the
            // node is placed.
            context.SetMaterial(meshRenderer, 1, Vector2.one*10);
        }
    }

    public virtual void Update()
    {
        if (!transform.parent.GetComponent<NodeController>().Placed)
        {
            context.SetMaterial(meshRenderer, 1, Vector2.one*10);
            return;
        }

        // The flag makes AddItem run at most once per connector, whichever of Start or Update gets
        // there first.
        if (!addedToRenderList)
        {
            context.AddItem(meshRenderer);
            addedToRenderList = true;
        }
    }

    /// <summary>
    /// Both endpoints stay at zero until a subclass calls createLine, so before that the drawn line
    /// has zero length.
    /// </summary>
    Vector3 lStart = Vector3.zero, lEnd = Vector3.zero;
    public virtual void LateUpdate()
    {
    }

    /// <summary>
    /// No matrix is pushed here, so the endpoints are drawn as world-space points with the first
    /// pass of the mesh material.
    /// </summary>
    void OnRenderObject()
    {
        meshRenderer.material.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Vertex3(lStart.x, lStart.y, lStart.z);
        GL.Vertex3(lEnd.x, lEnd.y, lEnd.z);
        GL.End();
    }

    protected void createLine(Vector3 start, Vector3 end)
    {
        lStart = start;
        lEnd = end;
    }
}
