/*
 * Builds each scene of the game in code. The Builders array holds one builder per scene index, and
 * Register hands each builder to Host under that index. Every builder first calls Begin, which
 * makes the font that Label gives to every Text, so Begin must run before any Label in a scene.
 * The helpers nest: Obj makes a named GameObject, Child adds a component to it, and Label and
 * Button build on Child, with Wire or ButtonArg attaching the click handlers. Scene 1 builds the
 * title menu and, through Options, its options popup; scenes 2 to 4 build the intro, the game
 * choice and the loading screen.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, made in code as the scene files would hold them: objects, components with
/// their inspector values, buttons wired to their handlers, blank placeholders for the art.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Null until the first Begin, and replaced by each later Begin. Label reads it at call time,
	/// so a Text keeps the font of the Begin that ran before it.
	/// </summary>
	static Font _font;

	/// <summary>
	/// The position in this array is the scene index given to Host.RegisterScene, so reordering it
	/// changes which builder a scene number runs; for example, index 1 is Scene1, the title menu.
	/// </summary>
	public static readonly Action[] Builders = { Scene0, Scene1, Scene2, Scene3, Scene4, Scene5.Build };

	public static void Register()
	{
		for (int i = 0; i < Builders.Length; i++)
		{
			Host.RegisterScene(i, Builders[i]);
		}
	}

	//------------------------------------------------ helpers

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// With a null parent the object stays at the scene root.
		if (parent != null)
		{
			// Passing false keeps the local position, rotation and scale as they are, rather than
			// adjusting them to hold the world position.
			go.transform.SetParent(parent, false);
		}
		// Objects made with active false, such as panels and popups, start hidden and are shown
		// later.
		go.SetActive(active);
		return go;
	}

	/// <summary>A child named name under parent (a root when parent is null) with a component T.</summary>
	public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// A Text in the scene's font. label: an interface key (lowerCamelCase), which a LanguageDictionaryItem
	/// shows, or else (capitalised, a sign) the text itself.
	/// </summary>
	public static Text Label(Transform parent, string name, string label = null)
	{
		Text t = Child<Text>(parent, name);
		t.font = _font;
		// The first character picks the mode. "newGame" is lowercase, so it becomes a dictionary
		// key; "Facebook", "<" and "English" are not lowercase, so they are shown as written.
		if (!string.IsNullOrEmpty(label) && char.IsLower(label[0]))
		{
			// The text itself is left unset here; the LanguageDictionaryItem holds the key for it.
			t.gameObject.AddComponent<LanguageDictionaryItem>().Key = label;
		}
		else
		{
			// A null or empty label gives an empty Text, which is filled at run time (Version,
			// Description, Subtitle).
			t.text = label ?? "";
		}
		return t;
	}

	/// <summary>Wires the button's onClick to the calls, as the inspector's persistent listeners.</summary>
	public static Button Wire(Button button, params UnityAction[] calls)
	{
		// Calls are added in the order given. The language buttons pass the setter first and
		// HideLanguagesPanel second.
		foreach (UnityAction call in calls)
		{
			// When no calls are passed, as ButtonArg does, the button gets no persistent listener
			// at all.
			button.onClick.AddPersistentListener(call);
		}
		return button;
	}

	/// <summary>A button with a "Text" label child, wired to the calls.</summary>
	public static Button Button(Transform parent, string name, string label, params UnityAction[] calls)
	{
		// The button's label lives in a child object named "Text", which Label fills from the
		// label argument.
		Button b = Child<Button>(parent, name);
		Label(b.transform, "Text", label);
		return Wire(b, calls);
	}

	// Inspector calls with a fixed argument (ChangeLanguage(1), StartGame(true)): the stand-in's persistent
	// calls take none, so these are runtime listeners.
	static Button ButtonArg(Transform parent, string name, string label, Action call)
	{
		// No calls are passed, so the runtime listener below is the button's only handler.
		Button b = Button(parent, name, label);
		// The lambda captures the Action, so its fixed argument, such as the -1 in
		// ChangeLanguage(-1), is bound when the scene is built.
		b.onClick.AddListener(() => call());
		return b;
	}

	/// <summary>
	/// Makes a blank asset with only its name set; nothing is loaded into it.
	/// </summary>
	public static T Asset<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	/// <summary>
	/// The length defaults to 120. The intro's video sound passes 20, the same as the length of the
	/// Show clip that plays alongside it.
	/// </summary>
	public static AudioClip Clip(string name, float length = 120)
	{
		return new AudioClip(name, length);
	}

	static void Begin()
	{
		// Each call makes a new "Normal" font, so every scene's Texts share one font object of
		// their own.
		_font = Asset<Font>("Normal");
	}

	//------------------------------------------------ 0 boot

	public static void Scene0()
	{
		Begin();
		// The boot scene holds only this component, pointed at "MainMenu" as the scene to load
		// next.
		Child<OSXFullScreen>(null, "OSXFullScreen").NextScene = "MainMenu";
	}

	//------------------------------------------------ 1 title

	public static void Scene1()
	{
		Begin();
		// One root object carries the game manager, the menu and the analytics manager together.
		GameObject root = Obj("MainMenu");
		GameplayManager gm = root.AddComponent<GameplayManager>();
		// A fresh Player with its field defaults is made each time this scene is built.
		gm.Player = new Player();
		// Parameters is a ScriptableObject, so it is made with CreateInstance. It starts at
		// version "1.0" with English as the language.
		gm.Parameters = ScriptableObject.CreateInstance<Parameters>();
		gm.Parameters.name = "Parameters";
		gm.Parameters.Version = "1.0";
		gm.Parameters.Language = Language.en;
		MainMenu menu = root.AddComponent<MainMenu>();
		menu.TitleMusic = Clip("TitleMusic");
		root.AddComponent<AnalyticsManager>();

		Child<Audio>(null, "Audio");
		// Both fonts go on RenderingReference: the normal font is the scene's shared one, and the
		// Russian font is a separate asset.
		RenderingReference rr = Child<RenderingReference>(null, "RenderingReference");
		rr.NormalFont = _font;
		rr.RussianFont = Asset<Font>("Russian");
		Child<LanguageDictionary>(null, "LanguageDictionary");
		Child<PopupManager>(null, "PopupManager");
		// The title's View (IsMainMenu: no game set-up, no music machine) and the effects player the options act on.
		Child<View>(null, "View").IsMainMenu = true;
		SoundReference sounds = Child<SoundReference>(null, "SoundReference");
		// The effects source and the listener sit on the SoundReference's own object.
		sounds.AudioSource = sounds.gameObject.AddComponent<AudioSource>();
		sounds.AudioListener = sounds.gameObject.AddComponent<AudioListener>();

		// menu.ui and the local ui are the same instance; the lines below fill its fields.
		MainMenu.UI ui = menu.ui = new MainMenu.UI();
		ui.CameraFx = Child<Camera>(null, "CameraFx");
		Transform canvas = Child<Canvas>(null, "Canvas").transform;
		// No label is given, so the version Text starts empty.
		ui.BuildNumber = Label(canvas, "Version");

		Transform menuButtons = Obj("Menu", canvas).transform;
		Button(menuButtons, "NewGame", "newGame", menu.NewGame);
		Button(menuButtons, "QuickGame", "quickGame", menu.QuickGame);
		// Only the Continue buttons, PC and mobile, are stored in ui; the other menu buttons are
		// reached only through their handlers.
		ui.ContinueButtonPC = Button(menuButtons, "Continue", "continue", menu.ContinueGame);
		Button(menuButtons, "Options", "options", menu.ShowOptionsPanelPC);
		Button(menuButtons, "Languages", "languages", menu.ShowLanguagesPanel);
		Button(menuButtons, "Credits", "credits", menu.ShowCredits);
		// Kept in a local so that ExcludeOnMobile can list its object.
		Button quit = Button(menuButtons, "Quit", "quit", menu.QuitGame);
		// "Facebook" and "Twitter" start with a capital, so they appear as literal text with no
		// dictionary key.
		Button(menuButtons, "Facebook", "Facebook", menu.ShowFacebook);
		Button(menuButtons, "Twitter", "Twitter", menu.ShowTwitter);
		ExcludeOnMobile exclude = canvas.gameObject.AddComponent<ExcludeOnMobile>();
		// The behaviour list is empty, so the Quit button's object is the only thing excluded.
		exclude.BehavoursToExclude = new MonoBehaviour[0];
		exclude.GameObjectsToExclude = new[] { quit.gameObject };

		// The phone layout's buttons and options panel.
		Transform mobile = Obj("Mobile", canvas, false).transform;
		// Built under "Mobile", which starts inactive.
		ui.ContinueButtonMobile = Button(mobile, "Continue", "continue", menu.ContinueGame);
		Button(mobile, "Options", "options", menu.ShowOptionsPanelMobile);
		// The options panel starts inactive, and its only button closes it again.
		ui.OptionsPanel = Obj("OptionsPanel", canvas, false).transform;
		Button(ui.OptionsPanel, "Close", "close", menu.HideOptionsPanelMobile);

		ui.LanguagesPanel = Obj("LanguagesPanel", canvas, false).transform;
		// Each language name starts with a capital, so it is shown as written. Each button sets
		// its language, then hides the panel.
		Button(ui.LanguagesPanel, "French", "Français", menu.SetFrenchLanguage, menu.HideLanguagesPanel);
		Button(ui.LanguagesPanel, "English", "English", menu.SetEnglishLanguage, menu.HideLanguagesPanel);
		Button(ui.LanguagesPanel, "Russian", "Русский", menu.SetRussianLanguage, menu.HideLanguagesPanel);
		Button(ui.LanguagesPanel, "German", "Deutsch", menu.SetGermanLanguage, menu.HideLanguagesPanel);
		Button(ui.LanguagesPanel, "Spanish", "Español", menu.SetSpanishLanguage, menu.HideLanguagesPanel);
		Button(ui.LanguagesPanel, "Close", "close", menu.HideLanguagesPanel);

		// The PC options popup is built on the same canvas.
		ui.PopupOptions = Options(canvas, menu);

		// The confirm popup starts hidden. Its Description has no label, so its text comes at run
		// time.
		PopupConfirm confirm = ui.PopupConfirmAction = Child<PopupConfirm>(canvas, "PopupConfirm", false);
		confirm.Description = Label(confirm.transform, "Description");
		confirm.ValidateButton = Button(confirm.transform, "Ok", "yes", confirm.Confirm);
		confirm.EscapeButton = Button(confirm.transform, "Cancel", "no", confirm.Hide);

		Popup credits = ui.PopupCredits = Child<Popup>(canvas, "PopupCredits", false);
		// The credits text comes from the "creditsText" key.
		credits.Description = Label(credits.transform, "Description", "creditsText");
		credits.EscapeButton = Button(credits.transform, "Close", "close", credits.Hide);
	}

	static PopupOptions Options(Transform canvas, MainMenu menu)
	{
		// The popup starts inactive.
		PopupOptions po = Child<PopupOptions>(canvas, "PopupOptions", false);
		Transform t = po.transform;
		PopupOptions.UI ui = po.ui = new PopupOptions.UI();
		po.MusicOn = Asset<Sprite>("MusicOn");
		po.MusicOff = Asset<Sprite>("MusicOff");
		po.SoundOn = Asset<Sprite>("SoundOn");
		po.SoundOff = Asset<Sprite>("SoundOff");
		po.CheckOn = Color.white;
		// Both colours are white, but CheckOff has alpha 0, so it is fully transparent.
		po.CheckOff = new Color(1, 1, 1, 0);

		Label(t, "Title", "options");
		// The language, quality and resolution Texts start empty. Each has a previous/next pair
		// that steps by -1 or 1 through ButtonArg.
		ui.LanguageText = Label(t, "Language");
		ButtonArg(t, "LanguagePrevious", "<", () => po.ChangeLanguage(-1));
		ButtonArg(t, "LanguageNext", ">", () => po.ChangeLanguage(1));
		ui.QualityText = Label(t, "Quality");
		ButtonArg(t, "QualityPrevious", "<", () => po.ChangeQuality(-1));
		ButtonArg(t, "QualityNext", ">", () => po.ChangeQuality(1));
		ui.ResolutionText = Label(t, "Resolution");
		ButtonArg(t, "ResolutionPrevious", "<", () => po.ChangeResolution(-1));
		ButtonArg(t, "ResolutionNext", ">", () => po.ChangeResolution(1));

		ui.MusicSlider = Child<Slider>(t, "MusicSlider");
		// Both sliders pass their new value to the volume setters as persistent listeners.
		ui.MusicSlider.onValueChanged.AddPersistentListener(po.SetMusicVolume);
		ui.SoundSlider = Child<Slider>(t, "SoundSlider");
		ui.SoundSlider.onValueChanged.AddPersistentListener(po.SetSoundVolume);
		// The Image is added to the button's own object. The ui keeps the Image, not the Button.
		ui.ButtonMusic = Button(t, "Music", "music", po.ToggleMusic).gameObject.AddComponent<Image>();
		ui.ButtonSound = Button(t, "Sound", "sound", po.ToggleSound).gameObject.AddComponent<Image>();
		// The Image is a child named "Check" under the FullScreen button; the next line builds the
		// same for SkipTravel.
		ui.FullScreenChek = Child<Image>(Button(t, "FullScreen", "fullScreen", po.ToggleFullScreen).transform, "Check");
		ui.SkipTravelAnimationCheck = Child<Image>(Button(t, "SkipTravel", "skipTravelAnimation", po.ToggleSkipTravelAnimation).transform, "Check");

		// Apply and Cancel each run the popup's handler first, then hide the PC options panel.
		po.ValidateButton = Button(t, "Apply", "apply", po.Apply, menu.HideOptionsPanelPC);
		po.EscapeButton = Button(t, "Cancel", "cancel", po.Cancel, menu.HideOptionsPanelPC);
		return po;
	}

	//------------------------------------------------ 2 intro

	public static void Scene2()
	{
		Begin();
		Child<IntroScene>(null, "IntroScene");
		Child<Audio>(null, "Audio");
		Child<LanguageDictionary>(null, "LanguageDictionary");

		// The object named "Canvas" carries IntroSceneCanvas, and the tooltip, panel and skip
		// button are built under it.
		IntroSceneCanvas isc = Child<IntroSceneCanvas>(null, "Canvas");
		isc.IntroMusic = Clip("IntroMusic");
		IntroSceneCanvas.UI ui = isc.ui = new IntroSceneCanvas.UI();
		IntroTooltip tip = Child<IntroTooltip>(isc.transform, "ToolTip");
		ui.ToolTip = tip.transform;
		ui.Animator = tip.gameObject.AddComponent<Animator>();
		ui.Text = Label(tip.transform, "Text");
		// The Show clip is 0.5 long and calls ReadNextMessage at time 0, right at its start. The
		// tooltip is also a button that calls NextMessage.
		ui.Animator.AddClip("Show", 0.5f, "Idle", (0, tip.ReadNextMessage));
		Wire(tip.gameObject.AddComponent<Button>(), isc.NextMessage);

		ui.Panel = Obj("Panel", isc.transform).transform;
		// The zoom-out animator sits on Panel, which holds the video.
		ui.AnimatorZoomOut = ui.Panel.gameObject.AddComponent<Animator>();

		// The video the zoom-out ends on: a movie on the renderer's material, its sound beside it, its clip
		// showing the subtitles (from entry 2, 4 s each) and ending in the game choice.
		GameObject video = Obj("Video", ui.Panel, false);
		// The material is built in code, with the movie texture as its main texture.
		video.AddComponent<Renderer>().material = new Material { name = "IntroVideo", mainTexture = Asset<MovieTexture>("IntroVideo") };
		video.AddComponent<AudioSource>().clip = Clip("IntroVideoSound", 20);
		IntroSceneVideo subtitles = video.AddComponent<IntroSceneVideo>();
		subtitles._text = Label(video.transform, "Subtitle");
		// Worked times: messages are read at 2, 8 and 14 and cleared at 6, 12 and 18, which leaves
		// gaps of 2 between them. At 20, the end of the clip, LoadGameChoice runs.
		video.AddComponent<Animator>().AddClip("Show", 20, "End", (2, subtitles.ReadNextMessage), (6, subtitles.ClearMesssage),
			(8, subtitles.ReadNextMessage), (12, subtitles.ClearMesssage), (14, subtitles.ReadNextMessage), (18, subtitles.ClearMesssage), (20, isc.LoadGameChoice));
		Panel videoPanel = video.AddComponent<Panel>();
		// The ZoomOut clip is 4 long and calls videoPanel.Show at 4, its end.
		ui.AnimatorZoomOut.AddClip("ZoomOut", 4, "ZoomedOut", (4, videoPanel.Show));
		// The Skip button calls SkipIntroScene directly.
		Button(isc.transform, "Skip", "skip", isc.SkipIntroScene);
	}

	//------------------------------------------------ 3 game choice

	public static void Scene3()
	{
		Begin();
		Child<LanguageDictionary>(null, "LanguageDictionary");
		// GameChoice sits on an object named "Canvas", and the two buttons are its children.
		GameChoice choice = Child<GameChoice>(null, "Canvas");
		// The tutorial button passes true and the play button passes false, each bound through
		// ButtonArg.
		ButtonArg(choice.transform, "Tutorial", "tutorial", () => choice.StartGame(true));
		ButtonArg(choice.transform, "Play", "noTutorial", () => choice.StartGame(false));
	}

	//------------------------------------------------ 4 loading

	public static void Scene4()
	{
		Begin();
		Child<LanguageDictionary>(null, "LanguageDictionary");
		Child<LoadingScene>(null, "LoadingScene");
		// The only Text shows the "loading" key.
		Label(Child<Canvas>(null, "Canvas").transform, "Text", "loading");
	}

	//------------------------------------------------ 5 the game (Scene5Data.cs, Scene5.cs)

	/// <summary>Starts scene 5 as Begin starts the others: its font, which Label gives every Text.</summary>
	public static Font Begin5()
	{
		Begin();
		// The returned font is the one Label uses until the next Begin.
		return _font;
	}
}
