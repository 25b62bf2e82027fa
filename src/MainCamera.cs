using UnityEngine;

/// <summary>
/// The camera rig the player sees through. View is its child camera tagged MainCamera.
/// </summary>
public class MainCamera : MonoBehaviour
{
	public static MainCamera Instance { get; private set; }

	public Camera View { get; private set; }

	/// <summary>
	/// Through the screen centre, or through the mouse while the cursor is shown.
	/// </summary>
	public Ray ViewRay
	{
		get
		{
			Vector3 point = ShowCursor ? Input.mousePosition : new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
			return View.ScreenPointToRay(point);
		}
	}

	public bool ShowCursor
	{
		get { return Screen.showCursor; }
		set
		{
			Screen.showCursor = value;
			Screen.lockCursor = !value;
		}
	}

	/// <summary>
	/// Set by a node screen while the view ray is over it.
	/// </summary>
	public bool CanPan { get; set; }

	public bool UsingVR
	{
		get { return GameSave.Rift.Value != 0 && GetComponent<OVRCameraController>() != null; }
	}

	public static bool InvertMouse
	{
		get { return PlayerPrefs.GetInt("InvertMouse", 0) == 1; }
		set { PlayerPrefs.SetInt("InvertMouse", value ? 1 : 0); }
	}

	public static float MouseSensitivity
	{
		get { return GameSave.Sensitivity.Value; }
		set { GameSave.Sensitivity.Value = value; }
	}

	void Awake()
	{
		// Set at once, since PlayerSpawn reads View right after instantiating the rig.
		Instance = this;
		foreach (Camera c in GetComponentsInChildren<Camera>())
		{
			if (c.gameObject.tag == "MainCamera")
				View = c;
		}
	}

	void Start()
	{
		// Playing starts with the cursor hidden and locked; screens and menus show it.
		ShowCursor = false;
	}
}
