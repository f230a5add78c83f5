using UnityEngine;

/// <summary>
/// A ground a planet rendering can show when landed.
/// </summary>
[System.Serializable]
public class Surface
{
	/// <summary>
	/// Tint of the mini ship on this ground.
	/// </summary>
	public Color ColorStarShip;
	public Transform Background;
}
