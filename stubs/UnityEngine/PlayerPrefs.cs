// Stand-in for the Unity engine's PlayerPrefs: kept per player in a small text file that the host chooses, written on quit.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		/// The file the host keeps this player's profile in; read at once.
		internal static void Open(string path)
		{
			file = path;
			values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
		}

		static Dictionary<string, string> Values { get { if (values == null) values = new Dictionary<string, string>(); return values; } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, (value ?? "").Replace('\n', ' ').Replace('\t', ' ')); }

		static void Set(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}
	}

	public static partial class Host
	{
		/// Where this player's PlayerPrefs live; a profile in that file survives a restart.
		public static void SetPrefsFile(string path) { PlayerPrefs.Open(path); }
	}
}
