/*
 * Scene component holding the game's content lists, filled in the inspector. It exposes itself
 * through a static Instance, set on enable, so scripts such as AlienDictionnary and
 * AchievementManager can read the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data : MonoBehaviour
{

	//---------------------------------------------------

	public static Data Instance;
	
	//---------------------------------------------------
	
	public List<SolarSystem> SolarSystems;
	public List<Resource> Resources;
	public List<Technology> Technologies;
	public List<Word> Words;
	public List<AlienRace> AlienRaces;
	public List<NebularLayer> Nebulas;

    /// <summary>
    /// Looked up by Type when unlocking, using each entry's SteamID as the Steam key.
    /// </summary>
    public List<Achievement> Achievements;

	public List<Artifact> Artifacts;
	public SolarSystemComposition System2And3;
	public SolarSystemComposition BlueSystem;

	public List<SpaceShipData> SpaceShips;

	//---------------------------------------------------

	public void OnEnable()
	{
		// A Data enabled later replaces this reference.
		Instance = this;
	}
	
	//---------------------------------------------------
}
