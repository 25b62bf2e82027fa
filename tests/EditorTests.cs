using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The node editor: opening a program, browsing the inventory and editing the graph,
/// through the view ray, the mouse and the keys, as a player does it.
/// </summary>
public class EditorTests
{
	static float Signed(float angle) => (angle + 540f) % 360f - 180f;

	// Turns the player (body yaw, head pitch) with the mouse axes until the view centre meets point.
	static void LookAt(Vector3 point)
	{
		Transform view = MainCamera.Instance.View.transform;
		Vector3 d = point - view.position;
		float yaw = Signed(Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg - view.eulerAngles.y);
		float pitch = Signed(-Mathf.Asin(d.y / d.magnitude) * Mathf.Rad2Deg - view.eulerAngles.x);
		float degreesPerUnit = 0.02f * (20f + 260f * MainCamera.MouseSensitivity);
		Input.SetAxis("Mouse X", yaw / degreesPerUnit);
		Input.SetAxis("Mouse Y", -pitch / degreesPerUnit);
		TestGame.Frames(3);
	}

	// The mouse on the pixel where the view camera sees point (the cursor shows while a screen is open).
	static void MouseTo(Vector3 point)
	{
		Camera cam = MainCamera.Instance.View;
		Vector3 p = cam.transform.InverseTransformDirection(point - cam.transform.position);
		float tan = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		Input.SetMousePosition(new Vector3((p.x / p.z / (tan * cam.aspect) + 1f) * 0.5f * Screen.width,
			(p.y / p.z / tan + 1f) * 0.5f * Screen.height, 0f));
	}

	// Presses the left button over from, moves to to in four frames and lets go.
	static void Drag(Vector3 from, Vector3 to)
	{
		MouseTo(from);
		TestGame.Frames(2);
		Input.PressMouse(0);
		TestGame.Frames(1);
		for (int i = 1; i <= 4; i++)
		{
			MouseTo(Vector3.Lerp(from, to, i / 4f));
			TestGame.Frames(1);
		}
		Input.ReleaseMouse(0);
		TestGame.Frames(3);
	}

	static void Click(Vector3 point) => Drag(point, point);

	// Starts the story level, optionally with a program of ours on the first cube, and opens it with E.
	static ProgrammableObject OpenCube(string program = null)
	{
		TestGame.Start(1);
		ProgrammableObject cube = GameObject.Find("Programmable0").GetComponent<ProgrammableObject>();
		if (program != null)
		{
			File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "editor.txt"),
				"Null Program --- Id, Function, x, y, InputId0, InputId1, InputId2 --- (0.4)\n" + program);
			cube.ApplyProgram("editor", null);
			TestGame.Frames(2);
		}
		LookAt(cube.transform.position);
		TestGame.Press(KeyCode.E);
		Assert.True(ScreenManager.IsActive(cube.Screen));
		return cube;
	}

	static NodeImpl Node(ProgrammableObject cube, string name, int index = 0) =>
		cube.Screen.GetComponentsInChildren<NodeImpl>().Where(n => n.name == name + "(Clone)").ElementAt(index);

	static Transform Item(InventoryModel inventory, string text) =>
		inventory.Items.First(t => t.FindChild("Text").GetComponent<TextMesh>().text == text);

	[Fact]
	public void EditKeysOpenTheLookedAtProgramAndOtherKeysCloseIt()
	{
		TestGame.Start(1);
		ProgrammableObject cube = GameObject.Find("Programmable0").GetComponent<ProgrammableObject>();
		InventoryModel inventory = IDEModel.Instance.activeInventory.GetComponent<InventoryModel>();

		// Looking past the cube, E opens nothing.
		TestGame.Press(KeyCode.E);
		Assert.False(ScreenManager.AnyActive());

		LookAt(cube.transform.position);
		TestGame.Press(KeyCode.E);
		TestGame.Frames(2);
		// Opened at the pivot with its inventory; the E that opened it did not close it.
		Assert.True(ScreenManager.IsActive(cube.Screen));
		Assert.Same(cube.Screen, IDEModel.Instance.CurrentScreen);
		Assert.Same(IDEModel.Instance.Pivot, cube.Screen.transform.parent);
		Assert.True(cube.Screen.gameObject.activeInHierarchy);
		Assert.True(inventory.gameObject.activeInHierarchy);
		Assert.Same(inventory.categories, inventory.Items);
		Assert.Equal(8, inventory.Items.Count);
		Assert.True(MainCamera.Instance.ShowCursor);

		// An editor key (Return) keeps it open; any other key closes it.
		TestGame.Press(KeyCode.Return);
		Assert.True(ScreenManager.IsActive(cube.Screen));
		TestGame.Press(KeyCode.X);
		Assert.False(ScreenManager.AnyActive());
		Assert.Null(IDEModel.Instance.CurrentScreen);
		Assert.False(inventory.gameObject.activeInHierarchy);
		Assert.Same(cube.transform, cube.Screen.transform.parent);
		TestGame.Frames(60);
		Assert.False(cube.Screen.gameObject.activeSelf);

		// The gun's program opens with Q wherever the player looks.
		ProgrammableGun gun = PlayerController.GetPlayer().GetComponent<PlayerController>().GetGun();
		gun.ApplyProgram("pulse", null);
		TestGame.Press(KeyCode.Q);
		Assert.True(gun.IsInEdit);
		Assert.Same(IDEModel.Instance.Pivot, IDEModel.Instance.CurrentScreen.transform.parent);
		TestGame.Press(KeyCode.Q);
		Assert.False(ScreenManager.AnyActive());
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void InventoryBrowsesCategoriesAndAddsTheClickedNode()
	{
		ProgrammableObject cube = OpenCube();
		InventoryModel inventory = IDEModel.Instance.activeInventory.GetComponent<InventoryModel>();
		Transform back = inventory.transform.FindChild("Back");
		TestGame.Frames(10);

		// The arrow keys move the highlight from the middle category; pad button 0 opens it.
		TestGame.Press(KeyCode.UpArrow);
		TestGame.Press(KeyCode.UpArrow);
		TestGame.Press(KeyCode.DownArrow);
		Transform highlighted = inventory.categories[inventory.categories.Count / 2 + 1];
		Assert.True(highlighted.renderer.enabled);
		TestGame.Press(KeyCode.JoystickButton0);
		Assert.Same(highlighted.GetComponent<InventoryCategory>().Items, inventory.Items);
		Assert.True(ScreenManager.IsActive(cube.Screen));
		Assert.True(back.gameObject.activeSelf);

		// The back arrow, clicked, returns to the categories.
		Click(back.TransformPoint(new Vector3(0.25f, 0, 0)));
		Assert.Same(inventory.categories, inventory.Items);
		Assert.False(back.gameObject.activeSelf);

		// A click on a category shows its nodes.
		Transform numbers = Item(inventory, "NUMBERS");
		Click(numbers.position);
		Assert.Same(numbers.GetComponent<InventoryCategory>().Items, inventory.Items);
		Assert.Equal(14, inventory.Items.Count);

		// The wheel scrolls the list round, both ways.
		MouseTo(inventory.transform.position);
		TestGame.Frames(2);
		Input.SetAxis("Mouse ScrollWheel", -0.1f);
		TestGame.Frames(1);
		Assert.Equal(13, inventory.Selection);
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		TestGame.Frames(1);
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		TestGame.Frames(10);
		Assert.Equal(1, inventory.Selection);

		// A click on a node adds one to the open screen, which slides to the screen's centre.
		int fives = cube.Screen.GetComponentsInChildren<FiveImpl>().Length;
		Click(Item(inventory, "FIVE").position);
		FiveImpl added = cube.Screen.GetComponentsInChildren<FiveImpl>().Last();
		Assert.Equal(fives + 1, cube.Screen.GetComponentsInChildren<FiveImpl>().Length);
		TestGame.Frames(90);
		Assert.True(added.Controller.Placed);
		Assert.True(added.transform.localPosition.magnitude < 0.01f);
		Assert.Equal(5f, added.Node.Value);
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void GraphEditsMoveLinkUnlinkRemoveZoomAndPan()
	{
		ProgrammableObject cube = OpenCube();
		Transform screen = cube.Screen.transform;
		NodeImpl wave = Node(cube, "Num_Wave"), five = Node(cube, "Num_Five"), multiply = Node(cube, "Mat_Multiply"), yes = Node(cube, "Log_True");
		DropperModel a = multiply.Model.Input[0];
		TestGame.Frames(10);

		// A node follows the drag.
		Vector3 start = five.transform.localPosition, yesAt = yes.transform.localPosition;
		Drag(five.transform.position, five.transform.position + screen.up * 0.1f);
		Assert.Equal(start.y + 0.1f, five.transform.localPosition.y, 2);
		Assert.Equal(yesAt, yes.transform.localPosition);

		// A click on a linked input unlinks it.
		Click(a.transform.position);
		Assert.Null(a.Target);
		Assert.Null(multiply.Model.Inputs[0]);

		// An output dropped on an input of another type does not link; of the same type, it does.
		Drag(yes.Model.Output.transform.position, a.transform.position);
		Assert.Null(a.Target);
		Drag(five.Model.Output.transform.position, a.transform.position);
		Assert.Same(five.Model.Output, a.Target);
		Assert.Same(five.Model.transform, multiply.Model.Inputs[0]);
		TestGame.Frames(2);
		Assert.Equal(25f, multiply.Node.Value);

		// Hovering an input shows its name, value and type on its node; hovering the node, its output's.
		MouseTo(a.transform.position);
		TestGame.Frames(15);
		Assert.Equal("A\n\n<SIZE=32>5</SIZE>\n\n<SIZE=32><I>NUMBER</I></SIZE>", multiply.Model.Text);
		MouseTo(multiply.transform.position);
		TestGame.Frames(15);
		Assert.Equal("MULTIPLY\n\n<SIZE=32>25</SIZE>\n\n<SIZE=32><I>NUMBER</I></SIZE>", multiply.Model.Text);

		// A node dropped on the remover is deleted.
		NodeScreen nodeScreen = screen.GetComponent<NodeScreen>();
		Drag(wave.transform.position, nodeScreen.Remover.position);
		Assert.True(wave == null);
		Assert.False(nodeScreen.ShowRemover);

		// Dragging the background pans every node; the wheel over it zooms about the centre.
		Vector3 empty = screen.TransformPoint(new Vector3(0.3f, 0.35f, 0f));
		Vector3 fiveAt = five.transform.localPosition;
		Drag(empty, empty + screen.right * 0.1f);
		Assert.Equal(fiveAt.x + 0.1f, five.transform.localPosition.x, 2);
		Assert.Equal(fiveAt.y, five.transform.localPosition.y, 2);
		fiveAt = five.transform.localPosition;
		float zoom = nodeScreen.Zoom;
		Input.SetAxis("Mouse ScrollWheel", 0.1f);
		TestGame.Frames(2);
		Assert.True(nodeScreen.Zoom > zoom);
		float ratio = five.transform.localScale.x / 0.011f;
		Assert.True(ratio > 1f);
		Assert.Equal(fiveAt.x * ratio, five.transform.localPosition.x, 3);
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void LockedEndsRefuseAndShowThePadlock()
	{
		ProgrammableObject cube = OpenCube(
			"0,Num_Five,1,-0.3,0.25,NONE,NONE,NONE,\n1,Mat_Negative,1,0.1,0.25,0,NONE,NONE,\n" +
			"2,Num_Two,1,-0.3,-0.15,NONE,NONE,NONE,\n3,Mat_Negative,0,0.1,-0.15,NONE,NONE,NONE,\n");
		NodeImpl five = Node(cube, "Num_Five"), two = Node(cube, "Num_Two");
		NodeImpl lockedNegative = Node(cube, "Mat_Negative", 0), negative = Node(cube, "Mat_Negative", 1);
		DropperModel lockedInput = lockedNegative.Model.Input[0];
		TestGame.Frames(10);

		// A locked node does not follow a drag; its padlock shows.
		Vector3 start = five.transform.localPosition;
		Drag(five.transform.position, five.transform.position + cube.Screen.transform.up * 0.1f);
		Assert.Equal(start, five.transform.localPosition);
		Assert.True(five.Controller.ShowingLock);

		// A click does not unlink two locked ends; the link's padlock shows.
		TestGame.Frames(60);
		Assert.False(lockedNegative.Controller.ShowingLock);
		Click(lockedInput.transform.position);
		Assert.Same(five.Model.Output, lockedInput.Target);
		Assert.True(lockedNegative.Controller.ShowingLock);
		Assert.True(lockedInput.transform.FindChild("lock").renderer.enabled);

		// A locked output dropped on a locked node's input is refused; on an unlocked node's, it links.
		TestGame.Frames(60);
		Drag(two.Model.Output.transform.position, lockedInput.transform.position);
		Assert.Same(five.Model.Output, lockedInput.Target);
		Assert.True(lockedNegative.Controller.ShowingLock);
		Drag(two.Model.Output.transform.position, negative.Model.Input[0].transform.position);
		Assert.Same(two.Model.Output, negative.Model.Input[0].Target);
		TestGame.Frames(2);
		Assert.Equal(-2f, negative.Node.Value);
		TestGame.NoScriptErrors();
	}

	// Negative values were shown unrounded (-0.63... instead of -0.6). An object's name
	// with parentheses, such as Unity gives a copy, was taken for a vector, and one with a dot for a
	// number.
	[Fact]
	public void HoverLabelRoundsANegativeOutputToOneDecimal()
	{
		ProgrammableObject cube = OpenCube("0,Num_Wave,0,-0.2,0,NONE,NONE,NONE,\n1,Mat_Negative,0,0.2,0,0,NONE,NONE,\n2,Obj_MainObject,0,0,0.2,NONE,NONE,NONE,\n");
		NodeImpl negative = Node(cube, "Mat_Negative");
		MouseTo(negative.transform.position);
		TestGame.Frames(15);
		Assert.Matches(@"^NEGATIVE\n\n<SIZE=32>-0\.\d</SIZE>\n", negative.Model.Text);
		cube.name = "Programmable (1)";
		NodeImpl main = Node(cube, "Obj_MainObject");
		MouseTo(main.transform.position);
		TestGame.Frames(15);
		Assert.Contains("\n<SIZE=32>PROGRAMMABLE (1)</SIZE>\n", main.Model.Text);
		cube.name = "Programmable.001";
		TestGame.Frames(2);
		Assert.Contains("\n<SIZE=32>PROGRAMMABLE.001</SIZE>\n", main.Model.Text);
		TestGame.NoScriptErrors();
	}
}
