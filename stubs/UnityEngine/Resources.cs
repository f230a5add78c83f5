// Stands in for Unity's engine: UnityEngine.Resources (text assets from <Host.DataPath>/Resources).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Reads <path>.json or <path>.txt as a TextAsset; null when absent.
		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(Host.DataPath, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		// Every live object of type T, inactive ones and prefabs included (as Unity, which also lists loaded assets).
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Host.objects) if (!go.destroyed && go is T t) list.Add(t);
			foreach (Component c in Host.comps) if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
	}
}
