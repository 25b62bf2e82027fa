/*
 * Base class for graph node components. A subclass's Begin creates its script node and calls Init
 * with its input names, input types and output type. Init asks the NodeContext factory for the
 * node body, one connector per input and the output connector, parents them under this object, and
 * wires their models and controllers together. GetScriptNode later copies the model's link arrays
 * into the script node. Factory and display must be set before Begin, because Init reads both.
 */
using UnityEngine;

public abstract class NodeImpl : MonoBehaviour
{
    //To order them in display (options)
    public Display display;

    //To determine if option is enabled
    public Enable enable;

    //Screen to place connectors on
    public Transform Screen
    {
        get
        {
            return screen;
        }
    }

    public NodeModel Model
    {
        get
        {
            return nodeModel;
        }
    }

    public NodeController Controller
    {
        get;
        private set;
    }

    public Script.Node Node
    {
        get
        {
            return scriptNode;
        }
    }

    public NodeContext Factory
    {
        set
        {
            factory = value;
        }
        get
        {
            return factory;
        }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public Transform ThisTransform
    {
        get;
        private set;
    }

    public bool CreatedFromResource
    {
        get;
        set;
    }

    void Awake()
    {
        ThisTransform = transform;
    }

    protected void Init(string[] inputNames, ConnectorTypes[] inputConnectors, ConnectorTypes outputConnector)
    {
        screen = transform.parent;

        Transform instNode = null;

        //find and set input and output connectors
        instNode = Factory.CreateNode(display.name);
        instNode.parent = transform;
        // The body is scaled 10 by 10 under this object. NodeController.Overlap multiplies this
        // scale by the parent's scale to get the node's size.
        instNode.localScale = new Vector3(10.0f, 10.0f, 1.0f);

        instNode.SafeGetComponent<NodeView>().Screen = screen;
        nodeModel = instNode.SafeGetComponent<NodeModel>();
        Model.Name = display.name;
        Model.ImplNode = this;

        //Because of NodeController.FindClosestNode
        Controller = instNode.SafeGetComponent<NodeController>();

        if (inputConnectors != null)
        {
            Model.Input = new DropperModel[inputConnectors.Length];
            Transform[] inputs = new Transform[inputConnectors.Length];

            // Inputs split the body's height into equal gaps. With two inputs, gapHeight is 1/3
            // and y is 1/6 and -1/6, which the 1.5 stretch below turns into 0.25 and -0.25.
            float gapHeight = 1.0f / (inputConnectors.Length + 1);

            for (int i = 0; i < inputConnectors.Length; ++i)
            {
                Transform inputConn = Factory.CreateInConnector(inputConnectors[i].ToString(), "none");

                inputConn.SafeGetComponent<DropperView>().Screen = Screen;
                
                inputConn.parent = instNode;
                inputConn.localEulerAngles = Vector3.zero;

                // Inputs sit on the left edge. With connectorScale 0.25, x is -0.5 - 0.125 =
                // -0.625, just outside the body's half width.
                float x = -0.5f - connectorScale.x * 0.5f;
                float y = 0.5f - gapHeight * i - gapHeight;
                
                DropperController dropper = inputConn.SafeGetComponent<DropperController>();

                dropper.NController = instNode.SafeGetComponent<NodeController>();
                dropper.display = inputNames[i];

                DropperModel inputConnModel = inputConn.SafeGetComponent<DropperModel>();

                inputConnModel.GUINode = Model;
                inputConnModel.Index = i;
                Model.Input[i] = inputConnModel;

                inputConn.localPosition = new Vector3(x, y * 1.5f, 0.0f);
            }
            // Model.Inputs gets an array of the input count whose entries are not filled here. The
            // script node's InputNodes is sized to match when a script node exists.
            Model.Inputs = inputs;
            if (Node != null)
            {
                Node.InputNodes = new Script.Node[inputs.Length];
            }
        }
        else
        {
            // A node without inputs gets an empty Input array rather than null. Loops over
            // Model.Input, such as the one in NodeController's mouse-down, therefore need no null
            // check.
            Model.Input = new DropperModel[0];
        }
        
        //create output
        Transform outputConn = Factory.CreateOutConnector(outputConnector.ToString(), "none");
        outputConn.parent = instNode;
        outputConn.localEulerAngles = Vector3.zero;

        outputConn.SafeGetComponent<DraggerView>().Screen = Screen;

        //output local x position is 1.0 / 2.0 + x connector scale (pi*d size)
        float xPosition = 0.5f + connectorScale.x * 0.5f;
        float yPosition = 0f;
        //connector to model assign
        DraggerController dragger = outputConn.SafeGetComponent<DraggerController>();
        dragger.NController = instNode.SafeGetComponent<NodeController>();
        DraggerModel output = outputConn.SafeGetComponent<DraggerModel>();
        //model set
        output.GUINode = Model;

        // Mirrors the inputs: the output sits on the right edge at x 0.625, at the vertical
        // centre.
        outputConn.localPosition = new Vector3(xPosition, yPosition, 0.0f);
        
        Model.Output = output;
    }

    Transform createInstance(Transform prefab, Transform parent, Vector3 pos = default(Vector3), Quaternion rot = default(Quaternion))
    {
        Transform tr = Instantiate(prefab, pos, rot) as Transform;
        tr.parent = parent;
        tr.localEulerAngles = Vector3.zero;

        return tr;
    }

    /// <summary>
    /// Rebuilds the script node's link arrays from the model on each call. Each non-null entry of
    /// Model.Inputs and Model.Outputs is mapped through its NodeModel's ImplNode to that node's
    /// script node, keeping index order. Null entries stay null. A null Outputs array logs a
    /// warning and leaves OutputNodes unchanged.
    /// </summary>
    public virtual Script.Node GetScriptNode()
    {
        if (Model.Inputs != null)
        {
            scriptNode.InputNodes = new Script.Node[Model.Inputs.Length];
            if (Model.Inputs != null)
            {
                for (int i = 0; i < Model.Inputs.Length; ++i)
                {
                    if (Model.Inputs[i] != null)
                    {
                        scriptNode.InputNodes[i] = Model.Inputs[i].GetComponent<NodeModel>().ImplNode.Node;
                    }
                }
            }
            else
            {
                Debug.LogWarning("Model.Inputs is null!", transform);
            }
        }
        if (Model.Outputs != null)
        {
            scriptNode.OutputNodes = new Script.Node[Model.Outputs.Length];
            for (int i = 0; i < Model.Outputs.Length; ++i)
            {
                if (Model.Outputs[i] != null)
                {
                    scriptNode.OutputNodes[i] = Model.Outputs[i].GetComponent<NodeModel>().ImplNode.Node;
                }
            }
        }
        else
        {
            Debug.LogWarning("Model.Outputs is null!", transform);
        }
        return scriptNode;
    }

    Vector3 connectorScale = Vector3.one * 0.25f;
    Transform screen;

    NodeModel nodeModel;
    
    protected Script.Node scriptNode;
    NodeContext factory;

    int id;

    /// <summary>
    /// Implementations set scriptNode before calling Init, since Init sizes the script node's
    /// InputNodes only when it is not null.
    /// </summary>
    public abstract void Begin();
}
