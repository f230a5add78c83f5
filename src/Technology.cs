using System.Collections.Generic;

[System.Serializable]
public class Technology
{
	public TechnologyType Type;
	/// <summary>
	/// Key of the technology in Text/&lt;lang&gt;/technology.
	/// </summary>
	public string abbreviation;
	/// <summary>
	/// Chance out of 100 that a derelict carries it.
	/// </summary>
	public int ProbaAbandonedSpaceShip;
	public List<ResourceCost> ToBuild;
	public List<ResourceCost> ToRepair;
	public List<ResourceCost> ToScavenge;
}
