/*
 * Drives one node body on the node screen. It handles hover highlight, selection, dragging by
 * pointer or gamepad, a padlock flashed when a locked node is touched, and deletion when a drag is
 * released over the screen's remover. Mouse callbacks set per-frame flags that Update reads and
 * then clears. LateUpdate uses Over for the highlight and then resets it, so hover and drag must
 * be reported again on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeController : RayGameObject
{
    public bool Selected
    {
        get;
        set;
    }

    //If true the node cannot be dragged but will link some other node to itself
    public bool Locked
    {
        get;
        set;
    }

    //Because lock must be displayed only for few seconds after locked node is being dragged
    public bool ShowingLock
    {
        get
        {
            return lockTimer > 0 && Locked;
        }
    }

    public bool ToBeDestroyed
    {
        get
        {
            return toBeDestroyed;
        }
    }

    public NodeModel Model
    {
        get
        {
            return model;
        }
    }

    public NodeView View
    {
        get
        {
            return view;
        }
    }

    public Vector3 Position
    {
        get
        {
            return positionOnScreen;
        }
    }

    //The node is Placed when it was touched by pointer
    //Node will be show/hide on placed/unplaced event
    public bool Placed
    {
        get;
        set;
    }

    public bool Over
    {
        get;
        private set;
    }

    //If Locked it means user theorethically tries to dragg it -> show padlock
    public void ShowLock()
    {
        // Update drains the timer at twice real time, so the enlarged padlock shows for about half
        // a second.
        lockTimer = 1;
    }

    public bool IsDragging
    {
        get;
        private set;
    }

    public Connectors connectors;

    Vector3 positionOnScreen = Vector3.zero;
    Vector3 offset = Vector3.zero;

    //Positional and scalar datas
    Vector3 lockPosition = Vector3.zero;
    Vector3 lockScale = Vector3.one;

    /// <summary>
    /// Scans the list in order for the node with the greatest local X. Only an unlocked node can
    /// start the choice, but after that any node further right replaces it. For example, the list
    /// locked at x 3, unlocked at x 1, unlocked at x 2 returns the node at x 2.
    /// </summary>
    public static NodeController FindClosestNode(List<NodeImpl> nodes, Vector2 direction)
    {
        NodeImpl furthest = null;

        foreach (NodeImpl node in nodes)
        {
            bool setForFirst = furthest == null && !node.Controller.Locked;
            bool setForNotFirst = furthest != null && node.transform.localPosition.x > furthest.transform.localPosition.x;

            if (setForFirst || setForNotFirst)
            {
                furthest = node;
            }
        }
        return furthest.Controller;
    }

    public override void Start()
    {
        base.Start();

        //Init components, positions etc
        model = ExtGameObject.SafeGetComponent<NodeModel>(transform);
        view = transform.GetComponent<NodeView>();
        transform.localPosition = Vector3.zero;
        padlock = transform.FindChild("Lock");
        highlight = transform.FindChild("Highlight");

        lockPosition = padlock.localPosition;
        lockScale = padlock.localScale;

        if (Locked)
        {
            padlock.renderer.enabled = true;
        }

        // Init parents the body under the NodeImpl object, whose parent is the screen, so two
        // steps up reach the NodeScreen.
        context = transform.parent.parent.GetComponent<NodeScreen>();

        IsDragging = false;
        Selected = false;
    }

    void Update()
    {
        transform.localEulerAngles = Vector3.zero;

        if (padlock.renderer.enabled != Locked)
        {
            padlock.renderer.enabled = Locked;
        }

        if (lockTimer > 0 && Locked)
        {
            lockTimer -= Time.deltaTime * 2;
            lockTimer = Mathf.Clamp01(lockTimer);

            padlock.localPosition = Vector3.zero;
            padlock.localScale = lockScale * 2.5f;
        }
        else        
        {
            padlock.localPosition = lockPosition;
            padlock.localScale = lockScale;
        }

        // The body's own renderer serves as the remover outline. It is hidden every frame and lit
        // only while the node is dragged over the remover.
        renderer.enabled = false; 

        if (draggedThisFrame)
        {
            //Remover outline of "remove me" button
            if (Overlap(context.Remover.localPosition, Vector3.Scale(context.Remover.localScale, new Vector3(0.09f / 0.16f, 0.27f / 0.32f, 1f))))
            {
                renderer.enabled = true;
            }
        }

        //Ignoruje ostatni frame, bo czasami by się wyłapało z niedozwoloną pozycją
        if (draggedLastFrame && !draggedThisFrame && context.ShowRemover)
        {
            // Runs on the first frame after a drag ends. Releasing over the remover marks the node
            // for destruction, and the delete sound plays only once.
            if (Overlap(context.Remover.localPosition, Vector3.Scale(context.Remover.localScale, new Vector3(0.09f / 0.16f, 0.27f / 0.32f, 1f))))
            {
                if (!toBeDestroyed)
                {
                    AudioManager.Instance.deleteNode.Play();
                }
                toBeDestroyed = true;
            }
            context.ShowRemover = false;
        }

        // Inside a unit box at the screen origin, the node follows the screen's pause state.
        // Outside it, the node is paused except on frames when it is dragged.
        if (Overlap(Vector3.zero, Vector3.one))
        {
            Paused = context.Paused;
        }
        else
        {
            Paused = !draggedThisFrame;
        }

        //Gamepad
        if (Selected && GamePad.ClickHold)
        {
            // Moves the NodeImpl object, which is the body's parent, by a tenth of the d-pad axis
            // each frame.
            Model.ImplNode.transform.localPosition += new Vector3(GamePad.DpadAxis.x * 0.1f, GamePad.DpadAxis.y * 0.1f, 0);
        }

        draggedLastFrame = draggedThisFrame;
        draggedThisFrame = false;
    }

    void LateUpdate()
    {
        // The highlight never shows on locked nodes or while the remover outline is lit. Over is
        // cleared afterwards, so only a fresh OnRayMouseOver keeps the highlight on.
        highlight.renderer.enabled = (Over || IsDragging || Selected) && !Locked && !renderer.enabled;
        Over = false;
    }

    /// <summary>
    /// Tests whether two rectangles overlap in X and Y. One is the parent's area, sized by parent
    /// scale times body scale; the other is a box of the given size centred at position. Edges that
    /// only touch do not count. For example, an own centre at 0 with half width 1 against a box at
    /// 2 of width 2 meet at x 1 and give false.
    /// </summary>
    bool Overlap(Vector3 position, Vector3 size)
    {
        Vector3 ownPosition = transform.parent.localPosition;

        //Połowa wymiarów
        Vector3 ownHalfSize = Vector3.Scale(transform.parent.localScale, transform.localScale) * 0.5f;
        Vector3 halfSize = size * 0.5f;

        if
        (
            ownPosition.x + ownHalfSize.x > position.x - halfSize.x &&
            ownPosition.x - ownHalfSize.x < position.x + halfSize.x &&
            ownPosition.y + ownHalfSize.y > position.y - halfSize.y &&
            ownPosition.y - ownHalfSize.y < position.y + halfSize.y
        )
        {
            return true;
        }

        return false;
    }

    public override void OnRayAltMouseDown()
    {
        if (!Locked)
        {
        }
    }

    public override void OnRayMouseDown()
    {
        Placed = true;
        Over = false;
        offset = Draggable.GetOffset(transform.parent);

        // A locked node refuses the drag with the failure sound and the padlock. An unlocked node
        // starts dragging and registers its output as the current dragger and each input as a
        // current dropper.
        if (Locked)
        {
            AudioManager.Instance.nodeConnectionFail.Play();

            ShowLock();
        }
        else
        {
            IsDragging = true;

            DraggerModel.Current = model.Output;

            foreach (DropperModel input in model.Input)
            {
                DropperModel.Currents.Add(input);
            }
        }
    }

    public override void OnRayMouseDrag()
    {
        Placed = true;
        Over = false;
        if (MainCamera.Instance.ShowCursor && !Locked) //fix of wrong dragging bug
        {
            draggedThisFrame = true;
            transform.parent.parent.GetComponent<NodeScreen>().ShowRemover = !toBeDestroyed;
            Draggable.DragAlongPlane(transform.parent, offset);
        }
        if (Locked)
        {
            ShowLock();
        }
    }

    public override void OnRayMouseOver()
    {
        Over = true;

        model.ShowOutput();
    }

    public override void OnRayMouseUp()
    {
        IsDragging = false;
        // Clears the shared dragger and droppers only when this node's output is still the current
        // dragger, so any other current link is left untouched.
        if (DraggerModel.Current == model.Output)
        {
            //Fix oznaczający, że coś do nikąd
            DraggerModel.Current = null;
            DropperModel.Currents.Clear();
        }
    }

    //== INFO AND LOCK ==
    Transform padlock;
    Transform highlight;

    //Model lock time left in seconds (floating point)
    float lockTimer;

    //Model setup
    NodeModel model;
    NodeView view;

    NodeScreen context;

    /// <summary>
    /// Set when the node is released over the remover, never cleared in this class, and read
    /// through ToBeDestroyed.
    /// </summary>
    bool toBeDestroyed;
    bool draggedThisFrame;
    bool draggedLastFrame;
}
