using System.Collections.Generic;
using Assets.Code.Model;
using UnityEngine;

[System.Serializable]
public class Resource
{
	public ResourceType Type;
	public bool IsRare;
	public Sprite IconBuild;
	public Sprite IconMaintenance;
	/// <summary>
	/// Renderings of a planet whose main resource this is (for Iron: every rocky planet).
	/// </summary>
	public List<RenderingPlanet3D> RenderingPlanet3D;

	/// <summary>
	/// Chance out of 100 to be found on each kind of spatial object; 0 = never.
	/// </summary>
	public int Rocky;
	public int Gas;
	public int Garden;
	public int Star;
	/// <summary>
	/// Twice the most tons a deposit can hold.
	/// </summary>
	public int Rarity;
}
