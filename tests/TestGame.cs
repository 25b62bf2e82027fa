using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does (Scenes.Register, then a level), in a fresh data folder
/// holding a copy of the shipped programs and an empty save.
/// </summary>
public static class TestGame
{
	public static void Start(int level)
	{
		// Leaving the level the game's way clears its registries (the portals').
		if (GameManager.Instance != null)
			GameManager.Instance.Quit();
		Host.Reset();
		string data = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, "Resources"));
		foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources")))
			File.Copy(file, Path.Combine(data, "Resources", Path.GetFileName(file)));
		Application.dataPath = data;
		Application.persistentDataPath = data;
		Scenes.Register();
		Host.LoadLevel(level);
		Frames(2);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	// Presses a key for one frame, then lets it go.
	public static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Host.Frame();
		Input.ReleaseKey(key);
		Host.Frame();
	}

	public static void NoScriptErrors()
	{
		Assert.Empty(Host.Errors);
	}
}
