/// <summary>
/// None marks an empty place of the galaxy: no star is created there.
/// </summary>
public enum SolarSystemType
{
	None,
	RedDwarf,
	YellowDwarf,
	BlueGiant,
	NeutronStar,
	BlackHole
}
