/*
 * Builds the game's assets, prefabs and level scenes in code, then hands them to Resources and
 * Host by name. Register must run first. It registers blank assets and the prefabs while
 * Host.BuildingPrefabs is set, and fills the static Player, Rig and RigVR fields. Then it
 * registers the builders for levels 0, 1 and 2. MainMenu and Level are those builders, and Level
 * reads the statics that Prefabs filled. Make, Prim and Place give each object a name, parent,
 * local position, identity rotation, scale and components in order, and Text and MenuItem build on
 * Make.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The Unity editor's part: the scenes and prefabs of the game, built in code. Art and sound are
/// blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Filled by Prefabs. Level gives them to every PlayerSpawn it makes, so they are null until
	/// Register has run.
	/// </summary>
	public static GameObject Player, Rig, RigVR;

	/// <summary>
	/// The two components that make a part drawable, passed as the params array for child parts
	/// such as locks, highlights and displays.
	/// </summary>
	static readonly Type[] Visual = { typeof(MeshFilter), typeof(MeshRenderer) };

	// The inventory category of each node type, by its class name without "Impl"; others are Misc.
	const string Categories =
		"Numbers: Zero One Two Five Ten Twenty Forty Fifty Ninety Time Clock Counter Pulse Wave" +
		"|Maths: Add Subtract Multiply Negative Min Max BoolToNumber Conditional" +
		"|Vectors: Vector VectorAdd VectorSubtract VectorMultiply ScalarAdd ScalarSubtract ScalarMultiply AlongX AlongY AlongZ AroundX AroundY AroundZ X Z" +
		"|Logic: True False And Or Not Xor Equal GreaterThan LessThan ObjectsEqual" +
		"|Objects: MainObject Origin Rotation Scale Forward Right Up ObjectPosition ObjectRotation ObjectScale ObjectForward ObjectExists Cube Platform Trigger CreateObject Raycast HitObject" +
		"|Transformations: MoveObject RotateObject ScaleObject StretchObject TranslateObject" +
		"|Physics: AllowCollisions DisableCollisions EnableCollisions UseCollisions UseGravity ApplyForce Collision Collisions CollidingObject HasCollision ImpactForce" +
		"|Input: Fired AltFired Grounded Moving";

	/// <summary>
	/// Only Assets and Prefabs run while Host.BuildingPrefabs is set, and it is cleared before the
	/// levels are registered. The levels are passed as delegates, so Register itself builds no
	/// scene object. Levels 1 and 2 both run pulse and differ only in their second program.
	/// </summary>
	public static void Register()
	{
		Host.BuildingPrefabs = true;
		Assets();
		Prefabs();
		Host.BuildingPrefabs = false;
		Host.RegisterLevel(0, MainMenu);
		Host.RegisterLevel(1, () => Level("pulse", "lift"));
		Host.RegisterLevel(2, () => Level("pulse", "sandbox"));
	}

	// An object under parent (null: a root) at a local position, with these components in order.
	public static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
	{
		// Starts from an empty object at unit scale. Prim instead starts from a primitive, which
		// brings its own mesh and collider, and takes a scale.
		return Place(new GameObject(), name, parent, position, Vector3.one, components);
	}

	public static GameObject Prim(PrimitiveType shape, string name, Transform parent, Vector3 position, Vector3 scale, params Type[] components)
	{
		return Place(GameObject.CreatePrimitive(shape), name, parent, position, scale, components);
	}

	static GameObject Place(GameObject go, string name, Transform parent, Vector3 position, Vector3 scale, Type[] components)
	{
		go.name = name;
		// The parent is set before the local values, so position, rotation and scale below are
		// taken relative to it rather than recomputed by the reparenting.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = scale;
		// Components are added after placement, in the order the caller lists them.
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static TextMesh Text(string name, Transform parent, Vector3 position, string text = "", float size = 1f)
	{
		// A centred text child. Its size sets characterSize, e.g. 0.05 on nodes and 0.2 on menu
		// parts.
		TextMesh mesh = Make(name, parent, position, typeof(TextMesh)).GetComponent<TextMesh>();
		mesh.text = text;
		mesh.characterSize = size;
		mesh.anchor = TextAnchor.MiddleCenter;
		return mesh;
	}

	static void Assets()
	{
		// Materials with a null shader under each name that game code loads.
		foreach (string name in "glitch_mat glitch_alpha_mat tile_line_mat line_mat inv_highlight_mat inv_node_mat inv_font_mat portal_mat portal_off_mat".Split(' '))
			Resources.Register(name, new Material((Shader)null) { name = name });
		// Fifteen textures named with two digits, glitch_img00 to glitch_img14.
		for (int i = 0; i < 15; i++)
			Resources.Register("glitch_img" + i.ToString("00"), new Texture2D(1, 1));
		Resources.Register("quit_text_bg", new Texture2D(1, 1));
		Resources.Register("helvetica", new Font());
		Resources.Register("helvetica_reg", new Font());
		// Each AudioManager.Sound loads the clip of its own name, so every Sound field has a
		// matching name in this list, beside the soundtrack's base_track and layer_a to layer_d.
		foreach (string name in ("base_track layer_a layer_b layer_c layer_d closeInterface deleteNode disableCollisions enableCollisions fireGun forceJump " +
			"interfaceClick interfaceScroll nodeConnect nodeConnectionFail nodeDisconnect openInterface respawn scaleDown scaleUp walkThroughPortal").Split(' '))
			Resources.Register(name, new AudioClip(name, 1f));
	}

	static void Prefabs()
	{
		// The GUI node that each function builds on a node screen. Its box is a little thick, so that
		// the view ray picks the node rather than the screen's quad that it lies on.
		GameObject node = Prim(PrimitiveType.Quad, "Node", null, Vector3.zero, Vector3.one, typeof(NodeModel), typeof(NodeView), typeof(NodeController));
		// DestroyImmediate removes the primitive's collider at once, so node.collider below refers
		// to the new box.
		UnityEngine.Object.DestroyImmediate(node.collider);
		node.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.02f);
		node.collider.isTrigger = true;
		// The text lies 0.01 in front of the quad's face. The highlight lies 0.01 behind at 1.1
		// times the size, so it reaches past the node's edges.
		Text("Text", node.transform, new Vector3(0, 0, -0.01f), "", 0.05f);
		Make("Lock", node.transform, new Vector3(0.4f, 0.4f, -0.01f), Visual).transform.localScale = Vector3.one * 0.2f;
		Make("Highlight", node.transform, new Vector3(0, 0, 0.01f), Visual).transform.localScale = Vector3.one * 1.1f;
		Resources.Register("Node", node);

		// The connectors: a mesh for each type (Number, Vector, Bool, Object, Color).
		Mesh[] meshes = { new Mesh(), new Mesh(), new Mesh(), new Mesh(), new Mesh() };
		// Both connector prefabs share the same five Mesh objects, so an input and an output of
		// one type index use the same mesh.
		GameObject input = Make("ConnectorIn", null, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer),
			typeof(DropperModel), typeof(DropperController), typeof(DropperView));
		input.GetComponent<DropperModel>().meshes = meshes;
		Make("mesh", input.transform, Vector3.zero, Visual);
		Make("lock", input.transform, Vector3.zero, Visual);
		GameObject output = Make("ConnectorOut", null, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer),
			typeof(DraggerModel), typeof(DraggerView), typeof(DraggerController));
		output.tag = "ScriptNodeDragger";
		output.GetComponent<DraggerModel>().meshes = meshes;
		Make("mesh", output.transform, Vector3.zero, Visual);
		foreach (GameObject connector in new[] { input, output })
		{
			// Trigger colliders on kinematic, gravity-free bodies: connectors take part in trigger
			// contacts but physics never moves them.
			connector.collider.isTrigger = true;
			connector.rigidbody.isKinematic = true;
			connector.rigidbody.useGravity = false;
			Resources.Register(connector.name, connector);
		}

		// The node screen, which ScreenManager instantiates for every program.
		GameObject screen = Prim(PrimitiveType.Quad, "NodeScreen", null, Vector3.zero, Vector3.one);
		screen.collider.isTrigger = true;
		Make("Remove", screen.transform, new Vector3(0.4f, -0.3f, -0.01f), Visual).transform.localScale = new Vector3(0.16f, 0.32f, 1f);
		// The screen refers to the connector and node prefabs built above, so it must be made
		// after them.
		screen.AddComponent<NodeContext>().connectionList = new ConnectionsFactoryList { input = input.transform, output = output.transform, guiNode = node.transform };
		screen.AddComponent<NodeScreen>();
		Resources.Register("NodeScreen", screen);

		// What Cube, Platform and Trigger nodes place, and CreateObject copies.
		GameObject cube = Prim(PrimitiveType.Cube, "ScriptCube", null, Vector3.zero, Vector3.one, typeof(Rigidbody), typeof(OnCollisionInfo));
		// Kinematic and without gravity like the connectors, so physics does not move a placed
		// cube.
		cube.rigidbody.isKinematic = true;
		cube.rigidbody.useGravity = false;
		Resources.Register("ScriptCube", cube);
		GameObject trigger = Prim(PrimitiveType.Cube, "Trigger", null, Vector3.zero, Vector3.one, typeof(OnCollisionInfo));
		trigger.collider.isTrigger = true;
		trigger.layer = LayerMask.NameToLayer("Triggers");
		Resources.Register("Trigger", trigger);

		// "Functions/<category prefix>_<Name>" for every node type.
		Dictionary<string, Display.Category> categories = new Dictionary<string, Display.Category>();
		// Each '|' group is split on ':' into a category word and its names, e.g. "Maths: Add …"
		// gives categories["Add"] = Maths. RemoveEmptyEntries drops the blank left by the space
		// after the colon. The word must name a Display.Category member or Enum.Parse throws, and
		// a name listed twice keeps the later group.
		foreach (string[] group in Categories.Split('|').Select(g => g.Split(':')))
			foreach (string name in group[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				categories[name] = (Display.Category)Enum.Parse(typeof(Display.Category), group[0]);
		// Each concrete subclass of NodeImpl in its assembly gets a prefab, in name order; a name
		// missing from Categories falls into Misc.
		foreach (Type type in typeof(NodeImpl).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NodeImpl)) && !t.IsAbstract).OrderBy(t => t.Name))
		{
			// Cuts the last four characters, so AddImpl becomes Add. A class name shorter than
			// four characters makes Substring throw.
			string name = type.Name.Substring(0, type.Name.Length - "Impl".Length);
			Display.Category category = categories.TryGetValue(name, out Display.Category found) ? found : Display.Category.Misc;
			// Named by the category's first three letters, e.g. Maths and Add give Mat_Add,
			// registered as Functions/Mat_Add. The node's own type is its only added component.
			NodeImpl impl = (NodeImpl)Make(category.ToString().Substring(0, 3) + "_" + name, null, Vector3.zero, type).GetComponent(type);
			// A space goes between a lower-case letter and a capital: GreaterThan reads Greater
			// Than, BoolToNumber reads Bool To Number, and a lone X stays X.
			impl.display = new Display { name = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " "), category = category };
			if (impl is TriggerImpl)
				((TriggerImpl)impl).trigger = trigger.transform;
			Resources.Register("Functions/" + impl.name, impl.gameObject);
		}

		// The pause menu's parts; GameMenuList sizes them.
		GameObject item = Make("MenuItem", null, Vector3.zero);
		Text("Text", item.transform, new Vector3(0, 0, -0.01f), "", 0.2f);
		Prim(PrimitiveType.Quad, "Quad", item.transform, Vector3.zero, Vector3.one).collider.isTrigger = true;
		Resources.Register("MenuItem", item);
		GameObject slider = Make("MenuSlider", null, Vector3.zero);
		Text("Text", slider.transform, Vector3.zero, "", 0.2f);
		Text("Value", slider.transform, Vector3.zero, "", 0.2f);
		foreach (string part in new[] { "TextBg", "ValueBg", "SliderBg", "Slider" })
			Prim(PrimitiveType.Quad, part, slider.transform, Vector3.zero, new Vector3(part == "SliderBg" ? 3f : 0.2f, 0.3f, 1f)).collider.isTrigger = true;
		Resources.Register("MenuSlider", slider);

		// The player: a body two units tall, its origin at the middle; the head near the top.
		Player = Make("Player", null, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(PlayerMovement), typeof(PlayerController), typeof(RaycastCollision));
		// A 1 x 2 x 1 box centred on the origin, so the body spans y -1 to 1.
		Player.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		// UpperBody sits 0.5 above the origin and Head 0.4 above that, so the head is at y 0.9.
		// FollowObject.follow finds it by the path UpperBody/Head.
		Make("Head", Make("UpperBody", Player.transform, new Vector3(0, 0.5f, 0)).transform, new Vector3(0, 0.4f, 0));
		Resources.Register("Player", Player);

		Rig = CameraRig(false);
		RigVR = CameraRig(true);
	}

	// The camera rig that follows the player's head: the view, the gun and the node IDE.
	static GameObject CameraRig(bool vr)
	{
		// Only the VR rig gets an OVRCameraController, which MainCamera.UsingVR checks together
		// with the saved Rift value.
		GameObject rig = Make(vr ? "CameraRigVR" : "CameraRig", null, Vector3.zero, typeof(MainCamera), typeof(FollowObject));
		if (vr)
			rig.AddComponent<OVRCameraController>();
		GameObject view = Make("View", rig.transform, Vector3.zero, typeof(Camera), typeof(GlitchEffect), typeof(FadeOut), typeof(RenderSkybox));
		// MainCamera.Awake takes the child camera with this tag as View. The eye cameras are
		// untagged, so View is always this one.
		view.tag = "MainCamera";
		// The pause menu is drawn 0.2 in front of the view, so the view's near plane is closer.
		view.camera.nearClipPlane = 0.01f;
		view.GetComponent<GlitchEffect>().enabled = false;
		view.GetComponent<FadeOut>().enabled = false;
		// Eye cameras 0.064 apart are active only in the VR rig, and only the left one has a
		// FadeOut.
		GameObject left = Make("CameraLeft", rig.transform, new Vector3(-0.032f, 0, 0), typeof(Camera), typeof(FadeOut), typeof(RenderSkybox));
		left.GetComponent<FadeOut>().enabled = false;
		left.SetActive(vr);
		Make("CameraRight", rig.transform, new Vector3(0.032f, 0, 0), typeof(Camera), typeof(RenderSkybox)).SetActive(vr);

		Make("Gun", rig.transform, new Vector3(0.25f, -0.25f, 0.8f));
		GameObject avatar = Make("GunAvatar", rig.transform, new Vector3(0.3f, -0.3f, 0.6f), typeof(MeshFilter), typeof(MeshRenderer), typeof(GunAvatar), typeof(ProgrammableGun));
		// With this scale, the Display's local y of 1.5 sits 0.15 above the avatar's centre.
		avatar.transform.localScale = new Vector3(0.1f, 0.1f, 0.4f);
		avatar.GetComponent<ProgrammableGun>().scriptName = "gun";
		Text("Text", Make("Display", avatar.transform, new Vector3(0, 1.5f, 0), Visual).transform, new Vector3(0, 0, -0.01f));

		// The IDE: open screens sit on its pivot, the inventory beside it. The inventory starts
		// active, so that it wakes before IDEModel.Start fills it.
		GameObject ide = Make("IDE", rig.transform, Vector3.zero);
		Make("Pivot", ide.transform, new Vector3(0, 0, 1.2f));
		GameObject inventory = Make("Inventory", ide.transform, new Vector3(-0.85f, 0, 1.2f), typeof(BoxCollider), typeof(InventoryModel), typeof(InventoryView));
		// At scale 0.1, the 5 x 18 box covers 0.5 x 1.8 units beside the pivot, which sits 1.2
		// ahead.
		inventory.transform.localScale = Vector3.one * 0.1f;
		inventory.GetComponent<BoxCollider>().size = new Vector3(5, 18, 0.1f);
		inventory.collider.isTrigger = true;
		ide.AddComponent<IDEModel>().activeInventory = inventory.transform;
		Resources.Register(rig.name, rig);
		return rig;
	}

	// Level 0: menu items picked with the mouse through "Camera".
	public static void MainMenu()
	{
		// Level 0 builds no PlayerSpawn or rig. This plain camera therefore carries the MainCamera
		// tag, 10 back and facing the menu at the origin.
		Make("Camera", null, new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
		GameObject menu = Make("MainMenu", null, Vector3.zero);
		Transform alignment = Make("Alignment", menu.transform, Vector3.zero).transform;
		MenuItem("Version", alignment, 4.5f, "");
		Transform items = Make("Items", alignment, Vector3.zero).transform;
		string[] names = { "Story", "Sandbox", "Options", "Credits", "Quit" };
		// Items step down by 1.5 from y 3: Story 3, Sandbox 1.5, Options 0, Credits -1.5, Quit -3.
		for (int i = 0; i < names.Length; i++)
			MenuItem(names[i], items, 3f - 1.5f * i, names[i].ToUpper());
		// Each page's items lie clear of the item that opened the page, since a click is seen
		// by the items after it in the same frame.
		Transform credits = Make("Credits", alignment, Vector3.zero).transform;
		// At -3 its box spans -3.65 to -2.35, clear of Credits, which spans -2.15 to -0.85.
		// Likewise Rift at 1.5 is clear of Options at 0.
		MenuItem("Back", credits, -3f, "BACK");
		Transform options = Make("Options", alignment, Vector3.zero).transform;
		MenuItem("Rift", options, 1.5f, "");
		MenuItem("Back", options, -3f, "BACK");
		credits.gameObject.SetActive(false);
		options.gameObject.SetActive(false);
		// Added after every item and page exists, with both pages already inactive.
		menu.AddComponent<GameMainMenu>();
	}

	static void MenuItem(string name, Transform parent, float y, string text)
	{
		// Each box is 8 by 1.3, so items 1.5 apart leave a 0.2 gap between boxes.
		Text(name, parent, new Vector3(0, y, 0), text).gameObject.AddComponent<BoxCollider>().size = new Vector3(8, 1.3f, 0.1f);
	}

	// Levels 1 and 2: a floor, a platform, a pair of portals and a programmable cube for each
	// program name (a text file in Resources).
	public static void Level(params string[] programs)
	{
		Make("Sky", null, Vector3.zero);
		Make("MainCamera", null, new Vector3(0, 1.5f, -8), typeof(Camera)).tag = "MainCamera";
		PlayerSpawn spawn = Make("PlayerSpawn", null, new Vector3(0, 0.6f, -8), typeof(PlayerSpawn)).GetComponent<PlayerSpawn>();
		spawn.playerPrefab = Player.transform;
		spawn.cameraPrefab = Rig.transform;
		spawn.altCamPrefab = RigVR.transform;
		// The floor is 40 x 40 with its top at y 0, and the second platform's top is at y 1, 12
		// ahead. Both carry the Platform tag that GameColors.Platforms looks up.
		Prim(PrimitiveType.Cube, "Platform", null, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).tag = "Platform";
		Prim(PrimitiveType.Cube, "Platform", null, new Vector3(0, 0.5f, 12), new Vector3(6, 1, 6)).tag = "Platform";

		Transform level = Make("Level1", Make("Levels", null, Vector3.zero).transform, Vector3.zero).transform;
		// The portals stand 16 apart, facing opposite ways, and each is linked to the other.
		Portal entry = MakePortal("Entry0", level, new Vector3(-8, 2.5f, 6), 0f);
		Portal exit = MakePortal("Exit0", level, new Vector3(8, 2.5f, 6), 180f);
		entry.other = exit;
		exit.other = entry;
		level.gameObject.AddComponent<GameLevel>();

		for (int i = 0; i < programs.Length; i++)
		{
			// Cubes go every 6 units from x -3, so two programs give x -3 and 3. Being 2 units
			// tall and centred at y 1, they rest on the floor.
			GameObject cube = Prim(PrimitiveType.Cube, "Programmable" + i, null, new Vector3(6 * i - 3, 1, 0), Vector3.one * 2, typeof(ProgrammableObject), typeof(OnCollisionInfo));
			cube.GetComponent<ProgrammableObject>().scriptName = programs[i];
			cube.GetComponent<ProgrammableObject>().fullInventory = true;
		}

		// GameManager.Start spawns through the PlayerSpawn made above, and AudioManager sets the
		// volume of this object's children named Layer.
		Make("GameManager", null, Vector3.zero, typeof(GameManager), typeof(ScreenManager), typeof(AudioManager), typeof(GameLevelManager),
			typeof(RayGameObjectManager), typeof(DynamicSoundtrack), typeof(Console));
	}

	static Portal MakePortal(string name, Transform level, Vector3 position, float yaw)
	{
		// A 3 x 5 x 0.2 trigger slab on the Triggers layer, with its own view and eye cameras
		// 0.064 apart. Portal is added only after those cameras exist.
		GameObject portal = Prim(PrimitiveType.Cube, name, level, position, new Vector3(3, 5, 0.2f));
		portal.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		portal.collider.isTrigger = true;
		portal.layer = LayerMask.NameToLayer("Triggers");
		GameObject view = Make("View", portal.transform, Vector3.zero, typeof(Camera), typeof(OVRCameraController));
		Make("CameraLeft", view.transform, new Vector3(-0.032f, 0, 0), typeof(Camera));
		Make("CameraRight", view.transform, new Vector3(0.032f, 0, 0), typeof(Camera));
		return portal.AddComponent<Portal>();
	}
}
