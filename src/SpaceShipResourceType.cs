/// <summary>
/// Fuel, Oxygen and Hull must stay 1 to 3: a space station rolls its gauge type in that range.
/// </summary>
public enum SpaceShipResourceType
{
	None = 0,
	Fuel = 1,
	Oxygen = 2,
	Hull = 3
}
