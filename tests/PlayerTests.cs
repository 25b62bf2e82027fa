using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The programmable gun, the player's walk, jump, look and respawns, and spawning.
/// </summary>
public class PlayerTests
{
	static Transform Player { get { return PlayerController.GetPlayer(); } }
	static PlayerMovement Movement { get { return Player.GetComponent<PlayerMovement>(); } }
	static ProgrammableGun Gun { get { return Player.GetComponent<PlayerController>().GetGun(); } }

	// Starts level 1 and lets the player land on the floor.
	static void StartLevel() { TestGame.Start(1); TestGame.Frames(20); }

	static void Hold(KeyCode key, int frames) { Input.PressKey(key); TestGame.Frames(frames); Input.ReleaseKey(key); TestGame.Frames(1); }

	static void Look(float x, float y) { Input.SetAxis("Mouse X", x); Input.SetAxis("Mouse Y", y); TestGame.Frames(1); }

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	// The signed difference of two angles in degrees, in -180..180.
	static float Angle(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	static void AssertNear(Vector3 expected, Vector3 actual, float tolerance)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", was " + actual);
	}

	// The gun starts with the shipped program: primary fire hands the object hit to one run of it
	// (Fired, HitObject), which lifts that object by 5. Secondary fire raises AltFired, which
	// moves the object in the gun's ray by 5 along z.
	[Theory]
	[InlineData(0, 5f, 0f)]
	[InlineData(1, 0f, 5f)]
	public void GunFiresItsProgramAtTheObjectAimedAt(int button, float dy, float dz)
	{
		StartLevel();
		Transform cube = GameObject.Find("Programmable0").transform;
		Vector3 start = cube.position;
		Look(-8, 0);
		TestGame.Frames(30);
		// The program runs every step, but HitObject holds an object only within a shot's run.
		AssertNear(start, cube.position, 0.01f);
		Transform avatar = MainCamera.Instance.transform.FindChild("GunAvatar");
		Vector3 rest = avatar.localPosition;

		Hold(KeyCode.Mouse0 + button, 1);
		TestGame.Frames(2);
		// Only the primary fire kicks the avatar back and plays the shot.
		Assert.Equal(button == 0, avatar.localPosition.z < rest.z - 0.01f);
		Assert.Equal(button == 0, GameObject.Find("fireGun") != null);
		TestGame.Frames(60);
		AssertNear(start + new Vector3(0, dy, dz), cube.position, 0.1f);
		AssertNear(rest, avatar.localPosition, 0.01f);
		Assert.Null(HitObjectNode.Hit);
		TestGame.NoScriptErrors();
	}

	// EditGun opens the gun's program; applying again replaces the screen; RemoveProgram closes
	// and drops it, and then neither EditGun nor a shot does anything.
	[Fact]
	public void GunProgramOpensAndComesOff()
	{
		StartLevel();
		Transform gunMount = MainCamera.Instance.transform.FindChild("Gun");
		Gun.ApplyProgram("gun", null);
		TestGame.Frames(1);
		Assert.Equal(1, Screens(gunMount));
		NodeContext screen = gunMount.GetChild(0).GetComponent<NodeContext>();

		TestGame.Press(GameSave.EditGun.Key);
		Assert.True(Gun.IsInEdit);
		Assert.Same(screen, IDEModel.Instance.CurrentScreen);
		Assert.Equal("gun", screen.Program);

		Gun.RemoveProgram();
		TestGame.Frames(1);
		Assert.False(Gun.IsActive);
		Assert.False(ScreenManager.AnyActive());
		Assert.Equal(0, Screens(gunMount));
		TestGame.Frames(30);

		TestGame.Press(GameSave.EditGun.Key);
		TestGame.Press(GameSave.Shoot.Key);
		Assert.False(ScreenManager.AnyActive());
		Assert.Null(GameObject.Find("fireGun"));
		TestGame.NoScriptErrors();
	}

	static int Screens(Transform owner) { return owner.Cast<Transform>().Count(child => child.GetComponent<NodeContext>() != null); }

	// Each bound key walks along the look direction (after a turn of 30 degrees); a rebound key
	// takes over from the old one, and nothing walks while the game is paused.
	[Fact]
	public void WalksAlongTheLookOnTheBoundKeys()
	{
		StartLevel();
		Look(10, 0);
		Vector3 forward = Player.forward, right = Player.right;
		foreach (var walk in new[] { (KeyCode.W, forward), (KeyCode.S, -forward), (KeyCode.D, right), (KeyCode.A, -right) })
		{
			Vector3 start = Player.position;
			Hold(walk.Item1, 20);
			TestGame.Frames(20);
			Vector3 step = Flat(Player.position - start);
			Assert.True(step.magnitude > 1.5f, walk.Item1 + " walked " + step.magnitude);
			Assert.True(Vector3.Angle(step, walk.Item2) < 2f, walk.Item1 + " walked along " + step);
		}

		GameSave.Forward.Key = KeyCode.UpArrow;
		Vector3 before = Player.position;
		Hold(KeyCode.W, 20);
		AssertNear(before, Player.position, 0.05f);
		Hold(KeyCode.UpArrow, 20);
		TestGame.Frames(20);
		Assert.True(Vector3.Angle(Flat(Player.position - before), forward) < 2f);

		TestGame.Press(KeyCode.Escape);
		Assert.True(GameManager.Instance.Paused);
		before = Player.position;
		Hold(KeyCode.UpArrow, 20);
		AssertNear(before, Player.position, 0.05f);

		// With the Rift on, the walk follows the turned view too.
		GameSave.Rift.Value = 1;
		GameManager.Instance.Reload();
		TestGame.Frames(20);
		Look(-10, 0);
		before = Player.position;
		Hold(KeyCode.UpArrow, 20);
		TestGame.Frames(20);
		Assert.True(Vector3.Angle(Flat(Player.position - before), Player.forward) < 2f);
		TestGame.NoScriptErrors();
	}

	// Jump leaves the ground; a press in the air adds nothing; the player lands again.
	[Fact]
	public void JumpsAndLands()
	{
		StartLevel();
		float ground = Player.position.y;
		TestGame.Press(GameSave.Jump.Key);
		TestGame.Frames(20);
		Assert.True(Player.position.y > ground + 3f);
		Assert.False(Movement.isGrounded());
		float rising = Player.rigidbody.velocity.y;
		TestGame.Press(GameSave.Jump.Key);
		Assert.True(Player.rigidbody.velocity.y < rising);
		Host.Run(4f);
		Assert.Equal(ground, Player.position.y, 1);
		Assert.True(Movement.isGrounded());
		TestGame.NoScriptErrors();
	}

	// Mouse X turns the body, Mouse Y tilts the head (up looks up, unless inverted), by
	// 0.02 * (20 + 260 * sensitivity) degrees a unit, the tilt held within 85 degrees; the view
	// follows the head.
	[Theory]
	[InlineData(1f, false, 10f, 0f, 56f, 0f)]
	[InlineData(0.5f, false, 0f, 5f, 0f, -15f)]
	[InlineData(0.5f, true, 0f, 5f, 0f, 15f)]
	[InlineData(0.5f, false, 0f, -29f, 0f, 85f)]
	[InlineData(0.5f, false, 0f, 29f, 0f, -85f)]
	public void MouseLooksWithSensitivityAndInvert(float sensitivity, bool invert, float x, float y, float yaw, float pitch)
	{
		StartLevel();
		MainCamera.MouseSensitivity = sensitivity;
		MainCamera.InvertMouse = invert;
		Look(x, y);
		Transform head = Movement.Head;
		Assert.Equal(0f, Angle(yaw, Player.eulerAngles.y), 1);
		Assert.Equal(0f, Angle(pitch, head.localEulerAngles.x), 1);
		AssertNear(head.forward, MainCamera.Instance.View.transform.forward, 0.01f);
		AssertNear(head.position, MainCamera.Instance.transform.position, 0.01f);
		TestGame.NoScriptErrors();
	}

	// Set on top of the moving cube (lift) or the growing one (pulse), the player's feet stay on
	// its top while it travels.
	[Theory]
	[InlineData("Programmable1")]
	[InlineData("Programmable0")]
	public void RidesMovingAndGrowingPlatforms(string name)
	{
		StartLevel();
		Transform cube = GameObject.Find(name).transform;
		Movement.RespawnAt(cube.position + Vector3.up * (cube.lossyScale.y * 0.5f + 1.05f), Vector3.forward);
		TestGame.Frames(40);
		float low = float.MaxValue, high = float.MinValue;
		for (int i = 0; i < 180; i++)
		{
			TestGame.Frames(1);
			float top = cube.position.y + cube.lossyScale.y * 0.5f;
			low = Mathf.Min(low, top);
			high = Mathf.Max(high, top);
			Assert.True(Mathf.Abs(Player.position.y - 1f - top) < 0.15f, "feet at " + (Player.position.y - 1f) + ", top at " + top);
		}
		Assert.True(high - low > 1f, "the top moved " + (high - low));
		TestGame.NoScriptErrors();
	}

	// Walked off the floor's edge (z = -20), the player falls and comes back at the
	// last safe ground, by the edge, not at the origin.
	[Fact]
	public void FallsOffAndComesBackAtTheLastSafeGround()
	{
		StartLevel();
		Input.PressKey(GameSave.Backward.Key);
		for (int i = 0; i < 180 && Movement.isGrounded(); i++)
			TestGame.Frames(1);
		Input.ReleaseKey(GameSave.Backward.Key);
		Host.Run(1.5f);
		Assert.True(Player.position.z < -19f && Player.position.z > -21f, "back at " + Player.position);
		Assert.Equal(1f, Player.position.y, 1);
		Assert.True(Movement.isGrounded());
		TestGame.NoScriptErrors();
	}

	// Return glitches the view and brings the player back to the save point: the spawn point,
	// or the exit of the portal last used.
	[Fact]
	public void ReturnBringsThePlayerBackToTheSavePoint()
	{
		StartLevel();
		Vector3 spawn = Player.position;
		Look(20, 0);
		Hold(GameSave.Forward.Key, 30);
		Assert.True((Player.position - spawn).magnitude > 3f);
		TestGame.Press(KeyCode.Return);
		Assert.True(MainCamera.Instance.View.GetComponent<GlitchEffect>().enabled);
		TestGame.Frames(40);
		AssertNear(spawn, Player.position, 0.1f);
		AssertNear(Vector3.forward, Player.forward, 0.01f);
		Assert.False(MainCamera.Instance.View.GetComponent<GlitchEffect>().enabled);

		Assert.True(Portal.SetLastUsedPortal("Level1_Entry0"));
		TestGame.Press(KeyCode.Return);
		TestGame.Frames(40);
		AssertNear(new Vector3(-8f, 1f, 4f), Player.position, 0.1f);
		AssertNear(Vector3.back, Player.forward, 0.01f);
		TestGame.NoScriptErrors();
	}

	// PlayerSpawn puts the rig (the VR one when Rift is on) at the player's head in place of the
	// scene's placeholder camera, and the player on the spawn point, or before the saved spawn
	// portal facing away from it; a saved name that no portal has falls back to the spawn point.
	[Theory]
	[InlineData(0, null, 0f, -8f, 0f)]
	[InlineData(1, null, 0f, -8f, 0f)]
	[InlineData(0, "Level1_Entry0", -8f, 4f, 180f)]
	[InlineData(0, "Level9_Exit3", 0f, -8f, 0f)]
	public void SpawnsTheRigAndThePlayer(int rift, string spawn, float x, float z, float yaw)
	{
		TestGame.Start(1);
		GameSave.Rift.Value = rift;
		if (spawn != null)
			GameSave.Spawn.Value = spawn;
		GameManager.Instance.Reload();
		TestGame.Frames(3);

		MainCamera rig = MainCamera.Instance;
		Assert.Equal("MainCamera", rig.name);
		Assert.Equal(rift == 1, rig.UsingVR);
		Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
		Assert.NotNull(rig.View.GetComponent<PreCull>());
		if (rift == 1)
			Assert.Same(Player, rig.GetComponent<OVRCameraController>().FollowOrientation);

		AssertNear(new Vector3(x, 1f, z), Player.position, 0.1f);
		Assert.Equal(0f, Angle(yaw, Player.eulerAngles.y), 1);
		AssertNear(Movement.Head.position, rig.transform.position, 0.01f);
		TestGame.NoScriptErrors();
	}
}
