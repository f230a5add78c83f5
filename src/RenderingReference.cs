/*
 * Holds the prefabs, view prefabs, colours, a material, a planet rendering, fonts and two scale
 * factors that are assigned in the scene. OnEnable publishes the component through the static
 * Instance, so other code reads these without a scene lookup.
 */
using UnityEngine;

/// <summary>
/// Scene references to the prefabs, colours, materials and fonts the code instantiates or applies.
/// </summary>
public class RenderingReference : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable, so it points to the most recently enabled instance and stays null until one
	/// is enabled.
	/// </summary>
	public static RenderingReference Instance;

	[Header("Prefabs")]
	public Transform PrefabStar;
	public Transform Dot;
	public Transform PrefabResourceItem;
	public Transform PrefabTechnologyItem;
	public Transform PrefabBrokenSlotItem;
	public Transform PrefabTextValue;

	[Header("Views")]
	public ViewConfiguration PrefabSOSYellow;
	public ViewConfiguration PrefabNightBeaconGreen;
	public ViewConfiguration PrefabFirstContactBlue;
	public ViewConfiguration PrefabGameOver;
	public ViewConfiguration PrefabGreenEnding;
	public ViewConfiguration PrefabBlueEnding;
	public ViewConfiguration PrefabRedEnding;
	public ViewConfiguration PrefabLegacyRed;

	[Header("Colors")]
	public Color ColorNoProblem;
	public Color ColorProblem;
	public Color ColorWarning;
	public Color Red;
	public Color Green;
	public Color BlackHoleColor;

	[Header("Rendering")]
	public Material InvertCurrentImageColor;
	public RenderingPlanet3D RenderingEarth;
	public Font NormalFont;
	public Font RussianFont;
	public float ScaleMobile = 1f;
	public float ScaleComputer = 1f;

	void OnEnable()
	{
		Instance = this;
	}
}
