using UnityEngine;

/// <summary>
/// Root of a level scene: spawns the player, runs the pause menu and leaves the level.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; private set; }

	public PlayerSpawn Spawn { get; private set; }

	/// <summary>
	/// Raised just before the level is left.
	/// </summary>
	public event System.Action ExitLevel;

	public bool Paused { get { return menu != null && menu.Enabled; } }

	private GameMenuList menu;
	private bool cursorWasShown;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Spawn = FindObjectOfType<PlayerSpawn>();
		Spawn.Spawn();
		// The inventory woke with the rig so that IDEModel can fill it; it shows only while a
		// screen is open.
		IDEModel.Instance.Active = false;

		menu = new GameMenuList();
		MainCamera.Instance.View.GetComponent<PreCull>().PreCullEvt += menu.PreCull;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Paused) ExitPause();
			else Pause();
		}

		if (Paused) menu.Update();
	}

	private void Pause()
	{
		menu.Enabled = true;
		// The menu is pointed at with the cursor.
		cursorWasShown = MainCamera.Instance.ShowCursor;
		MainCamera.Instance.ShowCursor = true;
	}

	public void ExitPause()
	{
		menu.Enabled = false;
		MainCamera.Instance.ShowCursor = cursorWasShown;
	}

	public void Reload()
	{
		Leave();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void LevelSelect()
	{
		Leave();
		Application.LoadLevel(0);
	}

	public void Quit()
	{
		Leave();
		Application.Quit();
	}

	private void Leave()
	{
		if (ExitLevel != null) ExitLevel();
	}

	public void ResetSettings()
	{
		AudioManager.Instance.SetMusicVolumePref(AudioManager.DefaultVolume);
		AudioManager.Instance.SetSfxVolumePref(AudioManager.DefaultVolume);
		MainCamera.MouseSensitivity = GameSave.Sensitivity.Default;
		MainCamera.InvertMouse = false;
	}
}
