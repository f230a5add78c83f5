// Stands in for Unity's engine: UnityEngine.Screen (a 1920x1080 window unless SetResolution changes it).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;

		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 },
					new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };
			}
		}

		// Unity 4's name for resolutions.
		public static Resolution[] GetResolution { get { return resolutions; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
