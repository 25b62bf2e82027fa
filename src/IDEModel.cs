/*
 * Singleton that tracks which NodeContext screen the IDE is editing and shows the inventory panel
 * alongside it. Setting CurrentScreen while inactive gives that screen the mouse, loads its
 * inventory and activates the panel. Setting it to null releases the screen and hides the panel.
 */
using UnityEngine;

public class IDEModel : MonoBehaviour
{
	public Transform activeInventory;

	private bool isActive = false;
	public bool Active
	{
		get { return isActive; }
		set
		{
			isActive = value;
			activeInventory.gameObject.SetActive(isActive);
		}
	}

	private int currentProgram = 1;
	private NodeContext activeScreen;

	public Transform Pivot { get; private set; }

	public NodeContext CurrentScreen
	{
		get { return activeScreen; }
		set
		{
			// A non-null value while active is ignored, so a screen must be cleared before
			// switching; clearing expects a screen to be active.
			if (!isActive && value != null)
			{
				activeScreen = value;
				activeScreen.HasMouse = true;
				activeScreen.HasSelection = false;
				SetInventory();
				Active = true;
			}
			else if (value == null)
			{
				activeScreen.HasMouse = false;
				activeScreen.HasSelection = false;
				activeScreen = null;
				Active = false;
			}
		}
	}

	public static IDEModel Instance { get; private set; }

	public void ReloadProgram()
	{
		if (activeScreen != null)
		{
			activeScreen.Load(activeScreen.Program);
		}
	}

	private void SetInventory()
	{
		var inventoryModel = activeInventory.GetComponent<InventoryModel>();
		inventoryModel.Clear();
		// A screen without a saved Inventory gets the defaults from Init, otherwise its saved one
		// is loaded.
		var firstTime = activeScreen.Inventory == null;
		if (firstTime)
		{
			inventoryModel.Init();
		}
		else
		{
			inventoryModel.Load(activeScreen.Inventory);
		}
	}

	private void Awake()
	{
		Instance = this;
		Pivot = transform.FindChild("Pivot");
		if (Pivot == null)
		{
			// Falls back to a sibling camera's pivot when this object has no Pivot child.
			Pivot = transform.parent.FindChild("CameraRight/Pivot");
		}
	}

	private void Start()
	{
		activeInventory.GetComponent<InventoryModel>().Init();
	}

	private void Update()
	{
	}
}
