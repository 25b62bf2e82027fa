// Stand-in for the Unity engine: PlayerPrefs, kept in <Application.persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// One line per value: "i", "f" or "s", a tab, the key, a tab, the value (tab, newline and
	// backslash escaped). Read on first use and again when persistentDataPath changes; written on
	// every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || path != loadedFrom)
				{
					values = new Dictionary<string, object>();
					loadedFrom = path;
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Unescape(parts[1]), text = Unescape(parts[2]);
							if (parts[0] == "i")
								values[key] = int.Parse(text, CultureInfo.InvariantCulture);
							else if (parts[0] == "f")
								values[key] = float.Parse(text, CultureInfo.InvariantCulture);
							else
								values[key] = text;
						}
				}
				return values;
			}
		}

		// Forgets the values read, so the next call reads the file again (Host.Reset).
		public static void Reset()
		{
			values = null;
			loadedFrom = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, text.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
				}
				result.Append(c);
			}
			return result.ToString();
		}
	}
}
