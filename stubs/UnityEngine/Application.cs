// Stand-in for the Unity engine: the running application. Nothing is opened or quit for real:
// Quit ends Host.Run's loop and OpenURL only records the address.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath = System.AppContext.BaseDirectory;
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin");
		public static readonly List<string> OpenedURLs = new List<string>();

		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}

		public static void Quit()
		{
			Host.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
		}
	}
}
