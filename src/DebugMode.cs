/*
 * Holds editor-only debug switches and publishes the enabled component through the static
 * Instance. Outside the editor OnEnable disables the component instead, so this class leaves
 * Instance unset in builds and callers such as GameplayManager check it for null before reading a
 * flag.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour
{
	public bool AlwaysSpaceStation;
	public bool AlwaysSpaceShip;
	public bool AlwaysGardenPlanet;
	public bool ShowTravellingObjective = true;
	//New debug value
	public bool BlackHoleInAllSystem = false;
	public bool TravelOutsideSpaceFolder = false;

	public bool ShowSolarSystemAfterAdventure = true;
	public SpaceShipType InitialSpaceShipType = SpaceShipType.Nomad;
	public bool NoGameOver = false;
    public bool NoAdventure = false;
    public bool OverEquiped = false;
    public bool DecodeAlienLanguage = false;
    public bool ArtifactOnAllRocky = false;

    public bool ClampGalaxy = true;

	public static DebugMode Instance;

	public int NextAdventureId;

	public bool NearGreenObjective = false;
	public bool NearBlueObjective = false;
	public bool NearRedObjective = false;
	public bool NearYellowObjective = false;

    public bool IsMobileMode; // = true to test Mobile inputs in editor mode

	public void OnEnable()
	{
		if (!Application.isEditor)
		{
			enabled = false;
		}
		else
		{
			// This editor branch is the only place here that assigns Instance.
			Instance = this;
		}
	}
}
