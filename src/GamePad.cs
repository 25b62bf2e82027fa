using UnityEngine;

/// <summary>
/// Clicks, arrows and the wheel, from the mouse and keyboard or pad button 0.
/// </summary>
public static class GamePad
{
	private static bool usingMouse = true;

	public static bool ClickDown { get { return Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.JoystickButton0); } }
	public static bool ClickHold { get { return Input.GetMouseButton(0) || Input.GetKey(KeyCode.JoystickButton0); } }
	public static bool ClickUp { get { return Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.JoystickButton0); } }

	public static bool AltClickKey { get { return Input.GetKeyDown(GameSave.EditObject.Key); } }

	/// <summary>
	/// One step for each arrow key that went down this frame.
	/// </summary>
	public static Vector2 DpadAxis
	{
		get
		{
			float x = (Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.LeftArrow) ? 1 : 0);
			float y = (Input.GetKeyDown(KeyCode.UpArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.DownArrow) ? 1 : 0);
			return new Vector2(x, y);
		}
	}

	/// <summary>
	/// -1, 0 or 1: the direction the wheel turned this frame.
	/// </summary>
	public static float Scroll
	{
		get
		{
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			return wheel == 0 ? 0 : Mathf.Sign(wheel);
		}
	}

	/// <summary>
	/// Pad button 0 or an arrow key switches to pad use; a mouse click or movement switches back.
	/// </summary>
	public static bool UsingMouse
	{
		get
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton0) || DpadAxis != Vector2.zero)
				usingMouse = false;
			else if (Input.GetMouseButtonDown(0) || Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
				usingMouse = true;
			return usingMouse;
		}
	}
}
