public static class Constant
{
	/// <summary>
	/// Converts a distance between stars (galaxy units, neighbours are about 80 apart) into the
	/// distance the fuel and oxygen costs are computed from.
	/// </summary>
	public static float DistanceToFuel = 0.05f;
}
