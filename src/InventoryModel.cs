using System;
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

//Controls all functions which oversee behavior of the client's ability to browse all functions/nodes available for use
public class InventoryModel : RayGameObject
{
    private Transform back;
    private Transform reset;
    private bool backSelected;
	
	//current position of the client's visual selection indicator
	public int selection;
	
	//position on the dpad
    private int selected;

    //list of GameObjects within the Inventory screen that represent Functions, Nodes
	public List<Transform> categories = new List<Transform>();

    //list of GameObjects within the Inventory screen that are going to be used by the View (InventoryView.cs)
	public List<Transform> GUIItems = new List<Transform>();
	
    private static Vector3 initialButtonScale = new Vector3(11.625f, 0.5f, 1f);
    private static Vector3 initialBackScale = Vector3.one * 0.75f;
	
	//the items within the inventory window that represent individual nodes or function; these will be rendered in the View (InventoryView.cs) and navigated to through input in the Window
    public List<Transform> Items
    {
        get
        {
            return GUIItems;
        }
		
		//runs whenever we are modifying or assigning something to the Items list
        set
        {
			//for Item i, Transform in the already-existing GUIItems list:
            foreach (Transform item in GUIItems)
			//inactivate (turn off inspector visibility) for the Transform's corresponding gameobject
			//in general terms, we intend to clear the existing GUIItems list anyways when we add or move within the window
			//this also ensures that GUI inventory items don't get duplicated or render elsewhere
			{
                // Hiding the outgoing items first keeps the category list and a category's nodes
                // from both showing once the list is swapped.
                item.gameObject.SetActive(false);
            }
			//for Transform in the to-be-assigned value list
            foreach (Transform item in value)
			{
                // Items are reset to the origin so the view's lerp brings them into their stacked
                // places from the centre.
                item.localPosition = Vector3.zero;
				
				//activate (turn ON inspector visibility) for this Transform's corresponding Gameobject. 
				//ONLY the Transforms are set to be visible in the Window which we want to have readable to the player
                item.gameObject.SetActive(true);
            }
            // Starting the pad cursor at the middle keeps it on the item the view stacks at the
            // centre, e.g. 5 items put it at index 2.
            selected = value.Count / 2;
            // The list is kept by reference, so Back and Update compare against categories by
            // identity, not by content.
            GUIItems = value;
        }
    }

    // Whether or not the inventory item category (the current screen) should be cursored
    public bool HasSelection
    {
        get;
        set;
    }
	
    //based on the cursor position, identify which node/category in the currentItem list is being selected
    public int Selection
    {
        get
        {
            // A zero step reads the wrapped selection without moving it, and plays no sound
            // because nothing changes.
            return Scroll(0);
        }
    }

    public IDEModel IDE
    {
        get;
        private set;
    }

    public string Message
    {
        set
        {
			//we take the reset node in the inventory window, find its child "Text" (the child of reset) and set its text component to the input value
            reset.FindChild("Text").GetComponent<TextMesh>().text = value;
        }
    }
	
	
    public void Back()
	{
		//if the GUIItems being managed by the inventory are not categories (are actually functions/nodes), then
        
			if (Items != categories)
			{
				//then we're looking at a function, so render just the category
				Items = categories;
			}
    }
		

    // Clears the inventory
    public void Clear()
    {
        selection = 0;

        foreach (Transform category in categories)
        {
            // Each category object is handed to InventoryCategory.Destroy before the list is
            // emptied, so none is left behind when the inventory is filled again.
            category.GetComponent<InventoryCategory>().Destroy();
        }
        categories.Clear();
        GUIItems.Clear();
    }

	//this code generates new GameObjects for use in the View (both whole function category objects and individual nodes)
    static Transform CreateItem(Transform parent)
    {
        // The quad supplies the collider used by the hover raycasts and the highlight surface that
        // shows while the item is cursored.
        GameObject button = GameObject.CreatePrimitive(PrimitiveType.Quad);  //not a button, just a flag for creation
        Transform buttonTransform = button.transform;
        buttonTransform.name = "Item";
        buttonTransform.parent = parent;
        buttonTransform.localPosition = Vector3.zero;
        buttonTransform.localRotation = Quaternion.identity;
        buttonTransform.localScale = new Vector3(4, 1, 1);

        buttonTransform.collider.isTrigger = true;
        buttonTransform.renderer.material = Resources.Load("inv_highlight_mat") as Material;
        // The highlight stays hidden until the item is cursored.
        buttonTransform.renderer.enabled = false;

        GameObject textObject = new GameObject();
        textObject.name = "Text";
        textObject.transform.parent = buttonTransform;
        textObject.transform.localPosition = new Vector3(0.485f, 0.45f, 0);
        textObject.transform.localRotation = Quaternion.identity;
        textObject.transform.localScale = new Vector3(0.25f, 1, 1);
        textObject.AddComponent<MeshRenderer>();
        textObject.renderer.material = Resources.Load("inv_font_mat") as Material;
        NodeUtils.SetNodeMaterial(textObject.renderer, buttonTransform, 2);
        TextMesh textMesh = textObject.AddComponent<TextMesh>();
        textMesh.richText = true;
        textMesh.characterSize = 0.1f;
        textMesh.anchor = TextAnchor.UpperRight;
        textMesh.alignment = TextAlignment.Right;
        textMesh.fontSize = 36;
        textMesh.font = Resources.Load("helvetica_reg") as Font;

        // Items start inactive and are only shown when the Items setter puts them in view.
        button.SetActive(false);

        return buttonTransform;
    }
	
	
	//this code generates the "item boxes" (the equivalent of buttons) that are the base class of the nodes themselves themselves (buttons in the InventoryView)
    static Transform CreateButton(Transform parent)
    {
        GameObject button = GameObject.CreatePrimitive(PrimitiveType.Quad);
					//mesh is fed to MeshFilter/Mesh Renderer on creation
        Transform buttonTransform = button.transform;
        buttonTransform.name = "Button";
        buttonTransform.parent = parent;
        buttonTransform.localPosition = Vector3.zero;
        buttonTransform.localRotation = Quaternion.identity;
        buttonTransform.localScale = initialButtonScale;

        buttonTransform.collider.isTrigger = true;
        buttonTransform.renderer.material = Resources.Load("inv_node_mat") as Material;
        buttonTransform.renderer.enabled = false;
        button.AddComponent<InventoryItem>();

        GameObject textObject = new GameObject();
        textObject.name = "Text";
        textObject.transform.parent = buttonTransform;
        textObject.transform.localPosition = new Vector3(-0.4875f, 0.3f, 0);
        textObject.transform.localRotation = Quaternion.identity;
        // The inverse of the parent scale keeps the label from stretching with the wide button;
        // with a scale of 11.625 by 0.5 this gives 1/11.625 by 2.
        textObject.transform.localScale = new Vector3
        (1f / buttonTransform.localScale.x, 1f / buttonTransform.localScale.y, 1f);
        textObject.AddComponent<MeshRenderer>();
        textObject.renderer.material = Resources.Load("inv_font_mat") as Material;
        NodeUtils.SetNodeMaterial(textObject.renderer, buttonTransform, 2);
        TextMesh textMesh = textObject.AddComponent<TextMesh>();
        textMesh.richText = true;
        textMesh.characterSize = 0.1f;
        textMesh.anchor = TextAnchor.UpperLeft;
        textMesh.alignment = TextAlignment.Right;
        textMesh.fontSize = 36;
        textMesh.font = Resources.Load("helvetica_reg") as Font;

        return buttonTransform;
    }

	
	//For a given assigned category, return the CategoryObject itself if it currently exists; otherwise, create a new CategoryObject and store it in the model
    Transform GetCategory(string category)
    {
		
		//for every Transform in the already-established categories list:  (one per unique function category)
		//if that function you're looking at matches the category you were specifically looking for, return that transform
        foreach (Transform cat in categories)
        {
            // Category names are stored in upper case, so the lookup also upper-cases its
            // argument; "Math" and "MATH" end up in the same category.
            if (cat.FindChild("Text").GetComponent<TextMesh>().text == category.ToUpper())
            {
                return cat;
            }
        }
		
		//if we did not find a category you were looking for in the transform, then call the create item function
	    //and do that cute little sequence that turns it into a function category, complete with assigning our category title and assorted structures
        Transform newCategory = CreateItem(transform);
        // A new category goes to the end of the list, so categories appear in the order they are
        // first met.
        newCategory.FindChild("Text").GetComponent<TextMesh>().text = category.ToUpper();
        newCategory.gameObject.AddComponent<InventoryCategory>();
		
		//add that bad boy into the list, but, SIGH, we have to also return it at the end. to produce the effect of grabbing and storing things.
        categories.Add(newCategory);
	
        return newCategory;
    }

	
	//the prefab being handed in is a function node
    public void AddNode(Transform prefab)
    {
		//set up item properly into a node item
        Transform displayObject = CreateItem(transform);
        displayObject.FindChild("Text").GetComponent<TextMesh>().text = 
		prefab.name.Substring(4).ToUpper();
        InventoryNode item = displayObject.gameObject.AddComponent<InventoryNode>();

		//give it the prefab directly
        item.Prefab = prefab;
		
        item.IDE = IDE;
		
		//the display category of the node is used to sort functions
        string categoryName = prefab.GetComponent<NodeImpl>().display.category.ToString().ToUpper();

        Transform category = GetCategory(categoryName);

        // The node's item goes into its category's list, not into GUIItems, so it only shows once
        // that category is opened.
        category.GetComponent<InventoryCategory>().Items.Add(displayObject);
    }

    void Awake()
    {
        // IDE is looked up on the parent, so the inventory has to sit under the object that holds
        // the IDEModel.
        IDE = transform.parent.SafeGetComponent<IDEModel>();

        Mesh back_mesh = new Mesh();
        // A single triangle whose tip is at the origin and whose flat side is at x = 0.5, used as
        // the back arrow.
        back_mesh.vertices = new Vector3[]
        {
            new Vector3(0.5f, -0.5f, 0),
            new Vector3(0.5f, 0.5f, 0),
            new Vector3(0, 0, 0)
        };
        // This winding order together with the forward normals sets which side of the arrow faces
        // the camera.
        back_mesh.triangles = new int[]{0, 2, 1};
        back_mesh.normals = new Vector3[] {Vector3.forward, Vector3.forward, Vector3.forward};
        back_mesh.uv = new Vector2[] {Vector2.zero, Vector2.zero, Vector2.zero};

        back = GameObject.CreatePrimitive(PrimitiveType.Quad).transform;
        back.name = "Back";
        back.parent = transform;
        back.localScale = initialBackScale;
        back.localPosition = Vector3.zero - new Vector3(2.6f, 0, 0);
        back.localRotation = Quaternion.identity;

        back.collider.isTrigger = true;
        back.renderer.material = Resources.Load("inv_node_mat") as Material;
        back.GetComponent<MeshFilter>().mesh = back_mesh;
        // Updating the collider mesh as well makes hover tests match the arrow shape instead of
        // the quad.
        back.GetComponent<MeshCollider>().sharedMesh = back_mesh;
        back.gameObject.SetActive(false);

        reset = CreateButton(transform);
        reset.FindChild("Text").GetComponent<TextMesh>().text = string.Empty;
        reset.localPosition = Vector3.zero - new Vector3(8.555f, 6.4f, 0);
        reset.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every prefab under Resources/Functions has to be a GameObject with a NodeImpl; anything else
    /// throws in AddNode.
    /// </summary>
    public void Init()
    {
		//the entire contents of an unordered function inventory list
        var functions = Resources.LoadAll("Functions");
		
		//for every function identified in that list, transform it into GameObject 
	    //and add that bad boy to our node category list
        foreach (var function in functions)
        {
            GameObject node = function as GameObject;
            AddNode(node.transform);
        }
		
		//visualize our inventory that's ordered properly
        Items = categories;
		
        back.gameObject.SetActive(false);
		
		//we have a selection on init
        HasSelection = true;
        backSelected = false;
    }

    /// <summary>
    /// Nodes are added on top of the existing categories, so call Clear first to avoid duplicate
    /// entries.
    /// </summary>
    public void Load(NodeImpl[] nodes)
    {
		//for any active node that we find in the nodes list, 
	   //iterate through it and add that as a node category to the machine
        if (nodes.Length > 0)
        {
            foreach (NodeImpl node in nodes)
            {
                AddNode(node.transform);
            }
        }
        else
        {
			//A class was not identified; thus, tell the model to GetCategory the empty category to instantiate a new GUI inventory object
            GetCategory("EMPTY");
        }

        Items = categories;  //perform the rendering of our inventory gameobjects; this makes everything potentially render visually
        HasSelection = true;
        backSelected = false;
    }

	//whenever the inventory is disabled, go back to the categories
    void OnDisable()
    {
        Back();
    }
	
    void Update()
    {
		//raycast the view ray against a collider
	    //the result is how we determine if the node/objects/buttons are being visually cursored
        Func<Collider, bool> checkBounds = bounds =>
        {
            RaycastHit hit;
            return bounds.Raycast(MainCamera.Instance.ViewRay, out hit, 20);
        };
		
		
        if (MainCamera.Instance != null && !GameManager.Instance.Paused)
        {
			//if we're hovering over the back button, or it's being selected at the same time as their has a selection: then set the back button as being selected
            bool selectedBack = checkBounds(back.collider) || (backSelected && HasSelection);
			
			//when selected, setting the Vector3 of the button's scale to 110%; otherwise, its initial size
            Vector3 scale = selectedBack ? initialBackScale * 1.1f : initialBackScale;
			
			//... and tell it to move to that scale value linearly based on an arbitrary speed control and the frame time
            back.localScale = Vector3.Lerp(back.localScale, scale, Time.deltaTime * 8);

            // Snapping back to full size cancels the hover enlargement before the category list is
            // shown again.
            if (selectedBack && GamePad.ClickDown)
            {
                back.localScale = initialBackScale;
                AudioManager.Instance.interfaceClick.Play();
                Back();
            }
			
			
			//any key press other than the mouse, pad and navigation keys makes the screen inactive
            if (Input.anyKeyDown)
            {
				// This stays true unless one of the listed mouse, pad or navigation keys went down
				// this frame.
				bool otherKeyPressed = true;
                foreach (KeyCode key in new KeyCode[] 
                {
                  KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2,
                  KeyCode.JoystickButton0, KeyCode.UpArrow, KeyCode.DownArrow,
                  KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return
                })
                {
                    if (Input.GetKeyDown(key))
                    {
                        otherKeyPressed = false;
                    }
                }
				
				//if you're not pressing any of those buttons
                if (otherKeyPressed)
                {
					//... reset the button scales and leave the screen
                    back.localScale = initialBackScale;
                    reset.localScale = initialButtonScale;
                    ScreenManager.MakeInactive();
                }
            }
			
            if (HasSelection && !GamePad.UsingMouse)
            {
               // Left on the pad first takes the back button if it is showing, and after that
               // passes focus to the IDE screen.
               if (GamePad.DpadAxis.x < 0)
               {
				   //if the back button is active but not selected, select it; otherwise hand the selection to the current screen
                   if (back.gameObject.activeInHierarchy && !backSelected)
                   {
                       backSelected = true;
                   }
                   else if (IDE.CurrentScreen.CanBeSelected)
                   {
                       HasSelection = false;
                       IDE.CurrentScreen.HasSelection = true;
                   }
               }
               else if (!back.gameObject.activeInHierarchy || GamePad.DpadAxis.x > 0)
               {
                   backSelected = false;
               }
			   
			
				//if you're not moving back,
                if (!backSelected)
                {
				
				   //then cycle upwards if y > 0, subtract index to cycle downward if y < 0, then wrap values around the item count
                    selected += GamePad.DpadAxis.y > 0 ? 1 : 0;
                    selected -= GamePad.DpadAxis.y < 0 ? 1 : 0;
                    // Adding Count before the modulo wraps -1 to the last index. With an empty
                    // list this divides by zero, so at least one item must be present.
                    selected = Mathf.Max((selected + GUIItems.Count) % GUIItems.Count, 0);
				    //... and then based on the created position, invoke the assets onmouse animations
                    Items[selected].GetComponent<InventoryItem>().OnMouse();
                }
            }
			
		//show the back button only while looking inside a category
        back.gameObject.SetActive(Items != categories);
        }
    }

	//overrides RayGameObject
    public override void OnRayMouseOver()
    {
        if (GamePad.UsingMouse)
        {
			
			//disable the model to see what the mouse is hovering over
            collider.enabled = false;
            Ray ray = MainCamera.Instance.ViewRay;
            for (int i = 0; i < Items.Count; i++)
            {
                RaycastHit hit;
				//check whether the gui objects that are inside of the inventory screen are hit
                if (Items[i].collider.Raycast(ray, out hit, 20))
                {
					//set them as onmouse if they are, and tell the model that we have made a selection
                    Items[i].GetComponent<InventoryItem>().OnMouse();
                    selected = i;
                    break;
                }
            }
			//reactivate the model
            collider.enabled = true;
        }
		
		

        //this scrolls the selection by the scroll input; if you're not making scroll commands, don't do anything (0)
		Scroll((int) GamePad.Scroll);
    }

	//Used by the InventoryView GUI
    /* Gets the items */
    public Transform[] GetItems()
    {
        return Items.ToArray();
    }

    /* Scrolls/wraps around the inventory */
    public int Scroll(int dir)
    {
		//if there is currently nothing in the inventory at all, the selection is 0
		//else, add the direction and wrap around the number of items
        int newSelection = (GUIItems.Count == 0) ? 0 : (selection + dir + GUIItems.Count) % GUIItems.Count;
		
		//play the scroll sound when the selection changed
        if (selection != newSelection)
        {
            AudioManager.Instance.interfaceScroll.Play();
        }
		
		//let this become the new location in inventory that the node we're looking at is
        selection = newSelection;
		
        return selection;
    }
}
