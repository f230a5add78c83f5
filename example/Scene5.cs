/// <summary>
/// The game scene (build index 5); its author replaces this placeholder.
/// </summary>
public static class Scene5
{
	public static void Build()
	{
	}
}
