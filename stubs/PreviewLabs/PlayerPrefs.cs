// Stand-in for PreviewLabs.PlayerPrefs (a community file-backed replacement for Unity's PlayerPrefs):
// the keys live in memory and Flush writes them to a file under Application.persistentDataPath,
// where a later run reads them back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> keys;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Keys
		{
			get
			{
				if (keys != null) return keys;
				keys = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) keys[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return keys;
			}
		}

		// a new run starts from what was flushed
		internal static void Forget() { keys = null; }

		public static void Flush()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var k in Keys) lines.Add(k.Key + "\t" + k.Value.Replace("\n", "\\n"));
			File.WriteAllLines(FilePath, lines);
		}

		static string Get(string key) { string v; return Keys.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Keys[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Keys[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetBool(string key, bool value) { Keys[key] = value ? "1" : "0"; }
		public static void SetString(string key, string value) { Keys[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static bool GetBool(string key) { return GetBool(key, false); }
		public static bool GetBool(string key, bool defaultValue) { string v = Get(key); return v == null ? defaultValue : v == "1"; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
	}
}
