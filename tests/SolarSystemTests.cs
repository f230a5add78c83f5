/*
 * Drives the game through simulated clicks inside a solar system, checking fuel, oxygen, hull,
 * views and cargo, and then calls the mining search directly with fixed random seeds. A J test
 * usually starts a game with NewGame, uses Goto to pick the first matching object in the galaxy
 * and make its star current, and calls Orbit to open the solar system view and orbit that object.
 * It then taps panel and popup paths and compares the gauges against costs derived from the ship's
 * values times their bonuses. Every J test ends by asserting that Host.Errors is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using Assets.Code.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J14-J19: inside a solar system, from the player's clicks; then the mining rules.</summary>
public class SolarSystemTests
{
	/// <summary>
	/// These shortcuts read the singletons on each access, so after a new game they reach the new
	/// instances rather than stale ones.
	/// </summary>
	static GameplayManager Gm { get { return GameplayManager.Instance; } }
	static Player P { get { return Gm.Player; } }
	static SpaceShip Ship { get { return P.SpaceShip; } }
	static View V { get { return View.Instance; } }
	const string Rocky = "Canvas/OrbitalView/Rocky/", Modal = "CanvasModal/ModalPanelPopup/";

	static void NewGame()
	{
		Game.Start(5);
		// Runs at most 30 half-second steps until the solar system button is visible; if it never
		// shows, the loop just stops and the test goes on.
		for (int i = 0; i < 30 && !MainView.Instance.SolarSystemButtonVisibility; i++)
		{
			Host.Run(0.5f);
		}
	}

	// The first object of that kind in the galaxy; its star becomes the current one, as after a travel.
	static T Goto<T>(SpatialObjectType type, Func<T, bool> where = null, SolarSystemType? kind = null) where T : SpatialObjectInfo
	{
		// A null kind accepts stars of any type.
		foreach (Star star in GalaxyView.Instance.Stars.Where(s => kind == null || s.Type == kind))
		{
			// The star's solar system is created before its object list is read.
			star.CreateSolarSystem();
			T info = star.ListSpatialObjectInfos.OfType<T>().FirstOrDefault(i => i.Type == type && (where == null || where(i)));
			if (info != null)
			{
				P.CurrentStar = star;
				// Clears the orbited index, so a later orbit assertion sees only the index set by
				// the coming Orbit.
				P.IndexOrbitSpatialObject = -1;
				return info;
			}
		}
		// Returns null when no star holds a matching object.
		return null;
	}

	// Opens the solar system, selects the object and orbits it.
	static void Orbit(SpatialObjectInfo info)
	{
		Host.PressButton("SolarSystem");
		Host.Run(1);
		// The suffix after "#" picks the SpatialObject clone at the object's Index.
		Tap("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#" + info.Index);
		Tap("Canvas/SolarSystemView/PanelOrbit/Orbit");
	}

	static void Tap(string path)
	{
		Game.Click(path, 1.5f);
	}

	static string Text(string path)
	{
		return Program.Find(path).GetComponent<Text>().text;
	}

	static bool Shown(Component c)
	{
		return c.gameObject.activeInHierarchy;
	}

	static void Give(TechnologyType type)
	{
		// Puts a working technology item into the ship's first empty slot directly, with no
		// crafting.
		EmptySlot slot = Ship.GetEmptySlot();
		Transform t = UnityEngine.Object.Instantiate(RenderingReference.Instance.PrefabTechnologyItem);
		t.SetParent(slot.transform);
		TechnologyItem item = t.GetComponent<TechnologyItem>();
		item.Init(Data.Instance.Technologies.Find(x => x.Type == type), slot);
		item.SetWorking();
	}

	static int Tons(ResourceType type)
	{
		// Sums the tons of every cargo entry of that type; this gives 0 when there is none.
		return Ship.GetResources().Where(r => r.Resource.Type == type).Sum(r => r.Tons);
	}

	static string Desc(string key, params object[] args)
	{
		// Fills the localized template, so texts are compared through the same dictionary the game
		// uses.
		return string.Format(LanguageDictionary.Instance.GetInterfaceDesc(key), args);
	}

	static int Cost(float f)
	{
		// Costs round up: with Power 1.1, Power * 5 = 5.5 costs 6.
		return Mathf.CeilToInt(f);
	}

	/// <summary>
	/// Effective values are the base value times its bonus; the cost checks use these.
	/// </summary>
	static float Power { get { return Ship.Power * Ship.BonusPower; } }
	static float Ecosystem { get { return Ship.Ecosystem * Ship.BonusEcosystem; } }
	static float Resistance { get { return Ship.Resistance * Ship.BonusResistance; } }

	[Fact]
	public void J14_OrbitAGasPlanet()
	{
		NewGame();
		PlanetInfo gas = Goto<PlanetInfo>(SpatialObjectType.GasPlanet);
		Orbit(gas);
		// Orbiting charges Cost(Power * 5) fuel and Cost(Ecosystem) oxygen from a full 100.
		Assert.Equal(100 - Cost(Power * 5), P.Fuel);
		Assert.Equal(100 - Cost(Ecosystem), P.Oxygen);
		// Hull loss lies strictly between 0 and Cost(100 / Resistance); with Resistance 10 that is
		// 1 to 9.
		Assert.InRange(100 - P.Hull, 1, Cost(100 / Resistance) - 1);
		Assert.Equal(gas.Index, P.IndexOrbitSpatialObject);
		Assert.True(Shown(V.OrbitalGasView));
		RenderingPlanet3D r = gas.MainResource.RenderingPlanet3D[gas.IndexRendering];
		// Assert.Same: the orbital view uses the very material instances of the planet's rendering
		// entry.
		Assert.Same(r.InSolarSystem, V.PlanetSurface.renderer.material);
		Assert.Same(r.Atmosphere, V.PlanetAtmosphere.renderer.material);
		Assert.Equal(r.FrontLight, GameObject.Find("Canvas/OrbitalView/FrontLight").GetComponent<Light>().color);
		Assert.Equal(r.BackLight, GameObject.Find("Canvas/OrbitalView/BackLight").GetComponent<Light>().color);

		Host.PressButton("Galaxy");
		Host.Run(1);
		Assert.True(Shown(V.GalaxyView));
		Assert.False(Shown(V.OrbitalView));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J15_DrillTakeAndBreak()
	{
		NewGame();
		// Only planets with two or more resources and none rare qualify, so each resource is found
		// without a rarity roll, as Rules_RareResourcesAreRolled shows for iron.
		PlanetInfo planet = Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet, p => p.ListResourceQuantity.Count > 1 && p.ListResourceQuantity.All(q => !IsRare(q.ResourceType)));
		Dictionary<ResourceType, int> before = planet.ListResourceQuantity.ToDictionary(q => q.ResourceType, q => q.Tons);
		Orbit(planet);
		int fuel = P.Fuel;
		Tap(Rocky + "Panel/Drill");
		// Subtract brings the drill level to 4, which is also the fuel charged below.
		Tap(Modal + "PopupDrill/Subtract");
		Tap(Modal + "PopupDrill/DrillOk");
		Assert.Equal(fuel - 4, P.Fuel);
		Assert.Equal(before.Count, Gm.ListResourceFound.Count);
		foreach (ResourceQuantity q in planet.ListResourceQuantity)
		{
			// Found tons are tons * level / 10 in integer division, with a floor of 1: 12 tons
			// give 48 / 10 = 4, and 2 tons give 0, raised to 1.
			int found = Math.Max(before[q.ResourceType] * 4 / 10, 1);
			Assert.Equal(found, Gm.ListResourceFound.Single(f => f.ResourceType == q.ResourceType).Tons);
			// The planet keeps the rest of each resource.
			Assert.Equal(before[q.ResourceType] - found, q.Tons);
		}
		Assert.True(Shown(ResourceFoundView.Instance));
		Tap("Canvas/ResourceFoundView/Take");
		foreach (ResourceQuantity f in Gm.ListResourceFound)
		{
			// Take moves each found quantity into the cargo, where Tons sums it per type.
			Assert.Equal(f.Tons, Tons(f.ResourceType));
		}

		// Level 10 with a roll under 40: the drill breaks, told by a popup, then the result.
		Tap("Canvas/ResourceFoundView/Back");
		Tap(Rocky + "Panel/Drill");
		// The popup keeps the last level, 4.
		for (int i = 0; i < 6; i++)
		{
			// Six presses from level 4 reach 10, which FuelText confirms.
			Tap(Modal + "PopupDrill/Add");
		}
		Assert.Equal("10", Text(Modal + "PopupDrill/FuelText"));
		// Fixing the seed makes the level-10 roll repeatable; per Rules_OutcomesByLevel, breaking
		// can happen only when level squared exceeds 60.
		UnityEngine.Random.InitState(BreakSeed);
		Tap(Modal + "PopupDrill/DrillOk");
		// The popup shows while the drill is still working; it counts as broken only after the
		// popup is closed.
		Assert.Equal(Desc("mineDrillBroken"), V.Popup.Description.text);
		Assert.True(Ship.HasWorkingTechnology(TechnologyType.Drill));
		Tap(Modal + "Popup/Close");
		Assert.True(Ship.IsTechnologyBroken(TechnologyType.Drill));
		Assert.True(Shown(AdventureView.Instance.ui.PopupResult));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J16_GeoScan()
	{
		NewGame();
		Give(TechnologyType.GeoScan);
		// The planet must have an artifact and resources on both sides of 10 tons, so both signs
		// appear.
		PlanetInfo planet = Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet, p => p.HasArtifact && p.ListResourceQuantity.Any(q => q.Tons < 11) && p.ListResourceQuantity.Any(q => q.Tons > 10));
		Orbit(planet);
		Tap(Rocky + "Panel/Scan");
		// Each row shows "+" above 10 tons and "-" otherwise: 11 gives "+", 10 gives "-".
		Assert.Equal(planet.ListResourceQuantity.Select(q => q.Tons > 10 ? "+" : "-"), Enumerable.Range(0, planet.ListResourceQuantity.Count).Select(i => Text(Modal + "PopupGeoScan/Resource" + i + "/Value")));
		// There is no row past the last resource.
		Assert.Null(Program.Find(Modal + "PopupGeoScan/Resource" + planet.ListResourceQuantity.Count));
		Assert.Equal("Anomaly detected", Text(Modal + "PopupGeoScan/PanelAnomaly/Text"));
		Tap(Modal + "PopupGeoScan/Close");

		// On a planet without an artifact, rows still appear but the anomaly panel does not.
		Orbit(Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet, p => !p.HasArtifact));
		Tap(Rocky + "Panel/Scan");
		Assert.NotNull(Program.Find(Modal + "PopupGeoScan/Resource0"));
		Assert.Null(Program.Find(Modal + "PopupGeoScan/PanelAnomaly"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J17_LandFindTheArtifactOnceAndTakeOff()
	{
		NewGame();
		PlanetInfo planet = Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet, p => p.HasArtifact);
		Orbit(planet);
		// Snapshot before landing; costs are checked against these values.
		int fuel = P.Fuel, oxygen = P.Oxygen, unknown = P.ListUnknownArtifacts.Count;
		Tap(Rocky + "Panel/Land");
		// The landing popup announces the same Cost(Power * 2) fuel that it then charges.
		Assert.Equal(Cost(Power * 2).ToString(), Text(Modal + "PopupLanding/Fuel"));
		Tap(Modal + "PopupLanding/Ok");
		Assert.Equal(fuel - Cost(Power * 2), P.Fuel);
		Assert.True(Shown(V.LandView));
		// Finding the artifact removes it from both the player's unknown list and the planet.
		Assert.Equal(unknown - 1, P.ListUnknownArtifacts.Count);
		Assert.False(planet.HasArtifact);
		Assert.NotEqual("", Text(Modal + "PopupArtifact/Text"));
		Tap(Modal + "PopupArtifact/Ok");
		Assert.True(Shown(AdventureView.Instance.ui.PopupResult));
		Tap(Modal + "PopupResult/Close");

		Tap("Canvas/LandView/PanelButtons/TakeOff");
		Tap(Modal + "PopupTakeOff/Ok");
		// Take-off charges the landing fuel again, plus Cost(Ecosystem) oxygen.
		Assert.Equal(fuel - Cost(Power * 2) * 2, P.Fuel);
		Assert.Equal(oxygen - Cost(Ecosystem), P.Oxygen);
		Assert.True(Shown(V.OrbitalRockyView));

		// Landing again finds nothing.
		Tap(Rocky + "Panel/Land");
		Tap(Modal + "PopupLanding/Ok");
		Assert.True(Shown(V.LandView));
		// The second landing shows no artifact popup and leaves the unknown count unchanged.
		Assert.Null(Program.Find(Modal + "PopupArtifact"));
		Assert.Equal(unknown - 1, P.ListUnknownArtifacts.Count);
		Tap("Canvas/LandView/PanelButtons/TakeOff");
		Tap(Modal + "PopupTakeOff/Ok");

		// A garden: its landing charges fuel and hull; a take-off short of fuel with the last chance lost ends the game.
		PlanetInfo garden = Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet, p => p != planet);
		// Any other terrestrial planet is turned into a garden by hand; both rendering indexes are
		// set to 0, the first entry, for the new type.
		garden.Type = SpatialObjectType.GardenPlanet;
		garden.IndexRendering = garden.IndexBackground = 0;
		Orbit(garden);
		fuel = P.Fuel;
		int hull = P.Hull;
		Tap("Canvas/OrbitalView/Garden/Panel/Land");
		Tap(Modal + "PopupLanding/Ok");
		// A garden landing costs Cost(100 / (Resistance * 5)) hull: with Resistance 4 that is 5.
		Assert.Equal(new[] { fuel - Cost(Power * 2), hull - Cost(100 / (Resistance * 5)) }, new[] { P.Fuel, P.Hull });
		Assert.True(Shown(V.GardenView));
		// One fuel point and no last chance left make this take-off end the game.
		P.Fuel = 1;
		P.LastChance = 0;
		Tap("Canvas/GardenView/PanelButtons/TakeOff");
		Tap(Modal + "PopupLastChance/Ok");
		Assert.Equal(GameOverType.OutOfFuel, P.GameOver);
		Assert.True(MainView.Instance.ui.PopupEnd.IsVisible);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J18_LifeSeed()
	{
		NewGame();
		Give(TechnologyType.LifeSeed);
		PlanetInfo planet = Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet);
		Orbit(planet);
		Tap(Rocky + "Panel/LifeSeed");
		Assert.Equal(Desc("omegaNeeded"), V.Popup.Description.text);
		Tap(Modal + "Popup/Close");
		// Two tons of Omega let the seed work; it consumes one of them.
		Ship.AddResource(ResourceType.Omega, 2, true);
		Tap(Rocky + "Panel/LifeSeed");
		Assert.True(V.PopupConfirm.IsVisible);
		Assert.Equal(2, Tons(ResourceType.Omega));
		Assert.Equal(SpatialObjectType.TerrestrialPlanet, planet.Type);
		Tap(Modal + "PopupConfirm/Ok");
		Assert.Equal(1, Tons(ResourceType.Omega));
		Assert.Equal(SpatialObjectType.GardenPlanet, planet.Type);
		Assert.Equal(1, P.CountPlanetsTerraformed);
		// The garden orbital view only shows after two more seconds of running.
		Host.Run(2);
		Assert.True(Shown(V.OrbitalGardenView));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J18_BlackHole()
	{
		NewGame();
		Give(TechnologyType.WormholeGenerator);
		StarInfo blackHole = Goto<StarInfo>(SpatialObjectType.Star, null, SolarSystemType.BlackHole);
		Orbit(blackHole);
		// Orbiting a black hole costs Cost(15 / Resistance) hull: with Resistance 2 that is 8,
		// leaving 92.
		Assert.Equal(100 - Cost(15 / Resistance), P.Hull);
		Tap("Canvas/OrbitalBlackHoleView/Panel/Wormhole");
		Assert.Equal(Desc("omegaNeeded"), V.Popup.Description.text);
		Assert.False(Gm.IsInBlackHoleMode);
		Tap(Modal + "Popup/Close");
		// One ton of Omega is enough for the wormhole, and the jump consumes it.
		Ship.AddResource(ResourceType.Omega, 1, true);
		Tap("Canvas/OrbitalBlackHoleView/Panel/Wormhole");
		Assert.Equal(0, Tons(ResourceType.Omega));
		Assert.True(Gm.IsInBlackHoleMode);
		Assert.True(Shown(V.GalaxyView));
		Assert.True(Shown(V.GalaxyView.ui.CancelButton));

		// Cancel, then a jump to another black hole within reach: the main buttons are back both times.
		Tap("Canvas/GalaxyView/Cancel");
		// Cancelling leaves black hole mode for the orbital view it came from.
		Assert.True(Shown(V.OrbitalBlackHoleView));
		Orbit(blackHole);
		Assert.True(Shown(V.OrbitalBlackHoleView));
		Ship.AddResource(ResourceType.Omega, 1, true);
		// SpaceFolder supplies the range that GalaxyTests.Near searches within.
		Give(TechnologyType.SpaceFolder);
		Tap("Canvas/OrbitalBlackHoleView/Panel/Wormhole");
		Star hole = GalaxyTests.Near(0, P.SpaceFolderRange, s => s.Type == SolarSystemType.BlackHole);
		// Only black holes are shown, and a click path counts the shown ones.
		Tap("CanvasStars/Galaxy/GalaxyStars/Star(Clone)#" + GalaxyView.Instance.Stars.Where(s => s.gameObject.activeSelf).ToList().IndexOf(hole));
		// Travel gets five seconds to complete before the star is checked.
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 5);
		Assert.Same(hole, P.CurrentStar);
		Assert.False(Gm.IsInBlackHoleMode);
		Host.PressButton("SpaceShip");
		Host.Run(1.5f);
		Assert.True(Shown(V.SpaceShipView));

		// Once the legacy red was seen, the JA station opens the black hole orbit view: the red ending.
		NewGame();
		Give(TechnologyType.WormholeGenerator);
		Ship.AddResource(ResourceType.Omega, 1, true);
		P.IsLegacyRedViewed = true;
		Orbit(Goto<JAStationInfo>(SpatialObjectType.JAStation));
		Assert.True(Shown(V.OrbitalBlackHoleView));
		Tap("Canvas/OrbitalBlackHoleView/Panel/Wormhole");
		Assert.True(P.IsRedEnding);
		Assert.True(Shown(V.Endings.Find("RedEnding(Clone)")));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J19_SpaceStations()
	{
		NewGame();
		// A fuel station: after losing 50 fuel, delivering refills it to 100 and shows no ending.
		Orbit(Goto<SpaceStationInfo>(SpatialObjectType.SpaceStation, s => s.TypeJauge == SpaceShipResourceType.Fuel));
		Gm.ChangeFuel(-50);
		Tap("Canvas/SpaceStationView/Deliver");
		Assert.Equal(100, P.Fuel);
		Assert.Equal(0, V.Endings.childCount);

		SpaceStationInfo legacy = Goto<SpaceStationInfo>(SpatialObjectType.SpaceStationLegacy);
		Orbit(legacy);
		Tap("Canvas/SpaceStationView/Deliver");
		// The legacy station shows an ending as the first child of Endings.
		Assert.True(Shown(V.Endings.GetChild(0)));
		// Shown once.
		Orbit(legacy);
		Tap("Canvas/SpaceStationView/Deliver");
		Assert.Equal(1, V.Endings.childCount);
		Assert.Empty(Host.Errors);
	}

	// The rules the jobs rest on.

	static PlanetInfo Planet(SpatialObjectType type, ResourceType r, int tons)
	{
		// Builds a one-resource planet outside any star, for the direct rule calls.
		return new PlanetInfo(type) { ListResourceQuantity = new List<ResourceQuantity> { new ResourceQuantity(r, tons) } };
	}

	// The popup text of a search at that level with that seed.
	static string Search(SpatialObjectInfo info, int level, int seed)
	{
		// The popup text is cleared first, so the returned text comes only from this search; the
		// seed makes its rolls repeatable.
		P.SelectedSpatialObjectInfo = info;
		V.Popup.Description.text = "";
		UnityEngine.Random.InitState(seed);
		Gm.SearchResource(level);
		return V.Popup.Description.text;
	}

	[Fact]
	public void Rules_RareResourcesAreRolled()
	{
		Game.Start(5);
		// Counts, over seeds 0 to 199, the searches of a 50-ton planet that find exactly one
		// resource.
		Func<ResourceType, int, int> found = (r, level) => Enumerable.Range(0, 200).Count(s => Search(Planet(SpatialObjectType.TerrestrialPlanet, r, 50), level, s) != null && Gm.ListResourceFound.Count == 1);
		// Iron is found for every seed; gold at level 1 for 10 to 40 of the 200 seeds; gold at
		// level 10 for all of them.
		Assert.Equal(200, found(ResourceType.Iron, 1));
		Assert.InRange(found(ResourceType.Gold, 1), 10, 40);
		Assert.Equal(200, found(ResourceType.Gold, 10));
	}

	[Fact]
	public void Rules_OutcomesByLevel()
	{
		Game.Start(5);
		string[] keys = { "mineDrillBroken", "mineDrillDestroyed", "mineDrillExtraordinary" };
		// An outcome text appears for some seed exactly when level squared exceeds its threshold:
		// broken from level 8 (64 > 60), destroyed from 7 (49 > 40), extraordinary from 9 (81 >
		// 70).
		int[] thresholds = { 60, 40, 70 };
		for (int level = 1; level <= 10; level++)
		{
			string[] texts = Enumerable.Range(0, 300).Select(s => Search(Planet(SpatialObjectType.TerrestrialPlanet, ResourceType.Iron, 50), level, s)).ToArray();
			for (int k = 0; k < 3; k++)
			{
				Assert.Equal(level * level > thresholds[k], texts.Contains(Desc(keys[k])));
			}
		}
	}

	[Fact]
	public void Rules_HeliumFuelAndFloors()
	{
		Game.Start(5);
		PlanetInfo gas = Planet(SpatialObjectType.GasPlanet, ResourceType.Hydrogen, 20);
		Search(gas, 3, 0);
		// Hydrogen of 20 tons at level 3 gives 20 * 3 / 10 = 6, leaving 14.
		Assert.Equal(6, Gm.ListResourceFound[0].Tons);
		Assert.Equal(14, gas.ListResourceQuantity[0].Tons);
		// Seeds are tried until a level-10 gas search gives the probe's extraordinary result,
		// which yields helium.
		Enumerable.Range(0, 300).First(s => Search(Planet(SpatialObjectType.GasPlanet, ResourceType.Hydrogen, 20), 10, s) == Desc("mineProbeExtraordinary"));
		Assert.Equal(ResourceType.Helium, Gm.ListResourceFound[0].ResourceType);

		// The drill's extraordinary find fills the fuel up to 100; a drill capacity of 2 doubles what is taken.
		Gm.ChangeFuel(-50);
		Enumerable.Range(0, 300).First(s => Search(Planet(SpatialObjectType.TerrestrialPlanet, ResourceType.Iron, 3), 10, s) == Desc("mineDrillExtraordinary"));
		Assert.Equal(100, P.Fuel);
		P.DrillCapacity = 2;
		PlanetInfo rocky = Planet(SpatialObjectType.TerrestrialPlanet, ResourceType.Iron, 20);
		Search(rocky, 3, 0);
		// With DrillCapacity 2: 20 * 3 / 10 = 6, doubled to 12, leaving 8.
		Assert.Equal(12, Gm.ListResourceFound[0].Tons);
		Assert.Equal(8, rocky.ListResourceQuantity[0].Tons);
		// At least one ton.
		Search(Planet(SpatialObjectType.TerrestrialPlanet, ResourceType.Iron, 2), 1, 0);
		// 2 * 1 / 10 is 0 in integer division, raised to the 1-ton floor.
		Assert.Equal(1, Gm.ListResourceFound[0].Tons);
	}

	[Fact]
	public void Rules_TechnologyMissingOrBroken()
	{
		NewGame();
		Orbit(Goto<StarInfo>(SpatialObjectType.Star, null, SolarSystemType.RedDwarf));
		Tap("Canvas/OrbitalStarView/Panel/Probe");
		// A red dwarf probe needs the ultraprobe; without it only the missing message shows, and
		// the Probe button stays.
		Assert.Equal(Desc("isMissing", LanguageDictionary.Instance.GetTechnologyName("ultraprobe")), V.Popup.Description.text);
		Assert.Null(Program.Find(Modal + "PopupDrill"));
		Tap(Modal + "Popup/Close");
		Assert.NotNull(Program.Find("Canvas/OrbitalStarView/Panel/Probe"));

		// The drill is put out of service, so tapping it gives the broken message and no drill
		// popup.
		Ship.GetTechnology(TechnologyType.Drill).SetOutOfService();
		Orbit(Goto<PlanetInfo>(SpatialObjectType.TerrestrialPlanet));
		Tap(Rocky + "Panel/Drill");
		Assert.Equal(Desc("isBroken", LanguageDictionary.Instance.GetTechnologyName("drill")), V.Popup.Description.text);
		Assert.Null(Program.Find(Modal + "PopupDrill"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The seed that J15 uses for its level-10 drill run.
	/// </summary>
	const int BreakSeed = 3;

	static bool IsRare(ResourceType type)
	{
		return Data.Instance.Resources.Find(r => r.Type == type).IsRare;
	}
}
