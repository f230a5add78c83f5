using UnityEngine;

/// <summary>
/// A kind of star; its children hold the SolarSystemComposition it can roll.
/// </summary>
public class SolarSystem : MonoBehaviour
{
	public SolarSystemType Type;
	/// <summary>
	/// Cumulative upper bound of a 0-100 roll (the smallest bound reaching the roll wins).
	/// </summary>
	public float Probability;
	public float StarSizeMin;
	public float StarSizeMax;
	public Sprite Icon;
	public Color ColorStartShip;
	public AudioClip[] Musics;
	public int CurrentMusicIndex;
}
