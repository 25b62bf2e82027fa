using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The on-screen console, the dynamic soundtrack, the sounds and the rendering
/// helpers, in a running level.
/// </summary>
public class ConsoleAndSoundTests
{
	// The console draws its input row first, then its history; the row ends in the cursor.
	static string InputRow() { return GUI.Labels[0].text.TrimEnd('_', (char)160); }
	static string[] History() { return GUI.Labels[1].text.Split('\n'); }

	static void Type(string text)
	{
		Input.TypeText(text);
		Host.Frame();
	}

	[Fact]
	public void ConsoleKeepsTwentyLinesAndSendsWhatIsTyped()
	{
		TestGame.Start(1);
		for (int i = 0; i < 25; i++)
			Console.Write("line " + i);
		TestGame.Frames(1);
		Assert.Equal(2, GUI.Labels.Count);
		Assert.True(GUI.Labels[0].position.y > GUI.Labels[1].position.y, "the input row is below the history");
		Assert.Equal(Enumerable.Range(5, 20).Select(i => "LINE " + i), History());

		// A leading space is dropped, an inner one kept; backspace takes the last character.
		Type(" /a b\bc");
		Assert.Equal("/A C", InputRow());
		Type("\n");
		Assert.Equal("", InputRow());
		Assert.Equal(20, History().Length);
		Assert.Equal("/A C", History().Last());

		// Backspace and Enter on an empty row do nothing.
		Type("\b\n");
		Assert.Equal("", InputRow());
		Assert.Equal("/A C", History().Last());

		// At most 128 characters.
		Type(new string('x', 130));
		Assert.Equal(new string('X', 128), InputRow());
		TestGame.NoScriptErrors();
	}

	static List<AudioSource> Layers()
	{
		return GameManager.Instance.transform.Cast<Transform>().Where(t => t.name == "Layer").Select(t => t.GetComponent<AudioSource>()).ToList();
	}

	static string[] Playing()
	{
		return Layers().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n).ToArray();
	}

	static void PressAll(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
			Input.PressKey(key);
		Host.Frame();
		foreach (KeyCode key in keys)
			Input.ReleaseKey(key);
		Host.Frame();
	}

	static void RunTo(float time)
	{
		Host.Run(time - Time.time);
	}

	[Fact]
	public void NumberKeysToggleTheMusicLayersOnTheMeasureAtTheMusicVolume()
	{
		TestGame.Start(1);
		float measure = DynamicSoundtrack.MeasureLength;
		Assert.Equal(10, Layers().Count);

		// Switched on, each layer waits for the next measure to start its clip.
		PressAll(KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4);
		RunTo(measure - 0.1f);
		Assert.Empty(Playing());
		RunTo(measure + 0.1f);
		Assert.Equal(new[] { "base_track", "layer_a", "layer_b", "layer_c", "layer_d" }, Playing());

		// Switched off, a layer starts nothing on the next measure.
		PressAll(KeyCode.Alpha1, KeyCode.Alpha3);
		RunTo(2 * measure + 0.1f);
		Assert.Equal(new[] { "base_track", "layer_b", "layer_d" }, Playing());

		// The music volume applies at once, and to the next level's layers as saved.
		Assert.All(Layers(), s => Assert.Equal(AudioManager.DefaultVolume, s.volume));
		AudioManager.Instance.SetMusicVolumePref(0.4f);
		Assert.All(Layers(), s => Assert.Equal(0.4f, s.volume));
		GameManager.Instance.Reload();
		TestGame.Frames(3);
		Assert.Equal(10, Layers().Count);
		Assert.All(Layers(), s => Assert.Equal(0.4f, s.volume));
		TestGame.NoScriptErrors();
	}

	// The source that an action adds to the scene.
	static AudioSource Played(System.Action play)
	{
		HashSet<AudioSource> before = new HashSet<AudioSource>(Object.FindObjectsOfType<AudioSource>());
		play();
		return Object.FindObjectsOfType<AudioSource>().Single(s => !before.Contains(s));
	}

	[Fact]
	public void EachSoundPlaysItsClipAtTheSfxVolume()
	{
		TestGame.Start(1);
		AudioManager.Instance.SetSfxVolumePref(0.5f);

		// Return takes the player back to the save point with the respawn sound.
		AudioSource respawn = Played(() => TestGame.Press(KeyCode.Return));
		Assert.Equal("respawn", respawn.clip.name);
		Assert.Equal(0.5f, respawn.volume);

		List<AudioSource> sources = new List<AudioSource>();
		foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioManager.Sound)))
		{
			AudioSource source = Played(() => ((AudioManager.Sound)field.GetValue(AudioManager.Instance)).Play());
			Assert.Equal(field.Name, source.clip.name);
			Assert.Equal(0.5f, source.volume);
			Assert.True(source.isPlaying);
			sources.Add(source);
		}
		Assert.Equal(16, sources.Count);

		// Volume and pitch given; the source goes when the pitched clip ends (1 s at pitch 2).
		AudioSource pitched = Played(() => AudioManager.Instance.scaleUp.Play(0.6f, 2f, new Vector3(1, 2, 3)));
		Assert.Equal(0.3f, pitched.volume, 5);
		Assert.Equal(2f, pitched.pitch);
		Assert.True(pitched.transform.position == new Vector3(1, 2, 3));
		Host.Run(0.6f);
		Assert.True(pitched == null);
		Assert.All(sources, s => Assert.False(s == null));
		Host.Run(0.5f);
		Assert.All(sources, s => Assert.True(s == null));
		TestGame.NoScriptErrors();
	}

	[Fact]
	public void RandomClipIsOneOfTheGiven()
	{
		Random.seed = 7;
		AudioClip[] clips = { new AudioClip("a", 1f), new AudioClip("b", 1f), new AudioClip("c", 1f) };
		AudioSource source = new GameObject("Source").AddComponent<AudioSource>();
		HashSet<AudioClip> picked = new HashSet<AudioClip>();
		for (int i = 0; i < 200; i++)
		{
			source.SetRandomClip(clips);
			picked.Add(source.clip);
		}
		Assert.True(picked.SetEquals(clips));

		source.SetRandomClip(new AudioClip[0]);
		Assert.Null(source.clip);
		source.PlayRandomOneShot(clips, 1f);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void RenderingHelpersRunInALevel()
	{
		TestGame.Start(1);
		GameObject view = MainCamera.Instance.View.gameObject;

		// PlayerSpawn put a PreCull on the view, which the pause menu listens to.
		PreCull preCull = view.GetComponent<PreCull>();
		List<string> calls = new List<string>();
		preCull.AfterPreCullEvt += () => calls.Add("after");
		preCull.PreCullEvt += () => calls.Add("main");
		preCull.BeforePreCullEvt += () => calls.Add("before");

		// CombineMeshes bakes its children's meshes, placed in the world, into its own and hides them,
		// not itself.
		GameObject combined = Scenes.Make("Combined", null, Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
		GameObject a = Scenes.Prim(PrimitiveType.Cube, "PartA", combined.transform, new Vector3(2, 0, 0), Vector3.one);
		GameObject b = Scenes.Prim(PrimitiveType.Cube, "PartB", combined.transform, new Vector3(0, 3, 0), Vector3.one * 2);
		combined.AddComponent<CombineMeshes>();
		Mesh mesh = combined.GetComponent<MeshFilter>().mesh;
		Assert.Equal(48, mesh.vertices.Length);
		Assert.True(mesh.bounds.min == new Vector3(-1, -0.5f, -1) && mesh.bounds.max == new Vector3(2.5f, 4, 1));
		Assert.False(a.activeSelf || b.activeSelf);
		Assert.True(combined.activeSelf);

		GameObject spinner = Scenes.Prim(PrimitiveType.Cube, "Spinner", null, new Vector3(0, 5, 20), Vector3.one, typeof(RotateObject), typeof(StretchObject));
		GameFont font = Scenes.Make("Font", null, Vector3.zero, typeof(GameFont)).GetComponent<GameFont>();
		Assert.Same(font, GameFont.Instance);
		view.AddComponent<DistanceFieldAO>();
		SparseVoxelGridAO voxels = view.AddComponent<SparseVoxelGridAO>();
		TestGame.Frames(3);

		Assert.Equal(new[] { "before", "main", "after" }, calls.Take(3));

		// RotateObject: 20 degrees a second of yaw on as much pitch.
		float angle = Time.time * 20;
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, angle, 0) * Quaternion.Euler(angle, 0, 0), spinner.transform.rotation) < 0.01f);
		// StretchObject: the height swings between 20% and 100% of the first.
		Assert.Equal(0.2f + 0.4f * (Mathf.Sin(Time.time) + 1f), spinner.transform.localScale.y, 0.02f);

		// DistanceFieldAO gave the platforms DynamicAO, which uploads the blocks near each.
		GameObject floor = GameObject.FindGameObjectsWithTag("Platform").Single(p => p.transform.position == new Vector3(0, -0.5f, 0));
		Assert.NotNull(floor.GetComponent<DynamicAO>());
		Material material = floor.renderer.material;
		Vector4[] positions = Enumerable.Range(0, 16).Select(i => material.GetVector("_Position" + i.ToString("D2"))).ToArray();
		Vector4[] scales = Enumerable.Range(0, 16).Select(i => material.GetVector("_Scale" + i.ToString("D2"))).ToArray();
		Assert.Contains(positions, p => p == new Vector4(0, -0.5f, 0, 0));
		Assert.Contains(positions, p => p == new Vector4(0, 0.5f, 12, 0));
		Assert.Contains(scales, s => s == new Vector4(20, 0.5f, 20, 0));
		Assert.Contains(scales, s => s == new Vector4(3, 0.5f, 3, 0));

		// SparseVoxelGridAO hands its grid and the ambient light to the platforms and the gun avatar.
		Assert.Same(voxels.voxelTex, material.GetTexture("_SparseVoxelGrid"));
		Renderer avatar = MainCamera.Instance.transform.FindChild("GunAvatar").renderer;
		Assert.Same(voxels.voxelTex, avatar.material.GetTexture("_SparseVoxelGrid"));
		Assert.Equal(RenderSettings.ambientLight, avatar.material.GetColor("_Ambient"));

		// RenderSkybox centres the sky on each camera as it renders: the player's view is last.
		Assert.True(GameObject.Find("Sky").transform.position == view.transform.position);
		TestGame.NoScriptErrors();
	}
}
