using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Saving and loading programs, programmable objects and created objects.
/// </summary>
public class ProgramObjectTests
{
	const string Header = "Null Program --- Id, Function, x, y, InputId0, InputId1, InputId2 --- (0.4)";

	static string ProgramFile(string name)
	{
		return Path.Combine(Application.dataPath, "Resources", name + ".txt");
	}

	static void WriteProgram(string name, params string[] lines)
	{
		File.WriteAllLines(ProgramFile(name), new[] { Header }.Concat(lines));
	}

	static ProgrammableObject Programmable(int i)
	{
		return GameObject.Find("Programmable" + i).GetComponent<ProgrammableObject>();
	}

	// The nodes on a screen, in the order they were made.
	static NodeImpl[] Nodes(NodeContext screen)
	{
		return screen.transform.Cast<Transform>().Select(t => t.GetComponent<NodeImpl>()).Where(n => n != null).ToArray();
	}

	static string[] Inputs(NodeImpl node)
	{
		return node.Model.Inputs.Select(i => i == null ? "-" : i.GetComponent<NodeModel>().ImplNode.name).ToArray();
	}

	// A program file is rebuilt node for node, and Save writes the same lines back.
	[Fact]
	public void LoadRebuildsAProgramAndSaveWritesItBack()
	{
		TestGame.Start(1);
		// The first node's inputs are nodes later in the file; two nodes are locked.
		string[] lines =
		{
			"0,Tra_TranslateObject,1,0.25,0.05,1,2,4,",
			"1,Log_True,0,-0.1,0.3,NONE,NONE,NONE,",
			"2,Obj_MainObject,1,-0.1,0.1,NONE,NONE,NONE,",
			"3,Num_Five,0,-0.4,-0.25,NONE,NONE,NONE,",
			"4,Vec_AlongY,0,0,-0.15,3,NONE,NONE,",
		};
		WriteProgram("saved", lines);
		ProgrammableObject cube = Programmable(1);
		Vector3 start = cube.GetComponent<ProgrammableValues>().InitialPosition;
		cube.ApplyProgram("saved", null);

		NodeImpl[] nodes = Nodes(cube.Screen);
		Assert.Equal(new[] { "Tra_TranslateObject(Clone)", "Log_True(Clone)", "Obj_MainObject(Clone)", "Num_Five(Clone)", "Vec_AlongY(Clone)" }, nodes.Select(n => n.name));
		Assert.Equal(new[] { true, false, true, false, false }, nodes.Select(n => n.Controller.Locked));
		Assert.Equal(new Vector3(-0.4f, -0.25f, 0), nodes[3].transform.localPosition);
		Assert.Equal(new[] { "Log_True(Clone)", "Obj_MainObject(Clone)", "Vec_AlongY(Clone)" }, Inputs(nodes[0]));
		Assert.Equal(new[] { "Num_Five(Clone)" }, Inputs(nodes[4]));
		Assert.Equal("saved", cube.Screen.Program);

		// The rebuilt program runs: the cube rises five units.
		Host.Run(1f);
		Assert.True(Vector3.Distance(start + Vector3.up * 5, cube.transform.position) < 0.01f, cube.transform.position.ToString());

		// Written the same on a comma-decimal system.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		cube.Screen.Save("copy");
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(new[] { Header }.Concat(lines), File.ReadAllLines(ProgramFile("copy")));
		Assert.Equal("copy", cube.Screen.Program);
		TestGame.NoScriptErrors();
	}

	// Load of a missing program saves an empty one; ReloadProgram drops edits to the open
	// screen.
	[Fact]
	public void AMissingProgramIsCreatedAndReloadProgramRestoresTheOpenScreen()
	{
		TestGame.Start(1);
		ProgrammableObject cube = Programmable(1);
		cube.ApplyProgram("fresh", null);
		string[] created = File.ReadAllLines(ProgramFile("fresh"));
		Assert.Single(created);
		Assert.StartsWith("Null Program --- Id, Function, x, y, InputId0, InputId1, InputId2 --- (0.4", created[0]);
		Assert.Empty(Nodes(cube.Screen));
		Assert.Equal("fresh", cube.Screen.Program);

		// The pulse program is edited on the open screen, then reloaded from its file.
		NodeContext screen = Programmable(0).Screen;
		ScreenManager.MakeActive(screen);
		TestGame.Frames(2);
		screen.CreateNewInstance((Resources.Load("Functions/Num_One") as GameObject).transform);
		Nodes(screen)[4].Model.Input[0].Target = null;
		TestGame.Frames(2);
		Assert.Equal(8, Nodes(screen).Length);
		IDEModel.Instance.ReloadProgram();
		TestGame.Frames(2);
		NodeImpl[] nodes = Nodes(screen);
		Assert.Equal(7, nodes.Length);
		Assert.Equal(new[] { "Num_Wave(Clone)", "Num_Five(Clone)" }, Inputs(nodes[4]));
		Assert.Same(screen, IDEModel.Instance.CurrentScreen);
		Assert.True(screen.gameObject.activeSelf);
		TestGame.NoScriptErrors();
	}

	// A program that lifts and stretches its object by five along y and makes it a trigger.
	static void WriteGhost()
	{
		WriteProgram("ghost",
			"0,Log_True,0,0,0,NONE,NONE,NONE,",
			"1,Obj_MainObject,0,0,0,NONE,NONE,NONE,",
			"2,Num_Five,0,0,0,NONE,NONE,NONE,",
			"3,Vec_AlongY,0,0,0,2,NONE,NONE,",
			"4,Phy_DisableCollisions,0,0,0,0,1,NONE,",
			"5,Tra_TranslateObject,0,0,0,0,4,3,",
			"6,Tra_ScaleObject,0,0,0,0,5,3,");
	}

	[Fact]
	public void ApplyProgramRunsItAndRemoveProgramRestoresTheObject()
	{
		TestGame.Start(1);
		WriteGhost();
		ProgrammableObject cube = Programmable(1);
		ProgrammableValues values = cube.GetComponent<ProgrammableValues>();
		Vector3 position = values.InitialPosition, scale = values.InitialScale;

		cube.ApplyProgram("ghost", null);
		Host.Run(1f);
		// The ghost screen replaced the lift screen.
		Assert.Single(cube.transform.Cast<Transform>(), t => t.GetComponent<NodeContext>() != null);
		Assert.Equal("ghost", cube.Screen.Program);
		Assert.Equal("Programmable", cube.tag);
		Assert.True(Vector3.Distance(position + Vector3.up * 5, cube.transform.position) < 0.01f, cube.transform.position.ToString());
		Assert.True(Vector3.Distance(scale + Vector3.up * 5, cube.transform.localScale) < 0.01f, cube.transform.localScale.ToString());
		Assert.True(cube.collider.isTrigger);
		Color color = cube.renderer.material.color;
		Assert.True(color.a < 0.3f && color.g < 0.5f, color.ToString());
		Assert.Equal("glitch_alpha_mat (Instance)", cube.renderer.material.name);

		cube.RemoveProgram();
		Assert.False(cube.collider.isTrigger);
		Assert.Equal("Untagged", cube.tag);
		Assert.Equal("", cube.Program);
		Host.Run(1f);
		Assert.True(cube.Screen == null);
		Assert.True(Vector3.Distance(position, cube.transform.position) < 0.01f, cube.transform.position.ToString());
		Assert.True(Vector3.Distance(scale, cube.transform.localScale) < 0.01f, cube.transform.localScale.ToString());
		Assert.False(cube.collider.isTrigger);
		color = cube.renderer.material.color;
		Assert.True(color.a > 0.99f && color.g > 0.99f, color.ToString());
		Assert.Equal("glitch_mat (Instance)", cube.renderer.material.name);
		TestGame.NoScriptErrors();
	}

	// A program runs only while the player is within 100 units; the object glitches only
	// while seen from within that range.
	[Fact]
	public void ProgramsRunNearThePlayerAndObjectsGlitchWhileSeen()
	{
		TestGame.Start(1);
		// Lift moves its object up and down; this one is 101 units ahead of the player.
		GameObject far = Scenes.Prim(PrimitiveType.Cube, "Far", null, new Vector3(0, 1, 93.6f), Vector3.one, typeof(ProgrammableObject), typeof(OnCollisionInfo));
		far.GetComponent<ProgrammableObject>().scriptName = "lift";
		// One with no program stands by without a screen.
		Scenes.Prim(PrimitiveType.Cube, "Bare", null, new Vector3(0, 1, 10), Vector3.one, typeof(ProgrammableObject), typeof(OnCollisionInfo));
		Transform player = GameObject.Find("Player").transform;
		TestGame.Frames(2);
		ProgrammableValues values = far.GetComponent<ProgrammableValues>();

		// In view but out of range: the program stands still and nothing glitches.
		Host.Run(0.5f);
		Vector3 still = far.transform.position;
		values.HitByRaycast = true;
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(still, far.transform.position) < 0.05f, far.transform.position.ToString());
		Assert.Equal(Vector4.zero, far.renderer.material.GetVector("_Scale"));

		// Three units closer the program runs, and a hit makes the seen object glitch.
		player.position += Vector3.forward * 3;
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(still, far.transform.position) > 1f, far.transform.position.ToString());
		values.HitByRaycast = true;
		TestGame.Frames(3);
		Assert.NotEqual(Vector4.zero, far.renderer.material.GetVector("_Scale"));

		// Turned away, the glitch stops.
		player.rotation = Quaternion.Euler(0, 180, 0);
		values.HitByRaycast = true;
		TestGame.Frames(3);
		Assert.Equal(Vector4.zero, far.renderer.material.GetVector("_Scale"));

		// Facing the entry portal, the level's cubes are seen only in its image, and glitch.
		player.position = new Vector3(-6, 1, -4);
		player.rotation = Quaternion.Euler(0, 320, 0);
		TestGame.Frames(2);
		ProgrammableObject cube = Programmable(0);
		Assert.False(cube.renderer.IsWithinFrustrum(MainCamera.Instance.View));
		cube.GetComponent<ProgrammableValues>().HitByRaycast = true;
		TestGame.Frames(3);
		Assert.NotEqual(Vector4.zero, cube.renderer.material.GetVector("_Scale"));
		TestGame.NoScriptErrors();
	}

	// The copy follows the values its program writes; once finished it stays 5 s, shrinks
	// and is destroyed.
	[Fact]
	public void CreateObjectCopiesAnObjectThatFollowsItsProgramAndShrinksAwayAfterFinish()
	{
		TestGame.Start(1);
		// A node runs only when all its inputs are linked.
		WriteProgram("spawner",
			"0,Log_True,0,0,0,NONE,NONE,NONE,",
			"1,Num_Five,0,0,0,NONE,NONE,NONE,",
			"2,Vec_AlongY,0,0,0,1,NONE,NONE,",
			"3,Obj_Scale,0,0,0,NONE,NONE,NONE,",
			"4,Obj_Rotation,0,0,0,NONE,NONE,NONE,",
			"5,Obj_Cube,0,0,0,2,3,4,",
			"6,Obj_CreateObject,0,0,0,0,5,NONE,",
			"7,Tra_ScaleObject,0,0,0,0,6,2,",
			"8,Phy_DisableCollisions,0,0,0,0,7,NONE,");
		// Lift leaves its object's scale at (2, 2, 2), which Obj_Scale gives the cube.
		ProgrammableObject cube = Programmable(1);
		cube.ApplyProgram("spawner", null);
		Host.Run(0.5f);
		CreateObjectNode node = (CreateObjectNode)Nodes(cube.Screen)[6].Node;
		Transform copy = node.instObject;
		Assert.Equal("Object", copy.name);
		Assert.True(copy.gameObject.activeSelf);
		Assert.Equal("Programmable", copy.tag);
		Assert.Equal(new Vector3(0, 5, 0), copy.position);
		Assert.True(copy.localScale.y > 1.5f && copy.localScale.x > 1.05f, copy.localScale.ToString());
		Assert.True(copy.collider.isTrigger);
		Assert.True(copy.renderer.material.color.a < 1f);

		// Removing the program destroys the node, which finishes its copy.
		cube.RemoveProgram();
		Host.Run(4.9f);
		Assert.True(copy != null);
		Assert.True(Vector3.Distance(new Vector3(2, 7, 2), copy.localScale) < 0.01f, copy.localScale.ToString());
		Host.Run(0.8f);
		Assert.True(copy != null);
		Assert.True(copy.localScale.y < 1f, copy.localScale.ToString());
		Host.Run(0.7f);
		Assert.True(copy == null);
		// The earlier copies, each finished by the next spawn, are gone as well.
		Assert.Empty(GameObject.FindObjectsOfType<ProgrammableBullet>());
		TestGame.NoScriptErrors();
	}
}
