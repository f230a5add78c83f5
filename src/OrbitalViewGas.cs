using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Orbit screen for a gas planet. The probe popup is delegated to ProbeView with this view's panel,
/// and LoadView renders the shared planet model from the planet's main resource.
/// </summary>
public class OrbitalViewGas : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public Panel Panel;
        public Transform ButtonScan;
    }

    public OrbitalViewGas.UI ui;

    public void ShowPopupProbe()
    {
        View.Instance.ProbeView.ShowPopupProbe(ui.Panel);
    }

    public void LoadView()
    {
        if (this.gameObject.activeSelf)
        {
            this.ui.Panel.Show();
            this.ui.ButtonScan.gameObject.SetActive(GameplayManager.Instance.Player.HasWorkingTechnology(TechnologyType.GeoScan));

            PlanetInfo info = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<PlanetInfo>();
            // Unlike rocky and garden planets, a gas planet's rendering list belongs to its own
            // MainResource.
            RenderingPlanet3D rendering = info.MainResource.RenderingPlanet3D[info.IndexRendering];

            if (View.Instance.PlanetAtmosphere != null)
            {
                View.Instance.PlanetAtmosphere.renderer.material = rendering.Atmosphere;
            }

            View.Instance.PlanetSurface.renderer.material = rendering.InSolarSystem;
            View.Instance.PlanetClouds.gameObject.SetActive(false);
            View.Instance.PlanetTerraformation.gameObject.SetActive(false);

            // Rotation is reset except when the previous view was ResourceFoundView, so the planet
            // keeps its orientation when returning from there.
            if (ResourceFoundView.Instance == null || View.Instance.PreviousView != ResourceFoundView.Instance.transform)
            {
                View.Instance.PlanetSurface.rotation = Quaternion.Euler(info.InitialRotation.x , info.InitialRotation.y , 0);
            }

            Light frontLight = transform.parent.Find("FrontLight").GetComponent<Light>();
            Light backLight = transform.parent.Find("BackLight").GetComponent<Light>();

            // Lights are tinted per rendering, found by name under the parent as in the other
            // orbital views.
            frontLight.color = rendering.FrontLight;
            backLight.color = rendering.BackLight;

        }
    }
}
