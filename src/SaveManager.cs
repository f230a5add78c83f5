/*
 * SaveGame copies the player, the occupied slots of the player's ship and every star in
 * GalaxyView.Stars (with its spatial object infos) into the private GameSave, StarSave, InfoSave
 * and SlotSave records. It then writes them as indented JSON to SaveFilePath. LoadGame reads that
 * file and rebuilds in a fixed order: the stars first, appended to GalaxyView.Stars in saved order
 * so that CurrentStar, stored as a list position, finds the same star; then the player's fields;
 * then a new ship filled slot by slot; then the galaxy view positions and InitGame. The first star
 * of the list gets special handling when loading, so the saved order must match the list order on
 * both sides.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using Assets.Code.Utils;
using AssemblyCSharp;

/// <summary>
/// Writes the game on arrival at a star and reads it back when the game scene starts. The file
/// holds plain data only (types, numbers, flags); loading rebuilds stars, ship and items through
/// the same creation paths the game uses.
/// </summary>
public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Top-level record of the file. Its player fields mirror Player one to one and are copied
	/// field by field in SaveGame and in LoadGame, so a new Player field is lost unless it is added
	/// in all three places.
	/// </summary>
	private class GameSave
	{
		public List<StarSave> Stars;
		/// <summary>
		/// Position of the player's star in GalaxyView.Stars, not the star's own Index field.
		/// </summary>
		public int CurrentStar;
		public int IndexOrbitSpatialObject;
		public int Fuel;
		public int Oxygen;
		public int Hull;
		public SpaceShipType SpaceShipType;
		/// <summary>
		/// Only the occupied slots of the player's ship, each with the slot position it came from.
		/// </summary>
		public List<SlotSave> Slots;
		public List<string> ListKnownWords;
		public List<TechnologyType> ListKnownTechnologies;
		public List<int> ListUnknownArtifacts;
		public bool IsSOSYellowViewed;
		public bool IsFirstContactBlueViewed;
		public bool IsNightBeaconGreenViewed;
		public bool IsLegacyRedViewed;
		public bool IsRedEnding;
		public int CountSpaceShipUsed;
		public int CountSpaceShipViewed;
		public int CountVisitedStars;
		public int CountPlanetsTerraformed;
		public int LastChance;
		public int LastChanceUsed;
	}

	private class StarSave
	{
		/// <summary>
		/// The x, y and z of the star's local position under GalaxyStars, in that order.
		/// </summary>
		public float[] Position;
		public SolarSystemType Type;
		public int Index;
		public float StarSize;
		public bool IsExplored;
		public bool IsInitialized;
		public bool IsInitializationFinished;
		public bool IsGreenObjective;
		public bool IsBlueObjective;
		public bool IsRedObjective;
		public bool IsYellowObjective;
		public bool IsVisited;
		// Null while the star's solar system has not been rolled yet.
		public List<InfoSave> Infos;
	}

	// One shape for every spatial object; Type tells which info it rebuilds and which fields count.
	private class InfoSave
	{
		/// <summary>
		/// LoadInfo reads this to choose the concrete info class and copies it back onto the
		/// result, so variants that share a class, such as the two station kinds, stay apart.
		/// </summary>
		public SpatialObjectType Type;
		public List<ResourceQuantity> Resources;
		/// <summary>
		/// Null when the planet has no main resource. A non-null value is written even for the
		/// enum's first member, since only null is the default of a nullable.
		/// </summary>
		public ResourceType? MainResource;
		/// <summary>
		/// Only the x and y of the planet's rotation. LoadInfo reads both entries for every type it
		/// turns into a PlanetInfo.
		/// </summary>
		public float[] InitialRotation;
		public int IndexRendering;
		public int IndexBackground;
		public bool IsOccupiedByEnemy;
		public bool HasArtifact;
		public SpaceShipResourceType TypeJauge;
		public SpaceShipType SpaceShipType;
		public int Fuel;
		public int Oxygen;
		public int Hull;
		public bool IsUsed;
		public bool IsViewed;
		public List<SlotSave> Slots;
	}

	// A slot with neither a resource nor a technology holds a broken slot item.
	private class SlotSave
	{
		public int IndexSlot;
		/// <summary>
		/// LoadSlotItem and LoadSpaceShip test Resource before Technology, so a record with both
		/// becomes a resource item.
		/// </summary>
		public ResourceType? Resource;
		public int Tons;
		public TechnologyType? Technology;
		public bool IsWorking;
	}

	/// <summary>
	/// IncludeFields is needed because the save records use public fields, not properties. Fields
	/// equal to their default (0, false, null) are left out and come back as the same defaults on
	/// read. Enums are written as their names, so the file depends on enum member names rather than
	/// their numeric order.
	/// </summary>
	private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		WriteIndented = true,
		DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
		Converters = { new JsonStringEnumConverter() }
	};

	public static SaveManager Instance;

	/// <summary>
	/// One fixed file under Unity's persistent data folder, so each save replaces the previous one
	/// and a new game deletes it.
	/// </summary>
	public static string SaveFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	/// <summary>
	/// Instance is set only here, so calls through SaveManager.Instance need this component to have
	/// been enabled first.
	/// </summary>
	public void OnEnable()
	{
		Instance = this;
	}

	/// <summary>
	/// The whole GameSave is built in memory before the file is touched, so the file is written in
	/// a single call after every star and slot is converted.
	/// </summary>
	public void SaveGame()
	{
		Player player = GameplayManager.Instance.Player;
		List<Star> stars = View.Instance.GalaxyView.Stars;

		GameSave save = new GameSave
		{
			Stars = stars.ConvertAll(SaveStar),
			CurrentStar = stars.IndexOf(player.CurrentStar),
			IndexOrbitSpatialObject = player.IndexOrbitSpatialObject,
			Fuel = player.Fuel,
			Oxygen = player.Oxygen,
			Hull = player.Hull,
			SpaceShipType = player.SpaceShip.Type,
			Slots = new List<SlotSave>(),
			ListKnownWords = player.ListKnownWords,
			ListKnownTechnologies = player.ListKnownTechnologies,
			ListUnknownArtifacts = player.ListUnknownArtifacts,
			IsSOSYellowViewed = player.IsSOSYellowViewed,
			IsFirstContactBlueViewed = player.IsFirstContactBlueViewed,
			IsNightBeaconGreenViewed = player.IsNightBeaconGreenViewed,
			IsLegacyRedViewed = player.IsLegacyRedViewed,
			IsRedEnding = player.IsRedEnding,
			CountSpaceShipUsed = player.CountSpaceShipUsed,
			CountSpaceShipViewed = player.CountSpaceShipViewed,
			CountVisitedStars = player.CountVisitedStars,
			CountPlanetsTerraformed = player.CountPlanetsTerraformed,
			LastChance = player.LastChance,
			LastChanceUsed = player.LastChanceUsed
		};

		// Slots are walked by position and i is stored as IndexSlot. Empty slots are skipped, so
		// on load they stay empty. Child 0 is taken as the held item, as SpaceShip.GetSlotItems
		// also does.
		for (int i = 0; i < player.SpaceShip.ui.ListEmptySlot.Count; i++)
		{
			Transform slot = player.SpaceShip.ui.ListEmptySlot[i].transform;
			if (slot.childCount > 0)
			{
				save.Slots.Add(SaveSlotItem(slot.GetChild(0).GetComponent<SlotItem>(), i));
			}
		}

		// WriteAllText replaces any earlier save whole, and the saved notice shows only after the
		// write returns.
		File.WriteAllText(SaveFilePath, JsonSerializer.Serialize(save, Options));
		MainView.Instance.ShowProgressSaved();
	}

	/// <summary>
	/// A new game rolls a new galaxy and, as the confirmation on the title says, drops the old
	/// save. A continued game puts back the saved stars, player and ship before GalaxyView.InitGame,
	/// which then only shows them (Player.Init keeps a loaded player as it is).
	/// </summary>
	public void LoadGame()
	{
		Player player = GameplayManager.Instance.Player;
		GalaxyView galaxyView = View.Instance.GalaxyView;

		// IsLoadingGame false means a new game: the old file is removed, a fresh galaxy is created
		// and shown, and nothing below runs.
		if (!player.IsLoadingGame)
		{
			if (File.Exists(SaveFilePath))
			{
				File.Delete(SaveFilePath);
			}
			galaxyView.CreateGalaxy();
			galaxyView.InitGame();
			return;
		}

		// Read with the same options as the writer, so enum names and omitted default fields are
		// handled alike on both sides.
		GameSave save = JsonSerializer.Deserialize<GameSave>(File.ReadAllText(SaveFilePath), Options);

		// Stars must be rebuilt before the player, because CurrentStar is resolved by index into
		// the list that LoadStar fills.
		foreach (StarSave starSave in save.Stars)
		{
			LoadStar(starSave);
		}

		player.CurrentStar = galaxyView.Stars[save.CurrentStar];
		player.IndexOrbitSpatialObject = save.IndexOrbitSpatialObject;
		player.Fuel = save.Fuel;
		player.Oxygen = save.Oxygen;
		player.Hull = save.Hull;
		player.ListKnownWords = save.ListKnownWords;
		player.ListKnownTechnologies = save.ListKnownTechnologies;
		player.ListUnknownArtifacts = save.ListUnknownArtifacts;
		player.IsSOSYellowViewed = save.IsSOSYellowViewed;
		player.IsFirstContactBlueViewed = save.IsFirstContactBlueViewed;
		player.IsNightBeaconGreenViewed = save.IsNightBeaconGreenViewed;
		player.IsLegacyRedViewed = save.IsLegacyRedViewed;
		player.IsRedEnding = save.IsRedEnding;
		player.CountSpaceShipUsed = save.CountSpaceShipUsed;
		player.CountSpaceShipViewed = save.CountSpaceShipViewed;
		player.CountVisitedStars = save.CountVisitedStars;
		player.CountPlanetsTerraformed = save.CountPlanetsTerraformed;
		player.LastChance = save.LastChance;
		player.LastChanceUsed = save.LastChanceUsed;

		// Runs after the player fields are set, and replaces player.SpaceShip with a newly created
		// ship.
		LoadSpaceShip(player, save);

		// The ship marker, its ranges and the camera go to the current star, where an arrival
		// leaves them.
		Vector3 starPosition = player.CurrentStar.transform.localPosition;
		View.Instance.GalaxyMoveable.localPosition = starPosition;
		View.Instance.GalaxyRange.localPosition = starPosition;
		View.Instance.GalaxyInvertColor.localPosition = starPosition + new Vector3(0, 0, 50);
		Transform camera = View.Instance.CameraStars.transform;
		// The camera keeps its own z and is placed above the star by the zoom curve's value at 0.
		camera.localPosition = new Vector3(starPosition.x, starPosition.y + galaxyView.CameraZoomTranslation.Evaluate(0f), camera.localPosition.z);
		View.Instance.GalaxyInput.anchoredPosition = camera.position;

		galaxyView.InitGame();
		// InitGame rolls the start star's solar system again; the saved one replaces it.
		LoadSolarSystem(galaxyView.Stars[0], save.Stars[0]);
	}

	/// <summary>
	/// A null info list stays null rather than becoming empty, so LoadSolarSystem can leave that
	/// star unrolled. Each info goes through SaveInfo in list order.
	/// </summary>
	StarSave SaveStar(Star star)
	{
		Vector3 position = star.transform.localPosition;
		return new StarSave
		{
			Position = new[] { position.x, position.y, position.z },
			Type = star.Type,
			Index = star.Index,
			StarSize = star.StarSize,
			IsExplored = star.IsExplored,
			IsInitialized = star.IsInitialized,
			IsInitializationFinished = star.IsInitializationFinished,
			IsGreenObjective = star.IsGreenObjective,
			IsBlueObjective = star.IsBlueObjective,
			IsRedObjective = star.IsRedObjective,
			IsYellowObjective = star.IsYellowObjective,
			IsVisited = star.IsVisited,
			Infos = star.ListSpatialObjectInfos == null ? null : star.ListSpatialObjectInfos.ConvertAll(SaveInfo)
		};
	}

	/// <summary>
	/// Places the star as GalaxyView.CreateSolarSystem does. Explored stars show their sprite, except
	/// the start star, which InitGame shows.
	/// </summary>
	void LoadStar(StarSave save)
	{
		GalaxyView galaxyView = View.Instance.GalaxyView;
		// Passing false to SetParent below turns this position into a local position under
		// GalaxyStars, which matches the localPosition that SaveStar stored.
		Transform starFacingCamera = Instantiate(RenderingReference.Instance.PrefabStar, new Vector3(save.Position[0], save.Position[1], save.Position[2]), Quaternion.identity);
		Star star = starFacingCamera.GetComponent<Star>();
		// The star is added before anything else so the count in the sprite check includes it. A
		// count of 1 there means this is the first saved star.
		galaxyView.Stars.Add(star);
		starFacingCamera.SetParent(View.Instance.GalaxyStars, false);

		star.Type = save.Type;
		star.Index = save.Index;
		star.StarSize = save.StarSize;
		star.IsExplored = save.IsExplored;
		star.IsInitialized = save.IsInitialized;
		star.IsInitializationFinished = save.IsInitializationFinished;
		star.IsGreenObjective = save.IsGreenObjective;
		star.IsBlueObjective = save.IsBlueObjective;
		star.IsRedObjective = save.IsRedObjective;
		star.IsYellowObjective = save.IsYellowObjective;
		star.IsVisited = save.IsVisited;
		// Scale is StarSize times RatioStarSizeUnDiscovered; for example, size 2 with a ratio of
		// 0.5 gives a scale of 1.
		star.Image.transform.localScale = Vector3.one * star.StarSize * galaxyView.RatioStarSizeUnDiscovered;
		LoadSolarSystem(star, save);

		if (star.IsExplored && galaxyView.Stars.Count > 1)
		{
			star.ShowStarSprite();
		}
	}

	/// <summary>
	/// Builds a fresh list and adds each info through Star.AddSpatialObjectInfo in saved order.
	/// When called on the start star after InitGame, it discards the list that InitGame rolled.
	/// </summary>
	void LoadSolarSystem(Star star, StarSave save)
	{
		if (save.Infos == null)
		{
			return;
		}

		star.ListSpatialObjectInfos = new List<SpatialObjectInfo>();
		foreach (InfoSave infoSave in save.Infos)
		{
			star.AddSpatialObjectInfo(LoadInfo(infoSave));
		}
	}

	/// <summary>
	/// Each "as" test is separate, so one info can fill more than one group, such as a planet that
	/// also has resources. Fields of groups it does not belong to stay at their defaults and are
	/// left out of the file.
	/// </summary>
	InfoSave SaveInfo(SpatialObjectInfo info)
	{
		InfoSave save = new InfoSave { Type = info.Type };

		IHasResources hasResources = info as IHasResources;
		if (hasResources != null)
		{
			save.Resources = hasResources.ListResourceQuantity;
		}

		PlanetInfo planetInfo = info as PlanetInfo;
		if (planetInfo != null)
		{
			save.MainResource = planetInfo.MainResource == null ? (ResourceType?)null : planetInfo.MainResource.Type;
			save.InitialRotation = new[] { planetInfo.InitialRotation.x, planetInfo.InitialRotation.y };
			save.IndexRendering = planetInfo.IndexRendering;
			save.IndexBackground = planetInfo.IndexBackground;
			save.IsOccupiedByEnemy = planetInfo.IsOccupiedByEnemy;
			save.HasArtifact = planetInfo.HasArtifact;
		}

		SpaceStationInfo spaceStationInfo = info as SpaceStationInfo;
		if (spaceStationInfo != null)
		{
			save.TypeJauge = spaceStationInfo.TypeJauge;
		}

		AbandonnedSpaceShipInfo abandonnedSpaceShipInfo = info as AbandonnedSpaceShipInfo;
		if (abandonnedSpaceShipInfo != null)
		{
			save.SpaceShipType = abandonnedSpaceShipInfo.SpaceShipType;
			save.Fuel = abandonnedSpaceShipInfo.Fuel;
			save.Oxygen = abandonnedSpaceShipInfo.Oxygen;
			save.Hull = abandonnedSpaceShipInfo.Hull;
			save.IsUsed = abandonnedSpaceShipInfo.IsUsed;
			save.IsViewed = abandonnedSpaceShipInfo.IsViewed;
			// Slot indexes here come from each item's own IndexSlot, not from the list position
			// used for the player's ship.
			save.Slots = abandonnedSpaceShipInfo.ListSlotItem.ConvertAll(s => SaveSlotItem(s, s.IndexSlot));
		}

		return save;
	}

	/// <summary>
	/// Type picks the concrete class, and any type without its own case, the planet kinds among
	/// them, becomes a PlanetInfo.
	/// </summary>
	SpatialObjectInfo LoadInfo(InfoSave save)
	{
		SpatialObjectInfo info;
		switch (save.Type)
		{
			case SpatialObjectType.Star:
				info = new StarInfo();
				break;
			case SpatialObjectType.JAStation:
				info = new JAStationInfo();
				break;
			case SpatialObjectType.SpaceStation:
			case SpatialObjectType.SpaceStationLegacy:
				info = new SpaceStationInfo { TypeJauge = save.TypeJauge };
				break;
			case SpatialObjectType.AbandonnedSpaceShip:
				info = new AbandonnedSpaceShipInfo
				{
					SpaceShipType = save.SpaceShipType,
					Fuel = save.Fuel,
					Oxygen = save.Oxygen,
					Hull = save.Hull,
					IsUsed = save.IsUsed,
					IsViewed = save.IsViewed,
					ListSlotItem = save.Slots.ConvertAll(LoadSlotItem)
				};
				break;
			default:
				// Find with a null MainResource matches no resource and yields null, which
				// restores a planet saved without a main resource.
				info = new PlanetInfo
				{
					MainResource = Data.Instance.Resources.Find(r => r.Type == save.MainResource),
					InitialRotation = new Vector2(save.InitialRotation[0], save.InitialRotation[1]),
					IndexRendering = save.IndexRendering,
					IndexBackground = save.IndexBackground,
					IsOccupiedByEnemy = save.IsOccupiedByEnemy,
					HasArtifact = save.HasArtifact
				};
				break;
		}

		// Set after construction in every case, so SpaceStationLegacy and each planet kind keep
		// their exact type even though they share a class.
		info.Type = save.Type;
		IHasResources hasResources = info as IHasResources;
		if (hasResources != null)
		{
			// Resources go back to any class implementing IHasResources, whichever case created
			// it.
			hasResources.ListResourceQuantity = save.Resources;
		}

		return info;
	}

	// Slot items of a derelict are plain holders made with new, as Star and AbandonedSpaceShipView
	// make them, so they are told apart with "is" rather than null checks.
	SlotSave SaveSlotItem(SlotItem slotItem, int indexSlot)
	{
		SlotSave save = new SlotSave { IndexSlot = indexSlot };
		if (slotItem is ResourceItem)
		{
			save.Resource = ((ResourceItem)slotItem).Resource.Type;
			save.Tons = ((ResourceItem)slotItem).Tons;
		}
		else if (slotItem is TechnologyItem)
		{
			save.Technology = ((TechnologyItem)slotItem).Technology.Type;
			save.IsWorking = ((TechnologyItem)slotItem).IsWorking;
		}
		return save;
	}

	/// <summary>
	/// Resource and technology definitions are looked up by type in Data. The result is a plain
	/// holder without a ParentSlot, like the other derelict records.
	/// </summary>
	SlotItem LoadSlotItem(SlotSave save)
	{
		SlotItem slotItem;
		if (save.Resource != null)
		{
			ResourceItem resourceItem = new ResourceItem();
			resourceItem.Resource = Data.Instance.Resources.Find(r => r.Type == save.Resource);
			resourceItem.Tons = save.Tons;
			slotItem = resourceItem;
		}
		else if (save.Technology != null)
		{
			TechnologyItem technologyItem = new TechnologyItem();
			technologyItem.Technology = Data.Instance.Technologies.Find(t => t.Type == save.Technology);
			technologyItem.IsWorking = save.IsWorking;
			slotItem = technologyItem;
		}
		else
		{
			slotItem = new BrokenSlotItem();
		}
		// IndexSlot is set for every kind of item, broken slots included.
		slotItem.IndexSlot = save.IndexSlot;
		return slotItem;
	}

	/// <summary>
	/// Makes the saved ship as Player.Init makes a new one, then fills its slots as boarding a
	/// derelict does.
	/// </summary>
	void LoadSpaceShip(Player player, GameSave save)
	{
		// The ship is created and Init is run before any item is placed, because Init numbers the
		// slots and links them to this ship, and the saved IndexSlot values refer to that
		// numbering.
		SpaceShip miniSpaceShip;
		player.SpaceShip = View.Instance.SpaceShipView.CreateSpaceShip(save.SpaceShipType, out miniSpaceShip);
		View.Instance.CurrentMiniSpaceShip = miniSpaceShip.ui.SpaceShipImage.GetComponent<SpriteRenderer>();
		player.SpaceShip.Init(View.Instance.SpaceShipSpecsView.GetComponent<Specs>());

		foreach (SlotSave slotSave in save.Slots)
		{
			// The saved IndexSlot indexes the new ship's slot list directly, so the saved ship
			// type must have at least that many slots.
			EmptySlot emptySlot = player.SpaceShip.ui.ListEmptySlot[slotSave.IndexSlot];
			if (slotSave.Resource != null)
			{
				AddItem(RenderingReference.Instance.PrefabResourceItem, emptySlot).GetComponent<ResourceItem>().Init(emptySlot, slotSave.Resource.Value, slotSave.Tons);
			}
			else if (slotSave.Technology != null)
			{
				TechnologyItem technologyItem = AddItem(RenderingReference.Instance.PrefabTechnologyItem, emptySlot).GetComponent<TechnologyItem>();
				technologyItem.Init(Data.Instance.Technologies.Find(t => t.Type == slotSave.Technology), emptySlot);
				// The working state is restored explicitly after Init.
				if (slotSave.IsWorking)
				{
					technologyItem.SetWorking();
				}
				else
				{
					technologyItem.SetOutOfService();
				}
			}
			else
			{
				AddItem(RenderingReference.Instance.PrefabBrokenSlotItem, emptySlot).GetComponent<BrokenSlotItem>().Init(emptySlot);
			}
		}
	}

	/// <summary>
	/// SetParent keeps the world transform, so the local scale is reset to 1 afterwards to undo any
	/// scale the slot's hierarchy would impose.
	/// </summary>
	Transform AddItem(Transform prefab, EmptySlot emptySlot)
	{
		Transform item = Instantiate(prefab, emptySlot.transform.position, Quaternion.identity);
		item.SetParent(emptySlot.transform);
		item.localScale = Vector3.one;
		return item;
	}
}
