/*
 * Drives the galaxy screen of a new game the way a player would, through Game's clicks and
 * Program's scrolls, drags and keys, then checks the player, the popup and the camera. The rule
 * tests call GameplayManager and the stars directly with set numbers instead. Each test starts its
 * own game and reads the game's singletons through the static helper properties. Near picks
 * targets in a band of scaled distance, so a star between two ranges lands where the test wants
 * it. Reroll makes a star roll its solar system again, so random rules can be sampled many times;
 * some tests reseed UnityEngine.Random to replay exact rolls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using Assets.Code.Utils;
using UnityEngine;
using Xunit;

/// <summary>J10-J13: select a star, travel, move and zoom the galaxy, solar system contents; then their rules.</summary>
public class GalaxyTests
{
	static Player P { get { return GameplayManager.Instance.Player; } }
	static List<Star> Stars { get { return GalaxyView.Instance.Stars; } }
	static PopupStar PopupStar { get { return GalaxyView.Instance.ui.PopupStar; } }
	static Vector3 Cam { get { return View.Instance.CameraStars.transform.position; } }

	// A new game once the opening flight is over and the buttons are shown.
	static void NewGame()
	{
		Game.Start(5);
		Host.Run(7);
	}

	// As Star.onClick measures it.
	static float Distance(Star s)
	{
		// Example: stars 200 units apart on the canvas measure 225.5, inside the 320 space-folder
		// range that J08 checks.
		return 1.1275f * Vector3.Distance(s.RectTransform.anchoredPosition, P.CurrentStar.RectTransform.anchoredPosition);
	}

	internal static Star Near(float min, float max, Func<Star, bool> more = null)
	{
		// Bands are open below and closed above, so the calls (0, fold] and (fold, telescope]
		// never pick the same star. First throws when no star other than the current one fits.
		return Stars.First(s => s != P.CurrentStar && Distance(s) > min && Distance(s) <= max && (more == null || more(s)));
	}

	static void ClickStar(Star s, float seconds = 0.5f)
	{
		// Every star clone has the same name, so the number after # picks this one by its sibling
		// index.
		Game.Click("CanvasStars/Galaxy/GalaxyStars/Star(Clone)#" + s.transform.GetSiblingIndex(), seconds);
	}

	static string Achievement(AchievementType type)
	{
		// Builds the exact line Host records when the achievement is stored; Find gives null for a
		// type missing from Data, and reading SteamID then throws.
		return "achievement " + Data.Instance.Achievements.Find(a => a.Type == type).SteamID + " stored";
	}

	static Star Plain(Func<Star, bool> more)
	{
		// Skips the first three indexes and the objectives, whose contents are fixed as J13
		// checks; more narrows the choice further.
		return Stars.First(s => s.Index > 2 && !s.IsObjective && more(s));
	}

	// The star rolled again from scratch.
	static List<SpatialObjectInfo> Reroll(Star s)
	{
		// While IsInitialized stays set, the star keeps its first roll, as J13 shows by getting
		// the same list back on a second click.
		s.IsInitialized = false;
		s.CreateSolarSystem();
		return s.ListSpatialObjectInfos;
	}

	[Fact]
	public void J10_SelectAStar()
	{
		NewGame();
		Star inFolder = Near(0, P.SpaceFolderRange);
		ClickStar(inFolder);
		Assert.Same(inFolder, P.SelectedStar);
		Assert.True(PopupStar.IsVisible);
		Assert.True(PopupStar.ui.TravelButton.gameObject.activeSelf);
		Assert.True(PopupStar.ui.Information.gameObject.activeSelf);
		// Selecting a star within reach has already rolled its solar system.
		Assert.True(inFolder.IsInitialized);

		Star inTelescope = Near(P.SpaceFolderRange, P.TelescopeRange);
		ClickStar(inTelescope);
		Assert.Same(inTelescope, P.SelectedStar);
		Assert.True(PopupStar.IsVisible);
		// Between the space-folder range and the telescope range a star can be viewed but not
		// travelled to.
		Assert.False(PopupStar.ui.TravelButton.gameObject.activeSelf);

		ClickStar(Near(P.TelescopeRange, float.MaxValue));
		// Beyond the telescope the popup closes.
		Assert.False(PopupStar.IsVisible);

		// Clicking the star the player is at opens its solar system instead of a popup; 1.5 s lets
		// the change of view finish.
		ClickStar(P.CurrentStar, 1.5f);
		Assert.Same(View.Instance.SolarSystemView.transform, View.Instance.CurrentView);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J11_Travel()
	{
		NewGame();
		// A black hole, the 14th first visit: it opens its solar system and saves.
		P.CountVisitedStars = 13;
		Star hole = Near(0, P.SpaceFolderRange, s => s.Type == SolarSystemType.BlackHole);
		ClickStar(hole);
		// The popup shows both costs as whole numbers; the gauges start at 100, so after the trip
		// each holds 100 minus its cost.
		int fuel = int.Parse(PopupStar.ui.FuelText.text), oxygen = int.Parse(PopupStar.ui.OxygenText.text);
		Assert.True(fuel > 0 && oxygen > 0);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 3);
		Assert.Equal(100 - fuel, P.Fuel);
		Assert.Equal(100 - oxygen, P.Oxygen);
		Assert.Same(hole, P.CurrentStar);
		Assert.True(hole.IsExplored);
		Assert.Same(View.Instance.SolarSystemView.transform, View.Instance.CurrentView);
		// SaveFilePath lies under the fresh folder Game.Start chose, so the file can only come
		// from this trip.
		Assert.True(File.Exists(SaveManager.SaveFilePath));
		Assert.Equal(14, P.CountVisitedStars);

		// A plain star of index 10 or more, the 15th first visit: the night beacon, and the star-index achievement.
		Host.PressButton("Galaxy");
		// Time for the return to the galaxy before the next click.
		Host.Run(1.5f);
		// Leaving out explored stars, objectives and black holes makes this a first visit to a
		// plain star.
		Star far = Near(0, P.SpaceFolderRange, s => s.Index >= 10 && !s.IsExplored && !s.IsObjective && s.Type != SolarSystemType.BlackHole);
		ClickStar(far);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 3);
		Assert.True(far.IsExplored);
		Assert.Equal("NightBeaconGreen(Clone)", View.Instance.CurrentView.name);
		Assert.True(P.IsNightBeaconGreenViewed);
		Assert.Contains(Achievement(AchievementType.ReachStar10), Host.Records);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J11_TooLittleFuelEndsInGameOver()
	{
		NewGame();
		// One unit of fuel pays for no trip, and LastChance 0 makes the last-chance roll fail, so
		// Ok ends in game over.
		P.Fuel = 1;
		P.LastChance = 0;
		ClickStar(Near(0, P.SpaceFolderRange));
		Game.Click("Canvas/GalaxyView/PopupStar/Travel");
		Assert.True(View.Instance.PopupLastChance.IsVisible);
		Game.Click("CanvasModal/ModalPanelPopup/PopupLastChance/Ok", 3);
		// The failed attempt is still counted, and the fuel is emptied.
		Assert.Equal(1, P.LastChanceUsed);
		Assert.Equal(0, P.Fuel);
		Assert.Equal(GameOverType.OutOfFuel, P.GameOver);
		Assert.True(MainView.Instance.ui.PopupEnd.IsVisible);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J12_MoveAndZoomTheGalaxy()
	{
		NewGame();
		const string Input = "CanvasStars/Galaxy/GalaxyInput";
		GalaxyView galaxy = GalaxyView.Instance;
		CameraStars cs = CameraStars.Instance;
		// Zoomed out, the view fills the telescope area; a wheel step zooms in to the nearest.
		float z = Cam.z;
		Program.Scroll(Input, 1);
		Host.Run(85);
		// After the long run the camera sits within 2 units below CameraZoomIn.
		Assert.InRange(Cam.z, galaxy.CameraZoomIn - 2, galaxy.CameraZoomIn);

		// The telescope area reaches Marge past the telescope range on each side.
		float edge = P.TelescopeRange + cs.Marge;
		Vector3 start = Cam;
		// A drag moves the camera the opposite way: (-50, 30) gives +50 in x and -30 in y.
		Program.Drag(Input, -50, 30);
		Assert.Equal(start.x + 50, Cam.x, 1);
		Assert.Equal(start.y - 30, Cam.y, 1);
		// Past the edge, the view (the camera's trapezium on the galaxy) is pushed back onto it.
		Program.Drag(Input, Cam.x - edge, 0);
		Assert.Equal(edge, Cam.x + cs.LittleTrapezium.Max(c => c.x), 0);

		// An arrow held a second: its axis rises to 1 in a third of a second and falls back as long once let go.
		Vector3 before = Cam;
		Program.Key("LeftArrow");
		// Rising for a third of a second and falling for a third together add as much as a third
		// of a second at full axis, so this hold moves as far as one second at axis 1.
		Assert.Equal(before.x - 60 * galaxy.SpeedScrollingWithKeyboard, Cam.x, 1);
		// Held against the left side, the view's nearer left corner stays in the area.
		float near = cs.LittleTrapezium.Where(c => c.x < 0).Max(c => c.x);
		for (int i = 0; i < 5; i++)
		{
			Program.Key("LeftArrow");
			// One keyboard step of slack covers the frame that crosses before being pushed back.
			Assert.True(Cam.x + near >= -edge - galaxy.SpeedScrollingWithKeyboard);
		}

		// Zooming out stops where the view still fits the telescope area, then goes no farther.
		Program.Scroll(Input, -10);
		Host.Run(85);
		float zoomedOut = Cam.z;
		// The zoomed-out z is at or past the starting z and stays at least 100 short of
		// CameraZoomIn.
		Assert.InRange(zoomedOut, z, galaxy.CameraZoomIn - 100);
		Program.Scroll(Input, -10);
		Host.Run(10);
		Assert.InRange(Cam.z, zoomedOut - 1, zoomedOut + 1);
		Assert.Empty(Host.Errors);

		// No telescope, no zoom.
		P.SpaceShip.GetTechnologies().Find(t => t.Technology.Type == TechnologyType.Telescope).IsWorking = false;
		Program.Scroll(Input, 1);
		Host.Run(10);
		Assert.InRange(Cam.z, zoomedOut - 1, zoomedOut + 1);
	}

	[Fact]
	public void J13_SolarSystemContents()
	{
		NewGame();
		Star s = Near(0, P.TelescopeRange, x => !x.IsInitialized && !x.IsObjective);
		ClickStar(s);
		List<SpatialObjectInfo> rolled = s.ListSpatialObjectInfos;
		// Another star is selected in between; the choice between Stars[1] and Stars[2] avoids the
		// current star.
		ClickStar(P.CurrentStar.Index == 1 ? Stars[2] : Stars[1]);
		ClickStar(s);
		// Same reference: a second selection reuses the rolled list instead of rolling again.
		Assert.Same(rolled, s.ListSpatialObjectInfos);
		Assert.Empty(Host.Errors);

		GameplayManager gm = GameplayManager.Instance;
		foreach (Star star in Stars)
		{
			// Fills the lists of the stars that were never selected, so every star can be checked
			// below.
			star.CreateSolarSystem();
			List<SpatialObjectInfo> list = star.ListSpatialObjectInfos;
			Assert.IsType<StarInfo>(list[0]);
			Assert.Equal(Enumerable.Range(0, list.Count), list.Select(i => i.Index));
			if (!star.IsObjective)
			{
				// Index 0 is a multiple of 9, so the start star has a station; Index > 0 keeps it
				// out of the derelict rule. Example: star 99 has both.
				Assert.Equal(star.Index % 9 == 0, list.Any(i => i.Type == SpatialObjectType.SpaceStation));
				Assert.Equal(star.Index > 0 && star.Index % 11 == 0, list.Any(i => i is AbandonnedSpaceShipInfo));
			}
		}
		List<PlanetInfo> planets = Stars.SelectMany(x => x.ListSpatialObjectInfos).OfType<PlanetInfo>().ToList();
		// At least one planet somewhere holds resources, and no listed quantity is 0 tons.
		Assert.Contains(planets, x => x.ListResourceQuantity.Count > 0);
		Assert.All(planets, x => Assert.All(x.ListResourceQuantity, q => Assert.True(q.Tons > 0)));

		// Each objective system holds its star and one fixed object, except blue, whose planets
		// follow Data's BlueSystem composition in order.
		Assert.IsType<JAStationInfo>(Stars[gm.PositionGreenObjective].ListSpatialObjectInfos.Single(i => i.Index > 0));
		Assert.Equal(SpatialObjectType.SpaceStationLegacy, Stars[gm.PositionRedObjective].ListSpatialObjectInfos.Single(i => i.Index > 0).Type);
		PlanetInfo yellow = (PlanetInfo)Stars[gm.PositionYellowObjective].ListSpatialObjectInfos.Single(i => i.Index > 0);
		// The quantities are written in list order as Type:Tons joined by spaces.
		Assert.Equal("Carbon:10 Platinum:10 Oxygen:10", string.Join(" ", yellow.ListResourceQuantity.Select(q => q.ResourceType + ":" + q.Tons)));
		List<PlanetInfo> blue = Stars[gm.PositionBlueObjective].ListSpatialObjectInfos.OfType<PlanetInfo>().ToList();
		Assert.Equal(Data.Instance.BlueSystem.Composition, blue.Select(x => x.Type));
		Assert.All(blue, x => Assert.True(x.IsOccupiedByEnemy));
	}

	//------------------------------------------------ rules

	[Fact]
	public void Rules_ConsumptionFormulas()
	{
		Game.Start(5);
		GameplayManager gm = GameplayManager.Instance;
		SpaceShip ship = P.SpaceShip;
		ship.Power = 1.5f;
		ship.BonusPower = 1;
		ship.Ecosystem = 2;
		ship.BonusEcosystem = 1;
		// Fuel: power x 2 x distance; oxygen: ecosystem x 2 x distance / 10; rounded up.
		Assert.Equal(10, gm.ComputeFuelConsumptionTravelToStar(3.3f));
		Assert.Equal(2, gm.ComputeOxygenConsumptionTravelToStar(3.3f));
		// Without a distance, these costs come from the ship values set above alone: 8 fuel and 2
		// oxygen.
		Assert.Equal(8, gm.ComputeFuelConsumptionTravelToSpatialObject());
		Assert.Equal(2, gm.ComputeOxygenConsumptionTravelToSpatialObject());
		Assert.Equal(3, gm.ComputeFuelConsumptionLandOnRocky());
		Assert.Equal(3, gm.ComputeFuelConsumptionLeaveGarden());
		Assert.Equal(2, gm.ComputeOxygenConsumptionLeaveRocky());
	}

	[Fact]
	public void Rules_LastChanceSuccessHalvesTheOddsAndTravelsFree()
	{
		NewGame();
		P.Fuel = 1;
		P.LastChance = 100;
		Star target = Near(0, P.SpaceFolderRange);
		ClickStar(target);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel");
		Game.Click("CanvasModal/ModalPanelPopup/PopupLastChance/Ok");
		Assert.Equal(50, P.LastChance);
		Assert.Contains(Achievement(AchievementType.SurviveLastChance), Host.Records);
		Assert.True(View.Instance.Popup.IsVisible);
		Game.Click("CanvasModal/ModalPanelPopup/Popup/Close", 3);
		Assert.Same(target, P.CurrentStar);
		Assert.Equal(1, P.Fuel);
		Assert.Equal(GameOverType.None, P.GameOver);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Rules_CompositionRollIsACumulativeBound()
	{
		Game.Start(5);
		// Red dwarf bounds 30:R 70:RG 100:RRG.
		Star s = Plain(x => x.Type == SolarSystemType.RedDwarf && x.Index % 9 != 0 && x.Index % 11 != 0);
		int[] counts = new int[4];
		for (int i = 0; i < 2000; i++)
		{
			// Counts are indexed by planet count: R is one planet, RG two, RRG three.
			counts[Reroll(s).OfType<PlanetInfo>().Count()]++;
		}
		Assert.Equal(0, counts[0]);
		// Bounds 30, 70 and 100 give 30%, 40% and 30%: 600, 800 and 600 of 2000 expected, each
		// allowed 100 either way.
		Assert.InRange(counts[1], 500, 700);
		Assert.InRange(counts[2], 700, 900);
		Assert.InRange(counts[3], 500, 700);
	}

	[Fact]
	public void Rules_DerelictTypeAndTechnologies()
	{
		Game.Start(5, 3);
		// A probability of 0 must keep the hydrogen probe off every derelict.
		Data.Instance.Technologies.Find(t => t.Type == TechnologyType.HydrogenProbe).ProbaAbandonedSpaceShip = 0;
		// A multiple of 11 always holds one derelict, which Single below relies on.
		Star s = Plain(x => x.Index % 11 == 0);
		HashSet<SpaceShipType> types = new HashSet<SpaceShipType>();
		for (int i = 0; i < 500; i++)
		{
			AbandonnedSpaceShipInfo d = Reroll(s).OfType<AbandonnedSpaceShipInfo>().Single();
			types.Add(d.SpaceShipType);
			Assert.DoesNotContain(d.ListSlotItem.OfType<TechnologyItem>(), t => t.Technology.Type == TechnologyType.HydrogenProbe);
		}
		// Rerolled until neither the player's ship (Nomad) nor a nomad.
		Assert.Equal(Enumerable.Range(2, 9).Select(t => (SpaceShipType)t).OrderBy(t => t), types.OrderBy(t => t));

		// Enough derelicts seen and the SOS not yet: the Arche, its free slots full of humans.
		P.CountSpaceShipViewed = GameplayManager.Instance.CountSpaceShipViewedForArche - 1;
		AbandonnedSpaceShipInfo arche = Reroll(s).OfType<AbandonnedSpaceShipInfo>().Single();
		Assert.Equal(SpaceShipType.Arche, arche.SpaceShipType);
		Assert.Equal(80, arche.Hull);
		Assert.Contains(arche.ListSlotItem, x => x is ResourceItem r && r.Resource.Type == ResourceType.Human && r.Tons == 20);
	}

	[Fact]
	public void Rules_ResourceTonsFormulaAndFloors()
	{
		Game.Start(5);
		Star s = Plain(x => true);
		foreach (Resource r in Data.Instance.Resources)
		{
			// Every resource is switched off but iron, so iron's die alone decides what the star
			// holds.
			r.Star = 0;
		}
		Resource iron = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
		iron.Star = 50;
		iron.Rarity = 40;
		for (int seed = 1; seed <= 40; seed++)
		{
			UnityEngine.Random.InitState(seed);
			// Element 0 of the list is the StarInfo, which J13 shows is always first.
			List<ResourceQuantity> found = ((StarInfo)Reroll(s)[0]).ListResourceQuantity;
			// The same rolls again: one 1..100 die a resource type, in type order.
			UnityEngine.Random.InitState(seed);
			// Thirteen dice are drawn, one per resource type, and iron's is taken at its enum
			// value.
			int dice = Enumerable.Range(0, 13).Select(i => Dice.Range(1, 101)).ToList()[(int)ResourceType.Iron];
			// Example: a die of 10 gives 40 × 40 / 100 = 16 tons; a die of 49 gives 40 / 100 = 0
			// in integer division, so no iron is listed; above 50 nothing.
			int tons = dice <= 50 ? 40 * (50 - dice) / 100 : 0;
			// With no iron the list is empty, and string.Join gives an empty string.
			Assert.Equal(tons > 0 ? "Iron:" + tons : "", string.Join(" ", found.Select(q => q.ResourceType + ":" + q.Tons)));
		}

		// Oxygen, hydrogen and carbon get at least 10 tons; helium 15 to 20 whatever the formula.
		iron.Star = 0;
		foreach (ResourceType type in new[] { ResourceType.Oxygen, ResourceType.Helium })
		{
			Resource r = Data.Instance.Resources.Find(x => x.Type == type);
			// Star 100 passes every die, and rarity 10 gives at most 10 × 99 / 100 = 9 tons, below
			// both floors, so oxygen reads exactly 10 and helium 15 to 20.
			r.Star = 100;
			r.Rarity = 10;
		}
		HashSet<ResourceType> seen = new HashSet<ResourceType>();
		for (int i = 0; i < 100; i++)
		{
			foreach (ResourceQuantity q in ((StarInfo)Reroll(s)[0]).ListResourceQuantity)
			{
				seen.Add(q.ResourceType);
				Assert.InRange(q.Tons, q.ResourceType == ResourceType.Oxygen ? 10 : 15, q.ResourceType == ResourceType.Oxygen ? 10 : 20);
				// Nothing has been mined yet, so InitialTons equals Tons.
				Assert.Equal(q.Tons, q.InitialTons);
			}
		}
		// Only the two resources switched on ever appear.
		Assert.Equal(2, seen.Count);
	}
}
