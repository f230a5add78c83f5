using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using Assets.Code.Utils;
using UnityEngine;
using Xunit;

/// <summary>J27-J32: music, keyboard, Steam, analytics, screen adapters, debug switches; then their rules.</summary>
public class SystemsTests
{
	static GameplayManager Gm { get { return GameplayManager.Instance; } }
	const string Stars = "CanvasStars/Galaxy/GalaxyStars/Star(Clone)#";

	static string Music() { return Host.Records.Last(r => r.StartsWith("music ")); }

	// The path of the star nearest the current one, or of the farthest one within reach.
	static string NearStar(bool farthestInRange = false)
	{
		float range = Mathf.Min(Gm.Player.TelescopeRange, Gm.Player.SpaceFolderRange) / 1.1275f;
		Star cur = Gm.Player.CurrentStar;
		List<Star> stars = GameObject.Find("CanvasStars/Galaxy/GalaxyStars").transform.Cast<Transform>()
			.Where(t => t.name == "Star(Clone)" && t.gameObject.activeInHierarchy).Select(t => t.GetComponent<Star>()).ToList();
		Func<Star, float> distance = s => Vector3.Distance(s.RectTransform.anchoredPosition, cur.RectTransform.anchoredPosition);
		List<Star> near = stars.Where(s => s != cur).OrderBy(distance).ToList();
		return Stars + stars.IndexOf(farthestInRange ? near.Last(s => distance(s) <= range) : near[0]);
	}

	// Travels to the nearest star and takes the adventure's first choice: its results are shown.
	static void Arrive()
	{
		Game.Click(NearStar());
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 3);
		Game.Click("Canvas/AdventureView/PopupAdventure/Choices/Choice(Clone)", 1);
		Assert.True(Result.IsVisible);
	}

	static Popup Result { get { return View.Instance.AdventureView.ui.PopupResult; } }

	// Frames of a second until the record shows up (at most two minutes and a half).
	static float Until(string record)
	{
		float start = Time.time;
		for (int i = 0; i < 150 && !Host.Records.Contains(record); i++) Host.Frame(1);
		Assert.Contains(record, Host.Records);
		return Time.time - start;
	}

	[Fact]
	public void J27_MusicFollowsTheGame()
	{
		Game.Start(5);
		Assert.Equal("music GameplayMusic", Music());
		Arrive();
		Game.Click("CanvasModal/ModalPanelPopup/PopupResult/Close", 1);
		Assert.Equal(SoundReference.MusicType.Star, SoundReference.Instance.NextMusicType);
		string star = "music " + Gm.Player.CurrentStar.Type + "Music1";
		Assert.InRange(Until(star), 100, 120);
		Assert.InRange(Until("music AmbienceMusic"), 117, 119);
		Assert.True(Audio.Instance.CurrentAudioSource.loop);

		// An effect fades out over DurationFadeOutFX and stops; muting follows Parameters.
		AudioSource fx = SoundReference.Instance.AudioSource;
		SoundReference.Instance.PlayFuel();
		Assert.True(fx.loop && fx.isPlaying);
		SoundReference.Instance.StopSound();
		Host.Frame(0.1f);
		Assert.InRange(fx.volume, 0.4f, 0.6f);
		Host.Frame(0.15f);
		Assert.Equal(1, fx.volume);
		Gm.Parameters.SoundState = false;
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#0");
		Assert.True(fx.mute);

		// Orbiting a garden planet switches to the garden music at once.
		PlanetInfo planet = Gm.Player.CurrentStar.ListSpatialObjectInfos.OfType<PlanetInfo>().First();
		planet.Type = SpatialObjectType.GardenPlanet;
		planet.IndexRendering = planet.IndexBackground = 0;
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#" + Gm.Player.CurrentStar.ListSpatialObjectInfos.IndexOf(planet));
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit", 0.1f);
		Assert.Equal("music GardenMusic1", Music());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J28_GalaxyKeySwitchesBackToTheGalaxy()
	{
		Game.Start(5);
		Host.Run(15);
		Game.Click("Canvas/GalaxyView/CurrentStar", 2);
		Assert.Equal(View.Instance.SolarSystemView.transform, View.Instance.CurrentView);
		Host.PressButton("Galaxy");
		Host.Run(1.5f);
		Assert.Equal(View.Instance.GalaxyView.transform, View.Instance.CurrentView);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J28_Keyboard()
	{
		Game.Start(5);
		Arrive();
		Gm.Player.IsPlayingTutorial = true;
		Host.Press(KeyCode.Escape);
		Host.Run(1);
		Assert.True(Result.IsVisible);
		Gm.Player.IsPlayingTutorial = false;
		Host.Press(KeyCode.Escape);
		Host.Run(1);
		Assert.False(Result.IsVisible);

		// The current star opens its solar system view.
		Game.Start(5);
		Game.Click(Stars + Gm.Player.CurrentStar.transform.GetSiblingIndex(), 1);
		Assert.Equal("SolarSystemView", View.Instance.CurrentView.name);
		// Validation presses the solar system view's Orbit button once an object is selected.
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#0");
		Host.PressButton("Validation");
		Host.Run(1);
		Assert.NotEqual("SolarSystemView", View.Instance.CurrentView.name);
		// No view configuration yet: the shortcuts wait for one.
		View.Instance.CurrentViewConfiguration = null;
		Host.PressButton("Galaxy");
		Host.Run(1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J29_AchievementsAndLeaderboard()
	{
		Game.Start(5);
		Gm.Player.SelectedSpatialObjectInfo = new PlanetInfo(SpatialObjectType.TerrestrialPlanet)
		{
			ListResourceQuantity = new List<ResourceQuantity> { new ResourceQuantity(ResourceType.Gold, 50) }
		};
		Gm.SearchResource(10);
		string id = Data.Instance.Achievements.Find(a => a.Type == AchievementType.GetGold).SteamID;
		Assert.Contains("achievement " + id + " stored", Host.Records);

		// The green ending at the JA station publishes its score plus ScorePerHuman a ton of humans aboard.
		Gm.Player.CurrentStar = GalaxyView.Instance.Stars[Gm.PositionGreenObjective];
		Gm.Player.CurrentStar.CreateSolarSystem();
		Gm.Player.SpaceShip.AddResource(ResourceType.Human, 3, true);
		Game.Click(Stars + Gm.Player.CurrentStar.transform.GetSiblingIndex(), 1);
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#1");
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit", 2);
		// The best one may come from another test's ending: Steam keeps it.
		string best = Host.Records.Single(r => r.StartsWith("score 23000 uploaded to Best astronauts, best ")).Split(' ').Last();
		Assert.True(int.Parse(best) >= 23000);
		// KeepBest: with no humans aboard, the lower score does not replace the best one.
		Gm.Player.SpaceShip.LoseResource(ResourceType.Human, 3);
		Game.Click("Canvas/MainView/MainButtons/SolarSystemButton", 2);
		Game.Click("Canvas/SolarSystemView/SpatialObjects/SpatialObject(Clone)#1");
		Game.Click("Canvas/SolarSystemView/PanelOrbit/Orbit");
		Assert.Contains("score 20000 uploaded to Best astronauts, best " + best, Host.Records);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J30_Analytics()
	{
		Game.Start(5);
		Assert.Matches(@"^analytics StartGame Year=\d+,Month=\d+,Day=\d+,Hour=\d+,Minute=\d+,DayOfWeek=\w+day$", Host.Records.Single(r => r.StartsWith("analytics StartGame")));
		Host.Frame(61);
		Host.Quit();
		Assert.Contains("analytics GameDuration Days=0,Hours=0,Minutes=1,TotalHours=" + (61 / 3600.0).ToString(System.Globalization.CultureInfo.InvariantCulture), Host.Records);
		Assert.Empty(Host.Errors);
	}

	static ScaleAdapter scale;
	static RectAdapter rect;
	static GameObject excluded;
	static AutoRotate rotate;
	static ParticleEmitterPreWarm emitter;

	// Scene 5 with a ScaleAdapter and an ExcludeOnMobile it lacks; its own RectAdapter and pre-warmed emitter.
	static void StartAdapters(bool mobile)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Application.isMobilePlatform = mobile;
		// The mobile run is also at quality 0, which switches the emitter off.
		QualitySettings.SetQualityLevel(mobile ? 0 : 3);
		Scenes.Register();
		Host.RegisterScene(99, () =>
		{
			Scene5.Build();
			scale = Scenes.Child<ScaleAdapter>(null, "Scale");
			scale.SpecificScaleMobile = 2;
			ExcludeOnMobile exclude = Scenes.Child<ExcludeOnMobile>(null, "Exclude");
			excluded = Scenes.Obj("Excluded", null, true);
			rotate = exclude.gameObject.AddComponent<AutoRotate>();
			exclude.GameObjectsToExclude = new[] { excluded };
			exclude.BehavoursToExclude = new MonoBehaviour[] { rotate };
		});
		Host.LoadScene(99);
		rect = View.Instance.SpaceShipPanelView.GetComponent<RectAdapter>();
		emitter = View.Instance.GetComponentInChildren<ParticleEmitterPreWarm>();
		Host.Frame();
		Host.Frame();
	}

	[Fact]
	public void J31_ScreenAdapters()
	{
		StartAdapters(false);
		Assert.Equal(new Vector3(1, 1, 1), scale.transform.localScale);
		Assert.Equal(rect.RectComputer.position, ((RectTransform)rect.transform).anchoredPosition);
		Assert.Equal(rect.RectComputer.size, ((RectTransform)rect.transform).sizeDelta);
		Assert.True(excluded != null && rotate != null);
		Assert.True(emitter.particleEmitter.enabled);
		// The warp camera shakes around where it stands from the first frame.
		Transform warp = View.Instance.CameraWarpZone.transform;
		warp.position = new Vector3(0, 0, -10);
		warp.gameObject.SetActive(true);
		Host.Frame();
		Assert.Equal(-10, warp.position.z);

		StartAdapters(true);
		Assert.Equal(new Vector3(2, 2, 1), scale.transform.localScale);
		Assert.Equal(rect.RectMobile.position, ((RectTransform)rect.transform).anchoredPosition);
		Assert.Equal(rect.RectMobile.size, ((RectTransform)rect.transform).sizeDelta);
		Assert.True(excluded == null && rotate == null);
		Assert.False(emitter.particleEmitter.enabled);
		Assert.False(emitter.particleRenderer.enabled);
		Assert.Empty(Host.Errors);

		// A selected star's path is dotted: each dot is shown, hidden on travel, destroyed at its end.
		Game.Start(5);
		Game.Click(NearStar(true), 3);
		Dot dot = View.Instance.GalaxyDots.GetComponentsInChildren<Dot>().First();
		Animator animator = dot.GetComponent<Animator>();
		Assert.Equal(new[] { "Show" }, animator.Triggers);
		Game.Click("Canvas/GalaxyView/PopupStar/Travel", 3);
		Assert.Equal(new[] { "Show", "Hide" }, animator.Triggers);
		Assert.True(dot == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void J32_NoDebugModeInThePlayer()
	{
		Game.Start(5);
		Assert.Null(DebugMode.Instance);
		DebugMode debug = new GameObject("DebugMode").AddComponent<DebugMode>();
		debug.IsMobileMode = true;
		Assert.Null(DebugMode.Instance);
		Assert.False(debug.enabled);
		Assert.False(Gm.IsMobile());
	}

	//------------------------------------------------ rules

	[Fact]
	public void StateMachine_FirstTransitionInOrderWins()
	{
		List<string> log = new List<string>();
		StateMachine sm = new StateMachine("test");
		ActionState a = sm.AddActionState("A", () => log.Add("enter A"), null, () => log.Add("exit A"));
		ActionState b = sm.AddActionState("B", () => log.Add("enter B"), () => log.Add("update B"), null);
		ActionState c = sm.AddActionState("C", () => log.Add("enter C"), null, null);
		bool toC = true;
		sm.AddTransition(c, () => toC);
		sm.AddTransition(a, b, () => true);
		sm.AddTransition(b, b, () => !toC);
		sm.CurrentState = a;
		sm.Update();
		Assert.Equal(new[] { "exit A", "enter C" }, log);
		// A transition without a source does not lead again to its own target.
		log.Clear();
		sm.Update();
		Assert.Empty(log);
		sm.CurrentState = a;
		toC = false;
		sm.Update();
		Assert.Equal(new[] { "exit A", "enter B", "update B" }, log);
		// With a source, it may lead back to the same state, entered again.
		log.Clear();
		sm.Update();
		Assert.Equal(new[] { "enter B", "update B" }, log);
	}

	[Fact]
	public void Audio_CrossFade()
	{
		Game.Start(5);
		Host.Run(3);
		AudioSource old = Audio.Instance.CurrentAudioSource;
		Assert.Equal(1, old.volume);
		Audio.Instance.CrossFade(Scenes.Clip("Next"), 2);
		AudioSource next = Audio.Instance.CurrentAudioSource;
		Assert.NotSame(old, next);
		Assert.Equal(0, next.volume);
		Host.Frame(1);
		Assert.Equal(0.5f, next.volume, 3);
		Assert.Equal(0.5f, old.volume, 3);
		Host.Frame(1);
		Assert.Equal(1, next.volume);
		Assert.False(old.isPlaying);
		Assert.True(next.isPlaying);
		Assert.Equal("music Next", Music());
	}
}
