/*
 * Shows the spatial objects of the player's current star as buttons and drives travel between
 * them. LoadView rebuilds the entries from the star's ListSpatialObjectInfos. A selection is
 * stored on Player.SelectedSpatialObjectInfo, which ChooseOrbitSpatialObject, ApplyOrbit and
 * OpenOrbitalView all read afterwards. Player.IndexOrbitSpatialObject, compared with the selected
 * info's Index, decides whether a move costs anything. ApplyOrbit updates that index before the
 * game-over check, and OpenOrbitalView then picks a view from the selected info's type.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The current star's spatial objects. A selected object shows the cost of reaching it, and
/// orbiting it opens the view of its kind.
/// </summary>
public class SolarSystemView : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		public Transform SpatialObjects;
		/// <summary>
		/// A Button with an Image.
		/// </summary>
		public SpatialObject PrefabSpatialObject;
		/// <summary>
		/// Entry sprites by SpatialObjectType; the star takes its solar system's icon.
		/// </summary>
		public List<Sprite> Icons;
		/// <summary>
		/// Moved onto the selected entry, and hidden again whenever the view reloads.
		/// </summary>
		public Transform SelectionRing;
		/// <summary>
		/// Shown on selection together with the travel costs, and hidden by LoadView.
		/// </summary>
		public Panel PanelOrbit;
		public Text FuelText;
		public Text OxygenText;
	}

	public static SolarSystemView Instance;
	public UI ui;
	/// <summary>
	/// Horizontal spacing of the entries: with the default 150, an info with Index 3 sits at x =
	/// 450.
	/// </summary>
	public float SpaceBetweenObjects = 150f;
	public List<SpatialObject> ListSpatialObjects = new List<SpatialObject>();

	public void OnEnable()
	{
		Instance = this;
	}

	public void LoadView()
	{
		// Entries are detached before Destroy, because Unity defers the destruction to the end of
		// the frame and the container should stop holding them at once.
		foreach (SpatialObject spatialObject in ListSpatialObjects)
		{
			spatialObject.transform.SetParent(null);
			Destroy(spatialObject.gameObject);
		}
		ListSpatialObjects.Clear();
		ui.SelectionRing.gameObject.SetActive(false);
		ui.PanelOrbit.Hide();

		Star star = GameplayManager.Instance.Player.CurrentStar;
		// Only sets the music to play next; the music is not switched here.
		if (star.HasEnemies())
		{
			SoundReference.Instance.NextMusicType = SoundReference.MusicType.Enemy;
		}
		foreach (SpatialObjectInfo info in star.ListSpatialObjectInfos)
		{
			SpatialObject spatialObject = Instantiate(ui.PrefabSpatialObject);
			spatialObject.transform.SetParent(ui.SpatialObjects, false);
			spatialObject.transform.localPosition = new Vector3(info.Index * SpaceBetweenObjects, 0f, 0f);
			spatialObject.Info = info;
			// Icons is indexed by the enum's integer value, so its order must follow
			// SpatialObjectType. The star entry uses the icon of the SolarSystem that matches the
			// star's type instead.
			spatialObject.GetComponent<Image>().sprite = info.Type == SpatialObjectType.Star
				? Data.Instance.SolarSystems.Find(ss => ss.Type == star.Type).Icon
				: ui.Icons[(int)info.Type];
			spatialObject.GetComponent<Button>().onClick.AddListener(spatialObject.Select);
			ListSpatialObjects.Add(spatialObject);
		}

		// The ship is shown by the object it orbits; -1 means none since the last travel.
		int indexOrbit = GameplayManager.Instance.Player.IndexOrbitSpatialObject;
		// The range check also skips an index that does not fit the current star's list of
		// entries.
		if (indexOrbit >= 0 && indexOrbit < ListSpatialObjects.Count)
		{
			View.Instance.SolarSystemSpaceShip.position = ListSpatialObjects[indexOrbit].transform.position;
		}
	}

	public void SelectSpatialObject(SpatialObject spatialObject)
	{
		SoundReference.Instance.PlayTouchPlanet();
		// The selection is stored before the costs are computed, and ChooseOrbitSpatialObject and
		// ApplyOrbit later read this same selection.
		GameplayManager.Instance.Player.SelectedSpatialObjectInfo = spatialObject.Info;

		ui.SelectionRing.position = spatialObject.transform.position;
		ui.SelectionRing.gameObject.SetActive(true);

		// The object already orbited shows 0 for both costs, matching ChooseOrbitSpatialObject,
		// which charges nothing for it.
		bool isInOrbit = GameplayManager.Instance.Player.IndexOrbitSpatialObject == spatialObject.Info.Index;
		ui.FuelText.text = (isInOrbit ? 0 : GameplayManager.Instance.ComputeFuelConsumptionTravelToSpatialObject()).ToString();
		ui.OxygenText.text = (isInOrbit ? 0 : GameplayManager.Instance.ComputeOxygenConsumptionTravelToSpatialObject()).ToString();
		ui.PanelOrbit.Show();
	}

	/// <summary>
	/// Orbits the selected object. Reaching another object needs the interplanetary reactor and
	/// costs fuel, oxygen and, near a star or a gas planet, hull; the object already orbited
	/// (after a take-off or a terraforming) costs nothing.
	/// </summary>
	public void ChooseOrbitSpatialObject()
	{
		// When the ship already orbits the selection there is no reactor check and no cost; the
		// view opens unless ShowGameOver returns true.
		if (GameplayManager.Instance.Player.IndexOrbitSpatialObject == GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Index)
		{
			if (!GameplayManager.Instance.ShowGameOver())
			{
				OpenOrbitalView();
			}
			return;
		}

		// The travel runs as the action passed to DoActionWithTechnology for the interplanetary
		// reactor.
		GameplayManager.Instance.DoActionWithTechnology(TechnologyType.InterplanetaryReactor, () =>
		{
			int fuelConsumption = GameplayManager.Instance.ComputeFuelConsumptionTravelToSpatialObject();
			int oxygenConsumption = GameplayManager.Instance.ComputeOxygenConsumptionTravelToSpatialObject();

			// If either cost is above the stock, for example 6 fuel needed with 5 left, the
			// last-chance popup is shown and receives ApplyOrbit as its callback instead of the
			// orbit being applied here.
			if (fuelConsumption > GameplayManager.Instance.Player.Fuel || oxygenConsumption > GameplayManager.Instance.Player.Oxygen)
			{
				GameplayManager.Instance.ShowPopupLastChance(ApplyOrbit);
			}
			else
			{
				ApplyOrbit(true);
			}
		});
	}

	/// <summary>
	/// With consumeResources false, only fuel and oxygen are spared: hull damage near a star or a
	/// gas planet is still applied. Costs are recomputed here rather than passed in.
	/// </summary>
	private void ApplyOrbit(bool consumeResources)
	{
		if (consumeResources)
		{
			GameplayManager.Instance.ChangeFuel(-GameplayManager.Instance.ComputeFuelConsumptionTravelToSpatialObject(), true);
			GameplayManager.Instance.ChangeOxygen(-GameplayManager.Instance.ComputeOxygenConsumptionTravelToSpatialObject(), true);
		}

		int damages = ComputeDamagesOrbit(GameplayManager.Instance.Player.SelectedSpatialObjectInfo);
		if (damages > 0)
		{
			GameplayManager.Instance.ChangeHull(-damages, true);
		}

		// The orbit is recorded before the game-over check, so a game over still leaves the ship
		// at the new object.
		GameplayManager.Instance.Player.IndexOrbitSpatialObject = GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Index;
		SoundReference.Instance.PlayOrbit();

		if (GameplayManager.Instance.ShowGameOver())
		{
			return;
		}

		OpenOrbitalView();
	}

	/// <summary>
	/// Only gas planets and stars cause damage. A star's damage depends on its solar system type,
	/// and yellow dwarfs and any unlisted type fall to the generic star damage.
	/// </summary>
	private int ComputeDamagesOrbit(SpatialObjectInfo info)
	{
		if (info.Type == SpatialObjectType.GasPlanet)
		{
			return GameplayManager.Instance.ComputeDamagesOrbitGasPlanet();
		}

		if (info.Type != SpatialObjectType.Star)
		{
			return 0;
		}

		switch (GameplayManager.Instance.Player.CurrentStar.Type)
		{
			case SolarSystemType.RedDwarf:
				return GameplayManager.Instance.ComputeDamagesOrbitRedDwarf();
			case SolarSystemType.BlueGiant:
				return GameplayManager.Instance.ComputeDamagesOrbitBlueGiant();
			case SolarSystemType.NeutronStar:
				return GameplayManager.Instance.ComputeDamagesOrbitNeutronStar();
			case SolarSystemType.BlackHole:
				return GameplayManager.Instance.ComputeDamagesOrbitBlackHole();
			default:
				return GameplayManager.Instance.ComputeDamagesOrbitStar();
		}
	}

	private void OpenOrbitalView()
	{
		View view = View.Instance;
		SpatialObjectInfo info = GameplayManager.Instance.Player.SelectedSpatialObjectInfo;

		switch (info.Type)
		{
			case SpatialObjectType.Star:
				if (GameplayManager.Instance.Player.CurrentStar.Type == SolarSystemType.BlackHole)
				{
					view.OrbitalBlackHoleView.ChangeView();
				}
				else
				{
					view.OrbitalStarView.ChangeView();
				}
				break;
			case SpatialObjectType.TerrestrialPlanet:
			case SpatialObjectType.GasPlanet:
			case SpatialObjectType.GardenPlanet:
				if (info.Type == SpatialObjectType.GardenPlanet)
				{
					SoundReference.Instance.NextMusicType = SoundReference.MusicType.Garden;
				}
				// The orbital view loads the one of its parts left active.
				view.OrbitalRockyView.gameObject.SetActive(info.Type == SpatialObjectType.TerrestrialPlanet);
				view.OrbitalGasView.gameObject.SetActive(info.Type == SpatialObjectType.GasPlanet);
				view.OrbitalGardenView.gameObject.SetActive(info.Type == SpatialObjectType.GardenPlanet);
				view.OrbitalView.GetComponent<ViewConfiguration>().ChangeView();
				break;
			case SpatialObjectType.SpaceStation:
			case SpatialObjectType.SpaceStationLegacy:
				view.SpaceStationView.GetComponent<ViewConfiguration>().ChangeView();
				break;
			case SpatialObjectType.AbandonnedSpaceShip:
				view.AbandonedSpaceShipView.GetComponent<ViewConfiguration>().ChangeView();
				break;
			case SpatialObjectType.JAStation:
				// Once the legacy red was seen, the station opens the black hole orbit view, the way to
				// the red ending.
				if (GameplayManager.Instance.Player.IsLegacyRedViewed)
				{
					view.OrbitalBlackHoleView.ChangeView();
					break;
				}
				// Otherwise the station leads to the green ending: its view is instantiated and
				// the green ending score is published.
				view.InstantiateView(RenderingReference.Instance.PrefabGreenEnding);
				GameplayManager.Instance.PublishScore(GameplayManager.Instance.ScoreGreenEnding);
				break;
		}
	}
}
