// Stands in for Unity's engine: UnityEngine.Application (scene switch and quit happen at the end of the frame).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string _persistentDataPath;

		// Set by the host or a test (an editor-only or mobile branch); false otherwise.
		public static bool isEditor { get; set; }
		public static bool isMobilePlatform { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		// Where PlayerPrefs (and saves) go; a run or a test may point it at its own folder.
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(_persistentDataPath ?? Path.Combine(Host.DataPath, "persistent")).FullName; }
			set { _persistentDataPath = value; PlayerPrefs.Forget(); }
		}

		public static void LoadLevel(int index) { Host.pendingScene = index; }

		public static void Quit() { Host.pendingQuit = true; }

		public static void OpenURL(string url)
		{
			Host.Records.Add("url " + url);
			Console.WriteLine("url " + url);
		}
	}
}
