/// <summary>
/// The game's random numbers, drawn from UnityEngine.Random (so Random.InitState repeats a game).
/// </summary>
public static class Dice
{
	/// <summary>
	/// From min to max - 1.
	/// </summary>
	public static int Range(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// From min to max, both included.
	/// </summary>
	public static float Range(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// Rolls a die of the given faces plus a bonus and succeeds on the top face: 1 chance in faces
	/// with no bonus (Roll(5, 0): 20%), each point of bonus adds 1 chance in faces (Roll(100, 25): 26%).
	/// </summary>
	public static bool Roll(float faces, float bonus)
	{
		return Range(0f, faces) + bonus >= faces - 1f;
	}
}
