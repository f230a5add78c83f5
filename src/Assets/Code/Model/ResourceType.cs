namespace Assets.Code.Model
{
	/// <summary>
	/// Exactly 13 values, 0 to 12: Star.ComputePlanetResources walks them by number.
	/// </summary>
	public enum ResourceType
	{
		Hydrogen = 0,
		Helium = 1,
		Oxygen = 2,
		Carbon = 3,
		Water = 4,
		Silicon = 5,
		Iron = 6,
		Titanium = 7,
		Platinum = 8,
		Gold = 9,
		Uranium = 10,
		Omega = 11,
		Human = 12
	}
}
