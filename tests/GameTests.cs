/*
 * Plays whole sessions, from the menu scene or from a new game, and checks the player, the UI it
 * drives and the lines Host records for music, sounds and achievements. The rule tests then call
 * GameplayManager's gauge methods and read Player's starting values directly. The save tests
 * reduce a star's solar system and the cargo to strings with SolarSystemOf and SlotsOf, relaunch
 * with Game.Restart on the same save folder, and compare the strings after Continue. The helpers
 * wait by running frames, so an assert made after a click holds only once the given seconds have
 * passed.
 */
using System;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J08, J09, J25: new game, save and continue, gauges, game over and pause; then their rules.</summary>
public class GameTests
{
	const string Stars = "CanvasStars/Galaxy/GalaxyStars/Star(Clone)#";
	const string Pause = "CanvasModal/ModalPanelPopup/PausePanel/";
	const string Confirm = "CanvasModal/ModalPanelPopup/PopupConfirm/";

	static GameplayManager Gm { get { return GameplayManager.Instance; } }
	static Player P { get { return Gm.Player; } }

	// Frames until the opening flight is over (the main buttons shown), at most 10 s.
	static void UntilButtons()
	{
		// Stops early once the galaxy button is visible; the assert after it fails the test if it
		// never shows.
		for (int i = 0; i < 20 && !MainView.Instance.GalaxyButtonVisibility; i++)
		{
			Host.Run(0.5f);
		}
		Assert.True(MainView.Instance.GalaxyButtonVisibility);
	}

	static void NewGame()
	{
		Game.Start(5);
		UntilButtons();
	}

	static void Travel(int star)
	{
		Game.Click(Stars + star);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 2f);
		// A trip only counts as done when the player sits at the clicked star.
		Assert.Same(Gm.Player.CurrentStar, GalaxyView.Instance.Stars[star]);
	}

	// What can be compared across a save: the star's spatial objects with their resources.
	static string SolarSystemOf(Star star)
	{
		// Each object becomes Type/Index, followed by :ResourcexTons pairs joined by commas when
		// it holds resources; objects are joined by semicolons.
		return string.Join(";", star.ListSpatialObjectInfos.Select(i => i.Type + "/" + i.Index + (i is IHasResources h
			? ":" + string.Join(",", h.ListResourceQuantity.Select(r => r.ResourceType + "x" + r.Tons)) : "")));
	}

	static string SlotsOf(SpaceShip ship)
	{
		// One entry per cargo slot in slot order: - for empty, Type:IsWorking for a technology,
		// ResourcexTons for a resource; a child that is neither would throw on the ResourceItem
		// lookup.
		return string.Join(";", ship.ui.ListEmptySlot.Select(s => s.transform.childCount == 0 ? "-"
			: s.transform.GetChild(0).GetComponent<TechnologyItem>() is TechnologyItem t && t != null ? t.Technology.Type + ":" + t.IsWorking
			: s.transform.GetChild(0).GetComponent<ResourceItem>().Resource.Type + "x" + s.transform.GetChild(0).GetComponent<ResourceItem>().Tons));
	}

	static string[] Floating(Transform values)
	{
		// Inactive values are included, so a floating value is listed until it is removed.
		return values.GetComponentsInChildren<TextValue>(true).Select(t => t.GetComponent<Text>().text).ToArray();
	}

	static string Achievement(AchievementType type)
	{
		return "achievement " + Data.Instance.Achievements.Find(a => a.Type == type).SteamID + " stored";
	}

	[Fact]
	public void J08_NewGame()
	{
		// Scene 1 is the menu; QuickGame loads scene 5, the game.
		Game.Start(1);
		Game.Click("Canvas/Menu/QuickGame", 1f);
		Assert.Equal(5, Host.Scene);
		Assert.False(MainView.Instance.GalaxyButtonVisibility);

		GalaxyView galaxy = GalaxyView.Instance;
		// The walk's 253 stars, the far black hole, then the yellow objective last.
		Assert.Equal(Gm.PositionYellowObjective + 1, galaxy.Stars.Count);
		// CountStar + 3 is the far black hole's index.
		Assert.Equal(SolarSystemType.BlackHole, galaxy.Stars[galaxy.CountStar + 3].Type);
		Assert.Same(galaxy.Stars[0], P.CurrentStar);
		Assert.True(P.CurrentStar.IsExplored);
		Assert.Equal(SolarSystemType.RedDwarf, P.CurrentStar.Type);
		Assert.NotEmpty(P.CurrentStar.ListSpatialObjectInfos);
		// For each objective: exactly one flagged star, at its Position index, of the given type,
		// with its map mark on the star.
		foreach ((int index, Func<Star, bool> flag, SolarSystemType type, RectTransform mark) in new[]
		{
			(Gm.PositionBlueObjective, (Func<Star, bool>)(s => s.IsBlueObjective), SolarSystemType.NeutronStar, View.Instance.BlueObjective),
			(Gm.PositionGreenObjective, s => s.IsGreenObjective, SolarSystemType.YellowDwarf, View.Instance.GreenObjective),
			(Gm.PositionRedObjective, s => s.IsRedObjective, SolarSystemType.RedDwarf, View.Instance.RedObjective),
			(Gm.PositionYellowObjective, s => s.IsYellowObjective, SolarSystemType.YellowDwarf, View.Instance.YellowObjective),
		})
		{
			Assert.Equal(new[] { index }, galaxy.Stars.Where(flag).Select(s => s.Index));
			Assert.Equal(type, galaxy.Stars[index].Type);
			Assert.Equal(galaxy.Stars[index].RectTransform.anchoredPosition, mark.anchoredPosition);
		}

		Assert.Equal(SpaceShipType.Nomad, P.SpaceShip.Type);
		Assert.NotEmpty(P.SpaceShip.InitialTechnologies);
		Assert.All(P.SpaceShip.InitialTechnologies, t => Assert.True(P.HasWorkingTechnology(t)));
		Assert.Equal(new[] { 100, 100, 100 }, new[] { P.Fuel, P.Oxygen, P.Hull });
		// The gauge texts show the same 100s as the values.
		Assert.Equal(new[] { "100", "100", "100" }, new[] { View.Instance.GaugeFuel, View.Instance.GaugeOxygen, View.Instance.GaugeHull }.Select(g => g.ui.Text.text));
		Assert.Contains("music GameplayMusic", Host.Records);

		UntilButtons();
		Assert.True(MainView.Instance.ui.GalaxyButtonAnimator.GetBool("IsShowed"));
		Assert.Empty(Host.Errors);

		// A star takes the rarest type its roll reaches, whatever the order of the types.
		Func<SolarSystemType[]> roll = () =>
		{
			// Clearing and reseeding with 1 make both calls start from the same state, so only the
			// order of Data's solar-system types differs between them.
			galaxy.Stars.Clear();
			UnityEngine.Random.InitState(1);
			galaxy.CreateGalaxy();
			return galaxy.Stars.Select(s => s.Type).ToArray();
		};
		SolarSystemType[] types = roll();
		Data.Instance.SolarSystems.Reverse();
		Assert.Equal(types, roll());
	}

	[Fact]
	public void J09_SaveAndContinue()
	{
		NewGame();
		// Seven tons of iron to find again in the cargo after loading.
		P.SpaceShip.AddResource(ResourceType.Iron, 7, true);
		// An explored star: the arrival saves at once, out of orbit.
		GalaxyView.Instance.Stars[1].IsExplored = true;
		Travel(1);
		// The save animation is playing once the ship arrives.
		Assert.True(MainView.Instance.ui.ProgressSaved.GetCurrentAnimatorStateInfo(0).IsName("ProgressSaved"));
		string system = SolarSystemOf(GalaxyView.Instance.Stars[1]), slots = SlotsOf(P.SpaceShip);
		int[] gauges = { P.Fuel, P.Oxygen, P.Hull };
		int count = GalaxyView.Instance.Stars.Count;
		// The trip used fuel, so a fresh 100 could not pass for the saved value.
		Assert.True(gauges[0] < 100);
		Assert.Contains("Iron", slots);

		// Restart keeps the save folder, so Continue finds the file written on arrival.
		Game.Restart(1);
		Game.Click("Canvas/Menu/Continue", 2f);
		Assert.Equal(5, Host.Scene);
		Assert.True(P.IsLoadingGame);
		Assert.Equal(count, GalaxyView.Instance.Stars.Count);
		Assert.Same(GalaxyView.Instance.Stars[1], P.CurrentStar);
		// Only the start star and the one travelled to are explored after loading.
		Assert.Equal(new[] { 0, 1 }, GalaxyView.Instance.Stars.Where(s => s.IsExplored).Select(s => s.Index));
		Assert.Equal(system, SolarSystemOf(P.CurrentStar));
		Assert.Equal(gauges, new[] { P.Fuel, P.Oxygen, P.Hull });
		Assert.Equal(gauges[0].ToString(), View.Instance.GaugeFuel.ui.Text.text);
		Assert.Equal(SpaceShipType.Nomad, P.SpaceShip.Type);
		Assert.Equal(slots, SlotsOf(P.SpaceShip));
		// A loaded game has no opening flight.
		Assert.True(MainView.Instance.GalaxyButtonVisibility);
		// Not in orbit: orbiting the star is charged.
		Game.Click(Stars + P.CurrentStar.transform.GetSiblingIndex(), 1);
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#0");
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit");
		// Orbiting costs the spatial-object fuel and oxygen, taken from the saved gauges.
		Assert.Equal(new[] { gauges[0] - Gm.ComputeFuelConsumptionTravelToSpatialObject(), gauges[1] - Gm.ComputeOxygenConsumptionTravelToSpatialObject() }, new[] { P.Fuel, P.Oxygen });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J25_GaugesGameOverPause()
	{
		NewGame();
		Host.Press(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.True(MainView.Instance.ui.PausePanel.IsVisible);
		// The build label is v followed by Parameters.Version.
		Assert.Equal("v" + Gm.Parameters.Version, MainView.Instance.ui.NumeroBuild.text);
		Host.Press(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.False(MainView.Instance.ui.PausePanel.IsVisible);

		// A cancelled give-up leaves the game playable: the next arrival opens its adventure.
		Host.Press(KeyCode.Escape);
		Host.Run(0.2f);
		Game.Click(Pause + "GiveUp");
		Assert.True(View.Instance.PopupConfirm.IsVisible);
		Game.Click(Confirm + "Close");
		// Closing the confirmation cancels the give-up.
		Assert.Equal(GameOverType.None, P.GameOver);
		Host.Press(KeyCode.Escape);
		Host.Run(0.2f);
		Travel(1);
		// Stars[1] is a first visit here, unlike in J09, and arriving opens the adventure view.
		Assert.Same(View.Instance.AdventureView.transform, View.Instance.CurrentView);

		Host.Press(KeyCode.Escape);
		Host.Run(0.2f);
		Game.Click(Pause + "GiveUp");
		Game.Click(Confirm + "Ok");
		Assert.Equal(GameOverType.GiveUp, P.GameOver);
		// A give-up adds one ending under Endings.
		Assert.Equal(1, View.Instance.Endings.childCount);
		Host.Run(1);
		// A second later, the last music started is the game-over music.
		Assert.Equal("music GameOverMusic", Host.Records.Last(r => r.StartsWith("music ")));
		Assert.Empty(Host.Errors);
	}

	//------------------------------------------------ rules: gauges

	[Fact]
	public void J25_GaugesStayWithin0To100AndReturnTheOverflow()
	{
		NewGame();
		P.Fuel = 90;
		// 90 + 25 = 115: the gauge stops at 100 and the 15 beyond it come back.
		Assert.Equal(15, Gm.ChangeFuel(25));
		Assert.Equal(100, P.Fuel);
		// A loss that stays above 0 returns 0: 100 - 30 = 70.
		Assert.Equal(0, Gm.ChangeOxygen(-30, false));
		Assert.Equal(70, P.Oxygen);
		// Hull 100 - 150 ends at 0 and still returns 0, so the part of a loss below 0 is not given
		// back; with false here, a hull at 0 brings no game over.
		Assert.Equal(0, Gm.ChangeHull(-150, false));
		Assert.Equal(0, P.Hull);
		Assert.Equal(GameOverType.None, P.GameOver);
		Gm.ChangeFuel(-150);
		Assert.Equal(0, P.Fuel);
		// Fuel at 0 ends the game as OutOfFuel.
		Assert.Equal(GameOverType.OutOfFuel, P.GameOver);
	}

	[Fact]
	public void J25_ClampedChangesShowTheirFloatingValue()
	{
		NewGame();
		// A loss clamped at 0 shows what was lost, as a clamped gain does.
		P.Fuel = 20;
		Gm.ChangeFuel(-30);
		// 20 - 30 stops at 0, so the value shows the 20 actually lost.
		Assert.Equal(new[] { "-20" }, Floating(View.Instance.GaugeFuelTextValues));
		P.Oxygen = 90;
		Gm.ChangeOxygen(25);
		// 90 + 25 stops at 100: +10.
		Assert.Equal(new[] { "+10" }, Floating(View.Instance.GaugeOxygenTextValues));
		Gm.ChangeHull(-30, 10);
		// A hull loss of 30 with 10 appears as three values of -10.
		Assert.Equal(new[] { "-10", "-10", "-10" }, Floating(View.Instance.GaugeHullTextValues));
		Host.Run(2f);
		// Two seconds later every floating hull value is gone.
		Assert.Empty(Floating(View.Instance.GaugeHullTextValues));
	}

	[Fact]
	public void J25_LowGaugeWarnsOnceAndBelow5UnlocksItsAchievement()
	{
		NewGame();
		string warning = "sound " + SoundReference.Instance.Warning.name;
		Gm.ChangeOxygen(-74);
		Host.Run(1f);
		// 100 - 74 = 26: no warning yet, though the bar already has the ColorProblem colour.
		Assert.Equal("26", View.Instance.GaugeOxygen.ui.Text.text);
		Assert.DoesNotContain(warning, Host.Records);
		Assert.Equal(RenderingReference.Instance.ColorProblem, View.Instance.GaugeOxygen.ui.PercentageBarImage.color);
		Gm.ChangeOxygen(-1);
		Gm.ChangeFuel(-80);
		Host.Run(1f);
		// Oxygen at 25 and fuel at 20 warn once each.
		Assert.Equal(2, Host.Records.Count(r => r == warning));
		Assert.DoesNotContain(Achievement(AchievementType.OxygenBelow5), Host.Records);
		Gm.ChangeOxygen(-20);
		Host.Run(1f);
		Assert.Equal(2, Host.Records.Count(r => r == warning));
		// 25 - 20 = 5: oxygen does not warn again, and its achievement unlocks at 5.
		Assert.Contains(Achievement(AchievementType.OxygenBelow5), Host.Records);
		// Fuel at 20 is not low enough for its achievement.
		Assert.DoesNotContain(Achievement(AchievementType.FuelBelow5), Host.Records);
	}

	//------------------------------------------------ rules: Player.Init and a loaded game

	[Fact]
	public void J08_InitSetsRangesFromTheShipsTechnologies()
	{
		NewGame();
		// The known technologies start as the ship's initial ones: the telescope but not the space
		// folder.
		Assert.Equal(P.SpaceShip.InitialTechnologies, P.ListKnownTechnologies);
		Assert.Contains(TechnologyType.Telescope, P.ListKnownTechnologies);
		Assert.DoesNotContain(TechnologyType.SpaceFolder, P.ListKnownTechnologies);
		// The 320 space-folder reach lies inside the 960 telescope reach, which the bands in
		// GalaxyTests rely on.
		Assert.Equal(960f, P.TelescopeRange);
		Assert.Equal(320f, P.SpaceFolderRange);
		Assert.Equal(1f, P.DrillCapacity);
		Assert.Equal(Vector3.one, View.Instance.TelescopeRange.localScale);
		// Every artifact starts unknown, in Data's order.
		Assert.Equal(Data.Instance.Artifacts.Select(a => a.Id), P.ListUnknownArtifacts);
		// 50 is also what a successful last chance at 100 leaves after halving in GalaxyTests.
		Assert.Equal(50, P.LastChance);
	}

	[Fact]
	public void J09_ALoadedGameKeepsItsFlagsAndCounters()
	{
		NewGame();
		// The values are changed straight on Player and saved by SaveGame, without any trip.
		P.IsSOSYellowViewed = true;
		P.CountVisitedStars = 7;
		P.LastChance = 12;
		P.LastChanceUsed = 2;
		P.ListKnownWords.Add("alien");
		P.ListUnknownArtifacts.RemoveAt(0);
		P.Fuel = 33;
		SaveManager.Instance.SaveGame();

		Game.Restart(1);
		Game.Click("Canvas/Menu/Continue", 2f);
		Assert.True(P.IsSOSYellowViewed);
		// The yellow arrow shows again from the loaded SOS flag.
		Assert.True(GalaxyView.Instance.ui.YellowArrow.gameObject.activeSelf);
		Assert.Equal(new[] { 7, 12, 2, 33 }, new[] { P.CountVisitedStars, P.LastChance, P.LastChanceUsed, P.Fuel });
		Assert.Equal(new[] { "alien" }, P.ListKnownWords);
		// The artifact removed before saving stays known: the first one is missing.
		Assert.Equal(Data.Instance.Artifacts.Skip(1).Select(a => a.Id), P.ListUnknownArtifacts);
		// After loading, the telescope range is 960 again, as in a new game.
		Assert.Equal(960f, P.TelescopeRange);
		Assert.Empty(Host.Errors);
	}
}
