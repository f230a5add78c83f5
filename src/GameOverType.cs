/// <summary>
/// None (0) is the state of a game that is not over.
/// </summary>
public enum GameOverType
{
	None = 0,
	OutOfFuel,
	OutOfOxygen,
	OutOfHull,
	EndOfDemo,
	GiveUp
}
