// Stands in for Unity's engine: UnityEngine.GUI (nothing is drawn).
namespace UnityEngine
{
	public class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
