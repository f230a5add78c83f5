using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Orbit screen for a rocky planet. Landing deducts fuel or opens the last-chance popup, and
/// PlantLifeSeed spends one Omega to turn the planet into a garden planet. Terraforming changes the
/// planet's type and rendering indices, plays an animation, and after two seconds returns to orbit
/// selection through AfterTerraformation. LoadView renders the planet from the Iron resource's
/// rendering list. In the red ending it shows Earth rendering with the panel hidden instead.
/// </summary>
public class OrbitalViewRocky : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public Panel Panel;
        public Popup PopupLanding;
        public Text FuelText;
        public Transform ButtonScan;
        public Transform ButtonLifeSeed;
        public Animator PlanetAnimator;
    }

    public UI ui;

    public void Land()
    {
        int fuelConsumption = GameplayManager.Instance.ComputeFuelConsumptionLandOnRocky();

        if (fuelConsumption > GameplayManager.Instance.Player.Fuel)
        {
            // With too little fuel, no fuel is taken and the last-chance popup gets no callback.
            GameplayManager.Instance.ShowPopupLastChance(null);
        }
        else
        {
            GameplayManager.Instance.ChangeFuel(-fuelConsumption, true);
        }
    }

    public void ShowPopupLand()
    {
        if (ui.PopupLanding != null)
        {
            GameplayManager.Instance.DoActionWithTechnology(TechnologyType.InterplanetaryReactor,
               () =>
               {
                   ui.FuelText.text = GameplayManager.Instance.ComputeFuelConsumptionLandOnRocky().ToString();
                   this.ui.PopupLanding.Show();
                   this.ui.Panel.Hide();
               }, () =>
               {
                   this.ui.Panel.Show();
               });
        }
    }

    public void PlantLifeSeed()
    {
        if (GameplayManager.Instance.Player.HasResource(ResourceType.Omega))
        {
            // Nothing is spent until the confirmation popup calls back.
            View.Instance.PopupConfirm.Show(() =>
            {
                SoundReference.Instance.PlayLifeSeed();

                GameplayManager.Instance.Player.SpaceShip.LoseResource(ResourceType.Omega, 1);
                GameplayManager.Instance.Player.CountPlanetsTerraformed++;

                this.ui.PlanetAnimator.Play("Planet_Terraformation");
                // Invoke finds AfterTerraformation by name, so renaming that method breaks the
                // delayed return to orbit selection without a compile error.
                this.Invoke("AfterTerraformation", 2f);

                PlanetInfo  info = GameplayManager.Instance.Player.SelectedSpatialObjectInfo as PlanetInfo;
                // From here on the planet is a garden planet. Its indices below must therefore
                // address GardenPlanetTexture, not the Iron resource list.
                info.Type = SpatialObjectType.GardenPlanet;
                
                // Use special rendering for yellow objective
                if (GameplayManager.Instance.Player.CurrentStar.Index == GameplayManager.Instance.PositionYellowObjective)
                {
                    info.IndexRendering = 1;
                    info.IndexBackground = 0;
                }
                else
                {   // normal rendering for other planets
                    // The background index is drawn within the chosen rendering's surface count,
                    // so it has to be picked after IndexRendering.
                    info.IndexRendering = Dice.Range(0, GardenPlanetTexture.Instance.RenderingPlanet3D.Length);
                    RenderingPlanet3D rendering = GardenPlanetTexture.Instance.RenderingPlanet3D[info.IndexRendering];
                    info.IndexBackground = Dice.Range(0, rendering.Surfaces.Count);
                }

                AchievementManager.Instance.UnlockAchievement(AchievementType.UseLifeSeed);
            }); 
        }
        else
        {
            View.Instance.ShowPopup(LanguageDictionary.Instance.GetInterfaceDesc("omegaNeeded"), null, TextAnchor.UpperCenter);
        }
    }

    private void AfterTerraformation()
    {
        SolarSystemView.Instance.ChooseOrbitSpatialObject();
    }

    public void LoadView()
    {
        if (this.gameObject.activeSelf)
        {
            PlanetInfo info = null;
            RenderingPlanet3D rendering = null;

            // Special rendering in last chance
            if (GameplayManager.Instance.Player.IsRedEnding)
            {
                // The red ending uses a fresh PlanetInfo tilted -90 on x instead of the selected
                // one, renders it with the Earth rendering, and switches off screen color
                // correction.
                this.ui.Panel.gameObject.SetActive(false);
                info = new PlanetInfo(SpatialObjectType.TerrestrialPlanet);

                info.InitialRotation = new Vector2(-90, 0f);
                rendering = RenderingReference.Instance.RenderingEarth;

                View.Instance.CameraGUIFxColorCorrection.enabled = false;
            }
            else
            {
                this.ui.Panel.Show();
                // The scan and life seed buttons appear only when the matching technology is
                // working.
                this.ui.ButtonScan.gameObject.SetActive(GameplayManager.Instance.Player.HasWorkingTechnology(TechnologyType.GeoScan));
                this.ui.ButtonLifeSeed.gameObject.SetActive(GameplayManager.Instance.Player.HasWorkingTechnology(TechnologyType.LifeSeed));

                info = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<PlanetInfo>();

                // Rocky planets share the Iron resource's rendering list, matching LandView's
                // lookup.
                Resource resource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
                rendering = resource.RenderingPlanet3D[info.IndexRendering];
            }

            if (View.Instance.PlanetAtmosphere != null)
            {
                View.Instance.PlanetAtmosphere.renderer.material = rendering.Atmosphere;
            }

            View.Instance.PlanetSurface.renderer.material = rendering.InSolarSystem;
            View.Instance.PlanetClouds.gameObject.SetActive(false);
            View.Instance.PlanetTerraformation.gameObject.SetActive(false);

            // Rotation is reset from the planet info on every load, including the red ending's
            // fixed tilt.
            View.Instance.PlanetSurface.rotation = Quaternion.Euler(info.InitialRotation.x, info.InitialRotation.y, 0);

            Light frontLight = transform.parent.Find("FrontLight").GetComponent<Light>();
            Light backLight = transform.parent.Find("BackLight").GetComponent<Light>();

            frontLight.color = rendering.FrontLight;
            backLight.color = rendering.BackLight;

        }
    }
}
