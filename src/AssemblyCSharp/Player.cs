using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;

namespace AssemblyCSharp
{
	/// <summary>
	/// The player's state for one game: gauges, ship, position in the galaxy, story flags and counters.
	/// </summary>
	[System.Serializable]
	public class Player
	{
		// Fields, not properties: GameplayManager passes them by ref to ChangeGaugeValue.
		public int Fuel;
		public int Oxygen;
		public int Hull;

		public bool IsLoadingGame;
		public bool IsPlayingTutorial;
		public float StartTime;
		public GameOverType GameOver;
		public bool IsGameOver;

		public Star CurrentStar;
		public Star SelectedStar;
		public SpatialObjectInfo SelectedSpatialObjectInfo;
		public int IndexOrbitSpatialObject;
		public SpaceShip SpaceShip;
		public Vector3 CurrentStarPosition;

		public int CountSpaceShipUsed;
		public int CountSpaceShipViewed;
		public int CountVisitedStars;
		public int CountPlanetsTerraformed;

		public bool IsSOSYellowViewed;
		public bool IsFirstContactBlueViewed;
		public bool IsNightBeaconGreenViewed;
		public bool IsLegacyRedViewed;
		public bool IsRedEnding;

		/// <summary>
		/// Set from the ship's working technologies by SpaceShip.RefreshWarningIcon.
		/// </summary>
		public float TelescopeRange;
		public float SpaceFolderRange;
		public float DrillCapacity = 1;

		/// <summary>
		/// Percent chance that the last-chance roll succeeds; halved on each success.
		/// </summary>
		public int LastChance = 50;
		public int LastChanceUsed;

		public List<string> ListKnownWords = new List<string>();
		/// <summary>
		/// The technologies the player can build, in the order learnt.
		/// </summary>
		public List<TechnologyType> ListKnownTechnologies = new List<TechnologyType>();
		public List<int> ListUnknownArtifacts = new List<int>();

		/// <summary>
		/// A new game starts everything over with a new ship. A loaded game keeps what SaveManager
		/// restored, ship included, and only shows it.
		/// </summary>
		public void Init()
		{
			if (!IsLoadingGame)
			{
				Fuel = 100;
				Oxygen = 100;
				Hull = 100;
				GameOver = GameOverType.None;
				IsGameOver = false;
				SelectedStar = null;
				SelectedSpatialObjectInfo = null;
				IndexOrbitSpatialObject = 0;
				CountSpaceShipUsed = 0;
				CountSpaceShipViewed = 0;
				CountVisitedStars = 0;
				CountPlanetsTerraformed = 0;
				IsSOSYellowViewed = false;
				IsFirstContactBlueViewed = false;
				IsNightBeaconGreenViewed = false;
				IsLegacyRedViewed = false;
				IsRedEnding = false;
				LastChance = 50;
				LastChanceUsed = 0;
				ListKnownWords = new List<string>();
				ListUnknownArtifacts = Data.Instance.Artifacts.Select(a => a.Id).ToList();

				SpaceShipType spaceShipType = SpaceShipType.Nomad;
				if (DebugMode.Instance != null)
				{
					spaceShipType = DebugMode.Instance.InitialSpaceShipType;
				}

				SpaceShip miniSpaceShip;
				SpaceShip = View.Instance.SpaceShipView.CreateSpaceShip(spaceShipType, out miniSpaceShip);
				View.Instance.CurrentMiniSpaceShip = miniSpaceShip.ui.SpaceShipImage.GetComponent<SpriteRenderer>();
				SpaceShip.Init(View.Instance.SpaceShipSpecsView.GetComponent<Specs>());

				List<SpaceShip.StartingItem> startingItems = IsPlayingTutorial ? SpaceShip.TutorialItems
					: SpaceShip.InitialTechnologies.Select(t => new SpaceShip.StartingItem { Slot = -1, Technology = t }).ToList();
				foreach (SpaceShip.StartingItem startingItem in startingItems)
				{
					EmptySlot emptySlot = startingItem.Slot < 0 ? SpaceShip.GetEmptySlot() : SpaceShip.ui.ListEmptySlot[startingItem.Slot];
					Transform itemTransform = Object.Instantiate(startingItem.Tons > 0 ? RenderingReference.Instance.PrefabResourceItem : RenderingReference.Instance.PrefabTechnologyItem, emptySlot.transform.position, Quaternion.identity);
					itemTransform.SetParent(emptySlot.transform);
					itemTransform.localScale = Vector3.one;
					if (startingItem.Tons > 0)
					{
						itemTransform.GetComponent<ResourceItem>().Init(emptySlot, startingItem.Resource, startingItem.Tons);
						continue;
					}
					TechnologyItem technologyItem = itemTransform.GetComponent<TechnologyItem>();
					technologyItem.Init(Data.Instance.Technologies.Find(t => t.Type == startingItem.Technology), emptySlot);
					technologyItem.SetWorking();
				}
				ListKnownTechnologies = new List<TechnologyType>(SpaceShip.InitialTechnologies);
			}

			// Also sets the ranges and the warning icon, this being the player's ship.
			SpaceShip.ComputeBonus();
			GameplayManager.Instance.SetGaugeValues(Fuel, Oxygen, Hull);
		}

		public void StartChrono()
		{
			StartTime = Time.time;
		}

		public bool HasResource(ResourceType resourceType)
		{
			return SpaceShip.HasResourceQuantity(resourceType, 1);
		}

		public bool HasWorkingTechnology(TechnologyType technologyType)
		{
			return SpaceShip.HasWorkingTechnology(technologyType);
		}
	}
}
