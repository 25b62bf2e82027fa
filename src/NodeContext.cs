using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using UnityEngine;

public class NodeContext : MonoBehaviour
{
    public class Properties
    {
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;
        public Vector3 forward;
        public Vector3 right;
        public Vector3 up;

        public Properties()
        {
            position = Vector3.zero;
            rotation = Vector3.zero;
            scale = Vector3.one;
            forward = Vector3.forward;
            right = Vector3.right;
            up = Vector3.up;
        }
    }

    public ConnectionsFactoryList connectionList;
    private Transform mainObject;
    private Properties mainObjectProperties = new Properties();
    private List<NodeImpl> nodeInstances = new List<NodeImpl>();
    private Script.Context scriptContext = new Script.Context();
    private bool hasMouse;

    private bool hasSelection;

    // An `empty` object mainly used as a default
    public static Transform EmptyObject
    {
        get;
        set;
    }

    // MainObject
    // One of these object per context
    public Transform MainObject
    {
        get
        {
            return mainObject;
        }
        set
        {
            mainObject = value;

            // These values are copied once when the object is set and do not follow later movement
            // of the transform.
            mainObjectProperties.position = mainObject.position;
            mainObjectProperties.rotation = mainObject.eulerAngles;
            mainObjectProperties.scale = mainObject.localScale;
            mainObjectProperties.forward = mainObject.forward;
            mainObjectProperties.right = mainObject.right;
            mainObjectProperties.up = mainObject.up;
        }
    }

    public Properties MainObjectProperties
    {
        get
        {
            return mainObjectProperties;
        }
    }

    // Our list of NodeImpl that we use to create our final program
    private List<NodeImpl> NodeList
    {
        get
        {
            return nodeInstances;
        }
    }

    public string Program
    {
        get;
        private set;
    }

    // Whether or not the current program is running
    public bool Running
    {
        get;
        set;
    }

    // The current inventory
    // This is a group of all nodes/functions that the factory can use to create specific node instances to use in a program
    public NodeImpl[] Inventory
    {
        get;
        set;
    }

    public void MainObjectPropertiesToDefault()
    {
        mainObjectProperties = new Properties();
    }

    // Whether or not this context has the mouse
    public bool HasMouse
    {
        get
        {
            return hasMouse;
        }
        set
        {
            foreach (NodeImpl node in NodeList)
            {
                // Nodes and their connectors stop handling the ray while the context does not have
                // the mouse.
                node.Model.GetComponent<RayGameObject>().Paused = !value;
                foreach (Transform connector in node.Model.transform)
                {
                    if (connector.name.Contains("Connector"))
                    {
                        connector.GetComponent<RayGameObject>().Paused = !value;
                    }
                }
            }

            GetComponent<RayGameObject>().Paused = !value;
            hasMouse = value;
        }
    }

    /* Whether or not the context can be selected (this is a quirk) */
    public bool CanBeSelected
    {
        get
        {
            if (NodeList.Count > 0)
            {
                foreach (NodeImpl node in NodeList)
                {
                    // If any node is unlocked, we can select
                    if (!node.Controller.Locked)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    // Selection
    // This has something to do with the context hierarchy, mainly used to manage how the cursor interacts with the IDE
    // E.g. when you are looking at an Function's, and you are trying to navigate to another screen, we need to have
    //      the cursor interact with a button highlighting and revealing the next screen. 
    public bool HasSelection
    {
        get
        {
            return hasSelection;
        }
        set
        {
            // If CanBeSelected is false, hasSelection still becomes true but no node is selected.
            if (value && !hasSelection && CanBeSelected)
            {
				//start from the first unlocked node,
			    //then move on to any node further to the right
                NodeImpl selection = null;
                // The first unlocked node starts the search, and any later node further right
                // replaces it even when that node is locked.
                foreach (NodeImpl node in NodeList)
                {
                    if (selection == null && !node.Controller.Locked)
                    {
                        selection = node;
                    }
                    else if (selection != null 
                    && node.transform.localPosition.x > selection.transform.localPosition.x)
                    {
                        selection = node;
                    }
                }

				//select the node we found
                selection.Controller.Selected = true;
            }
            else if (!value && hasSelection)
            {
                foreach (NodeImpl node in NodeList)
                {
					//deselect every node
                    node.Controller.Selected = false;
                }
            }

            hasSelection = value;
        }
    }

    void Awake()
    {
        // We create a basically singleton EmptyObject if you haven't created it already
        if (EmptyObject == null)
        {
            // This object is shared by every context and is created only by the first one to wake.
            EmptyObject = new GameObject().transform;
            EmptyObject.name = "None";
        }

        // Create a MainObject if we have a parent
        if (transform.parent != null)
        {
            MainObject = transform.parent;
        }

        Inventory = new NodeImpl[0];
        Running = true;
        HasSelection = false;
    }

    public void Save(string file)
    {

        float zoom = GetComponent<NodeScreen>().Zoom;


        TextWriter writer = GetFileWriter(file);

        if (writer == null)
        {
            return;
        }

        // The zoom value is put in brackets because Load takes it from between "(" and ")".
        writer.WriteLine("Null Program --- " 
			           + "Id, Function, x, y, InputId0, InputId1, InputId2 --- (" + zoom.ToString(CultureInfo.InvariantCulture) + ")");

        foreach (NodeImpl node in NodeList)
        {
            Transform t = node.ThisTransform;

            string[] inputs = { "NONE", "NONE", "NONE" };

            if (node.Model.Inputs != null)
            {
                for (int i = 0; i < node.Model.Inputs.Length; ++i)
                {
                    Transform input = node.Model.Inputs[i];
                    if (input != null)
                    {
                        inputs[i] = input.GetComponent<NodeModel>().ImplNode.Id.ToString();
                    }
                }
            }

            // Seven characters are taken off the end to remove the "(Clone)" suffix Unity adds to
            // instances, leaving the resource name that Load looks up.
            string name = t.name.Substring(0, t.name.Length - 7);

            int isLocked = node.Controller.Locked ? 1 : 0;

            // The fields are id, name, locked, x, y and three input ids, and every field ends with
            // a comma so the parser can find the end of the last one.
            string line = node.Id + "," + name + "," + isLocked + "," + t.localPosition.x.ToString(CultureInfo.InvariantCulture) + "," 
			            + t.localPosition.y.ToString(CultureInfo.InvariantCulture) + ",";

            foreach (string input in inputs)
            {
                line += input + ",";
            }

            writer.WriteLine(line);
        }

        writer.Close();
        Program = file;

    }

    // Writes the file that GetFileReader reads back through Resources.Load.
    private TextWriter GetFileWriter(string file)
    {
        string path = Application.dataPath + "/Resources/" + file + ".txt";
        return new StreamWriter(path);
    }

    private TextReader GetFileReader(string file)
    {
        TextAsset textAsset = Resources.Load(file) as TextAsset;
        return (textAsset != null) ? new StringReader(textAsset.text) : null;
    }
    
    // Load Functions

    public void Load(string file)
    {
        // Load in the file
        Clear();

        Func<string, int, int> indexOfComma = (entry, cursor) => 
        {
            return entry.IndexOf(',', cursor) + 1;
        };

        Func<string, int, string> getNextField = (entry, cursor) => 
        {
            return entry.Substring(cursor, entry.IndexOf(',', cursor) - cursor);
        };

        TextReader reader = GetFileReader(file);

        if (reader != null)
        {
            // Grab zoom from the header line
            string line = reader.ReadLine();
            
            // The header is expected to hold the zoom in brackets; if it does not, the Substring
            // or Parse here throws.
            int startZoom = line.IndexOf("(", 0) + 1;

            string zoomText = line.Substring(startZoom, line.IndexOf(")", startZoom) - startZoom);

            float zoom = float.Parse(zoomText, CultureInfo.InvariantCulture);
            
            NodeScreen screen = GetComponent<NodeScreen>();
            
            
            
            
            if (screen != null)
            {
                screen.Zoom = zoom;
            }
            

            while (reader.Peek() >= 0)
            {
                line = reader.ReadLine();
                
                // The id field is skipped because nodes are created in file order and take their
                // ids from the list position.
                int cursor = indexOfComma(line, 0);
                string functionName = getNextField(line, cursor);
                
                Transform node = CreateNewInstanceFromResource(functionName);
                
                cursor = indexOfComma(line, cursor);
                int locked = int.Parse(getNextField(line, cursor));
                
                cursor = indexOfComma(line, cursor);
                float x = float.Parse(getNextField(line, cursor), CultureInfo.InvariantCulture);
                cursor = indexOfComma(line, cursor);
                float y = float.Parse(getNextField(line, cursor), CultureInfo.InvariantCulture);

                // Links are not made here, because an input can point to a node that appears later
                // in the file.
                node.GetComponent<NodeImpl>().Controller.Locked = locked == 1;
                node.localPosition = new Vector3(x, y, 0);
            }
            reader.Close();

            bool wasActive = gameObject.activeSelf;
            // The object is made active while linking and then set back to its earlier state by
            // Link.
            gameObject.SetActive(true);
            Link(file, wasActive);
            Program = file;
        }
        else
        {
            Save(file);
        }
    }

    private void Link(string file, bool wasActive)
    {
        Func<string, int, int> indexOfComma = (entry, cursor) => 
        {
            return entry.IndexOf(',', cursor) + 1;
        };

        Func<string, int, string> 
        getNextField = (entry, cursor) => entry.Substring(cursor, entry.IndexOf(',', cursor) - cursor);

        TextReader reader = GetFileReader(file);
        reader.ReadLine();
        while (reader.Peek() >= 0)
        {
            string line = reader.ReadLine();
            int id = int.Parse(getNextField(line, 0));
            // The saved id is used directly as a list index, which only works because Run numbers
            // the nodes in list order.
            Transform node = NodeList[id].Model.transform;
            
        	List<DropperModel> droppers = new List<DropperModel>();
            for (int i = 0; i < node.childCount; ++i)
            {
                Transform child = node.GetChild(i);
                if (child.name == "ConnectorIn(Clone)")
                {
                    droppers.Add(child.GetComponent<DropperModel>());
                }
            }

            // Four fields are skipped (id, name, locked, x); the loop then steps over y before
            // reading each of the three inputs.
            int cursor = indexOfComma(line, 0);
            cursor = indexOfComma(line, cursor);
            cursor = indexOfComma(line, cursor);
            cursor = indexOfComma(line, cursor);

            for (int i = 0; i < 3; ++i)
            {
                cursor = indexOfComma(line, cursor);
                string inputField = getNextField(line, cursor);
                if (inputField != "NONE")
                {
                    int inputId = int.Parse(inputField);

                    // Both dropper & dragger will be created during load, but not linked, link them here.
                    // Every node should have 3 droppers at this point.

                    // Grab a dropper.
                    DropperModel myDrop = droppers[i];
                    // Grab a dragger.
                    DraggerModel myDrag = NodeList[inputId].Model.Output;

                    // Link the dropper to the dragger
                    myDrop.Target = myDrag;
                    // Link the dragger to the dropper
                    myDrag.Target = myDrop;
                }
            }
        }
        reader.Close();

        // Run is forced so the program is interpreted even when Running is false.
        Run(true);

        foreach (NodeImpl node in NodeList)
        {
            node.Model.Output.Update();
        }

        gameObject.SetActive(wasActive);
    }

    /* Clear the nodes in the context */
    public void Clear()
    {
        while (NodeList.Count > 0)
        {
            Destroy(NodeList[0].gameObject);
            NodeList.RemoveAt(0);
        }
    }

    // Run
    // Function that is called when the IDE updates when we save, load, or otherwise update the NodeList
    public void Run(bool force = false)
    {

	  	//Removes missing or to-be-destroyed NodeImpls from the context
        for (int i = 0; i < NodeList.Count; ++i)
        {
            bool destroy = NodeList[i] != null && NodeList[i].Controller.ToBeDestroyed;
            if (NodeList[i] == null || destroy)
            {
                if (destroy)
                {
                    Destroy(NodeList[i].gameObject);
                }
                NodeList.RemoveAt(i);
                --i;
            }
        }

        // Make every node run in the current nodelist
        if (Running || force)
        {
		//Condense the valid nodes into the Script context for usage in compiling and reset the Node "steps"
            Script.Node[] nodes = new Script.Node[NodeList.Count];
            for (int i = 0; i < NodeList.Count; ++i)
            {
                // Ids are renumbered so each one equals its list index, which Save and Link depend
                // on.
                NodeList[i].Id = i;
                nodes[i] = NodeList[i].GetScriptNode();
                nodes[i].Step = 0;
            }

            if (nodes.Length > 0)
            {
                // With no nodes the interpreter is not called and the context keeps its earlier
                // nodes.
                scriptContext.Nodes = nodes;
                scriptContext.RunInterpreter();
            }

            // The nodes will run in the order they are added
            foreach (NodeImpl node in NodeList)
            {
                node.Model.Output.Update();
                node.Model.Display();
            }
        }

        // The shared empty object is put back to the identity transform after each run.
        EmptyObject.position = Vector3.zero;
        EmptyObject.rotation = Quaternion.identity;
        EmptyObject.localScale = Vector3.one;
    }

    private Transform CreateNewInstanceFromResource(string name)
    {
        GameObject prefab = Resources.Load("Functions/" + name) as GameObject;

        if (prefab == null)
            Debug.LogError("ERROR: Function " + name + " does not exist.");
        

        Transform node = CreateNewInstance(prefab.transform);
        node.GetComponent<NodeImpl>().CreatedFromResource = true;

        return node;
    }

    // Create New Instance
    // A helper function for creating specific nodes in a context
    public Transform CreateNewInstance(Transform prefab)
    {
        Transform instance = Instantiate(prefab, transform.position, transform.rotation) as Transform;
        instance.parent = transform;
        instance.localPosition = Vector3.zero;
		
		//Set the node properly from its instance and add necessities
        NodeImpl node = instance.SafeGetComponent<NodeImpl>();
		
		//Let's count the quantity of nodes
        node.Id = NodeList.Count;
		
		//The context this node belongs to in NodeContext
        node.Factory = this;
		
		//Make sure that this is a new node if we're instantiating it
        node.CreatedFromResource = false;
		
		//The code transitions by updating the Node/model behaviors ("activations?") depending on their given statelessness
        node.Begin();
        node.Model.transform.localRotation = Quaternion.identity;
		
		//lek's add it into the NodeList
        NodeList.Add(node);
		
		
        return instance;
    }

    public Transform CreateInConnector(string type, string name)
    {
		//Creating an Input type connector with given origin and rotation
        Transform instance = Instantiate(connectionList.input, Vector3.zero, Quaternion.identity) as Transform;
		
        instance.SafeGetComponent<DropperModel>().Type = type;
		
        return instance;
    }

    public Transform CreateOutConnector(string type, string name)
    {
        Transform instance = Instantiate(connectionList.output, Vector3.zero, Quaternion.identity) as Transform;
        instance.SafeGetComponent<DraggerModel>().Type = type;
        return instance;
    }

    public Transform CreateNode(string name)
    {
        return Instantiate(connectionList.guiNode, transform.position, Quaternion.identity) as Transform;
    }
}
