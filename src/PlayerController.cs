using UnityEngine;

/// <summary>
/// Turns the bound keys and the mouse into player movement and gun input, while the game is not
/// paused and no node screen is open.
/// </summary>
public class PlayerController : MonoBehaviour
{
	static PlayerController player;

	PlayerMovement movement;
	ProgrammableGun gun;

	public static bool PlayerExists()
	{
		return player != null;
	}

	public static Transform GetPlayer()
	{
		return player.transform;
	}

	/// <summary>
	/// The gun lives on the camera rig.
	/// </summary>
	public ProgrammableGun GetGun()
	{
		if (gun == null)
			gun = MainCamera.Instance.GetComponentsInChildren<ProgrammableGun>()[0];
		return gun;
	}

	void Awake()
	{
		player = this;
		movement = GetComponent<PlayerMovement>();
	}

	// A menu or screen open in the last frame: the key that closed it (any key outside the
	// editor's, or the click on Resume) does not also act here, or EditGun would reopen the gun's
	// screen at once.
	bool wasBlocked;

	void Update()
	{
		bool blocked = GameManager.Instance.Paused || ScreenManager.AnyActive();
		bool skip = blocked || wasBlocked;
		wasBlocked = blocked;
		if (skip)
		{
			// The player stops rather than keep walking while a menu or screen is open.
			movement.Movement(Vector3.zero);
			return;
		}

		Vector3 move = Vector3.zero;
		if (Input.GetKey(GameSave.Forward.Key))
			move.z += 1.0f;
		if (Input.GetKey(GameSave.Backward.Key))
			move.z -= 1.0f;
		if (Input.GetKey(GameSave.Right.Key))
			move.x += 1.0f;
		if (Input.GetKey(GameSave.Left.Key))
			move.x -= 1.0f;
		movement.Movement(move);

		// Only set here: FixedUpdate clears it, so a press is not lost in a frame without a step.
		if (Input.GetKeyDown(GameSave.Jump.Key))
			movement.Jump(true);

		// MouseUpdate applies sensitivity and invert itself. A positive pitch looks down, so the
		// upward Mouse Y is negated to look up.
		movement.MouseUpdate(new Vector2(Input.GetAxis("Mouse X"), -Input.GetAxis("Mouse Y")));

		if (Input.GetKeyDown(GameSave.Shoot.Key))
			GetGun().FirePrimary();
		if (Input.GetKeyDown(KeyCode.Mouse1))
			GetGun().FireSecondary();
		if (Input.GetKeyDown(GameSave.EditGun.Key))
			GetGun().OpenProgram();

		if (Input.GetKeyDown(KeyCode.Return))
			movement.RespawnAtSave();
	}
}
