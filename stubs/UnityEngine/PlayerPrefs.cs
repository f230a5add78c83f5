// Stands in for Unity's engine: UnityEngine.PlayerPrefs, kept in <Application.persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (_prefs != null) return _prefs;
				_prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						_prefs[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
					}
				return _prefs;
			}
		}

		// Drops what is in memory; the next access reads the file again.
		internal static void Forget() { _prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }

		public static void Save()
		{
			if (_prefs == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in _prefs)
				lines.Add(p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + ((System.IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture));
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
