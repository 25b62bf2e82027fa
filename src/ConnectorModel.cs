/*
 * Base connector component: it keeps its type string in the serialized settings object, tracks
 * hover state, the owning node, the connector it is linked to and a display text. Locked reads the
 * owning node's NodeController, so GUINode must be assigned before Locked is read.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ConnectorModel : MonoBehaviour
{
    public ConnectionSettings nodeSettings;


    /// <summary>
    /// The order here sets the index that TypeToId returns, and DraggerModel uses that index for
    /// its meshes and outline arrays, so "Color" maps to 4.
    /// </summary>
    private string[] types = new string[] { "Number", "Vector", "Bool", "Object", "Color" };
    protected int TypeToId(string type)
    {
        for (int i = 0; i < types.Length; i++)
        {
            if (types[i] == type)
            {
                return i;
            }
        }

        // An unknown name falls back to 0, the "Number" slot; for example, the default "none"
        // returns 0.
        return 0;
    }

    /// <summary>
    /// The type is stored in nodeSettings rather than on this component, so the serialized settings
    /// and this property always agree.
    /// </summary>
    public string Type
    {
        get
        {
            return nodeSettings.nodeType;
        }

        set
        {
            nodeSettings.nodeType = value;
        }
    }

    private bool isHovered;
    public bool IsHovered
    {
        get
        {
            return isHovered;
        }

        set
        {
            isHovered = value;
        }
    }

    private NodeModel model;
    public NodeModel GUINode
    {
        get
        {
            return model;
        }

        set
        {
            model = value;
        }
    }

    private ConnectorModel target;
    public virtual ConnectorModel Target
    {
        get
        {
            return target;
        }

        set
        {
            target = value;
        }
    }

    private string text = "none";
    public string Text
    {
        get
        {
            return text;
        }

        set
        {
            text = value;
        }
    }

    public bool Locked
    {
        get
        {
            return model.GetComponent<NodeController>().Locked;
        }
    }
}
