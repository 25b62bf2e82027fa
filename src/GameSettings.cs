using UnityEngine;

/// <summary>
/// Settings of the build that the main menu reads at start.
/// </summary>
public static class GameSettings
{
	public static string Version { get; private set; }

	public static void Init()
	{
		// The version of the game's own assembly, e.g. "1.0".
		Version = typeof(GameSettings).Assembly.GetName().Version.ToString(2);
	}
}
