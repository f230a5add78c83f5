using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Orbit screen for a garden planet. ShowPopupLand fills the landing popup with fuel cost and hull
/// damage, and Land either deducts both or opens the last-chance popup when fuel is short. LoadView
/// sets the shared planet model's materials, clouds, rotation and lights from the garden texture
/// set chosen by the planet's IndexRendering.
/// </summary>
public class OrbitalViewGarden : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public Panel Panel;

        public Popup PopupLanding;
        public Text FuelText;
        public Text HullText;

        public Transform ButtonScan;
    }

    public OrbitalViewGarden.UI ui;

    public void Land()
    {
        int fuelConsumption = GameplayManager.Instance.ComputeFuelConsumptionLandOnGarden();

        // As on a rocky planet, short fuel opens the last-chance popup with no callback.
        if (fuelConsumption > GameplayManager.Instance.Player.Fuel)
        {
            GameplayManager.Instance.ShowPopupLastChance(null);
        }
        else
        {
            // Hull damage is applied only on the successful branch, together with the fuel cost.
            GameplayManager.Instance.ChangeFuel(-fuelConsumption, true);
            GameplayManager.Instance.ChangeHull(-GameplayManager.Instance.ComputeDamagesLandOnGarden(), true);
        }
    }

    public void ShowPopupLand()
    {
        if (ui.PopupLanding != null)
        {
            // The first callback fills both cost labels right before showing the popup, so they
            // reflect current values. The second only shows the panel again.
            GameplayManager.Instance.DoActionWithTechnology(TechnologyType.InterplanetaryReactor,
               () =>
               {
                   ui.FuelText.text = GameplayManager.Instance.ComputeFuelConsumptionLandOnGarden().ToString();
                   ui.HullText.text = GameplayManager.Instance.ComputeDamagesLandOnGarden().ToString();
                   this.ui.PopupLanding.Show();
                   this.ui.Panel.Hide();
               }, () =>
               {
                   this.ui.Panel.Show();
               });
        }

    }

    public void LoadView()
    {
        if (this.gameObject.activeSelf)
        {
            this.ui.Panel.Show();
            this.ui.ButtonScan.gameObject.SetActive(GameplayManager.Instance.Player.HasWorkingTechnology(TechnologyType.GeoScan));

            PlanetInfo info = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<PlanetInfo>();
            // Garden renderings come from GardenPlanetTexture, not from a resource, so
            // IndexRendering must be a valid index into that array. PlantLifeSeed in
            // OrbitalViewRocky picks it that way.
            RenderingPlanet3D rendering = GardenPlanetTexture.Instance.RenderingPlanet3D[info.IndexRendering];

            // The atmosphere object is optional; the surface, clouds and terraformation objects
            // are used without checks.
            if (View.Instance.PlanetAtmosphere != null)
            {
                View.Instance.PlanetAtmosphere.renderer.material = rendering.Atmosphere;
            }

            View.Instance.PlanetSurface.renderer.material = rendering.InSolarSystem;
            // Clouds are shown only here; the gas and rocky views turn them off.
            View.Instance.PlanetClouds.gameObject.SetActive(true);
            View.Instance.PlanetTerraformation.gameObject.SetActive(false);

            View.Instance.PlanetSurface.rotation = Quaternion.Euler(info.InitialRotation.x, info.InitialRotation.y, 0);

            // Lights are found by name among the parent's direct children, so renaming FrontLight
            // or BackLight breaks this lookup.
            Light frontLight = transform.parent.Find("FrontLight").GetComponent<Light>();
            Light backLight = transform.parent.Find("BackLight").GetComponent<Light>();

            frontLight.color = rendering.FrontLight;
            backLight.color = rendering.BackLight;

        }
    }
}
