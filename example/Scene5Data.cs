/*
 * Builds scene 5's data objects in code from the compact tables declared at the top of the class.
 * Build runs the steps in a fixed order: managers and sound first, then Renderings, which returns
 * the per-resource rendering lists and the earth rendering. BuildData consumes those lists and
 * BuildRenderingReference consumes the earth rendering. Short strings such as "30:R 70:RG" and
 * "Iron:10 Silicon:5|Iron:5|Iron:5" are parsed into SolarSystemComposition children and
 * ResourceCost lists. Every prefab goes through Prefab, so each one is handed to Host.MakePrefab
 * before it gets any component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AssemblyCSharp;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Scene 5's data half: the managers with their inspector values, the Data lists and the
/// RenderingReference prefabs. Scene5.Build calls Build(null) first (it also sets the scene's font,
/// Scenes.Begin5, for both halves): every object made here is then a scene root, "/Data" (lists, with
/// children SolarSystems/&lt;Type&gt;/Composition&lt;i&gt;, Words/&lt;word&gt;, AlienRaces, Achievements/&lt;Type&gt;,
/// Artifacts/Artifact&lt;Id&gt;), "/RenderingReference", "/SoundReference", "/Renderings" (GardenPlanetTexture
/// and every RenderingPlanet3D), "/Managers", "/SteamManager"; GameplayManager (before LanguageDictionary
/// reads its Parameters), Audio, AnalyticsManager and PopupManager only when earlier scenes left none.
/// Prefabs (Host.MakePrefab, rebuilt with the scene): SpaceShip&lt;Type&gt;, MiniSpaceShip&lt;Type&gt;, Star, Dot,
/// TextValue, ResourceItem, TechnologyItem, BrokenSlotItem and the story views.
/// </summary>
public static class Scene5Data
{
	/// <summary>
	/// Shared tints: Gray for the resource planet renderings, Green for the garden renderings and
	/// RenderingReference.Green, and Red for both ColorProblem and RenderingReference.Red.
	/// </summary>
	static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f, 1), Red = new Color(1, 0, 0, 1), Green = new Color(0, 1, 0, 1);

	// Cumulative bounds of the 0-100 roll. None (no star) is never rolled: GalaxyView counts on every place
	// getting a star (the objectives and the last two stars are found by index). Compositions: cumulative
	// bound, then one letter per planet: R rocky, G gas, g garden.
	static readonly (SolarSystemType Type, float Probability, float SizeMin, float SizeMax, string Compositions)[] Systems =
	{
		(SolarSystemType.None, -1, 0, 0, ""),
		(SolarSystemType.RedDwarf, 40, 0.6f, 0.9f, "30:R 70:RG 100:RRG"),
		(SolarSystemType.YellowDwarf, 72, 0.9f, 1.2f, "25:RG 60:RRG 90:RGRG 100:RgG"),
		(SolarSystemType.BlueGiant, 88, 1.3f, 1.8f, "40:GG 80:RGG 100:RGGG"),
		(SolarSystemType.NeutronStar, 96, 0.4f, 0.6f, "50:R 100:"),
		(SolarSystemType.BlackHole, 100, 1, 1, "100:"),
	};

	// Chance out of 100 on a rocky, gas, garden planet and a star; Rarity; renderings (Iron's: every rocky planet).
	static readonly (ResourceType Type, int Rocky, int Gas, int Garden, int Star, int Rarity, bool IsRare, int Renderings)[] Resources =
	{
		(ResourceType.Hydrogen, 0, 90, 0, 80, 60, false, 1),
		(ResourceType.Helium, 0, 60, 0, 70, 40, false, 1),
		(ResourceType.Oxygen, 20, 30, 80, 0, 50, false, 1),
		(ResourceType.Carbon, 50, 20, 60, 0, 50, false, 1),
		(ResourceType.Water, 30, 0, 80, 0, 50, false, 1),
		(ResourceType.Silicon, 60, 0, 30, 0, 40, false, 1),
		(ResourceType.Iron, 80, 0, 30, 0, 60, false, 3),
		(ResourceType.Titanium, 40, 0, 10, 0, 30, false, 1),
		(ResourceType.Platinum, 15, 0, 0, 0, 20, true, 1),
		(ResourceType.Gold, 10, 0, 0, 0, 20, true, 1),
		(ResourceType.Uranium, 10, 5, 0, 0, 20, true, 1),
		(ResourceType.Omega, 2, 0, 0, 2, 4, true, 1),
		(ResourceType.Human, 0, 0, 0, 0, 0, false, 1),
	};

	// Chance on a derelict, then "build|repair|scavenge" costs, "Resource:tons" each.
	static readonly (TechnologyType Type, int Proba, string Costs)[] Technologies =
	{
		(TechnologyType.HydrogenProbe, 30, "Iron:10 Silicon:5|Iron:5|Iron:5"),
		(TechnologyType.InterplanetaryReactor, 20, "Iron:20 Uranium:5|Titanium:5|Iron:10"),
		(TechnologyType.Drill, 30, "Iron:15 Titanium:5|Iron:5|Iron:5"),
		(TechnologyType.SpaceFolder, 10, "Titanium:10 Platinum:5 Uranium:5|Titanium:5 Platinum:2|Titanium:5"),
		(TechnologyType.ShieldGenerator, 15, "Iron:20 Titanium:10|Titanium:5|Iron:10"),
		(TechnologyType.Ansible, 10, "Silicon:15 Gold:5|Silicon:5|Silicon:5"),
		(TechnologyType.Interferometer, 10, "Silicon:20 Platinum:5|Silicon:5|Silicon:10"),
		(TechnologyType.Telescope, 20, "Silicon:10 Iron:10|Silicon:5|Silicon:5"),
		(TechnologyType.GravitationalLens, 10, "Silicon:20 Gold:5|Gold:2|Silicon:10"),
		(TechnologyType.Ultraprobe, 10, "Iron:20 Helium:10|Helium:5|Iron:10"),
		(TechnologyType.SolarSails, 15, "Carbon:20 Silicon:10|Carbon:5|Carbon:10"),
		(TechnologyType.GravitationalSails, 10, "Carbon:20 Uranium:5|Uranium:2|Carbon:10"),
		(TechnologyType.ThermalResonanceGenerator, 10, "Iron:15 Helium:10|Helium:5|Iron:5"),
		(TechnologyType.VoidFluctuationProjector, 5, "Platinum:10 Uranium:10|Platinum:5|Uranium:5"),
		(TechnologyType.SupraConductorsProtection, 10, "Titanium:15 Gold:5|Gold:2|Titanium:5"),
		(TechnologyType.GravitationalWellGenerator, 5, "Titanium:20 Uranium:10|Uranium:5|Titanium:10"),
		(TechnologyType.TauStasis, 5, "Platinum:10 Gold:10|Gold:5|Platinum:5"),
		(TechnologyType.SubspaceReactor, 5, "Uranium:15 Platinum:5|Uranium:5|Uranium:5"),
		(TechnologyType.Cryonics, 15, "Water:20 Carbon:10|Water:5|Oxygen:5"),
		(TechnologyType.SharedCryonics, 5, "Water:20 Carbon:20 Gold:5|Water:10 Gold:2|Carbon:10"),
		(TechnologyType.PlanetaryExpansion, 10, "Iron:20 Titanium:10|Titanium:5|Iron:10"),
		(TechnologyType.GeoScan, 15, "Silicon:15 Gold:3|Silicon:5|Silicon:5"),
		(TechnologyType.DeathSeed, 5, "Uranium:20 Carbon:10|Uranium:5|Carbon:5"),
		(TechnologyType.LifeSeed, 0, "Omega:1 Water:30 Carbon:20|Water:10|Carbon:10"),
		(TechnologyType.WormholeGenerator, 0, "Omega:1 Uranium:20 Platinum:10|Uranium:10|Platinum:5"),
	};

	// Slots, power, ecosystem, resistance, broken slots of a derelict (min, max).
	static readonly (SpaceShipType Type, int Slots, float Power, float Ecosystem, float Resistance, int BrokenMin, int BrokenMax)[] Ships =
	{
		(SpaceShipType.Nomad, 10, 1, 1, 1, 0, 2),
		(SpaceShipType.Puce, 6, 0.8f, 1, 0.8f, 0, 1),
		(SpaceShipType.Cube, 12, 1.2f, 1, 1.5f, 1, 3),
		(SpaceShipType.Disque, 10, 0.9f, 0.9f, 1, 1, 3),
		(SpaceShipType.Croissant, 8, 0.7f, 1.1f, 0.9f, 1, 2),
		(SpaceShipType.Arche, 14, 1.5f, 0.6f, 1.2f, 2, 4),
		(SpaceShipType.Ennemi, 10, 1, 1.2f, 2, 1, 3),
		(SpaceShipType.Navette, 6, 0.6f, 0.8f, 0.8f, 0, 2),
		(SpaceShipType.Sonde, 4, 0.5f, 0.5f, 0.6f, 0, 1),
		(SpaceShipType.Fregate, 16, 1.4f, 1.3f, 1.8f, 2, 5),
	};

	// The tutorial repairs the reactor and the cryonics of the starting ship and learns the space folder
	// as the sixth known technology (TutorialView.ReadStep).
	static readonly TechnologyType[] NomadTechnologies =
	{
		TechnologyType.HydrogenProbe, TechnologyType.Drill, TechnologyType.InterplanetaryReactor, TechnologyType.Telescope, TechnologyType.Cryonics
	};

	// The tutorial's Nomad, slot by slot (TutorialView.ReadStep 0): item 0 a technology, fuel, oxygen, the
	// Space Folder's titanium (and the reactor's repair), uranium and platinum in slots 3, 4 and 6, which
	// steps 32, 33 and 26 point at. The cargo is full: dismantling the cryonics (its oxygen joins slot 2)
	// frees the Space Folder's slot.
	static readonly (int Slot, TechnologyType Technology, ResourceType Resource, int Tons)[] TutorialItems =
	{
		(0, TechnologyType.HydrogenProbe, 0, 0), (1, 0, ResourceType.Hydrogen, 40), (2, 0, ResourceType.Oxygen, 40),
		(3, 0, ResourceType.Titanium, 15), (4, 0, ResourceType.Uranium, 5), (5, TechnologyType.Drill, 0, 0),
		(6, 0, ResourceType.Platinum, 5), (7, TechnologyType.InterplanetaryReactor, 0, 0), (8, TechnologyType.Telescope, 0, 0),
		(9, TechnologyType.Cryonics, 0, 0),
	};

	// Two resources per maintenance slot (fuel, oxygen, hull), as SpaceShipView shows them.
	static readonly (ResourceType Resource, SpaceShipResourceType Maintenance)[] Maintenance =
	{
		(ResourceType.Hydrogen, SpaceShipResourceType.Fuel), (ResourceType.Helium, SpaceShipResourceType.Fuel),
		(ResourceType.Oxygen, SpaceShipResourceType.Oxygen), (ResourceType.Water, SpaceShipResourceType.Oxygen),
		(ResourceType.Iron, SpaceShipResourceType.Hull), (ResourceType.Titanium, SpaceShipResourceType.Hull),
	};

	/// <summary>
	/// Each word becomes a Words/&lt;word&gt; child whose Word.Human holds the same string.
	/// </summary>
	static readonly string[] Words = { "water", "fire", "star", "ship", "friend", "danger", "peace", "gift", "home", "death" };

	/// <summary>
	/// A null root makes every object created here a scene root. The GameplayManager found or made
	/// here is passed on to the story views, whose end-game buttons call its methods.
	/// </summary>
	public static void Build(Transform root)
	{
		Font font = Begin5();
		GameplayManager gm = GameplayManager.Instance;
		// An existing instance is reused as is; only a missing one gets a fresh Player and
		// Parameters.
		if (gm == null)
		{
			// Scene 5 loaded directly (tests): the manager scene 1 would have kept.
			gm = Child<GameplayManager>(root, "GameplayManager");
			gm.Player = new Player();
			gm.Parameters = ScriptableObject.CreateInstance<Parameters>();
			gm.Parameters.name = "Parameters";
			gm.Parameters.Version = "1.0";
			gm.Parameters.Language = Language.en;
		}
		// Audio is created only when no instance exists, so two instances never come from this
		// scene.
		if (Audio.Instance == null)
		{
			Child<Audio>(root, "Audio");
		}
		// Unlike the managers above, SteamManager is added every time, whether or not an earlier
		// scene made one.
		Child<SteamManager>(root, "SteamManager");

		Transform managers = Obj("Managers", root).transform;
		// All seven managers share the one "Managers" object, added in this order.
		foreach (Type type in new[] { typeof(LanguageDictionary), typeof(SaveManager), typeof(AlienDictionnary), typeof(AchievementManager), typeof(LeaderBoardManager), typeof(StatsManager), typeof(InputManager) })
		{
			managers.gameObject.AddComponent(type);
		}
		// AnalyticsManager and PopupManager are added to the same object, but only when no earlier
		// instance exists.
		if (AnalyticsManager.Instance == null)
		{
			managers.gameObject.AddComponent<AnalyticsManager>();
		}
		if (PopupManager.Instance == null)
		{
			managers.gameObject.AddComponent<PopupManager>();
		}

		// The AudioSource and AudioListener are added to the SoundReference object itself.
		SoundReference sound = Child<SoundReference>(root, "SoundReference");
		sound.AudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.AudioListener = sound.gameObject.AddComponent<AudioListener>();
		// This sets every public AudioClip field of SoundReference by reflection, named after the
		// field. Clip gets 120 when the field name ends in "Music" and 1 otherwise. A new
		// AudioClip field is therefore filled with no change here.
		foreach (FieldInfo f in typeof(SoundReference).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			f.SetValue(sound, Clip(f.Name, f.Name.EndsWith("Music") ? 120 : 1));
		}
		// GardenMusics is an AudioClip array, so the reflection filter above skips it and it is
		// set by hand.
		sound.GardenMusics = new[] { Clip("GardenMusic0"), Clip("GardenMusic1"), Clip("GardenMusic2") };

		// Renderings must run before BuildData, because each Resource looks up its list with
		// renderings[r.Type]. The earth rendering goes only to RenderingReference.
		Renderings(root, out Dictionary<ResourceType, List<RenderingPlanet3D>> renderings, out RenderingPlanet3D earth);
		BuildData(root, renderings);
		BuildRenderingReference(root, font, earth, gm);
	}

	//------------------------------------------------ planet renderings

	static RenderingPlanet3D Rendering(Transform parent, string name, Color color)
	{
		// The materials are looked up by the rendering's name, and by that name plus "Atmosphere"
		// (Iron0 and Iron0Atmosphere). The given color serves as the back light and the ship
		// color.
		RenderingPlanet3D r = Child<RenderingPlanet3D>(parent, name);
		r.InSolarSystem = Asset<Material>(name);
		r.Atmosphere = Asset<Material>(name + "Atmosphere");
		r.FrontLight = Color.white;
		r.BackLight = color;
		r.ColorStartShip = color;
		// Backgrounds starts empty; only Surfaces gets objects here.
		r.Backgrounds = new List<Transform>();
		// The grounds a landing shows: hidden until LandView shows the planet's one.
		r.Surfaces = Enumerable.Range(0, 2).Select(i => new Surface { ColorStarShip = color, Background = Obj("Surface" + i, r.transform, false).transform }).ToList();
		return r;
	}

	/// <summary>
	/// Every rendering is parented under the one GardenPlanetTexture object named "Renderings".
	/// </summary>
	static void Renderings(Transform root, out Dictionary<ResourceType, List<RenderingPlanet3D>> renderings, out RenderingPlanet3D earth)
	{
		GardenPlanetTexture garden = Child<GardenPlanetTexture>(root, "Renderings");
		// Each resource gets as many renderings as its Renderings count, named type plus index.
		// Iron's 3 gives Iron0, Iron1 and Iron2, and Human also gets Human0. ToDictionary throws
		// on a duplicate type, so each type in Resources may appear once.
		renderings = Resources.ToDictionary(r => r.Type, r => Enumerable.Range(0, r.Renderings).Select(i => Rendering(garden.transform, r.Type.ToString() + i, Gray)).ToList());
		// Garden0 and Garden1 are tinted green and stored on the texture object, not in the
		// resource dictionary.
		garden.RenderingPlanet3D = Enumerable.Range(0, 2).Select(i => Rendering(garden.transform, "Garden" + i, Green)).ToArray();
		earth = Rendering(garden.transform, "Earth", new Color(0, 1, 1, 1));
	}

	//------------------------------------------------ Data

	static List<ResourceCost> Costs(string costs)
	{
		// Entries are split on spaces with empty ones dropped, so "" yields an empty list.
		// "Iron:10 Silicon:5" gives Iron 10 and Silicon 5. An unknown resource name makes
		// Enum.Parse throw, and a non-number makes int.Parse throw.
		return costs.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split(':'))
			.Select(c => new ResourceCost { ResourceType = Enum.Parse<ResourceType>(c[0]), Quantity = int.Parse(c[1]) }).ToList();
	}

	/// <summary>
	/// This makes a child component, so a composition's Probability is a cumulative bound that is
	/// read together with its sibling compositions.
	/// </summary>
	static SolarSystemComposition Composition(Transform parent, string name, float probability, string planets)
	{
		SolarSystemComposition c = Child<SolarSystemComposition>(parent, name);
		c.Probability = probability;
		// R gives a terrestrial planet, G a gas planet, and any other character a garden planet.
		// "RgG" gives terrestrial, garden, gas. An empty string gives a system with no planets.
		c.Composition = planets.Select(p => p == 'R' ? SpatialObjectType.TerrestrialPlanet : p == 'G' ? SpatialObjectType.GasPlanet : SpatialObjectType.GardenPlanet).ToList();
		return c;
	}

	/// <summary>Children of parent, one per item, each with a component T set up by init.</summary>
	static List<T> Children<T, TItem>(Transform parent, string name, IEnumerable<TItem> items, Func<TItem, string> nameOf, Action<T, TItem> init) where T : Component
	{
		// The container object is created at once. ToList then forces the lazy Select, so children
		// are made and initialised in item order.
		Transform list = Obj(name, parent).transform;
		return items.Select(item =>
		{
			T c = Child<T>(list, nameOf(item));
			init(c, item);
			return c;
		}).ToList();
	}

	static void BuildData(Transform root, Dictionary<ResourceType, List<RenderingPlanet3D>> renderings)
	{
		// Every list below hangs under the one "Data" object, either as child objects or as plain
		// lists on the component.
		Data data = Child<Data>(root, "Data");
		Transform t = data.transform;
		// One SolarSystem child per Systems row, the None row included, each named after its type.
		data.SolarSystems = Children<SolarSystem, (SolarSystemType Type, float Probability, float SizeMin, float SizeMax, string Compositions)>(t, "SolarSystems", Systems, s => s.Type.ToString(), (ss, s) =>
		{
			ss.Type = s.Type;
			ss.Probability = s.Probability;
			ss.StarSizeMin = s.SizeMin;
			ss.StarSizeMax = s.SizeMax;
			ss.Icon = Asset<Sprite>(s.Type.ToString());
			ss.ColorStartShip = Color.white;
			ss.Musics = new[] { Clip(s.Type + "Music0"), Clip(s.Type + "Music1") };
			int i = 0;
			// "30:R 70:RG 100:RRG" gives Composition0 (30, "R"), Composition1 (70, "RG") and
			// Composition2 (100, "RRG"). "100:" splits into "100" and "", an empty composition.
			foreach (string[] c in s.Compositions.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split(':')))
			{
				Composition(ss.transform, "Composition" + i++, float.Parse(c[0]), c[1]);
			}
		});
		// These two fixed compositions sit directly under Data, not under a SolarSystem, each with
		// bound 100.
		data.System2And3 = Composition(t, "System2And3", 100, "RG");
		data.BlueSystem = Composition(t, "BlueSystem", 100, "RGR");

		// Resources are plain objects rather than children, and each carries the rendering list
		// built for its type.
		data.Resources = Resources.Select(r => new Resource
		{
			Type = r.Type, IsRare = r.IsRare, Rocky = r.Rocky, Gas = r.Gas, Garden = r.Garden, Star = r.Star, Rarity = r.Rarity,
			IconBuild = Asset<Sprite>(r.Type + "Build"), IconMaintenance = Asset<Sprite>(r.Type + "Maintenance"),
			RenderingPlanet3D = renderings[r.Type]
		}).ToList();

		// Costs splits on '|' into build, repair and scavenge parts. A cost string with fewer than
		// two bars makes costs[1] or costs[2] throw.
		data.Technologies = Technologies.Select(technology =>
		{
			string name = technology.Type.ToString();
			string[] costs = technology.Costs.Split('|');
			return new Technology
			{
				Type = technology.Type,
				abbreviation = technology.Type == TechnologyType.SpaceFolder ? "cosmicFolder" : char.ToLower(name[0]) + name.Substring(1),
				ProbaAbandonedSpaceShip = technology.Proba,
				ToBuild = Costs(costs[0]), ToRepair = Costs(costs[1]), ToScavenge = Costs(costs[2])
			};
		}).ToList();

		data.Words = Children<Word, string>(t, "Words", Words, w => w, (w, human) => w.Human = human);
		// Three races, Race0 to Race2, each with the portrait sprite of the same name.
		data.AlienRaces = Children<AlienRace, int>(t, "AlienRaces", Enumerable.Range(0, 3), i => "Race" + i, (r, i) => r.Portrait = Asset<Sprite>("Race" + i));
		// Two nebula layers from inline rows. Each layer takes three textures named Nebula, layer,
		// index (Nebula10, Nebula11, Nebula12 for layer 1), a material Nebula plus the layer, and
		// a default Gradient.
		data.Nebulas = new (int LayerID, int CountInLayer, float SpaceBetweenNebula, float Dispersion, float SizeMin, float SizeMax)[] { (1, 6, 400f, 100f, 300f, 600f), (2, 8, 300f, 150f, 200f, 500f) }.Select(n => new NebularLayer
		{
			LayerID = n.LayerID, CountInLayer = n.CountInLayer, SpaceBetweenNebula = n.SpaceBetweenNebula, Dispersion = n.Dispersion, SizeMin = n.SizeMin, SizeMax = n.SizeMax,
			Textures = Enumerable.Range(0, 3).Select(i => Asset<Texture>("Nebula" + n.LayerID + i)).ToList(),
			Color = new Gradient(), Material = Asset<Material>("Nebula" + n.LayerID)
		}).ToList();
		// One achievement per AchievementType value, so a new enum value gets a child with no
		// change here.
		data.Achievements = Children<Achievement, AchievementType>(t, "Achievements", Enum.GetValues<AchievementType>(), a => a.ToString(), (a, type) =>
		{
			a.Type = type;
			// The regex puts an underscore where a lowercase letter meets an uppercase letter or
			// digit, and the result is uppercased. FirstContact2 would give ACH_FIRST_CONTACT_2.
			a.SteamID = "ACH_" + Regex.Replace(type.ToString(), "(?<=[a-z])(?=[A-Z0-9])", "_").ToUpperInvariant();
		});
		// Ids run from 1 to 5, matching the sprite names Artifact1 to Artifact5.
		data.Artifacts = Children<Artifact, int>(t, "Artifacts", Enumerable.Range(1, 5), i => "Artifact" + i, (a, i) =>
		{
			a.Id = i;
			a.Image = Asset<Sprite>("Artifact" + i);
		});
		// Each Ships row yields one SpaceShipData holding two prefabs: the full ship and its
		// miniature.
		data.SpaceShips = Ships.Select(Ship).ToList();
	}

	//------------------------------------------------ prefabs

	static T Prefab<T>(string name) where T : Component
	{
		// MakePrefab receives the bare object before any component is added.
		GameObject go = new GameObject(name);
		Host.MakePrefab(go);
		return go.AddComponent<T>();
	}

	static SpaceShipData Ship((SpaceShipType Type, int Slots, float Power, float Ecosystem, float Resistance, int BrokenMin, int BrokenMax) s)
	{
		// The "Image" child and the "Cargo" object built below are children of the prefab.
		SpaceShip ship = Prefab<SpaceShip>("SpaceShip" + s.Type);
		// The derelict view turns it off while it scales the ships itself.
		ship.gameObject.AddComponent<ScaleAdapter>();
		ship.Type = s.Type;
		ship.Power = s.Power;
		ship.Ecosystem = s.Ecosystem;
		ship.Resistance = s.Resistance;
		ship.CountBrokenSlotMin = s.BrokenMin;
		ship.CountBrokenSlotMax = s.BrokenMax;
		// Each ship gets its own new list of the same six maintenance pairs.
		ship.ListResourceMaintenance = Maintenance.Select(m => new ResourceMaintenance { Resource = m.Resource, Maintenance = m.Maintenance }).ToList();
		// Only the Nomad gets starting technologies and tutorial items. Its 10 slots cover
		// TutorialItems' slots 0 to 9.
		if (s.Type == SpaceShipType.Nomad)
		{
			ship.InitialTechnologies = NomadTechnologies.ToList();
			ship.TutorialItems = TutorialItems.Select(i => new SpaceShip.StartingItem { Slot = i.Slot, Technology = i.Technology, Resource = i.Resource, Tons = i.Tons }).ToList();
		}
		Transform cargo = Obj("Cargo", ship.transform).transform;
		// The cargo gets exactly Slots empty slots, Slot0 onwards: 10 for the Nomad and 16 for the
		// Fregate.
		ship.ui = new SpaceShip.UI
		{
			SpaceShipImage = Child<Image>(ship.transform, "Image").transform,
			Cargo = cargo,
			ListEmptySlot = Enumerable.Range(0, s.Slots).Select(i => Child<EmptySlot>(cargo, "Slot" + i)).ToList()
		};
		for (int i = 0; i < s.Slots; i++)
		{
			// Index matches the slot's place in ListEmptySlot and its name.
			ship.ui.ListEmptySlot[i].Index = i;
			ship.ui.ListEmptySlot[i].gameObject.AddComponent<Image>();
			// A click on a slot (or on its item whose button is off): the tutorial's steps on slots.
			ship.ui.ListEmptySlot[i].gameObject.AddComponent<EventTrigger>().delegates.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerClick });
		}

		// The galaxy's miniature: its animator (warp zone) above the sprite the views tint.
		SpaceShip mini = Prefab<SpaceShip>("MiniSpaceShip" + s.Type);
		// The miniature copies only Type from the row; power, slots and maintenance stay on the
		// full prefab.
		mini.Type = s.Type;
		mini.gameObject.AddComponent<Animator>();
		// The miniature's image is a SpriteRenderer rather than a UI Image, and its slot list is
		// empty because it has no cargo.
		mini.ui = new SpaceShip.UI { SpaceShipImage = Child<SpriteRenderer>(mini.transform, "Image").transform, ListEmptySlot = new List<EmptySlot>() };
		return new SpaceShipData { Type = s.Type, PrefabSpaceShip = ship.transform, PrefabMiniSpaceShip = mini.transform };
	}

	/// <summary>
	/// A story or ending view shown over the game. Those that end the game offer restart, title and quit;
	/// the others leave through the main buttons.
	/// </summary>
	static ViewConfiguration StoryView(string name, string title, bool endsGame, GameplayManager gm, bool keepPreviousView = false)
	{
		// Each story view is a separate prefab, named after the name argument.
		ViewConfiguration view = Prefab<ViewConfiguration>(name);
		view.KeepPreviousView = keepPreviousView;
		view.ChangesMusic = true;
		// The music is chosen by name: only the view named "GameOver" plays the GameOver music,
		// and every other view plays Cinematic.
		view.Music = name == "GameOver" ? SoundReference.MusicType.GameOver : SoundReference.MusicType.Cinematic;
		Label(view.transform, "Title", title);
		// Each view has exactly one transition. ShowMain is on only for views that do not end the
		// game.
		ViewConfiguration.ScreenTransition transition = new ViewConfiguration.ScreenTransition { ShowMain = !endsGame };
		if (endsGame)
		{
			// Restart is the validation button. The menu and quit buttons call the manager's
			// methods directly and are not part of the transition.
			transition.ValidationButton = Scenes.Button(view.transform, "Restart", "newGame", gm.RestartGame);
			Scenes.Button(view.transform, "MainMenu", "Menu", gm.BackToMainMenu);
			Scenes.Button(view.transform, "Quit", "quit", gm.QuitGame);
		}
		view.ScreenTransitions = new List<ViewConfiguration.ScreenTransition> { transition };
		return view;
	}

	static void BuildRenderingReference(Transform root, Font font, RenderingPlanet3D earth, GameplayManager gm)
	{
		// Built last, because it needs the earth rendering from Renderings and the font from
		// Begin5.
		RenderingReference rr = Child<RenderingReference>(root, "RenderingReference");
		rr.NormalFont = font;
		rr.RussianFont = Asset<Font>("Russian");
		rr.RenderingEarth = earth;
		rr.InvertCurrentImageColor = Asset<Material>("InvertCurrentImageColor");
		rr.ColorNoProblem = Color.white;
		rr.ColorProblem = Red;
		rr.ColorWarning = new Color(1, 0.6f, 0, 1);
		rr.Red = Red;
		rr.Green = Green;
		rr.BlackHoleColor = new Color(0.5f, 0, 1, 1);
		// Mobile screens use 1.5 and computers use 1.
		rr.ScaleMobile = 1.5f;
		rr.ScaleComputer = 1;

		Star star = Prefab<Star>("Star");
		// The Star prefab keeps references to its own RectTransform and to an "Image" child.
		star.RectTransform = star.GetComponent<RectTransform>();
		star.Image = Child<Image>(star.transform, "Image");
		// Wire receives the star's new Button and its onClick.
		Wire(star.gameObject.AddComponent<Button>(), star.onClick);
		rr.PrefabStar = star.transform;

		Dot dot = Prefab<Dot>("Dot");
		dot.gameObject.AddComponent<Image>();
		// The Dot's animator gets a "Hide" clip of 0.5 with "End" passed as the last argument.
		dot.gameObject.AddComponent<Animator>().AddClip("Hide", 0.5f, "End");
		rr.Dot = dot.transform;

		Text text = Prefab<Text>("TextValue");
		// The TextValue prefab uses the same font as the rest of the scene.
		text.font = font;
		rr.PrefabTextValue = text.gameObject.AddComponent<TextValue>().transform;

		ResourceItem resource = Prefab<ResourceItem>("ResourceItem");
		resource.gameObject.AddComponent<Image>();
		resource.gameObject.AddComponent<Button>();
		// DropIcon is created with false, like the landing surfaces, so it starts hidden.
		resource.ui = new ResourceItem.UI { Icon = Child<Image>(resource.transform, "Icon"), Tons = Label(resource.transform, "Tons"), DropIcon = Child<Button>(resource.transform, "DropIcon", false) };
		rr.PrefabResourceItem = resource.transform;

		TechnologyItem technology = Prefab<TechnologyItem>("TechnologyItem");
		technology.gameObject.AddComponent<Image>();
		technology.gameObject.AddComponent<Button>();
		technology.ui = new TechnologyItem.UI { Name = Label(technology.transform, "Name"), OutOfServiceIcon = Child<Image>(technology.transform, "OutOfService").transform };
		rr.PrefabTechnologyItem = technology.transform;

		BrokenSlotItem broken = Prefab<BrokenSlotItem>("BrokenSlotItem");
		broken.gameObject.AddComponent<Image>();
		broken.gameObject.AddComponent<Button>();
		// BrokenSlotItem gets only an Image and a Button, with no ui references.
		rr.PrefabBrokenSlotItem = broken.transform;

		// Of the eight story views, only RedEnding and GameOver end the game; the other six leave
		// through the main buttons.
		rr.PrefabSOSYellow = StoryView("SOSYellow", "SOS", false, gm);
		rr.PrefabNightBeaconGreen = StoryView("NightBeaconGreen", "Night beacon", false, gm);
		rr.PrefabFirstContactBlue = StoryView("FirstContactBlue", "First contact", false, gm);
		rr.PrefabLegacyRed = StoryView("LegacyRed", "Legacy", false, gm);
		rr.PrefabGreenEnding = StoryView("GreenEnding", "Green ending", false, gm);
		rr.PrefabBlueEnding = StoryView("BlueEnding", "Blue ending", false, gm);
		// Shown over the orbital view it reuses.
		rr.PrefabRedEnding = StoryView("RedEnding", "Red ending", true, gm, true);
		rr.PrefabGameOver = StoryView("GameOver", "Game over", true, gm);
	}
}
