// Stand-in for the engine's preference store: key/value strings kept in playerprefs.txt in the save folder (PROGRAM_DATA, else ./savedata).
namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FILE = "playerprefs.txt";

		private static System.Collections.Generic.Dictionary<string, string> Load()
		{
			var prefs = new System.Collections.Generic.Dictionary<string, string>();
			string path = System.IO.Path.Combine(bririlin.unity.io.RecordStore.DataFolder(), FILE);
			if (System.IO.File.Exists(path)) {
				foreach (string line in System.IO.File.ReadAllLines(path)) {
					int tab = line.IndexOf('\t');
					if (tab >= 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return prefs;
		}

		public static bool HasKey(string key)
		{
			return Load().ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return Load().TryGetValue(key, out string value) ? value : string.Empty;
		}

		/// <summary>
		/// Each call rewrites the file at once, unlike Unity, which holds changes in memory until
		/// Save or the application quits.
		/// </summary>
		public static void SetString(string key, string value)
		{
			var prefs = Load();
			prefs[key] = value;
			var lines = new System.Collections.Generic.List<string>();
			foreach (var pair in prefs) lines.Add(pair.Key + "\t" + pair.Value);
			System.IO.Directory.CreateDirectory(bririlin.unity.io.RecordStore.DataFolder());
			System.IO.File.WriteAllLines(System.IO.Path.Combine(bririlin.unity.io.RecordStore.DataFolder(), FILE), lines);
		}
	}
}
