/*
 * Builds the game scene's object tree in code and wires its buttons, cameras, popups and tutorial.
 * Build runs the steps in a fixed order: Scene5Data, the View and its cameras, the background and
 * galaxy canvases, the main and modal canvases, then Popups, Views, Orbital, Ship, MainScreen, the
 * ModalPanel, Tutorial, and a last Fill under the main canvas. The section methods share static
 * state set along the way: v (the View being filled), canvas (the main canvas), geoScan (made in
 * Popups, read by OrbitPanel) and marks (button transforms by name, written by B and MainButton,
 * read by Orbital, Ship and Tutorial). A section can only use what an earlier section has already
 * made, so moving a call can leave a null reference or a missing key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game scene (build index 5): Scene5Data's managers, data and prefabs, then the View with every
/// view of the game as siblings under the canvases, their buttons wired to the handlers the real
/// buttons call. Scene references left unset are filled by Fill with plain children named after
/// their fields.
/// </summary>
public static class Scene5
{
	/// <summary>
	/// The View being built; every section method writes into it, so they only work after Build has
	/// set it.
	/// </summary>
	static View v;
	/// <summary>
	/// The main Canvas transform, parent of most views; it is set before Popups, the first section
	/// to use it.
	/// </summary>
	static Transform canvas;
	/// <summary>
	/// Made in Popups and read by OrbitPanel's Scan buttons, so Popups has to run before Orbital.
	/// </summary>
	static PopupGeoScan geoScan;
	// Tutorial triggers by name.
	static readonly Dictionary<string, Transform> marks = new Dictionary<string, Transform>();

	// One per tutorial step (TutorialView.ReadStep acts on steps by index, 0 to 41): P a popup text moved on
	// by its Next button, T a tooltip text moved on by a click on the object after the colon (set at run
	// time by ReadStep when none; 20 and 39 by the galaxy's scroll ending, NextStep(21) and NextStep(40)).
	// 15-18 and 21-22 are at the start star's space station.
	static readonly string[] TutorialSteps =
	{
		"P", "T:Orbit", "T:PopupClose", "T:SpaceShipButton", "P", "T", "T:Repair", "P", "P", "P",
		"P", "P", "P", "P", "T:SolarSystemButton", "T:Orbit", "T:Deliver", "P", "P", "P",
		"T", "P", "T:ResultClose", "T:SpaceShipButton", "T:Technology", "P", "T", "P", "P", "P",
		"T", "T:Dismantle", "T", "T", "P", "P", "P", "P", "P", "T",
		"T:Travel", "P",
	};

	/// <summary>
	/// The order of sections matters. Orbital needs the LandView and GardenView configurations made
	/// in Views. Ship needs v.PopupTechnology from Popups and both landing views. Tutorial needs
	/// v.Popup and the pause buttons MainScreen adds to marks.
	/// </summary>
	public static void Build()
	{
		Scene5Data.Build(null);
		// marks is static and outlives a build, so it is emptied first; that way every lookup
		// finds an object made by this build.
		marks.Clear();
		v = Scenes.Child<View>(null, "View");

		Transform cameras = O("Cameras", null);
		v.AnimatorCameras = cameras.gameObject.AddComponent<Animator>();
		// With names, Fill only touches these fields: each camera becomes a child of Cameras named
		// after its field.
		Fill(v, cameras, "CameraSpace", "CameraGUI", "CameraStars", "CameraGUIPostEffect", "CameraGUIModal", "CameraGUIFx", "CameraWarpZone");
		// The warp camera starts off.
		v.CameraWarpZone.gameObject.SetActive(false);
		// The warp camera shakes harder through the jump.
		v.CameraWarpZone.gameObject.AddComponent<Shacking>();
		// The current star's pixel particles, on at quality 1 (the options' QualityChange reaches them under View).
		ParticleEmitterPreWarm particles = C<ParticleEmitterPreWarm>(v, "StarParticles");
		particles.particleEmitter = particles.gameObject.AddComponent<ParticleEmitter>();
		// A world velocity of 20 along x carries the emitted particles sideways.
		particles.particleEmitter.worldVelocity = new Vector3(20, 0, 0);
		particles.particleRenderer = particles.gameObject.AddComponent<ParticleRenderer>();
		particles.ParticleType = ParticleType.PixelTexture;
		v.CameraStars.gameObject.AddComponent<CameraStars>();
		// Puts the stars camera 1000 units back on z; Program prints this position while scene 5
		// is shown.
		v.CameraStars.transform.position = new Vector3(0, 0, -1000);
		v.CameraGUIFxColorCorrection = v.CameraGUIFx.gameObject.AddComponent<ColorCorrectionCurves>();

		v.CanvasBackground = Scenes.Child<Canvas>(null, "CanvasBackground");
		v.AnimatorCameraBackground = v.CanvasBackground.gameObject.AddComponent<Animator>();
		Fill(v, v.CanvasBackground.transform, "Background", "BackgroundStars", "Landscapes");
		// The background stars start hidden.
		v.BackgroundStars.gameObject.SetActive(false);

		Galaxy();
		v.Canvas = Scenes.Child<Canvas>(null, "Canvas");
		canvas = v.Canvas.transform;
		v.CanvasModal = Scenes.Child<Canvas>(null, "CanvasModal");
		// The modal panel's object starts inactive.
		v.ModalPanelPopup = Scenes.Child<Panel>(v.CanvasModal.transform, "ModalPanelPopup", false);

		// These calls depend on each other in this order. Views uses the canvas and geoScan set up
		// before it. Orbital reads Config(v.LandView) and Config(v.GardenView) from Views. Ship
		// hands v.LandView and v.GardenView to the ship view. MainScreen needs the configurations
		// that Views and Ship attach.
		Popups();
		Views();
		Orbital();
		Ship();
		MainScreen();
		// After MainView, whose Escape check reads the modal popups before ModalPanel closes the top one.
		v.ModalPanelPopup.gameObject.AddComponent<ModalPanel>();
		Tutorial();
		// With no names given, every View field still null and of a kind Fill makes becomes a
		// plain child of the main canvas. The names in NotFilled are left alone.
		Fill(v, canvas);
	}

	//------------------------------------------------ helpers

	static Transform O(string name, Transform parent, bool active = true)
	{
		return Scenes.Obj(name, parent, active).transform;
	}

	static T C<T>(Component parent, string name, bool active = true) where T : Component
	{
		return Scenes.Child<T>(parent == null ? null : parent.transform, name, active);
	}

	// Calls on a scene object are inspector-wired; the others (GameplayManager's, kept from the title
	// scene, and calls with arguments) are runtime listeners.
	static Button B(Component parent, string name, params UnityAction[] calls)
	{
		Button b = Scenes.Button(parent.transform, name, name);
		foreach (UnityAction call in calls)
		{
			// A method group on a component, such as p.Hide, has a UnityEngine.Object as its
			// target and becomes a persistent listener. A lambda's target is a closure object or
			// null, so it is added at run time.
			if (call.Target is UnityEngine.Object)
			{
				b.onClick.AddPersistentListener(call);
			}
			else
			{
				b.onClick.AddListener(call);
			}
		}
		// The last button made with a name owns the entry. For example, Repair is first written by
		// the technology options popup and then by the technology menu in Ship, so the tutorial's
		// T:Repair step gets the menu's button.
		marks[name] = b.transform;
		return b;
	}

	// A button whose inspector call takes a fixed argument: a runtime listener.
	static Button BA(Component parent, string name, Action call)
	{
		// B is given no calls here, so the only listener is this runtime lambda, which calls the
		// action at click time.
		Button b = B(parent, name);
		b.onClick.AddListener(() => call());
		return b;
	}

	static RectTransform RT(Component c)
	{
		// An explicit cast, so a component whose transform is a plain Transform throws
		// InvalidCastException.
		return (RectTransform)c.transform;
	}

	/// <summary>A hidden popup with a Description and a Close button (hides it, then the calls).</summary>
	static T Pop<T>(Component parent, string name, bool modal, params UnityAction[] escape) where T : Popup
	{
		// Created inactive, so every popup starts hidden.
		T p = C<T>(parent, name, false);
		p.IsModal = modal;
		p.Description = Scenes.Label(p.transform, "Description");
		p.EscapeButton = B(p, "Close", p.Hide);
		// The escape calls are added after Hide, so on Close the popup hides before they run.
		Scenes.Wire(p.EscapeButton, escape);
		return p;
	}

	/// <summary>A view: its root with a ViewConfiguration of one screen transition.</summary>
	static ViewConfiguration VC(Component view, bool showMain, Button validation = null, bool noFade = false)
	{
		ViewConfiguration vc = view.gameObject.AddComponent<ViewConfiguration>();
		// One transition that is its own current list; VC's callers add more transitions when a
		// view is entered from several places (see the galaxy).
		vc.ScreenTransitions = new List<ViewConfiguration.ScreenTransition>
		{
			new ViewConfiguration.ScreenTransition { ShowMain = showMain, NoFadeToBlack = noFade, ValidationButton = validation },
		};
		return vc;
	}

	static ViewConfiguration Config(Component view)
	{
		// Returns null for a view that VC was never called on. LandView, GardenView and the three
		// main buttons' views all get VC before this is used on them.
		return view.GetComponent<ViewConfiguration>();
	}

	static EventTrigger.Entry Trigger(Component c, EventTriggerType type, UnityAction<BaseEventData> call = null)
	{
		// Reuses the component a Trigger call already added, so GalaxyInput's four entries share
		// one EventTrigger.
		EventTrigger t = c.GetComponent<EventTrigger>() ?? c.gameObject.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		if (call != null)
		{
			// Without a call the entry starts empty, and the caller adds listeners itself (as
			// MainButton does).
			entry.callback.AddPersistentListener(call);
		}
		t.delegates.Add(entry);
		return entry;
	}

	/// <summary>
	/// Skipped by name on every object Fill visits, at every depth.
	/// </summary>
	static readonly HashSet<string> NotFilled = new HashSet<string> { "PreviousView", "CurrentView", "CurrentViewConfiguration", "CurrentScreenTransition", "CurrentMiniSpaceShip", "MainButton", "ValidateButton", "ValidationButton", "ScrollBar", "VerticalLayoutGroup" };

	/// <summary>
	/// Gives each null scene reference of o (of Unity's types, a Panel, Specs or Gauge), and of its own
	/// [Serializable] UI classes, a child of parent named after the field with a component of the
	/// field's type; a popup made so is modal, hidden, and closes with its EscapeButton. With names,
	/// only those fields.
	/// </summary>
	public static T Fill<T>(T o, Transform parent, params string[] names)
	{
		// Only public instance fields are seen; private or static references are never filled.
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object value = f.GetValue(o);
			// The names filter also reaches nested UI classes, which are passed the same names.
			// Children filled through the recursive call below get no names and are filled in
			// full.
			if (NotFilled.Contains(f.Name) || names.Length > 0 && Array.IndexOf(names, f.Name) < 0)
			{
				continue;
			}
			// Only component fields that are still null qualify, and only of these kinds: any
			// UnityEngine type (UnityEngine.UI included, since the test is StartsWith), Panel and
			// its subclasses, Specs or Gauge.
			if (typeof(Component).IsAssignableFrom(t) && (value as UnityEngine.Object) == null && ((t.Namespace ?? "").StartsWith("UnityEngine") || typeof(Panel).IsAssignableFrom(t) || t == typeof(Specs) || t == typeof(Gauge)))
			{
				Component made;
				if (t == typeof(Text))
				{
					made = Scenes.Label(parent, f.Name);
				}
				else if (t == typeof(Transform) || t == typeof(RectTransform))
				{
					// A Transform or RectTransform field gets the new object's own transform
					// instead of an added component.
					made = O(f.Name, parent);
				}
				else
				{
					// A popup type's object is created inactive and the others active. Then a
					// component of the field's exact type is added.
					made = Scenes.Obj(f.Name, parent, !typeof(Popup).IsAssignableFrom(t)).AddComponent(t);
				}
				f.SetValue(o, made);
				if (made.GetType().Namespace == null)
				{
					// The game's types have no namespace and Unity's do, so only game components
					// have their own references filled, as children of themselves. For example, a
					// Gauge made here is then filled under the gauge.
					Fill(made, made.transform);
				}
				if (made is Popup p)
				{
					// The recursive Fill above runs first, so an EscapeButton made there already
					// exists to be wired to Hide.
					p.IsModal = true;
					Scenes.Wire(p.EscapeButton, p.Hide);
				}
			}
			else if (t.IsClass && t.IsSerializable && t.DeclaringType == f.DeclaringType && !typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				if (value == null)
				{
					// Needs a parameterless constructor. An instance set before Fill runs is kept,
					// and only its null fields are filled.
					value = Activator.CreateInstance(t);
					f.SetValue(o, value);
				}
				Fill(value, parent, names);
			}
			else if (value == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				// Only null lists get an empty list; a list already set keeps its items.
				f.SetValue(o, Activator.CreateInstance(t));
			}
		}
		return o;
	}

	//------------------------------------------------ galaxy (CanvasStars)

	static void Galaxy()
	{
		v.CanvasStars = Scenes.Child<Canvas>(null, "CanvasStars");
		Transform layers = O("Layers", v.CanvasStars.transform);
		O("Layer1", layers);
		O("Layer2", layers);
		Transform galaxy = O("Galaxy", v.CanvasStars.transform);
		// Each of these fields becomes a child of Galaxy; GalaxyRange, GalaxyMoveable and
		// GalaxyObjectives are then used as parents below.
		Fill(v, galaxy, "GalaxyInvertColor", "GalaxyRange", "GalaxyMoveable", "GalaxyDots", "GalaxyStars", "GalaxyObjectives", "SelectedStarSprite", "GalaxyInput");
		v.GalaxyInvertColor.gameObject.SetActive(false);
		Fill(v, v.GalaxyRange, "TelescopeRange", "SpaceFolderRange");
		Fill(v, v.GalaxyMoveable, "GalaxyStarShip", "GalaxyStarShipCircle");
		// Fill only gives these a transform, so their images and animator are added after it.
		v.GalaxyStarShip.gameObject.AddComponent<Image>();
		v.GalaxyStarShipCircle.gameObject.AddComponent<Image>();
		v.SelectedStarSprite.gameObject.AddComponent<Image>();
		v.SelectedStarSprite.gameObject.AddComponent<Animator>();
		Fill(v, v.GalaxyObjectives, "RedObjective", "BlueObjective", "GreenObjective", "YellowObjective");
	}

	//------------------------------------------------ shared popups

	static void Popups()
	{
		// Close hides the shared popup, then calls the View's HidePopup.
		v.Popup = Pop<Popup>(canvas, "Popup", true, v.HidePopup);
		// Every Pop writes its Close under marks["Close"], so the shared popup's button is kept
		// under its own key before later popups overwrite that entry.
		marks["PopupClose"] = v.Popup.EscapeButton.transform;

		Popup lastChance = v.PopupLastChance = Pop<Popup>(canvas, "PopupLastChance", true);
		lastChance.Description.gameObject.AddComponent<LanguageDictionaryItem>().Key = "lastChance";
		// Ok hides the popup, then calls GameplayManager at run time (a lambda, so not
		// persistent).
		lastChance.ValidateButton = B(lastChance, "Ok", lastChance.Hide, () => GameplayManager.Instance.OkPopupLastChance());

		PopupConfirm confirm = v.PopupConfirm = Pop<PopupConfirm>(canvas, "PopupConfirm", true);
		confirm.ValidateButton = B(confirm, "Ok", confirm.Confirm);

		PopupTechnology technology = v.PopupTechnology = Pop<PopupTechnology>(canvas, "PopupTechnology", true);
		// Built at the scene root rather than in the popup, because it is turned into a prefab
		// below once it is filled.
		TechnologyBar bar = Scenes.Child<TechnologyBar>(null, "TechnologyBar");
		// The list is set before Fill, so Fill leaves it as it is and the three resource entries
		// below survive.
		bar.ui = new TechnologyBar.UI { ResourceQuantities = new List<Transform>() };
		bar.ui.BuildButton = B(bar, "Build");
		bar.ui.DescriptionButton = B(bar, "Description");
		for (int i = 0; i < 3; i++)
		{
			// Each entry is the Resource i image's transform, reached as the parent of its
			// Quantity label.
			bar.ui.ResourceQuantities.Add(Scenes.Label(C<Image>(bar, "Resource" + i).transform, "Quantity").transform.parent);
		}
		Fill(bar, bar.transform);
		technology.ui = new PopupTechnology.UI { Panel = O("Bars", technology.transform), PrefabTechnologyBar = bar };
		Host.MakePrefab(bar.gameObject);

		PopupTechnologyOptions options = v.PopupTechnologyOptions = Pop<PopupTechnologyOptions>(canvas, "PopupTechnologyOptions", true);
		options.ui = new PopupTechnologyOptions.UI { RepareButton = B(options, "Repair", options.Repare) };
		Fill(options, options.transform);

		geoScan = Pop<PopupGeoScan>(canvas, "PopupGeoScan", true);
		geoScan.ui = new PopupGeoScan.UI { ResourceIcon = new List<Image>(), ResourceValue = new List<Text>() };
		for (int i = 0; i < 6; i++)
		{
			Image icon = C<Image>(geoScan, "Resource" + i);
			geoScan.ui.ResourceIcon.Add(icon);
			geoScan.ui.ResourceValue.Add(Scenes.Label(icon.transform, "Value"));
		}
		// Fills the rest of the geo scan's UI, PanelAnomaly included. The anomaly label below is
		// added under that panel, so it has to come after this call.
		Fill(geoScan, geoScan.transform);
		Scenes.Label(geoScan.ui.PanelAnomaly, "Text", "anomaly");

		FadeToBlack fade = v.FadeToBlack = C<FadeToBlack>(v.CanvasModal, "FadeToBlack");
		fade.gameObject.AddComponent<Image>();
		// The animator is added and stored before Play below uses it.
		fade.ui = new FadeToBlack.UI { Animator = fade.gameObject.AddComponent<Animator>() };
		// The screen starts clear: the state InputManager waits for.
		fade.ui.Animator.Play("Exit");
		v.Endings = O("Endings", canvas);
	}

	//------------------------------------------------ galaxy, warp, adventure, solar system, land, station, derelict

	static void Views()
	{
		WarpZone warp = v.WarpZone = C<WarpZone>(canvas, "WarpZone", false);
		VC(warp, false, null, true);
		// The skip control is a PressButton holding a Button and a label; its click calls
		// SkipTravel(true) at run time.
		PressButton skip = warp.SkipButton = C<PressButton>(warp, "Skip");
		skip.Button = skip.gameObject.AddComponent<Button>();
		skip.Text = Scenes.Label(skip.transform, "Text", "skip");
		skip.Button.onClick.AddListener(() => warp.SkipTravel(true));
		ParticleSystemScaler scaler = C<ParticleSystemScaler>(warp, "Particles");
		scaler.Particlesystem = scaler.gameObject.AddComponent<ParticleSystem>();
		// The scaler's starting size and speed come from the new ParticleSystem's defaults, and it
		// is then marked as initialized.
		scaler._initialStartSize = scaler.Particlesystem.startSize;
		scaler._initialStartSpeed = scaler.Particlesystem.startSpeed;
		scaler._isInitialized = true;

		GalaxyView galaxy = v.GalaxyView = C<GalaxyView>(canvas, "GalaxyView");
		// A curve from (0, 0) to (1, 0): every time between 0 and 1 gives 0, so zooming adds no
		// translation.
		galaxy.CameraZoomTranslation = AnimationCurve.Linear(0, 0, 1, 0);
		galaxy.SpeedScrollingToStar = 300;
		ViewConfiguration galaxyConfig = VC(galaxy, true);
		// A second transition, for entering the galaxy from the warp zone.
		galaxyConfig.ScreenTransitions.Add(new ViewConfiguration.ScreenTransition { PreviousView = warp.transform, ShowMain = true });
		galaxy.ui = new GalaxyView.UI { ViewConfiguration = galaxyConfig };
		// The game opens on the galaxy.
		galaxyConfig.CurrentScreenTransition = galaxyConfig.ScreenTransitions[0];
		v.CurrentView = galaxy.transform;
		v.CurrentViewConfiguration = galaxyConfig;
		// The Cancel button back to the black hole exists but starts hidden.
		galaxy.ui.CancelButton = B(galaxy, "Cancel", galaxy.ReturnToBlackHole).transform;
		galaxy.ui.CancelButton.gameObject.SetActive(false);
		B(galaxy, "CurrentStar", galaxy.ClickToCurrentStar);
		PopupStar star = galaxy.ui.PopupStar = Pop<PopupStar>(galaxy, "PopupStar", false);
		star.ui = new PopupStar.UI { TravelButton = B(star, "Travel", star.Travel) };
		Fill(star, star.transform);
		// Fill creates the galaxy's remaining UI references, the three arrows among them, so
		// hiding them has to come after it.
		Fill(galaxy, galaxy.transform);
		foreach (Transform arrow in new[] { galaxy.ui.GreenArrow, galaxy.ui.BlueArrow, galaxy.ui.YellowArrow })
		{
			arrow.gameObject.SetActive(false);
		}
		// The pointer, drag and scroll events on GalaxyInput reach the galaxy view through these
		// persistent EventTrigger entries.
		Trigger(v.GalaxyInput, EventTriggerType.PointerDown, galaxy.PointerDown);
		Trigger(v.GalaxyInput, EventTriggerType.PointerUp, galaxy.PointerUp);
		Trigger(v.GalaxyInput, EventTriggerType.Drag, galaxy.Drag);
		Trigger(v.GalaxyInput, EventTriggerType.Scroll, galaxy.Scroll);

		AdventureView adventure = v.AdventureView = C<AdventureView>(canvas, "AdventureView");
		VC(adventure, false);
		v.PopupAdventure = O("PopupAdventure", adventure.transform);
		adventure.ui = new AdventureView.UI { Text = Scenes.Label(v.PopupAdventure, "Text"), Choices = O("Choices", v.PopupAdventure) };
		// The choice button is made at the root and turned into a prefab, so it is not part of the
		// adventure popup.
		adventure.ui.PrefabChoice = Scenes.Button(null, "Choice", "Choice");
		Host.MakePrefab(adventure.ui.PrefabChoice.gameObject);
		// Outside the views and modal: landing shows it when the adventure view is hidden.
		adventure.ui.PopupResult = Pop<Popup>(canvas, "PopupResult", true, adventure.CloseResultValues);
		// Kept under its own key for the tutorial's ResultClose step before a later Pop overwrites
		// marks["Close"].
		marks["ResultClose"] = adventure.ui.PopupResult.EscapeButton.transform;

		SolarSystemView solar = v.SolarSystemView = C<SolarSystemView>(canvas, "SolarSystemView");
		solar.ui = new SolarSystemView.UI { SpatialObjects = O("SpatialObjects", solar.transform), Icons = new List<Sprite>() };
		for (int i = 0; i < 8; i++)
		{
			// Eight sprite assets, SpatialObject0 to SpatialObject7, in index order.
			solar.ui.Icons.Add(Scenes.Asset<Sprite>("SpatialObject" + i));
		}
		SpatialObject prefab = C<SpatialObject>(null, "SpatialObject");
		prefab.gameObject.AddComponent<Button>();
		prefab.gameObject.AddComponent<Image>();
		solar.ui.PrefabSpatialObject = prefab;
		Host.MakePrefab(prefab.gameObject);
		// Starts hidden; its Orbit button becomes the solar system view's ValidationButton.
		Panel orbit = solar.ui.PanelOrbit = C<Panel>(solar, "PanelOrbit", false);
		solar.ui.FuelText = Scenes.Label(orbit.transform, "Fuel");
		solar.ui.OxygenText = Scenes.Label(orbit.transform, "Oxygen");
		VC(solar, true, B(orbit, "Orbit", solar.ChooseOrbitSpatialObject));
		v.SolarSystemSpaceShip = O("SolarSystemSpaceShip", solar.transform);
		Fill(solar, solar.transform);

		v.DrillView = Driller<DrillView>("DrillView");
		v.ProbeView = Driller<ProbeView>("ProbeView");

		LandView land = v.LandView = C<LandView>(canvas, "LandView");
		VC(land, true);
		Panel landPanel = C<Panel>(land, "PanelButtons");
		land.ui = new LandView.UI { PanelButtons = landPanel };
		B(landPanel, "TakeOff", land.ShowPopupTakeOff);
		B(landPanel, "Drill", land.ShowPopupDrill);
		// Close hides the popup, calls HidePopupTakeOff, then shows the buttons' panel again.
		Popup takeOff = land.ui.PopupTakeOff = Pop<Popup>(land, "PopupTakeOff", true, land.HidePopupTakeOff, landPanel.Show);
		takeOff.ValidateButton = B(takeOff, "Ok", land.TakeOff);
		land.ui.FuelText = Scenes.Label(takeOff.transform, "Fuel");
		land.ui.OxygenText = Scenes.Label(takeOff.transform, "Oxygen");
		Popup artifact = land.ui.PopupArtifact = Pop<Popup>(land, "PopupArtifact", true);
		artifact.ValidateButton = B(artifact, "Ok", artifact.Hide, land.GetArtifact);
		land.ui.ArtifactText = Scenes.Label(artifact.transform, "Text");
		land.ui.ArtifactImage = C<Image>(artifact, "Image");
		Fill(land, land.transform);

		// The garden's ground: drill, or take off back to its orbit.
		Transform garden = v.GardenView = O("GardenView", canvas, false);
		VC(garden, true);
		Panel gardenPanel = C<Panel>(garden, "PanelButtons");
		// v.DrillView is read when the button is clicked, and the garden's button panel is passed
		// in as the panel to restore.
		BA(gardenPanel, "Drill", () => v.DrillView.ShowPopupDrill(gardenPanel));
		// Taking off from the garden's ground uses the land view's TakeOff.
		B(gardenPanel, "TakeOff", land.TakeOff);
		v.GardenPlanetView = O("GardenPlanetView", canvas, false);
		VC(v.GardenPlanetView, true);

		SpaceStationView station = C<SpaceStationView>(canvas, "SpaceStationView");
		v.SpaceStationView = station.transform;
		VC(station, true);
		B(station, "Deliver", station.DeliverRessource);

		AbandonedSpaceShipView derelict = C<AbandonedSpaceShipView>(canvas, "AbandonedSpaceShipView");
		v.AbandonedSpaceShipView = derelict.transform;
		VC(derelict, true);
		AbandonedSpaceShipView.UI dui = derelict.ui = new AbandonedSpaceShipView.UI();
		dui.PanelButtons = C<Panel>(derelict, "PanelButtons");
		// The derelict's button panel is marked visible from the start.
		dui.PanelButtons.IsVisible = true;
		// The derelict's miniature: a sprite.
		dui.OtherSpaceShipPlaceHolderPosition = C<SpriteRenderer>(derelict, "OtherSpaceShipPlaceHolderPosition").transform;
		dui.ButtonTakeOver = B(dui.PanelButtons, "Board", derelict.ShowPopupBoard).transform;
		dui.ButtonShowCargo = B(dui.PanelButtons, "ShowCargo", derelict.ShowCargo).transform;
		B(dui.PanelButtons, "DismantleOwn", derelict.DismantlePlayerSpaceShip);
		B(dui.PanelButtons, "DismantleOther", derelict.DismantleOtherSpaceShip);
		B(dui.PanelButtons, "Leave", v.BackToPreviousView);
		// The cargo buttons start hidden; ShowCargo and HideCargo switch between the two panels.
		dui.PanelCargoButtons = C<Panel>(derelict, "PanelCargoButtons", false);
		B(dui.PanelCargoButtons, "GiveAll", derelict.TransferAllPlayerToOther);
		B(dui.PanelCargoButtons, "TakeAll", derelict.TransferAllOtherToPlayer);
		B(dui.PanelCargoButtons, "HideCargo", derelict.HideCargo);
		// Close hides the board popup and then calls HidePopupBoard; Ok takes over the ship.
		dui.PopupBoard = Pop<Popup>(derelict, "PopupBoard", true, derelict.HidePopupBoard);
		dui.PopupBoard.ValidateButton = B(dui.PopupBoard, "Ok", derelict.TakeOverTheShip);
		Fill(derelict, derelict.transform);
	}

	static T Driller<T>(string name) where T : DrillView
	{
		T drill = C<T>(canvas, name);
		// Close hides the popup and then cancels the drill.
		PopupDrill popup = drill.PopupDrill = Pop<PopupDrill>(drill, "PopupDrill", true, drill.Cancel);
		// The UI's Description is the same Text that Pop made as the popup's Description.
		popup.ui = new PopupDrill.UI { Slider = C<Slider>(popup, "Slider"), Description = popup.Description };
		// The drill amount ranges from 1 to 10 and starts at 5; Add and Subtract below step it.
		popup.ui.Slider.minValue = 1;
		popup.ui.Slider.maxValue = 10;
		popup.ui.Slider.value = 5;
		popup.ui.Slider.onValueChanged.AddPersistentListener(popup.Slider_ValueChanged);
		B(popup, "Add", popup.Add);
		B(popup, "Subtract", popup.Subtract);
		// The two drillers' Ok buttons get different names, so each has its own entry in marks.
		popup.ValidateButton = B(popup, name == "DrillView" ? "DrillOk" : "ProbeOk", drill.Drill);
		Fill(popup, popup.transform);
		// Fills the popup first, then the view, and returns the view.
		return Fill(drill, drill.transform);
	}

	//------------------------------------------------ orbital views

	static void Orbital()
	{
		// The orbital view starts inactive, together with every orbital subview under it.
		Transform orbital = v.OrbitalView = O("OrbitalView", canvas, false);
		VC(orbital, true);
		Scenes.Child<Light>(orbital, "FrontLight");
		Scenes.Child<Light>(orbital, "BackLight");
		v.Planet3D = O("Planet3D", orbital);
		// Kept in a local and handed to the rocky view's UI below.
		Animator planetAnimator = v.Planet3D.gameObject.AddComponent<Animator>();
		v.PlanetSurface = Scenes.Child<Renderer>(v.Planet3D, "PlanetSurface").transform;
		v.PlanetAtmosphere = Scenes.Child<Renderer>(v.Planet3D, "PlanetAtmosphere").transform;
		Fill(v, v.Planet3D, "PlanetClouds", "PlanetTerraformation");
		// Spins the cloud layer at 3 around y.
		v.PlanetClouds.gameObject.AddComponent<SU_Planet>().planetRotation = new Vector3(0, 3, 0);

		OrbitalViewRocky rocky = C<OrbitalViewRocky>(orbital, "Rocky");
		v.OrbitalRockyView = rocky.transform;
		Panel panel = OrbitPanel(rocky, true, true);
		// marks["Scan"] is read right after OrbitPanel writes this view's Scan button, so each
		// orbital view gets its own button. The gas and garden views below do the same.
		rocky.ui = new OrbitalViewRocky.UI { Panel = panel, PlanetAnimator = planetAnimator, ButtonScan = marks["Scan"] };
		B(panel, "Land", rocky.ShowPopupLand);
		rocky.ui.ButtonLifeSeed = B(panel, "LifeSeed", rocky.PlantLifeSeed).transform;
		Popup landing = rocky.ui.PopupLanding = Pop<Popup>(rocky, "PopupLanding", true, panel.Show);
		// Ok hides the popup, lands, then switches to the land view through the ViewConfiguration
		// made in Views.
		landing.ValidateButton = B(landing, "Ok", landing.Hide, rocky.Land, Config(v.LandView).ChangeView);
		rocky.ui.FuelText = Scenes.Label(landing.transform, "Fuel");

		OrbitalViewGas gas = v.OrbitalGasView = C<OrbitalViewGas>(orbital, "Gas", false);
		gas.ui = new OrbitalViewGas.UI { Panel = OrbitPanel(gas, false, true) };
		gas.ui.ButtonScan = marks["Scan"];

		OrbitalViewGarden garden = C<OrbitalViewGarden>(orbital, "Garden", false);
		v.OrbitalGardenView = garden.transform;
		panel = OrbitPanel(garden, true, true);
		garden.ui = new OrbitalViewGarden.UI { Panel = panel, ButtonScan = marks["Scan"] };
		B(panel, "Land", garden.ShowPopupLand);
		landing = garden.ui.PopupLanding = Pop<Popup>(garden, "PopupLanding", true, panel.Show);
		// The garden's landing switches to GardenView's configuration instead.
		landing.ValidateButton = B(landing, "Ok", landing.Hide, garden.Land, Config(v.GardenView).ChangeView);
		garden.ui.FuelText = Scenes.Label(landing.transform, "Fuel");
		garden.ui.HullText = Scenes.Label(landing.transform, "Hull");

		Transform starView = O("OrbitalStarView", canvas, false);
		// The star's orbit offers only a probe, with no scan.
		v.OrbitalStarView = VC(starView, true);
		OrbitPanel(starView, false, false);

		// Created under the main canvas, not under OrbitalView, and hidden.
		OrbitalViewBlackHole blackHole = C<OrbitalViewBlackHole>(canvas, "OrbitalBlackHoleView", false);
		v.OrbitalBlackHoleView = VC(blackHole, true);
		blackHole.ui = new OrbitalViewBlackHole.UI { Panel = OrbitPanel(blackHole, false, false) };
		blackHole.ui.ButtonWormhole = B(blackHole.ui.Panel, "Wormhole", blackHole.EnterBlackHole).transform;
	}

	// The buttons' panel of an orbital view: drill (planets) or probe (gas planets, stars), and the scan of
	// the views that show it with a working GeoScan.
	static Panel OrbitPanel(Component view, bool drill, bool scan)
	{
		Panel panel = C<Panel>(view, "Panel");
		if (drill)
		{
			// The lambda reads v.DrillView and v.ProbeView at click time, after Views has set
			// them.
			BA(panel, "Drill", () => v.DrillView.ShowPopupDrill(panel));
		}
		else
		{
			BA(panel, "Probe", () => v.ProbeView.ShowPopupProbe(panel));
		}
		if (scan)
		{
			// Uses geoScan from Popups; this also writes marks["Scan"], which the caller reads
			// next.
			B(panel, "Scan", geoScan.Show);
		}
		return panel;
	}

	//------------------------------------------------ ship, found resources, contextual menus

	static void Ship()
	{
		SpaceShipView ship = v.SpaceShipView = C<SpaceShipView>(canvas, "SpaceShipView");
		SpaceShipView.UI ui = ship.ui = new SpaceShipView.UI { AnimatorSpaceShip = ship.gameObject.AddComponent<Animator>() };
		v.SpaceShipModelsView = ui.Models = O("Models", ship.transform);
		Transform panel = v.SpaceShipPanelView = O("Panel", ship.transform);
		// Beside the ship, which is larger on a phone (its ScaleAdapter).
		RectAdapter rect = panel.gameObject.AddComponent<RectAdapter>();
		// The panel's rectangle on a computer; RectMobile below is the larger phone layout.
		rect.RectComputer = new Rect(600, 0, 400, 700);
		rect.RectMobile = new Rect(800, 0, 600, 1050);
		// RT needs the button's transform to be a RectTransform.
		ui.BackButton = RT(B(panel, "Back", v.BackToPreviousView));
		ui.ButtonTechnology = B(panel, "Technology", v.PopupTechnology.Show).transform;
		ui.Maintenance = O("Maintenance", panel);
		ui.ListMaintenanceSlot = new List<MaintenanceSlot>();
		foreach (SpaceShipResourceType type in new[] { SpaceShipResourceType.Fuel, SpaceShipResourceType.Oxygen, SpaceShipResourceType.Hull })
		{
			// One slot per resource, named Fuel, Oxygen and Hull, each with two icons and an
			// arrow.
			MaintenanceSlot slot = C<MaintenanceSlot>(ui.Maintenance, type.ToString());
			slot.SpaceShipResource = type;
			slot.ui = new MaintenanceSlot.UI { ResourceIcons = new List<Image> { C<Image>(slot, "Icon0"), C<Image>(slot, "Icon1") }, Arrow = C<Image>(slot, "Arrow") };
			ui.ListMaintenanceSlot.Add(slot);
		}
		ui.Specs = C<Specs>(ship, "Specs");
		// Fills the Specs and records its transform as the View's specs view.
		v.SpaceShipSpecsView = Fill(ui.Specs, ui.Specs.transform).transform;
		v.SpaceShipMovingResourceItemView = O("MovingResourceItem", ship.transform);
		Transform popups = v.SpaceShipPopupsView = O("Popups", ship.transform);
		// Closing any of these popups deselects the resource item after hiding.
		ui.PopupDrop = Pop<PopupResourceItem>(popups, "PopupDrop", true, ship.DeselectResourceItem);
		ui.PopupDrop.ValidateButton = B(ui.PopupDrop, "Ok", ui.PopupDrop.Hide, ship.DropResource);
		ui.PopupSplitOrDrop = Pop<PopupResourceItem>(popups, "PopupSplitOrDrop", true, ship.DeselectResourceItem);
		B(ui.PopupSplitOrDrop, "Split", ui.PopupSplitOrDrop.Hide, ship.ShowPopupSplit);
		B(ui.PopupSplitOrDrop, "Drop", ui.PopupSplitOrDrop.Hide, ship.ShowPopupDrop);
		ui.PopupSplit = Pop<PopupSplit>(popups, "PopupSplit", true, ship.DeselectResourceItem);
		B(ui.PopupSplit, "Add", ui.PopupSplit.Add);
		B(ui.PopupSplit, "Subtract", ui.PopupSplit.Subtract);
		ui.PopupSplit.ValidateButton = B(ui.PopupSplit, "Ok", ui.PopupSplit.Hide, ship.SplitResource);
		ui.PopupRepairSlot = Pop<PopupRepairSlot>(popups, "PopupRepairSlot", true);
		ui.PopupRepairSlot.ValidateButton = B(ui.PopupRepairSlot, "Ok", ui.PopupRepairSlot.Hide, ship.RepairBrokenSlot);
		foreach (Popup p in new Popup[] { ui.PopupDrop, ui.PopupSplitOrDrop, ui.PopupSplit })
		{
			Fill(p, p.transform);
		}
		// The two landing views that the ship view's back button is listed for.
		ship.ListViewBackButton = new List<Transform> { v.LandView.transform, v.GardenView };
		VC(ship, true);
		v.MiniSpaceShipView = O("MiniSpaceShipView", canvas);

		ResourceFoundView found = C<ResourceFoundView>(canvas, "ResourceFoundView");
		v.ResourceFoundView = found.transform;
		found.ui = new ResourceFoundView.UI { ListEmptySlot = new List<EmptySlot>() };
		for (int i = 0; i < 6; i++)
		{
			EmptySlot slot = C<EmptySlot>(found, "Slot" + i);
			// Each empty slot knows its position from 0 to 5.
			slot.Index = i;
			found.ui.ListEmptySlot.Add(slot);
		}
		// Take is the found-resources view's ValidationButton.
		VC(found, false, B(found, "Take", found.TakeAll));
		B(found, "Back", v.BackToPreviousView);

		ContextualMenu resource = v.ContextuelResourceMenu = Menu("ContextuelResourceMenu");
		resource.uiResource = new ContextualMenu.UIResource
		{
			UseFuelButton = RT(MenuButton(resource, "UseFuel", resource.UseForFuel)),
			UseOxygenButton = RT(MenuButton(resource, "UseOxygen", resource.UseForOxygen)),
			UseHullButton = RT(MenuButton(resource, "UseHull", resource.UseForHull)),
			SendToCargoButton = RT(MenuButton(resource, "SendToCargo", resource.SendToCargo)),
			SplitButton = RT(MenuButton(resource, "Split", ship.ShowPopupSplit)),
		};
		// Drop is on the menu but has no field in UIResource.
		MenuButton(resource, "Drop", ship.ShowPopupDrop);

		ContextualMenu technology = v.ContextuelTechnologyMenu = Menu("ContextuelTechnologyMenu");
		ContextualMenu.UITechnology tui = technology.uiTechnology = new ContextualMenu.UITechnology
		{
			RepairButton = RT(MenuButton(technology, "Repair", technology.RepareTechnology)),
			RepairOmegaButton = RT(MenuButton(technology, "RepairOmega", technology.RepareTechnologyWithOmega)),
		};
		// SizeFitter goes on the Omega repair button only.
		tui.RepairOmegaButton.gameObject.AddComponent<SizeFitter>();
		MenuButton(technology, "Dismantle", technology.DismantleTechnology);
		MenuButton(technology, "Information", technology.ShowTechnologyInformations);
		tui.ResourceRepairIcon = Icons(tui.RepairButton, out tui.ResourceRepairText);
		// marks["Dismantle"] is the Dismantle button just made by MenuButton above.
		tui.ResourceDismantleIcon = Icons(marks["Dismantle"], out tui.ResourceDismantleText);
	}

	// A hidden contextual menu whose Hide clip ends by deactivating it.
	static ContextualMenu Menu(string name)
	{
		ContextualMenu menu = C<ContextualMenu>(canvas, name, false);
		menu.Animator = menu.gameObject.AddComponent<Animator>();
		// A 0.25-second Hide clip ending in a Hidden state, with menu.Hide called at 0.25 s.
		menu.Animator.AddClip("Hide", 0.25f, "Hidden", (0.25f, menu.Hide));
		return menu;
	}

	// A menu button hides its menu first: HideContextualMenu's false keeps the selection for the action,
	// which then lets items move again.
	static Button MenuButton(ContextualMenu menu, string name, Action action)
	{
		return BA(menu, name, () =>
		{
			menu.HideContextualMenu();
			action();
		});
	}

	// The two resource icons of a contextual menu's button, each with its quantity.
	static Image[] Icons(Component button, out Text[] texts)
	{
		// Icon0 and Icon1 on the button, each with a Quantity label returned through texts in the
		// same order.
		Image[] icons = { C<Image>(button, "Icon0"), C<Image>(button, "Icon1") };
		texts = new[] { Scenes.Label(icons[0].transform, "Quantity"), Scenes.Label(icons[1].transform, "Quantity") };
		return icons;
	}

	//------------------------------------------------ main view: gauges, main buttons, pause, endings

	static void MainScreen()
	{
		MainView main = v.MainView = C<MainView>(canvas, "MainView");
		MainView.UI ui = main.ui = new MainView.UI();
		v.Gauges = O("Gauges", main.transform);
		v.GaugeFuel = MakeGauge(SpaceShipResourceType.Fuel, out v.GaugeFuelTextValues);
		v.GaugeOxygen = MakeGauge(SpaceShipResourceType.Oxygen, out v.GaugeOxygenTextValues);
		v.GaugeHull = MakeGauge(SpaceShipResourceType.Hull, out v.GaugeHullTextValues);

		v.MainButtons = O("MainButtons", main.transform);
		// The three main buttons need the ViewConfigurations of their views, which Views and Ship
		// attach earlier.
		v.GalaxyButton = MainButton("GalaxyButton", out ui.GalaxyButtonAnimator, v.GalaxyView);
		v.SolarSystemButton = MainButton("SolarSystemButton", out ui.SolarStemButtonAnimator, v.SolarSystemView);
		v.SpaceShipButton = MainButton("SpaceShipButton", out ui.SpaceShipButtonAnimator, v.SpaceShipView);

		Popup pause = ui.PausePanel = Pop<Popup>(main, "PausePanel", true, main.HidePausePanel);
		// MainView toggles the pause on Escape; ModalPanel closing it too would reopen it the same frame.
		pause.EscapeButton = null;
		// The pause panel's Version label becomes the UI's NumeroBuild.
		ui.NumeroBuild = Scenes.Label(pause.transform, "Version");
		// The pause actions call GameplayManager through runtime lambdas, so none of them is
		// persistent.
		ui.PauseGiveUpButton = B(pause, "GiveUp", () => GameplayManager.Instance.GiveUp());
		B(pause, "Restart", () => GameplayManager.Instance.RestartGame());
		B(pause, "BackToTitle", () => GameplayManager.Instance.BackToMainMenu());
		B(pause, "Quit", () => GameplayManager.Instance.QuitGame());
		B(pause, "Options", main.ShowOptions);
		B(pause, "Forum", main.ShowSteamForum);
		ui.PopupOptions = Options(main);

		Popup end = ui.PopupEnd = Pop<Popup>(main, "PopupEnd", true);
		ui.EndOfAdventureTitle = Scenes.Label(end.transform, "Title");
		ui.EndOfAdventureText = Scenes.Label(end.transform, "Text");
		// Ok hides the end popup, then asks GameplayManager for the game-over view.
		end.ValidateButton = B(end, "Ok", end.Hide, () => GameplayManager.Instance.ShowGameOverView());
		// The warning icon starts hidden.
		ui.WarningIcon = O("WarningIcon", main.transform, false);
		Fill(main, main.transform);
	}

	static Gauge MakeGauge(SpaceShipResourceType type, out Transform textValues)
	{
		Gauge gauge = C<Gauge>(v.Gauges, type.ToString());
		gauge.SpaceShipResourceType = type;
		// The gauge's text values live beside it under Gauges, for example FuelValues.
		textValues = O(type + "Values", v.Gauges);
		return Fill(gauge, gauge.transform);
	}

	// A main button: the EventTrigger InputManager's shortcuts click, the Animator that shows it.
	static Button MainButton(string name, out Animator animator, Component view)
	{
		// The EventTrigger before the Button: a click changes the view before a tutorial step's Button
		// listener moves on and switches the trigger's calls off.
		Transform t = marks[name] = O(name, v.MainButtons);
		EventTrigger.Entry click = Trigger(t, EventTriggerType.PointerClick);
		Button button = t.gameObject.AddComponent<Button>();
		Scenes.Label(t, "Text", name);
		animator = button.gameObject.AddComponent<Animator>();
		// The touch sound is a runtime listener, and ChangeView below is a persistent one on the
		// same click entry.
		click.callback.AddListener(data => SoundReference.Instance.PlayTouchTab());
		click.callback.AddVoidPersistentListener(Config(view).ChangeView);
		// Gives the view's configuration its main button.
		Config(view).MainButton = button;
		return button;
	}

	// The pause panel's options, as the title's.
	static PopupOptions Options(Component parent)
	{
		PopupOptions po = Pop<PopupOptions>(parent, "PopupOptions", true);
		// Close hides the options, then cancels them.
		Scenes.Wire(po.EscapeButton, po.Cancel);
		po.MusicOn = Scenes.Asset<Sprite>("MusicOn");
		po.MusicOff = Scenes.Asset<Sprite>("MusicOff");
		po.SoundOn = Scenes.Asset<Sprite>("SoundOn");
		po.SoundOff = Scenes.Asset<Sprite>("SoundOff");
		po.CheckOn = Color.white;
		// Unchecked boxes use white with alpha 0.
		po.CheckOff = new Color(1, 1, 1, 0);
		PopupOptions.UI ui = po.ui = new PopupOptions.UI();
		string[] names = { "Language", "Quality", "Resolution" };
		Action<int>[] arrows = { po.ChangeLanguage, po.ChangeQuality, po.ChangeResolution };
		for (int i = 0; i < names.Length; i++)
		{
			// Copies the action per pass. A lambda reading arrows[i] would read i when clicked,
			// which is 3 by then and past the end of the array.
			Action<int> arrow = arrows[i];
			BA(po, names[i] + "Previous", () => arrow(-1));
			BA(po, names[i] + "Next", () => arrow(1));
		}
		ui.ButtonMusic = B(po, "Music", po.ToggleMusic).gameObject.AddComponent<Image>();
		ui.ButtonSound = B(po, "Sound", po.ToggleSound).gameObject.AddComponent<Image>();
		ui.FullScreenChek = C<Image>(B(po, "FullScreen", po.ToggleFullScreen), "Check");
		ui.SkipTravelAnimationCheck = C<Image>(B(po, "SkipTravel", po.ToggleSkipTravelAnimation), "Check");
		// Fill makes MusicSlider and SoundSlider, so their listeners can only be added after it.
		Fill(po, po.transform);
		ui.MusicSlider.onValueChanged.AddPersistentListener(po.SetMusicVolume);
		ui.SoundSlider.onValueChanged.AddPersistentListener(po.SetSoundVolume);
		// Apply runs before the popup hides.
		po.ValidateButton = B(po, "Apply", po.Apply, po.Hide);
		return po;
	}

	//------------------------------------------------ tutorial

	static void Tutorial()
	{
		TutorialView tutorial = C<TutorialView>(canvas, "TutorialView");
		v.TutorialView = tutorial.transform;
		// The step popup and tooltip both start hidden.
		Popup popup = C<Popup>(tutorial, "PopupTutorial", false);
		// First button of the popup: the one ReadStep 0 leaves on.
		Button next = B(popup, "Next");
		popup.Description = Scenes.Label(popup.transform, "Description");
		Popup tooltip = C<Popup>(tutorial, "TooltipTutorial", false);
		tooltip.Description = Scenes.Label(tooltip.transform, "Description");
		tutorial.ui = new TutorialView.UI
		{
			PopupTutorial = popup,
			TooltipTutorial = tooltip,
			Arrow1 = RT(O("Arrow1", tutorial.transform, false)),
			Arrow2 = RT(O("Arrow2", tutorial.transform, false)),
			// The shared popup's Close too: the broken reactor's and the repair's messages are closed in the tutorial.
			ButtonsException = new List<Button> { next, v.Popup.EscapeButton, marks["GiveUp"].GetComponent<Button>(), marks["Restart"].GetComponent<Button>(), marks["BackToTitle"].GetComponent<Button>() },
		};
		tutorial.Steps = new List<TutorialView.TutorialStep>();
		foreach (string s in TutorialSteps)
		{
			// Steps are named Step0 to Step41 in TutorialSteps order; P steps show the popup, and
			// every other step shows the tooltip.
			TutorialView.TutorialStep step = new TutorialView.TutorialStep
			{
				Name = "Step" + tutorial.Steps.Count,
				ShowPopupTutorial = s == "P",
				ShowTooltipTutorial = s != "P",
				InteractiveObjects = new List<Transform>(),
			};
			if (s == "P")
			{
				// A P step moves on with the popup's Next button.
				step.NextStepTrigger = next.transform;
			}
			else if (s.Length > 2)
			{
				// Every name after the colon has to be in marks by now; if not, the lookup throws
				// KeyNotFoundException.
				step.Target = step.NextStepTrigger = marks[s.Substring(2)];
				step.InteractiveObjects.Add(step.Target);
			}
			tutorial.Steps.Add(step);
		}
		// The laser canon of step 9, set at run time.
		tutorial.Steps[9].InteractiveObjects.Add(null);
	}
}
