/*
 * Represents one star on the galaxy map: click handling, sprite setup and lazy generation of its
 * solar system. A click measures the scaled distance to the player's current star and then selects
 * the star, opens its popup, switches view or scrolls, depending on telescope and space-folder
 * range. CreateSolarSystem builds ListSpatialObjectInfos once, guarded by IsInitialized. The
 * star's own info always goes first, followed by either a single fixed objective object or random
 * planets, a periodic space station and a periodic abandoned ship. AddSpatialObjectInfo gives each
 * entry its list position as Index, and GetSelectedInfo and the selection logic read entries back
 * by that Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Utils;
using UnityEngine;
using UnityEngine.UI;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine.EventSystems;

public class Star : MonoBehaviour, IScrollHandler
{
    public bool IsExplored;
    public SolarSystemType Type;
    public Image Image;
    public RectTransform RectTransform;
    /// <summary>
    /// Drives generation by position: 0 gets no random planets, 1 and 2 get a fixed composition,
    /// multiples of 9 get a station, positive multiples of 11 get a ship, and multiples of 5 are
    /// spared forced enemy occupation.
    /// </summary>
    public int Index;
    public float StarSize;
    /// <summary>
    /// Set at the end of every generation path, while IsInitialized is set at its start.
    /// </summary>
    public bool IsInitializationFinished;
    /// <summary>
    /// Ordered so each entry's Index equals its position; null until CreateSolarSystem runs.
    /// </summary>
    public List<SpatialObjectInfo> ListSpatialObjectInfos;
    public bool IsInitialized;

    // Objectif
    public bool IsGreenObjective;
    public bool IsBlueObjective;
    public bool IsRedObjective;
    public bool IsYellowObjective;
    public bool IsVisited;

    /// <summary>
    /// Looks up the player's selection by its Index in this star's list, so the selection must come
    /// from this star; the cast throws if the entry is not a T.
    /// </summary>
    public T GetSelectedInfo<T>() where T : SpatialObjectInfo
    {
        return (T)this.ListSpatialObjectInfos[GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Index];
    }

    public void onClick()
    {
        // Positions are in the map's anchored units and are scaled by 1.1275 before they are
        // compared with the ranges: stars 100 units apart count as 112.75.
        var distanceToCurrentStar = 1.1275f * Vector3.Distance(this.RectTransform.anchoredPosition, GameplayManager.Instance.Player.CurrentStar.RectTransform.anchoredPosition);
        var inTelescope = distanceToCurrentStar <= GameplayManager.Instance.Player.TelescopeRange;
        var inSpaceFolder = distanceToCurrentStar <= GameplayManager.Instance.Player.SpaceFolderRange;

        // Clicking the current star selects it and switches to the solar-system view, returning
        // before any range handling.
        if (this == GameplayManager.Instance.Player.CurrentStar)
        {
            GameplayManager.Instance.Player.SelectedStar = this;
            View.Instance.SolarSystemView.GetComponent<ViewConfiguration>().ChangeView();
            return;
        }
        else if (this == GameplayManager.Instance.Player.SelectedStar && inTelescope)
        {
            // Rien. On a déjà affiché la popup.
            return;
        }
        else if (inTelescope || inSpaceFolder)
        {
            SoundReference.Instance.PlayTouchStar();
            GameplayManager.Instance.Player.SelectedStar = this;
            this.CreateSolarSystem();
            GalaxyView.Instance.ShowPopupStar(inSpaceFolder, inTelescope);
            View.Instance.SelectedStarSprite.GetComponent<Animator>().SetBool("Selected", true);
            this.SetPositionSelectStarRing();
        }
        else
        {
            GalaxyView.Instance.HidePopupStar();
            View.Instance.SelectedStarSprite.GetComponent<Animator>().SetBool("Selected", false);
        }

        // Reached only by the last two branches: stars within space-folder range scroll the map to
        // them, and the others hide the dots.
        if (inSpaceFolder)
        {
            GalaxyView.Instance.ScrollToStarStart(this);
        }
        else
        {
            GalaxyView.Instance.HideDots(false);
        }
    }

    public void SetPositionSelectStarRing()
    {
        // The galaxy container's local offset is subtracted so the ring lines up with the star
        // after the map has been moved.
        View.Instance.SelectedStarSprite.GetComponent<RectTransform>().anchoredPosition = this.RectTransform.anchoredPosition - View.Instance.GalaxyMoveable.localPosition.ToVector2();
    }

    /// <summary>
    /// Takes the icon from the solar-system data entry of the same type, then styles black holes
    /// and other stars differently.
    /// </summary>
    public void ShowStarSprite()
    {
        Image.sprite = Data.Instance.SolarSystems.Find(ss => ss.Type == this.Type).Icon;
        if (this.Type == SolarSystemType.BlackHole)
        {
            // Black holes get an off-centre pivot, four times scale, a slow AutoRotate at speed 5
            // and their own tint.
            Image.rectTransform.pivot = new Vector2(0.43f, 0.53f);
            Image.rectTransform.localScale = new Vector3(4, 4, 4);
            AutoRotate autoRotate = Image.gameObject.AddComponent<AutoRotate>();
            autoRotate.Speed = 5;

            Image.color = RenderingReference.Instance.BlackHoleColor;
        }
        else
        {
            // Other stars are scaled by their own size times the galaxy view's ratio and turned to
            // face the stars camera.
            Image.transform.localScale = Vector3.one * this.StarSize * View.Instance.GalaxyView.RatioStarSizeDiscovered;
            CameraFacingBillboard cameraFacingBillboard = this.Image.gameObject.AddComponent<CameraFacingBillboard>();
            cameraFacingBillboard.m_Camera = View.Instance.CameraStars;
        }
    }

    public void CreateSolarSystem()
    {
        // Generation is random, so this guard keeps a star's contents the same across repeated
        // clicks.
        if (IsInitialized)
        {
            return;
        }

        CreateSolarSystemAsync();
    }

    /// <summary>
    /// Runs synchronously, and each objective branch returns early, so only one of green, red or
    /// yellow applies, in that order.
    /// </summary>
    private void CreateSolarSystemAsync()
    {
        // Flagged before any work so the guard holds even while generation is still running.
        IsInitialized = true;
        ListSpatialObjectInfos = new List<SpatialObjectInfo>();

        // Added first so the star itself is always at Index 0.
        StarInfo starInfo = new StarInfo();
        ComputePlanetResources(starInfo);
        AddSpatialObjectInfo(starInfo);

        // A green objective system holds only the star and a JA station.
        if (IsGreenObjective)
        {
            JAStationInfo jaStationInfo = new JAStationInfo();
            AddSpatialObjectInfo(jaStationInfo);
            this.IsInitializationFinished = true;
            return;
        }

        // A red objective system holds only the star and a legacy space station.
        if (IsRedObjective)
        {
            SpaceStationInfo spaceStationInfo = new SpaceStationInfo();
            spaceStationInfo.Type = SpatialObjectType.SpaceStationLegacy;

            AddSpatialObjectInfo(spaceStationInfo);
            this.IsInitializationFinished = true;
            return;
        }

        // A yellow objective system holds a fixed terrestrial planet with 10 tons each of carbon,
        // platinum and oxygen, platinum as its main resource and a fixed rotation.
        if (IsYellowObjective)
        {
            PlanetInfo planetInfo = new PlanetInfo(SpatialObjectType.TerrestrialPlanet);
            planetInfo.ListResourceQuantity = new List<ResourceQuantity>();
            planetInfo.ListResourceQuantity.Add(new ResourceQuantity(ResourceType.Carbon, 10));
            planetInfo.ListResourceQuantity.Add(new ResourceQuantity(ResourceType.Platinum, 10));
            planetInfo.ListResourceQuantity.Add(new ResourceQuantity(ResourceType.Oxygen, 10));
            planetInfo.MainResource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Platinum);
            planetInfo.InitialRotation = new Vector2(-90, 0);

            // Its rendering is picked from iron's list, like any terrestrial planet in
            // ComputePlanetResources.
            Resource resource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
            planetInfo.IndexRendering = Dice.Range(0, resource.RenderingPlanet3D.Count);
            RenderingPlanet3D renderingPlanet3D = resource.RenderingPlanet3D[planetInfo.IndexRendering];
            if (renderingPlanet3D.Surfaces.Count > 0)
            {
                planetInfo.IndexBackground = Dice.Range(0, renderingPlanet3D.Surfaces.Count);
            }
            else
            {
                // -1 marks a rendering that has no surface background.
                planetInfo.IndexBackground = -1;
            }

            AddSpatialObjectInfo(planetInfo);
            this.IsInitializationFinished = true;
            return;
        }

        SolarSystem solarSystem = Data.Instance.SolarSystems.Find(ss => ss.Type == Type);
        SolarSystemComposition[] solarSystemCompositions = solarSystem.GetComponentsInChildren<SolarSystemComposition>();
        // Picks the first composition, in child order, whose Probability is at least the roll. The
        // second test can never pass once a candidate has been chosen, so later candidates never
        // replace it. With values 30, 70, 100 in that order and a roll of 50, 70 is chosen. If
        // none qualify the result is null and no planets are made.
        float roll = Dice.Range(0f, 100f);
        SolarSystemComposition solarSystemComposition = null;
        foreach (SolarSystemComposition candidate in solarSystemCompositions)
        {
            if (roll <= candidate.Probability
                && (solarSystemComposition == null || roll > solarSystemComposition.Probability))
            {
                solarSystemComposition = candidate;
            }
        }

        // Systems 1 and 2 override the roll with a fixed composition.
        if (this.Index == 1 || this.Index == 2)
        {
            solarSystemComposition = Data.Instance.System2And3;
        }

        // Blue objective systems override even systems 1 and 2.
        if (IsBlueObjective)
        {
            solarSystemComposition = Data.Instance.BlueSystem;
        }

        if (solarSystemComposition != null)
        {
            // Planètes
            if (this.Index != 0)
            {
                // Rolled once per system, so enemy occupation is either possible for all of its
                // planets or for none.
                bool isOccupiedByEnemyForced = Dice.Roll(100f, 25f);
                foreach (SpatialObjectType spatialObjectType in solarSystemComposition.Composition)
                {
                    PlanetInfo planetInfo = new PlanetInfo(spatialObjectType);
                    planetInfo.InitialRotation = new Vector2(
                        Dice.Range(50f, 90f),
                        Dice.Range(100f, 200f));
                    ComputePlanetResources(planetInfo);
                    // Every planet of a blue objective is occupied; elsewhere occupation needs the
                    // system-wide roll, an Index that is not a multiple of 5, and a further roll
                    // per planet.
                    if (IsBlueObjective || (isOccupiedByEnemyForced && this.Index % 5 != 0 && Dice.Roll(2f, 0f)))
                    {
                        planetInfo.IsOccupiedByEnemy = true;
                    }
                    // Only terrestrial planets can carry an artifact.
                    if (planetInfo.Type == SpatialObjectType.TerrestrialPlanet && Dice.Roll(5f, 0f))
                    {
                        planetInfo.HasArtifact = true;
                    }
                    AddSpatialObjectInfo(planetInfo);
                }
            }

            // Debug option: the list always holds at least the star here, so its last entry is
            // swapped for a garden planet. When no planets were added, that entry is the star
            // itself.
            if (DebugMode.Instance != null && DebugMode.Instance.AlwaysGardenPlanet)
            {
                if (this.ListSpatialObjectInfos.Count > 0)
                {
                    this.ListSpatialObjectInfos.RemoveAt(this.ListSpatialObjectInfos.Count - 1);
                }
                PlanetInfo planetInfo = new PlanetInfo(SpatialObjectType.GardenPlanet);
                planetInfo.InitialRotation = new Vector2(
                    Dice.Range(50f, 90f),
                    Dice.Range(100f, 200f));
                ComputePlanetResources(planetInfo);
                AddSpatialObjectInfo(planetInfo);
            }
        }

        // Stations spatiales
        if (this.Index % 9 == 0
            || (DebugMode.Instance != null && DebugMode.Instance.AlwaysSpaceStation))
        {
            ComputeSpaceStation();
        }

        // Vaisseaux fantômes
        if ((this.Index > 0 && this.Index % 11 == 0)
            || (DebugMode.Instance != null && DebugMode.Instance.AlwaysSpaceShip))
        {
            AbandonnedSpaceShipInfo abandonnedSpaceShipInfo = new AbandonnedSpaceShipInfo();
            // An Arche appears once the player has seen enough ships, one short of the threshold,
            // and only while the yellow SOS has not been viewed.
            if (GameplayManager.Instance.Player.CountSpaceShipViewed >= GameplayManager.Instance.CountSpaceShipViewedForArche - 1
                && GameplayManager.Instance.Player.IsSOSYellowViewed == false)
            {
                abandonnedSpaceShipInfo.SpaceShipType = SpaceShipType.Arche;
            }
            else if (DebugMode.Instance != null && DebugMode.Instance.AlwaysSpaceShip)
            {
                abandonnedSpaceShipInfo.SpaceShipType = SpaceShipType.Arche;
            }
            else
            {
                // Différent du vaisseau du joueur et des vaisseaux nomades.
                abandonnedSpaceShipInfo.SpaceShipType = GameplayManager.Instance.Player.SpaceShip.Type;
                while (abandonnedSpaceShipInfo.SpaceShipType == GameplayManager.Instance.Player.SpaceShip.Type
                       || abandonnedSpaceShipInfo.SpaceShipType == SpaceShipType.Nomad)
                {
                    // Redraws until the type differs from both the player's ship and Nomad.
                    abandonnedSpaceShipInfo.SpaceShipType = (SpaceShipType)Dice.Range(1, 11);
                }
            }

            abandonnedSpaceShipInfo.ListSlotItem = new List<SlotItem>();
            // Abandoned ships start with full gauges; an Arche later drops its hull to 80.
            abandonnedSpaceShipInfo.Fuel = 100;
            abandonnedSpaceShipInfo.Oxygen = 100;
            abandonnedSpaceShipInfo.Hull = 100;

            // A Puce ship carries a fixed set of technologies in slots 0 to 2 and has no broken
            // slots.
            if (abandonnedSpaceShipInfo.SpaceShipType == SpaceShipType.Puce)
            {
                TechnologyItem technologyItem = new TechnologyItem();
                technologyItem.IndexSlot = 0;
                technologyItem.Technology = Data.Instance.Technologies.Find(t => t.Type == TechnologyType.SpaceFolder);
                abandonnedSpaceShipInfo.ListSlotItem.Add(technologyItem);
                technologyItem = new TechnologyItem();
                technologyItem.IndexSlot = 1;
                technologyItem.Technology = Data.Instance.Technologies.Find(t => t.Type == TechnologyType.InterplanetaryReactor);
                abandonnedSpaceShipInfo.ListSlotItem.Add(technologyItem);
                technologyItem = new TechnologyItem();
                technologyItem.IndexSlot = 2;
                technologyItem.Technology = Data.Instance.Technologies.Find(t => t.Type == TechnologyType.TauStasis);
                abandonnedSpaceShipInfo.ListSlotItem.Add(technologyItem);
            }
            else
            {
                // Slot counts and broken-slot limits come from the ship type's prefab.
                SpaceShip spaceShip = Data.Instance.SpaceShips.Find(s => s.Type == abandonnedSpaceShipInfo.SpaceShipType).PrefabSpaceShip.GetComponent<SpaceShip>();
                int countBrokenSlot = Dice.Range(spaceShip.CountBrokenSlotMin, spaceShip.CountBrokenSlotMax + 1);
                // The pool of free slot indexes. It stays in ascending order as entries are
                // removed, and the broken-slot count must not exceed it.
                List<int> listSlotAvailable = Enumerable.Range(0, spaceShip.ui.ListEmptySlot.Count).ToList();
                for (int brokenSlotAdded = 1; brokenSlotAdded <= countBrokenSlot; brokenSlotAdded++)
                {
                    // Broken slots are taken at random positions from the pool.
                    int indexSlotAvailable = Dice.Range(0, listSlotAvailable.Count);
                    int indexSlot = listSlotAvailable[indexSlotAvailable];
                    listSlotAvailable.RemoveAt(indexSlotAvailable);
                    abandonnedSpaceShipInfo.ListSlotItem.Add(
                        new BrokenSlotItem()
                        {
                            IndexSlot = indexSlot
                        });
                }

                // Technologies are tried in this fixed order, so earlier entries claim the lowest
                // free slots first.
                List<TechnologyType> listTechnologyTypeOrder = new List<TechnologyType>();
                listTechnologyTypeOrder.Add(TechnologyType.HydrogenProbe);
                listTechnologyTypeOrder.Add(TechnologyType.InterplanetaryReactor);
                listTechnologyTypeOrder.Add(TechnologyType.Drill);
                listTechnologyTypeOrder.Add(TechnologyType.SpaceFolder);
                listTechnologyTypeOrder.Add(TechnologyType.ShieldGenerator);
                listTechnologyTypeOrder.Add(TechnologyType.Ansible);
                listTechnologyTypeOrder.Add(TechnologyType.Interferometer);
                listTechnologyTypeOrder.Add(TechnologyType.Telescope);
                listTechnologyTypeOrder.Add(TechnologyType.GravitationalLens);
                listTechnologyTypeOrder.Add(TechnologyType.Ultraprobe);
                listTechnologyTypeOrder.Add(TechnologyType.SolarSails);
                listTechnologyTypeOrder.Add(TechnologyType.GravitationalSails);
                listTechnologyTypeOrder.Add(TechnologyType.ThermalResonanceGenerator);
                listTechnologyTypeOrder.Add(TechnologyType.VoidFluctuationProjector);
                listTechnologyTypeOrder.Add(TechnologyType.SupraConductorsProtection);
                listTechnologyTypeOrder.Add(TechnologyType.GravitationalWellGenerator);
                listTechnologyTypeOrder.Add(TechnologyType.TauStasis);
                listTechnologyTypeOrder.Add(TechnologyType.SubspaceReactor);
                listTechnologyTypeOrder.Add(TechnologyType.Cryonics);
                listTechnologyTypeOrder.Add(TechnologyType.SharedCryonics);
                listTechnologyTypeOrder.Add(TechnologyType.PlanetaryExpansion);
                listTechnologyTypeOrder.Add(TechnologyType.GeoScan);
                listTechnologyTypeOrder.Add(TechnologyType.DeathSeed);

                // Stops adding once the pool is empty; every technology is still rolled, but the
                // slot check fails.
                for (int i = 0; i < listTechnologyTypeOrder.Count; i++)
                {
                    Technology technology = Data.Instance.Technologies.Find(t => t.Type == listTechnologyTypeOrder[i]);
                    int dice = Dice.Range(0, 100);
                    // ProbaAbandonedSpaceShip is the percent chance. Removing the entry and stepping
                    // i back keeps the next technology from being skipped.
                    if (dice < technology.ProbaAbandonedSpaceShip && listSlotAvailable.Count > 0)
                    {
                        listTechnologyTypeOrder.RemoveAt(i);
                        i--;

                        TechnologyItem technologyItem = new TechnologyItem();
                        // Takes the lowest free index: with 6 slots and slots 2 and 4 broken, the
                        // pool is [0, 1, 3, 5] and the first technology goes to 0.
                        technologyItem.IndexSlot = listSlotAvailable[0];
                        technologyItem.Technology = technology;
                        listSlotAvailable.RemoveAt(0);

                        abandonnedSpaceShipInfo.ListSlotItem.Add(technologyItem);
                    }
                }

                // An Arche fills every slot still free after the technologies with 20 tons of
                // humans and has a hull of 80.
                if (abandonnedSpaceShipInfo.SpaceShipType == SpaceShipType.Arche)
                {
                    Resource resourceHuman = Data.Instance.Resources.Find(r => r.Type == ResourceType.Human);
                    for (int i = 0; i < listSlotAvailable.Count; i++)
                    {
                        ResourceItem resourceItem = new ResourceItem();
                        resourceItem.IndexSlot = listSlotAvailable[i];
                        resourceItem.Resource = resourceHuman;
                        resourceItem.Tons = 20;
                        abandonnedSpaceShipInfo.ListSlotItem.Add(resourceItem);
                    }

                    abandonnedSpaceShipInfo.Hull = 80;
                }
            }

            AddSpatialObjectInfo(abandonnedSpaceShipInfo);
        }

        // Reached by every non-objective path, whether or not planets, a station or a ship were
        // added.
        this.IsInitializationFinished = true;
    }

    /// <summary>
    /// Index is the count before adding, so the first entry gets 0 and each later entry matches its
    /// position.
    /// </summary>
    public void AddSpatialObjectInfo(SpatialObjectInfo info)
    {
        info.Index = ListSpatialObjectInfos.Count;
        this.ListSpatialObjectInfos.Add(info);
    }

    public void ComputeSpaceStation()
    {
        SpaceStationInfo spaceStationInfo = new SpaceStationInfo();
        spaceStationInfo.Type = SpatialObjectType.SpaceStation;
        // The gauge type is cast from the integer drawn by Dice.Range(1, 4).
        spaceStationInfo.TypeJauge = (SpaceShipResourceType)Dice.Range(1, 4);

        AddSpatialObjectInfo(spaceStationInfo);
    }

    /// <summary>
    /// Rolls resources for a star or planet and, for planets, chooses the main resource, the
    /// rendering and the background. Each of resource types 0 to 12 uses the probability column
    /// that matches the object type; any other type keeps 0. A resource is kept when the roll is at
    /// or below that probability and the computed tonnage is positive.
    /// </summary>
    private void ComputePlanetResources(SpatialObjectInfo spatialObjectInfo)
    {
        // Starts below any tonnage so the first kept resource becomes the main one.
        int max = int.MinValue;
        // The object must implement IHasResources; otherwise the cast throws.
        IHasResources hasResourcesPlanet = (IHasResources)spatialObjectInfo;
        hasResourcesPlanet.ListResourceQuantity = new List<ResourceQuantity>();
        for (int iRow = 0; iRow <= 12; iRow++)
        {
            ResourceType resourceType = (ResourceType)iRow;
            Resource resource = Data.Instance.Resources.Find(r => r.Type == resourceType);
            int probability = 0;
            if (spatialObjectInfo.Type == SpatialObjectType.TerrestrialPlanet)
            {
                probability = resource.Rocky;
            }
            else if (spatialObjectInfo.Type == SpatialObjectType.GasPlanet)
            {
                probability = resource.Gas;
            }
            else if (spatialObjectInfo.Type == SpatialObjectType.GardenPlanet)
            {
                probability = resource.Garden;
            }
            else if (spatialObjectInfo.Type == SpatialObjectType.Star)
            {
                probability = resource.Star;
            }

            int dice = Dice.Range(1, 101);
            if (dice <= probability)
            {
                ResourceQuantity resourceQuantity = new ResourceQuantity();
                resourceQuantity.ResourceType = resourceType;
                // Integer maths: Rarity 40, probability 60 and roll 20 give 40 * 40 / 120 = 13
                // tons, and a roll equal to the probability gives 0, which is dropped.
                resourceQuantity.Tons = resource.Rarity * (probability - dice) / (2 * probability);
                if (resourceQuantity.Tons > 0)
                {
                    hasResourcesPlanet.ListResourceQuantity.Add(resourceQuantity);

                    // 10 tonnes mini pour oxygène, hydrogène et carbone
                    if (resourceType == ResourceType.Oxygen
                        || resourceType == ResourceType.Hydrogen
                        || resourceType == ResourceType.Carbon)
                    {
                        // Raises small amounts of these three to 10, so a rolled 4 becomes 10.
                        if (resourceQuantity.Tons > 0 && resourceQuantity.Tons < 10)
                        {
                            resourceQuantity.Tons = 10;
                        }
                    }

                    // 15 - 20 tonnes pour hélium
                    if (resourceType == ResourceType.Helium && resourceQuantity.Tons > 0)
                    {
                        // Helium ignores its computed tonnage and gets a fresh 15 to 20 range
                        // draw.
                        resourceQuantity.Tons = Dice.Range(15, 21);
                    }

                    // Recorded after the floors and overrides, so it holds the final starting
                    // amount.
                    resourceQuantity.InitialTons = resourceQuantity.Tons;
                    // Compared after the adjustments, and ties keep the lower resource type. Stars
                    // are skipped because they are not PlanetInfo.
                    if (resourceQuantity.Tons > max && spatialObjectInfo.Type != SpatialObjectType.Star)
                    {
                        max = resourceQuantity.Tons;
                        ((PlanetInfo)spatialObjectInfo).MainResource = resource;
                    }
                }
            }
        }

        if (spatialObjectInfo.Type != SpatialObjectType.Star)
        {
            PlanetInfo planetInfo = spatialObjectInfo as PlanetInfo;

            // Calcul de la texture
            RenderingPlanet3D renderingPlanet3D = null;
            // Garden planets draw from the global garden-planet textures rather than from a
            // resource.
            if (spatialObjectInfo.Type == SpatialObjectType.GardenPlanet)
            {
                planetInfo.IndexRendering = Dice.Range(0, GardenPlanetTexture.Instance.RenderingPlanet3D.Length);
                renderingPlanet3D = GardenPlanetTexture.Instance.RenderingPlanet3D[planetInfo.IndexRendering];
            }
            else
            {
                // With no resource kept, gas planets fall back to hydrogen and terrestrial planets
                // to iron.
                if (planetInfo.MainResource == null)
                {
                    if (planetInfo.Type == SpatialObjectType.GasPlanet)
                    {
                        planetInfo.MainResource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Hydrogen);
                    }
                    else if (planetInfo.Type == SpatialObjectType.TerrestrialPlanet)
                    {
                        planetInfo.MainResource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
                    }
                }

                // Gas planets use their main resource's renderings, so their look follows what
                // they contain.
                if (planetInfo.Type == SpatialObjectType.GasPlanet)
                {
                    planetInfo.IndexRendering = Dice.Range(0, planetInfo.MainResource.RenderingPlanet3D.Count);
                    renderingPlanet3D = planetInfo.MainResource.RenderingPlanet3D[planetInfo.IndexRendering];
                }
                else if (planetInfo.Type == SpatialObjectType.TerrestrialPlanet)
                {
                    // Terrestrial planets always use iron's renderings, whatever their main
                    // resource.
                    Resource resourceTerrestrial = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
                    planetInfo.IndexRendering = Dice.Range(0, resourceTerrestrial.RenderingPlanet3D.Count);
                    renderingPlanet3D = resourceTerrestrial.RenderingPlanet3D[planetInfo.IndexRendering];
                }
            }

            // Background (Surface)
            if (renderingPlanet3D.Surfaces.Count > 0)
            {
                planetInfo.IndexBackground = Dice.Range(0, renderingPlanet3D.Surfaces.Count);
            }
            else
            {
                planetInfo.IndexBackground = -1;
            }
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        // Passes scroll events on to the galaxy view, so scrolling over a star still scrolls the
        // map.
        View.Instance.GalaxyView.OnScroll(eventData);
    }

    /// <summary>
    /// Returns true only while the blue objective is visible and at least one planet is occupied;
    /// otherwise it returns false even for occupied systems. The list must already be generated.
    /// </summary>
    public bool HasEnemies()
    {
        if (GameplayManager.Instance.IsBlueObjectiveVisible())
        {
            foreach (SpatialObjectInfo spatialObjectInfo in this.ListSpatialObjectInfos)
            {
                if (spatialObjectInfo is PlanetInfo
                    && ((PlanetInfo)spatialObjectInfo).IsOccupiedByEnemy)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True when the star carries any one of the four objective flags.
    /// </summary>
    public bool IsObjective
    {
        get
        {
            return (this.IsBlueObjective
                || this.IsRedObjective
                || this.IsGreenObjective
                || this.IsYellowObjective);
        }
    }
}
