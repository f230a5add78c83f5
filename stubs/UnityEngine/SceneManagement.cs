// Stands in for Unity's engine: UnityEngine.SceneManagement (MainMenu.cs only imports the namespace).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
