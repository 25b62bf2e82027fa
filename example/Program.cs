using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's part: loads a level and runs it, printing each second what a player would see.
/// Arguments: [level (default 1)] [seconds of game time (default 10)].
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int level = args.Length > 0 ? int.Parse(args[0]) : 1;
		float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;

		// The build copies the programs to Resources/ beside the program; PlayerPrefs go to save/.
		Application.dataPath = System.AppContext.BaseDirectory;
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(System.AppContext.BaseDirectory, "save")).FullName;

		Scenes.Register();
		Host.LoadLevel(level);
		float next = 1f;
		Host.Run(seconds, frame =>
		{
			if (Time.time + 1e-4f >= next)
			{
				next += 1f;
				System.Console.WriteLine(Report());
			}
		});
	}

	static string Report()
	{
		List<string> seen = new List<string> { Time.time.ToString("0", CultureInfo.InvariantCulture) + "s level " + Application.loadedLevel };

		GameObject player = GameObject.Find("Player");
		if (player != null)
			seen.Add("player at " + player.transform.position + (player.GetComponent<PlayerMovement>().isGrounded() ? " grounded" : " in the air"));

		if (IDEModel.Instance != null && IDEModel.Instance.CurrentScreen != null)
			seen.Add("screen open: " + IDEModel.Instance.CurrentScreen.Program);

		foreach (ProgrammableObject p in Object.FindObjectsOfType<ProgrammableObject>())
			seen.Add(p.name + " runs '" + p.Program + "' at " + p.transform.position + " scale " + p.transform.localScale);

		// The main menu's items, or the pause menu's while it is open.
		foreach (string menu in new[] { "MainMenu", "Menu" })
		{
			GameObject root = GameObject.Find(menu);
			if (root != null)
				seen.Add(menu + ": " + string.Join(", ", System.Array.ConvertAll(root.GetComponentsInChildren<TextMesh>(), t => t.text)));
		}

		// The console draws its input row, then its history.
		if (GUI.Labels.Count > 0)
		{
			string[] lines = GUI.Labels[GUI.Labels.Count - 1].text.Split('\n');
			string newest = string.Join(" / ", lines, System.Math.Max(0, lines.Length - 3), System.Math.Min(3, lines.Length));
			if (newest.Trim().Length > 0)
				seen.Add("console: " + newest);
		}

		return string.Join(" | ", seen);
	}
}
