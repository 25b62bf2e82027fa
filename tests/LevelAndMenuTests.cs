using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Portals, the level registry, the main menu and the pause menu.
/// </summary>
public class LevelAndMenuTests
{
	// --- 12. Portals ---

	[Fact]
	public void APortalShowsItsPartnersViewWhileNearAndSeen()
	{
		TestGame.Start(1);
		Portal entry = PortalNamed("Entry0"), exit = PortalNamed("Exit0");
		// Both are in sight of the spawn; only the entry is out of its reach.
		entry.activationDistance = 10f;
		TestGame.Frames(30);
		Assert.False(entry.Active);
		Assert.True(exit.Active);
		Assert.True(entry.View.gameObject.activeSelf);
		Assert.False(exit.View.gameObject.activeSelf);
		// The exit drives the entry's view: the player's offset from the exit, taken to the entry.
		Transform cam = MainCamera.Instance.View.transform;
		Vector3 expected = entry.transform.position + (cam.position - exit.transform.position);
		Assert.True((entry.View.position - expected).magnitude < 0.01f, entry.View.position.ToString("F3"));

		entry.activationDistance = 50f;
		TestGame.Frames(3);
		Assert.True(entry.Active && exit.View.gameObject.activeSelf);
		// Turned away, neither is seen.
		PlacePlayer(PlayerController.GetPlayer().position, 180f);
		TestGame.Frames(3);
		Assert.False(entry.Active || exit.Active || entry.View.gameObject.activeSelf || exit.View.gameObject.activeSelf);
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void WalkingIntoAPortalFromTheFrontMovesThePlayerToThePartner()
	{
		TestGame.Start(1);
		Portal exit = PortalNamed("Exit0");
		exit.transform.rotation = Quaternion.Euler(0, 90, 0);
		Transform player = WalkForward(new Vector3(-8, 1.08f, 3), 0f);

		Assert.InRange(player.position.x, 7f, 9f);
		Assert.InRange(player.position.z, 4f, 6f);
		// Turned by both portals' yaws plus 180.
		Assert.Equal(270f, player.eulerAngles.y, 1);
		Assert.True(Portal.LastUsedPortal == exit.transform);
		Assert.Equal("Level1_Exit0", GameSave.Spawn.Value);
		// Standing in the partner right after does not send the player back.
		TestGame.Frames(30);
		Assert.InRange(player.position.x, 0f, 12f);
		// The cooldown is 0.125 s however many portals there are: 4 frames after the next pass the
		// entry does not send the player on.
		WalkForward(new Vector3(-8, 1.08f, 3), 0f);
		TestGame.Frames(4);
		PlacePlayer(new Vector3(-8, 1.08f, 5.6f), 0f);
		Assert.True(player.position.x < 0, player.position.ToString());
		TestGame.NoScriptErrors();
	}

	[Theory]
	[InlineData(false, true)]   // from the back: not moved
	[InlineData(true, false)]   // to an exit that is no save point: moved, no spawn stored
	public void APortalMovesOnlyFromTheFrontAndStoresOnlySavePoints(bool fromFront, bool savePoint)
	{
		TestGame.Start(1);
		PortalNamed("Exit0").isSavePoint = savePoint;
		Transform player = WalkForward(new Vector3(-8, 1.08f, fromFront ? 3f : 9f), fromFront ? 0f : 180f);
		Assert.Equal(fromFront, player.position.x > 0);
		Assert.False(GameSave.Spawn.Exists);
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void LeavingTheLevelClearsThePortalRegistry()
	{
		TestGame.Start(1);
		// Each reload registers the new level's portals afresh, under the same ids.
		for (int i = 0; i < 2; i++)
		{
			GameManager.Instance.Reload();
			TestGame.Frames(2);
			Assert.True(Portal.SetLastUsedPortal("Level1_Exit0"));
			Assert.True(Portal.LastUsedPortal == GameObject.Find("Levels/Level1/Exit0").transform);
		}
		GameManager.Instance.LevelSelect();
		TestGame.Frames(2);
		Assert.False(Portal.SetLastUsedPortal("Level1_Exit0"));
		TestGame.NoScriptErrors();
	}

	// --- 13. Levels ---

	[Fact]
	public void LevelsRegisterUnderTheNumberInTheirName()
	{
		TestGame.Start(1);
		GameObject level12 = new GameObject("Level12");
		level12.transform.parent = GameObject.Find("Levels").transform;
		new GameObject("Entry0").transform.parent = level12.transform;
		level12.AddComponent<GameLevel>();
		TestGame.Frames(2);
		Assert.Equal(new[] { 1, 12 }, GameLevelManager.Levels.Select(l => l.Id).OrderBy(id => id));
		Assert.True(GameLevelManager.Levels.First(l => l.Id == 1).Enter == PortalNamed("Entry0"));
		// A reloaded level registers with the new scene's manager only.
		GameManager.Instance.Reload();
		TestGame.Frames(2);
		Assert.Equal(new[] { 1 }, GameLevelManager.Levels.Select(l => l.Id));
		TestGame.NoScriptErrors();
	}

	// --- 14. Main menu ---

	[Fact]
	public void MainMenuPagesAndTheSavedRiftToggle()
	{
		TestGame.Start(0);
		Assert.Matches(@"^ALPHA \d+\.\d+$", MainMenuText("Version").text);
		Assert.Equal("ALPHA " + GameSettings.Version, MainMenuText("Version").text);
		// The hovered item turns black, the others white; the locked Sandbox stays dimmed.
		PointAt(MainMenuCamera, MainMenuItem("Items/Story"));
		TestGame.Frames(1);
		Assert.Equal(Color.black, MainMenuText("Items/Story").color);
		Assert.Equal(Color.white, MainMenuText("Items/Options").color);
		Assert.Equal(0.1f, MainMenuText("Items/Sandbox").color.a, 3);

		ClickMainMenu("Items/Options");
		Assert.False(MainMenuActive("Items"));
		Assert.Equal("OCULUS RIFT OFF", MainMenuText("Options/Rift").text);
		ClickMainMenu("Options/Rift");
		Assert.Equal("OCULUS RIFT ON", MainMenuText("Options/Rift").text);
		ClickMainMenu("Options/Back");
		Assert.True(MainMenuActive("Items") && !MainMenuActive("Options"));
		ClickMainMenu("Items/Credits");
		Assert.True(MainMenuActive("Credits") && !MainMenuActive("Items"));
		ClickMainMenu("Credits/Back");
		Assert.True(MainMenuActive("Items") && !MainMenuActive("Credits"));

		// The menu reopens with the saved setting; locked, Sandbox does nothing; Story plays in VR.
		Host.LoadLevel(0);
		TestGame.Frames(2);
		Assert.Equal("OCULUS RIFT ON", MainMenuText("Options/Rift").text);
		ClickMainMenu("Items/Sandbox");
		Assert.Equal(0, Application.loadedLevel);
		ClickMainMenu("Items/Story");
		TestGame.Frames(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(MainCamera.Instance.UsingVR);
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void MainMenuQuitsAndOpensTheUnlockedSandbox()
	{
		TestGame.Start(0);
		GameSave.Sandbox.Value = 1;
		Host.LoadLevel(0);
		TestGame.Frames(2);
		ClickMainMenu("Items/Quit");
		Assert.True(Host.QuitRequested);
		ClickMainMenu("Items/Sandbox");
		TestGame.Frames(2);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Player"));
		TestGame.NoScriptErrors();
	}

	// --- 15. Pause menu ---

	[Fact]
	public void PauseMenuPagesAndSettings()
	{
		TestGame.Start(1);
		Transform player = PlayerController.GetPlayer();
		TestGame.Press(KeyCode.Escape);
		Assert.True(GameManager.Instance.Paused && MainCamera.Instance.ShowCursor);
		// The player and the programs stay put while paused.
		Transform lift = GameObject.Find("Programmable1").transform;
		Vector3 lifted = lift.position;
		float z = player.position.z;
		Input.PressKey(KeyCode.W);
		TestGame.Frames(20);
		Input.ReleaseKey(KeyCode.W);
		Assert.Equal(z, player.position.z, 2);
		Assert.True(lift.position == lifted);

		ClickMenu("SUBMIT BUG/FEEDBACK");
		Assert.Equal(new[] { "https://forms.example/feedback" }, Application.OpenedURLs);

		ClickMenu("SETTINGS");
		DragSlider("MUSIC VOLUME", -0.2f);  // past the end: held at 0
		Assert.Equal(0f, AudioManager.GetMusicVolumePref());
		Assert.All(LayerSources(), s => Assert.Equal(0f, s.volume));
		Assert.Equal("0", MenuItem("MUSIC VOLUME").FindChild("Value").GetComponent<TextMesh>().text);
		DragSlider("SFX VOLUME", 0.5f);
		Assert.Equal(0.5f, AudioManager.GetSfxVolumePref(), 2);
		DragSlider("MOUSE SENSITIVITY", 1.2f);
		Assert.Equal(1f, MainCamera.MouseSensitivity);
		ClickMenu("INVERT MOUSE Y OFF");
		Assert.True(MainCamera.InvertMouse);
		Assert.NotNull(MenuItem("INVERT MOUSE Y ON"));

		ClickMenu("RESET TO DEFAULT");
		Assert.Equal(AudioManager.DefaultVolume, AudioManager.GetMusicVolumePref());
		Assert.All(LayerSources(), s => Assert.Equal(AudioManager.DefaultVolume, s.volume));
		Assert.Equal(AudioManager.DefaultVolume, AudioManager.GetSfxVolumePref());
		Assert.Equal(GameSave.Sensitivity.Default, MainCamera.MouseSensitivity);
		Assert.False(MainCamera.InvertMouse);

		GameSave.Spawn.Value = "Level1_Exit0";
		ClickMenu("CLEAR SAVE DATA");
		Assert.False(GameSave.Spawn.Exists || GameManager.Instance.Paused);

		// Reopened, the menu is back on its first page; Resume and Escape both close it.
		TestGame.Press(KeyCode.Escape);
		ClickMenu("RESUME");
		Assert.False(GameManager.Instance.Paused || MainCamera.Instance.ShowCursor);
		lifted = lift.position;
		TestGame.Frames(20);
		Assert.True(lift.position != lifted);
		TestGame.Press(KeyCode.Escape);
		TestGame.Press(KeyCode.Escape);
		Assert.False(GameManager.Instance.Paused);
		TestGame.Press(KeyCode.Escape);
		ClickMenu("LEVEL SELECT");
		Assert.NotNull(Object.FindObjectOfType<GameMainMenu>());
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void RestartAsksFirstAndQuitLeaves()
	{
		TestGame.Start(1);
		GameManager first = GameManager.Instance;
		TestGame.Press(KeyCode.Escape);
		ClickMenu("RESTART");
		Assert.Null(MenuItem("RESUME"));
		ClickMenu("ARE YOU SURE?");  // a label: nothing happens
		ClickMenu("NO");
		Assert.False(first.Paused);
		Assert.Same(first, GameManager.Instance);

		TestGame.Press(KeyCode.Escape);
		ClickMenu("RESTART");
		ClickMenu("YES");
		TestGame.Frames(2);
		Assert.NotSame(first, GameManager.Instance);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(GameManager.Instance.Paused);
		// Quit leaves the level the game's way: the portals' registry is cleared.
		TestGame.Press(KeyCode.Escape);
		ClickMenu("QUIT");
		Assert.True(Host.QuitRequested);
		Assert.False(Portal.SetLastUsedPortal("Level1_Exit0"));
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void ControlsRebindEachKey()
	{
		TestGame.Start(1);
		TestGame.Press(KeyCode.Escape);
		ClickMenu("CONTROLS");
		var keys = new (string name, KeyCode key)[]
		{
			("FORWARD", KeyCode.UpArrow), ("BACKWARD", KeyCode.DownArrow), ("LEFT", KeyCode.J), ("RIGHT", KeyCode.L),
			("JUMP", KeyCode.LeftShift), ("EDIT OBJECT", KeyCode.F), ("EDIT GUN", KeyCode.G),
		};
		foreach (var (name, key) in keys)
		{
			Transform item = MenuItem(n => n.StartsWith(name + ": "));
			Click(item);
			Assert.Equal(name + ": PRESS A KEY", ItemText(item));
			TestGame.Press(key);
			Assert.Equal(name + ": " + key.ToString().ToUpper(), ItemText(item));
		}
		Assert.Equal(KeyCode.UpArrow, GameSave.Forward.Key);
		Assert.Equal(KeyCode.G, GameSave.EditGun.Key);
		// Bound to the click itself: the click that sets it does not ask again.
		Transform shoot = MenuItem("SHOOT: MOUSE0");
		Click(shoot);
		Assert.Equal("SHOOT: PRESS A KEY", ItemText(shoot));
		Click(shoot);
		Assert.Equal("SHOOT: MOUSE0", ItemText(shoot));

		// The player walks on the new key.
		ClickMenu("BACK");
		ClickMenu("RESUME");
		Transform player = PlayerController.GetPlayer();
		float z = player.position.z;
		Input.PressKey(KeyCode.UpArrow);
		TestGame.Frames(20);
		Input.ReleaseKey(KeyCode.UpArrow);
		Assert.True(player.position.z > z + 0.5f);
		TestGame.NoScriptErrors();
	}

	// --- helpers ---

	static Portal PortalNamed(string name) { return GameObject.Find("Levels/Level1/" + name).GetComponent<Portal>(); }

	static void PlacePlayer(Vector3 position, float yaw)
	{
		Transform player = PlayerController.GetPlayer();
		player.position = position;
		player.rotation = Quaternion.Euler(0, yaw, 0);
		player.rigidbody.velocity = Vector3.zero;
		player.GetComponent<RaycastCollision>().reset();
		TestGame.Frames(2);
	}

	// Holds the forward key from that place for a second, or until the player is past x = 0.
	static Transform WalkForward(Vector3 from, float yaw)
	{
		PlacePlayer(from, yaw);
		Transform player = PlayerController.GetPlayer();
		Input.PressKey(KeyCode.W);
		for (int i = 0; i < 60 && player.position.x < 0; i++)
			TestGame.Frames(1);
		Input.ReleaseKey(KeyCode.W);
		return player;
	}

	// Puts the mouse where the camera shows the target: ScreenPointToRay's inverse.
	static void PointAt(Camera cam, Transform target)
	{
		Transform t = cam.transform;
		Vector3 d = target.position - t.position;
		float depth = Vector3.Dot(d, t.forward), tan = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float x = Vector3.Dot(d, t.right) / depth / (tan * cam.aspect), y = Vector3.Dot(d, t.up) / depth / tan;
		Input.SetMousePosition(new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, 0));
	}

	static void ClickAt(Camera cam, Transform target)
	{
		PointAt(cam, target);
		Input.PressMouse(0);
		TestGame.Frames(1);
		Input.ReleaseMouse(0);
		TestGame.Frames(1);
	}

	static Camera MainMenuCamera { get { return GameObject.Find("Camera").camera; } }
	static Transform MainMenuItem(string path) { return GameObject.Find("MainMenu").transform.FindChild("Alignment/" + path); }
	static bool MainMenuActive(string page) { return MainMenuItem(page).gameObject.activeSelf; }
	static TextMesh MainMenuText(string path) { return MainMenuItem(path).GetComponent<TextMesh>(); }
	static void ClickMainMenu(string path) { ClickAt(MainMenuCamera, MainMenuItem(path)); }

	// The pause menu's shown item (button, label or slider) whose label matches.
	static Transform MenuItem(System.Func<string, bool> match)
	{
		GameObject menu = GameObject.Find("Menu");
		return menu == null ? null : menu.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf && match(ItemText(t)));
	}

	static Transform MenuItem(string label) { return MenuItem(text => text == label); }
	static string ItemText(Transform item) { return item.FindChild("Text").GetComponent<TextMesh>().text; }
	static void Click(Transform item) { ClickAt(MainCamera.Instance.View, item.FindChild("Quad")); }

	static void ClickMenu(string label)
	{
		Transform item = MenuItem(label);
		Assert.True(item != null, "no menu item " + label);
		Click(item);
	}

	// Presses on the slider's track, drags along it to the fraction given, and lets go.
	static void DragSlider(string label, float fraction)
	{
		Transform track = MenuItem(label).FindChild("SliderBg");
		PointAt(MainCamera.Instance.View, track);
		Input.PressMouse(0);
		TestGame.Frames(1);
		Transform to = new GameObject("To").transform;
		to.position = track.TransformPoint(new Vector3((fraction - 0.5f) * 0.9f, 0, 0));
		PointAt(MainCamera.Instance.View, to);
		Object.Destroy(to.gameObject);
		TestGame.Frames(1);
		Input.ReleaseMouse(0);
		TestGame.Frames(1);
	}

	static AudioSource[] LayerSources()
	{
		return GameManager.Instance.transform.Cast<Transform>().Where(t => t.name == "Layer").Select(t => t.GetComponent<AudioSource>()).ToArray();
	}
}
