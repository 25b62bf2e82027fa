// Stand-in for the Unity engine: Resources and TextAsset. Objects are those the start registered;
// text files are read from <Application.dataPath>/Resources/<path>.txt.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static List<string> order = new List<string>();

		public static void Register(string path, Object obj)
		{
			if (!registered.ContainsKey(path))
				order.Add(path);
			registered[path] = obj;
		}

		public static void Clear()
		{
			registered.Clear();
			order.Clear();
		}

		public static Object Load(string path)
		{
			Object obj;
			if (registered.TryGetValue(path, out obj))
				return obj;
			string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			return new TextAsset(path.Substring(path.LastIndexOf('/') + 1), File.ReadAllText(file));
		}

		// The registered objects under "<path>/", in the order they were registered.
		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			foreach (string key in order)
				if (key.StartsWith(path + "/"))
					found.Add(registered[key]);
			return found.ToArray();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}
	}
}
