/*
 * Drives the title flow the way a player would. Game starts, restarts and clicks objects by their
 * hierarchy path. Host advances time, presses keys, and exposes the active scene index and a list
 * of recorded events such as music and URL requests. The tests then check the scene, the shared
 * GameplayManager state, label texts and fonts, comparing against the JSON resources under Text/
 * that the game localises from. Every test starts the game itself, and two of them write the save
 * file to change what Continue and New Game do.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J01-J07: the start, the title, its options and the intro, from where a player starts them; then their rules.</summary>
public class TitleTests
{
	/// <summary>
	/// The property re-reads Instance on every use, so after Game.Restart it returns whichever
	/// instance is current.
	/// </summary>
	static GameplayManager Gm { get { return GameplayManager.Instance; } }

	static string TextOf(string path)
	{
		// GameObject.Find only returns active objects, so the label must be shown when this is
		// called.
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	static JSONNode File(string name)
	{
		// The name is relative to Resources/Text and has no extension, so "fr/interface" loads
		// Text/fr/interface.
		return JSON.Parse(Resources.Load<TextAsset>("Text/" + name).text);
	}

	static string Desc(string key)
	{
		// Gives the text the game's own dictionary resolves for a key in the current language, so
		// it can be compared with what a popup shows.
		return LanguageDictionary.Instance.GetInterfaceDesc(key);
	}

	// Every keyed label, shown or not, holds its key's text from the language's interface file.
	static void AssertTexts(string lang)
	{
		JSONNode file = File(lang + "/interface");
		// FindObjectsOfTypeAll also returns inactive objects, which is why hidden labels are
		// checked as well.
		foreach (LanguageDictionaryItem item in Resources.FindObjectsOfTypeAll<LanguageDictionaryItem>())
		{
			// Stops a key that is absent from the file from passing against a label that is also
			// empty.
			Assert.NotEqual("", file[item.Key]["desc"].Value);
			Assert.Equal(file[item.Key]["desc"].Value, item.GetComponent<Text>().text);
		}
	}

	static void AssertFont(string name)
	{
		// Inactive labels are included, so every Text must switch font, not only the visible ones.
		Assert.All(Resources.FindObjectsOfTypeAll<Text>(), t => Assert.Equal(name, t.font.name));
	}

	static void WithSteamLanguage(string language, Action test)
	{
		// The value is null when the variable is unset, and restoring null removes the variable
		// again, so the environment is left as it was found.
		string kept = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
		Environment.SetEnvironmentVariable("STEAM_LANGUAGE", language);
		try { test(); }
		finally { Environment.SetEnvironmentVariable("STEAM_LANGUAGE", kept); }
	}

	[Fact]
	public void J01_BootToTheTitle()
	{
		WithSteamLanguage("french", () =>
		{
			// Booting from scene index 0 and running half a second must move the game to the
			// title, scene 1, by itself.
			Game.Start(0);
			Host.Run(0.5f);
			Assert.Equal(1, Host.Scene);
			Assert.Contains("music TitleMusic", Host.Records);
			Assert.Equal(Language.fr, Gm.Parameters.Language);
			AssertTexts("fr");
			Assert.Equal("v" + Gm.Parameters.Version, TextOf("Canvas/Version"));
			// With no save file yet, Continue must stay disabled.
			Assert.False(GameObject.Find("Canvas/Menu/Continue").GetComponent<Button>().interactable);

			// Next launch: the saved language wins over Steam's, and the save file enables Continue.
			System.IO.File.WriteAllText(SaveManager.SaveFilePath, "{}");
			Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "german");
			Game.Restart(0);
			Host.Run(0.5f);
			Assert.Equal(Language.fr, Gm.Parameters.Language);
			Assert.True(GameObject.Find("Canvas/Menu/Continue").GetComponent<Button>().interactable);
		});
	}

	[Fact]
	public void J02_ChangeLanguage()
	{
		Game.Start(1);
		Game.Click("Canvas/Menu/Languages");
		Game.Click("Canvas/LanguagesPanel/Russian");
		Assert.Null(GameObject.Find("Canvas/LanguagesPanel"));
		AssertTexts("ru");
		AssertFont("Russian");

		// The Russian choice must survive a restart, not just hold for the running session.
		Game.Restart(0);
		Host.Run(0.5f);
		Assert.Equal(Language.ru, Gm.Parameters.Language);
		AssertTexts("ru");
		AssertFont("Russian");

		Game.Click("Canvas/Menu/Languages");
		Game.Click("Canvas/LanguagesPanel/English");
		AssertTexts("en");
		AssertFont("Normal");
	}

	[Fact]
	public void J03_Options()
	{
		Game.Start(1);
		Host.Run(2);
		// The two sources are captured once and checked after Cancel, so the restored volumes are
		// read from these same sources.
		AudioSource music = Audio.Instance.CurrentAudioSource, fx = SoundReference.Instance.AudioSource;
		Game.Click("Canvas/Menu/Options");
		GameObject.Find("Canvas/PopupOptions/MusicSlider").GetComponent<Slider>().value = 0.25f;
		GameObject.Find("Canvas/PopupOptions/SoundSlider").GetComponent<Slider>().value = 0.5f;
		Assert.Equal(0.25f, music.volume);
		Assert.Equal(0.5f, fx.volume);
		Game.Click("Canvas/PopupOptions/Music");
		Game.Click("Canvas/PopupOptions/Sound");
		Assert.True(music.mute && fx.mute);
		// Next from English lands on Russian and applies at once, before any Apply.
		Game.Click("Canvas/PopupOptions/LanguageNext");
		Assert.Equal(Language.ru, Gm.Parameters.Language);

		// Cancel undoes every change made in the popup: both volumes go back to 1, both mutes go
		// off, and the language returns to English with its texts.
		Game.Click("Canvas/PopupOptions/Cancel");
		Assert.Null(GameObject.Find("Canvas/PopupOptions"));
		Assert.Equal(1f, music.volume);
		Assert.Equal(1f, fx.volume);
		Assert.False(music.mute || fx.mute);
		Assert.Equal(Language.en, Gm.Parameters.Language);
		AssertTexts("en");

		Game.Click("Canvas/Menu/Options");
		GameObject.Find("Canvas/PopupOptions/MusicSlider").GetComponent<Slider>().value = 0.25f;
		// Only Apply writes the volume to PlayerPrefs under MusicVolume.
		Game.Click("Canvas/PopupOptions/Apply");
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
	}

	[Fact]
	public void J04_StartContinueQuit()
	{
		Game.Start(1);
		Game.Click("Canvas/Menu/Facebook");
		Assert.Contains("url https://www.facebook.com/examplegamepage", Host.Records);
		Game.Click("Canvas/Menu/QuickGame", 0.15f);
		Assert.Equal(4, Host.Scene);
		// Quick Game skips the intro and reaches scene 4 as a fresh game rather than a loaded one.
		Assert.False(Gm.Player.IsLoadingGame);

		System.IO.File.WriteAllText(SaveManager.SaveFilePath, "{}");
		Game.Restart(1);
		Game.Click("Canvas/Menu/NewGame");
		// With a save present, New Game asks for confirmation first: Cancel keeps scene 1 and Ok
		// moves to scene 2.
		Assert.Equal(Desc("newGameDeleteProgress"), TextOf("Canvas/PopupConfirm/Description"));
		Game.Click("Canvas/PopupConfirm/Cancel");
		Assert.Equal(1, Host.Scene);
		Game.Click("Canvas/Menu/NewGame");
		Game.Click("Canvas/PopupConfirm/Ok");
		Assert.Equal(2, Host.Scene);

		Game.Restart(1);
		Game.Click("Canvas/Menu/Continue", 0.15f);
		Assert.Equal(4, Host.Scene);
		// Continue reaches the same scene 4 as Quick Game but is flagged as loading a save.
		Assert.True(Gm.Player.IsLoadingGame);

		Game.Restart(1);
		Game.Click("Canvas/Menu/Quit");
		Assert.Equal(Desc("confirmQuit"), TextOf("Canvas/PopupConfirm/Description"));
		// Nothing is recorded as quit until the player confirms.
		Assert.DoesNotContain("quit", Host.Records);
		Game.Click("Canvas/PopupConfirm/Ok");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void J05_IntroStory()
	{
		Game.Start(1);
		Game.Click("Canvas/Menu/Languages");
		Game.Click("Canvas/LanguagesPanel/German");
		Game.Click("Canvas/Menu/NewGame");
		// Escape after New Game leaves the player on the title; the second New Game reaches the
		// intro.
		Host.Press(KeyCode.Escape);
		Host.Run(0.1f);
		Assert.Equal(1, Host.Scene);
		Game.Click("Canvas/Menu/NewGame");
		Assert.Equal(2, Host.Scene);
		Assert.Contains("music IntroMusic", Host.Records);
		JSONNode intro = File("intro");
		// Each of the six tooltip pages must show the German text of the matching intro entry, and
		// each click advances one page.
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(intro[i]["text"]["de"].Value, TextOf("Canvas/ToolTip/Text"));
			Game.Click("Canvas/ToolTip");
		}
		Assert.Null(GameObject.Find("Canvas/ToolTip"));

		// The zoom-out ends on the video, whose last subtitle ends in the game choice.
		Host.Run(20);
		Assert.Equal(File("introVideo")[4]["text"]["de"].Value, TextOf("Canvas/Panel/Video/Subtitle"));
		Host.Run(4);
		Assert.Equal(3, Host.Scene);
	}

	[Fact]
	public void J06_IntroVideoSubtitles()
	{
		Game.Start(1);
		Game.Click("Canvas/Menu/NewGame");
		// Skip drops the remaining tooltips; the title music stops and the video's sound and movie
		// take over.
		Game.Click("Canvas/Skip", 7);
		Assert.False(Audio.Instance.CurrentAudioSource.isPlaying);
		Assert.Contains("music IntroVideoSound", Host.Records);
		IntroSceneVideo video = GameObject.Find("Canvas/Panel/Video").GetComponent<IntroSceneVideo>();
		Assert.True(((MovieTexture)video.GetComponent<Renderer>().material.mainTexture).isPlaying);

		JSONNode subtitles = File("introVideo");
		// The text clears between subtitles: entry 2 shows now, is blank 4 seconds later, and
		// entry 3 shows 2 seconds after that.
		Assert.Equal(subtitles[2]["text"]["en"].Value, video._text.text);
		Host.Run(4);
		Assert.Equal("", video._text.text);
		Host.Run(2);
		Assert.Equal(subtitles[3]["text"]["en"].Value, video._text.text);

		// Clicking the video skips straight to the game choice, scene 3.
		Game.Click("Canvas/Panel/Video", 0.1f);
		Assert.Equal(3, Host.Scene);
	}

	[Fact]
	public void J07_GameChoiceAndLoading()
	{
		Game.Start(1);
		foreach (bool tutorial in new[] { true, false })
		{
			// Reloading scene 3 on each pass lets both buttons go through identical checks.
			Host.LoadScene(3);
			Game.Click(tutorial ? "Canvas/Tutorial" : "Canvas/Play", 0.15f);
			Assert.Equal(4, Host.Scene);
			float loading = Time.time;
			Host.Run(0.5f);
			Assert.Contains("scene 5 loaded", Host.Records);
			Assert.Equal(tutorial, Gm.Player.IsPlayingTutorial);
			// StartTime must fall between reaching the loading screen and half a second later.
			Assert.InRange(Gm.Player.StartTime, loading, Time.time);
		}
	}

	//------------------------------------------------ the rules these jobs rest on

	static void Arrow(string name, string label, string expected)
	{
		Game.Click("Canvas/PopupOptions/" + name);
		Assert.Equal(expected, GameObject.Find("Canvas/PopupOptions/" + label).GetComponent<Text>().text);
	}

	[Fact]
	public void OptionArrowsWrapAround()
	{
		Game.Start(1);
		Game.Click("Canvas/Menu/Options");
		// Steps go one way and straight back, so each label returns to a neighbour; for example
		// Previous from 1024 x 768 gives 1920 x 1080.
		Arrow("ResolutionNext", "Resolution", "1024 x 768");
		Arrow("ResolutionPrevious", "Resolution", "1920 x 1080");
		Arrow("QualityPrevious", "Quality", Desc("highQuality"));
		Arrow("QualityNext", "Quality", Desc("normalQuality"));
		// The language starts at English: Previous gives Français, then Español, and Next returns
		// to Français, with the game language following the label.
		Arrow("LanguagePrevious", "Language", "Français");
		Arrow("LanguagePrevious", "Language", "Español");
		Arrow("LanguageNext", "Language", "Français");
		Assert.Equal(Language.fr, Gm.Parameters.Language);
	}

	[Theory]
	[InlineData("russian", Language.ru)]
	[InlineData("spanish", Language.es)]
	[InlineData("klingon", Language.en)]
	public void SteamLanguageMapsToTheGameLanguage(string steam, Language expected)
	{
		WithSteamLanguage(steam, () =>
		{
			Game.Start(1);
			Assert.Equal(expected, Gm.Parameters.Language);
		});
	}

	[Fact]
	public void ShowPopupFallsBackToTheTextForAMissingKey()
	{
		Game.Start(1);
		// The popup and view are built by hand, so only ShowPopup's lookup is under test.
		Popup popup = Scenes.Child<Popup>(null, "Popup");
		popup.Description = Scenes.Label(popup.transform, "Description");
		View view = Scenes.Child<View>(null, "View2");
		view.IsMainMenu = true;
		view.Popup = popup;

		// A string that is a key shows its localised text, while any other string is shown
		// unchanged.
		view.ShowPopup("repairCompleted");
		Assert.Equal(Desc("repairCompleted"), popup.Description.text);
		Assert.NotEqual("repairCompleted", popup.Description.text);
		view.ShowPopup("Already localized.");
		Assert.Equal("Already localized.", popup.Description.text);
	}
}
