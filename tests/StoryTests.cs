/*
 * Plays story features through clicks: seeded adventures, alien word translation and the tutorial
 * walked from a table of clicks, then checks tutorial stepping and how texts reload after a
 * language change. TravelToNewStar picks the nearest unexplored star and clicks its path. J26
 * plays TutorialClicks in order and expects each entry to move CurrentStep on by exactly one.
 */
using System.Linq;
using System.Text.RegularExpressions;
using AssemblyCSharp;
using SimpleJSON;
using UnityEngine;
using Xunit;

/// <summary>J23, J24, J26: adventures, the alien language and the tutorial; then their rules.</summary>
public class StoryTests
{
	static Player P { get { return GameplayManager.Instance.Player; } }

	static string Alien(string human)
	{
		// The alien spelling of a human word, from the game data.
		return Data.Instance.Words.Find(w => w.Human == human).Alien;
	}

	// The nearest unexplored star that is neither an objective nor a black hole: select it, travel.
	static void TravelToNewStar()
	{
		// Only active stars are listed, so a star's position in this list matches the "#" index of
		// its click path.
		var stars = View.Instance.GalaxyStars.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.GetComponent<Star>()).ToList();
		Star next = stars.Where(s => !s.IsExplored && !s.IsObjective && s.Type != SolarSystemType.BlackHole)
			.OrderBy(s => Vector3.Distance(s.RectTransform.anchoredPosition, P.CurrentStar.RectTransform.anchoredPosition)).First();
		Game.Click("CanvasStars/Galaxy/GalaxyStars/Star(Clone)#" + stars.IndexOf(next), 1);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 6);
		Assert.Equal(next, P.CurrentStar);
		// Arriving at a new star opens an adventure.
		Assert.Equal("AdventureView", View.Instance.CurrentView.name);
	}

	static void StartTutorial()
	{
		Game.Start(1);
		Host.LoadScene(3);
		Game.Click("Canvas/Tutorial", 6);
		Assert.True(P.IsPlayingTutorial);
	}

	static void SetLanguage(Language language)
	{
		GameplayManager.Instance.Parameters.Language = language;
		// After the setting changes, the refresh reloads the texts on screen.
		GameplayManager.Instance.RefreshLanguageInGame();
	}

	static string Tutorial(string lang, int i)
	{
		// Entry i of the tutorial JSON of that language is the expected text.
		return JSON.Parse(Resources.Load<TextAsset>("Text/" + lang + "/tutorial").text)[i].Value;
	}

	[Fact]
	public void J23_Adventures()
	{
		// Seed 8: "Aliens offer [water] for [peace]", then "A dead [ship] drifts near a [star]".
		Game.Start(5, 8);
		Host.Run(6);
		TravelToNewStar();
		// Bracketed words stay alien until the player knows them.
		Assert.Equal("Aliens offer " + Alien("water") + " for " + Alien("peace") + ".", AdventureView.Instance.ui.Text.text);
		int oxygen = P.Oxygen;
		Game.Click("Canvas/AdventureView/PopupAdventure/Choices/Choice(Clone)#0", 1);
		Assert.Contains("water", P.ListKnownWords);
		// The first choice teaches "water" and adds 20 oxygen, capped at 100: 90 becomes 100.
		Assert.Equal(Mathf.Min(100, oxygen + 20), P.Oxygen);
		SetLanguage(Language.fr);
		// Once known, a word is translated into the current language ("eau" in French); an unknown
		// one stays alien.
		Assert.Equal("eau " + Alien("peace"), AlienDictionnary.Instance.TranslateGamePhrase("[water] [peace]"));
		Game.Click("CanvasModal/ModalPanelPopup/PopupResult/Close", 1);
		Assert.Equal("SolarSystemView", View.Instance.CurrentView.name);

		Game.Click("Canvas/MainView/MainButtons/GalaxyButton", 1);
		TravelToNewStar();
		Assert.True(P.SpaceShip.GetTechnology(TechnologyType.Drill).IsWorking);
		Game.Click("Canvas/AdventureView/PopupAdventure/Choices/Choice(Clone)#0", 1);
		// This adventure's first choice breaks the drill and teaches SolarSails.
		Assert.False(P.SpaceShip.GetTechnology(TechnologyType.Drill).IsWorking);
		Assert.Contains(TechnologyType.SolarSails, P.ListKnownTechnologies);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J24_AlienLanguage()
	{
		Game.Start(5);
		Host.Run(1);
		// Two pairs of letters, a hyphen in one word of seven before the last pair; races three pairs.
		Assert.All(Data.Instance.Words, w => Assert.Matches("^[A-Z]{2}-?[A-Z]{2}$", w.Alien));
		Assert.All(Data.Instance.AlienRaces, r => Assert.Matches("^[A-Z]{4}-?[A-Z]{2}$", r.RaceName));

		P.ListKnownWords.Add("fire");
		// Only bracketed words are translated: a known one shows plain, an unknown one alien, and
		// unbracketed words stay as written.
		Assert.Equal("fire: " + Alien("water") + ", water, fire", AlienDictionnary.Instance.TranslateGamePhrase("[fire]: [water], water, fire"));
		Assert.Empty(Host.Errors);
	}

	// The clicks that move each tutorial step on, from step 0 ('|' between clicks of one step; none where
	// the galaxy's scroll moves it on).
	const string Next = "Canvas/TutorialView/PopupTutorial/Next", Main = "Canvas/MainView/MainButtons/",
		Cargo = "Canvas/SpaceShipView/Models/SpaceShipNomad(Clone)/Cargo/", Menu = "Canvas/ContextuelTechnologyMenu/",
		Station = "Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#1|Canvas/SolarSystemView/PanelOrbit/Orbit";
	static readonly string[] TutorialClicks =
	{
		Next, Station, "CanvasModal/ModalPanelPopup/Popup/Close", Main + "SpaceShipButton", Next,
		Cargo + "Slot7/TechnologyItem(Clone)", Menu + "Repair", Next, Next, Next, Next, Next, Next, Next,
		Main + "SolarSystemButton", Station, "Canvas/SpaceStationView/Deliver", Next, Next, Next, "", Next,
		"CanvasModal/ModalPanelPopup/PopupResult/Close", Main + "SpaceShipButton", "Canvas/SpaceShipView/Panel/Technology",
		Next, Cargo + "Slot6", Next, Next, Next, Cargo + "Slot9/TechnologyItem(Clone)", Menu + "Dismantle",
		Cargo + "Slot3", Cargo + "Slot4", Next, "CanvasModal/ModalPanelPopup/PopupTechnology/Bars/TechnologyBar(Clone)#5/Build|" + Next,
		Next, Next, Next, "CanvasStars/Galaxy/GalaxyStars/Star(Clone)#1", "Canvas/GalaxyView/PopupStar/Travel",
	};

	[Fact]
	public void J26_Tutorial()
	{
		StartTutorial();
		TutorialView tutorial = TutorialView.Instance;
		foreach (string clicks in TutorialClicks)
		{
			int step = tutorial.CurrentStep;
			// RemoveEmptyEntries makes an empty entry click nothing and just wait.
			foreach (string path in clicks.Split('|', System.StringSplitOptions.RemoveEmptyEntries))
			{
				Game.Click(path, 1);
			}
			// Up to ten seconds are allowed for the step to move on.
			for (int i = 0; i < 10 && tutorial.CurrentStep == step; i++)
			{
				Host.Run(1);
			}
			Assert.Equal(step + 1, tutorial.CurrentStep);
			// Step 15's Orbit reached the start star's station.
			if (step == 16)
			{
				Assert.Equal("SpaceStationView", View.Instance.CurrentView.name);
			}
		}
		Assert.True(P.SpaceShip.GetTechnology(TechnologyType.SpaceFolder).IsWorking);
		Assert.False(P.IsPlayingTutorial);
		Assert.False(tutorial.gameObject.activeSelf);
		Canvas[] canvases = { View.Instance.Canvas, View.Instance.CanvasStars, View.Instance.CanvasModal };
		// The true argument includes inactive buttons; the tutorial must leave every button
		// enabled.
		Assert.All(canvases.SelectMany(c => c.GetComponentsInChildren<UnityEngine.UI.Button>(true)), b => Assert.True(b.enabled, b.name));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NextStepAdvancesOnlyOnTheCurrentIndex()
	{
		StartTutorial();
		TutorialView tutorial = TutorialView.Instance;
		// StartTutorial leaves the tutorial at step 1; NextStep only advances when passed the
		// current index.
		Assert.Equal(1, tutorial.CurrentStep);
		tutorial.NextStep(0);
		tutorial.NextStep(2);
		Assert.Equal(1, tutorial.CurrentStep);
		tutorial.NextStep(1);
		Assert.Equal(2, tutorial.CurrentStep);
		// Step 2 shows tutorial text 1 in the tooltip.
		Assert.Equal(Tutorial("en", 1), tutorial.ui.TooltipTutorial.Description.text);
	}

	[Fact]
	public void ReadTextRereadsTheLastTextAfterALanguageChange()
	{
		StartTutorial();
		TutorialView tutorial = TutorialView.Instance;
		Assert.Equal(Tutorial("en", 0), tutorial.ui.PopupTutorial.Description.text);
		SetLanguage(Language.fr);
		Assert.Equal(Tutorial("fr", 0), tutorial.ui.PopupTutorial.Description.text);
		Game.Click("Canvas/TutorialView/PopupTutorial/Next", 1);
		SetLanguage(Language.de);
		// After Next, a language change rereads the tooltip's text 1 in the new language.
		Assert.Equal(Tutorial("de", 1), tutorial.ui.TooltipTutorial.Description.text);
		Assert.Empty(Host.Errors);
	}
}
