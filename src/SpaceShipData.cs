using UnityEngine;

[System.Serializable]
public class SpaceShipData
{
	public SpaceShipType Type;
	/// <summary>
	/// Carries the SpaceShip component.
	/// </summary>
	public Transform PrefabSpaceShip;
	public Transform PrefabMiniSpaceShip;
}
