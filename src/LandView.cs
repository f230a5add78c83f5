/*
 * Drives the screen shown after landing on a planet. LoadView shows the buttons and leave costs,
 * may reveal one random unseen artifact, tints the mini ship and turns on the surface background.
 * UnloadView undoes the tint and the background. TakeOff picks the leave cost by whether the
 * selected object is a garden planet and compares it with current fuel and oxygen. When either
 * falls short it hands ApplyTakeOff to the last-chance popup; otherwise it calls ApplyTakeOff
 * directly with true. ApplyTakeOff optionally deducts the costs and then returns to orbit
 * selection through SolarSystemView.
 */
using System.Collections.Generic;
using Assets.Code.Model;
using Assets.Code.Model.SolarSystem;
using UnityEngine;
using UnityEngine.UI;

public class LandView : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned references. Only PopupTakeOff is null-checked, so every other field must
    /// be wired in the scene.
    /// </summary>
    [System.Serializable]
    public class UI
    {
        public Panel PanelButtons;
        public Popup PopupArtifact;
        public Popup PopupTakeOff;
        public Animator AnimatorPanel;
        public Text FuelText;
        public Text OxygenText;
        public Text ArtifactText;
        public Image ArtifactImage;
    }

    public bool IsPanelVisible = true;

    public LandView.UI ui;

    public void TakeOff()
    {
        // The take-off popup closes first, so it is gone whichever branch follows.
        HidePopupTakeOff();

        bool isGarden = GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.GardenPlanet;
        int fuelConsumption = isGarden ? GameplayManager.Instance.ComputeFuelConsumptionLeaveGarden() : GameplayManager.Instance.ComputeFuelConsumptionLeaveRocky();
        int oxygenConsumption = isGarden ? GameplayManager.Instance.ComputeOxygenConsumptionLeaveGarden() : GameplayManager.Instance.ComputeOxygenConsumptionLeaveRocky();

        // Either shortage alone is enough. For example, a fuel cost of 3 with 5 fuel, but an
        // oxygen cost of 4 with 2 oxygen, still goes to the last-chance popup.
        if (fuelConsumption > GameplayManager.Instance.Player.Fuel || oxygenConsumption > GameplayManager.Instance.Player.Oxygen)
        {
            // ApplyTakeOff is passed as the callback, so whoever invokes it from that popup
            // decides the consumeResources value.
            GameplayManager.Instance.ShowPopupLastChance(ApplyTakeOff);
        }
        else
        {
            this.ApplyTakeOff(true);
        }
    }

    private void ApplyTakeOff(bool consumeResources)
    {
        if (consumeResources)
        {
            // Costs are recomputed here rather than passed in. This keeps the method working the
            // same whether TakeOff calls it directly or the popup calls it later.
            bool isGarden = GameplayManager.Instance.Player.SelectedSpatialObjectInfo.Type == SpatialObjectType.GardenPlanet;
            int fuelConsumption = isGarden ? GameplayManager.Instance.ComputeFuelConsumptionLeaveGarden() : GameplayManager.Instance.ComputeFuelConsumptionLeaveRocky();
            int oxygenConsumption = isGarden ? GameplayManager.Instance.ComputeOxygenConsumptionLeaveGarden() : GameplayManager.Instance.ComputeOxygenConsumptionLeaveRocky();

            GameplayManager.Instance.ChangeFuel(-fuelConsumption, true);
            GameplayManager.Instance.ChangeOxygen(-oxygenConsumption, true);
        }

        // Orbit selection runs whether or not resources were consumed.
        SolarSystemView.Instance.ChooseOrbitSpatialObject();
    }

    public void ShowPopupDrill()
    {
        // The drill popup lives in DrillView; this view only supplies its own button panel.
        View.Instance.DrillView.ShowPopupDrill(ui.PanelButtons);
    }

    public void ShowPopupTakeOff()
    {
        if (ui.PopupTakeOff != null)
        {
            // Both lambdas go to DoActionWithTechnology for the InterplanetaryReactor. The first
            // swaps the button panel for the take-off popup; the second only shows the panel
            // again.
            GameplayManager.Instance.DoActionWithTechnology(TechnologyType.InterplanetaryReactor,
                () =>
                {
                    this.ui.PopupTakeOff.Show();
                    this.ui.PanelButtons.Hide();
                }, () =>
                {
                    this.ui.PanelButtons.Show();
                });
        }

    }
    public void HidePopupTakeOff()
    {
        if (ui.PopupTakeOff != null)
        {
            ui.PopupTakeOff.Hide();
        }
    }

    public void LoadView()
    {
        this.ui.PanelButtons.Show();
        int fuelConsumption = GameplayManager.Instance.ComputeFuelConsumptionLeaveRocky();
        int oxygenConsumption = GameplayManager.Instance.ComputeOxygenConsumptionLeaveRocky();


        this.ui.FuelText.text = fuelConsumption.ToString();
        this.ui.OxygenText.text = oxygenConsumption.ToString();

        // The artifact roll uses the selected planet's info. A DebugMode with ArtifactOnAllRocky
        // set forces the roll even when HasArtifact is false.
        var info = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<PlanetInfo>();
        if (info.HasArtifact || DebugMode.Instance != null && DebugMode.Instance.ArtifactOnAllRocky )
        {
            if (GameplayManager.Instance.Player.ListUnknownArtifacts.Count > 0)
            {
                // The picked id is removed from ListUnknownArtifacts so the same artifact cannot
                // be revealed twice. With an empty list, nothing is shown.
                int index = Dice.Range(0, GameplayManager.Instance.Player.ListUnknownArtifacts.Count);
                int artifactId = GameplayManager.Instance.Player.ListUnknownArtifacts[index];
                GameplayManager.Instance.Player.ListUnknownArtifacts.RemoveAt(index);
                Artifact artifact = Data.Instance.Artifacts.Find(a => a.Id == artifactId);
                // ReadArtifact receives the id minus one; for example, artifact id 3 reads entry
                // 2.
                this.ui.ArtifactText.text = AdventureReader.ReadArtifact(artifactId - 1);
                this.ui.ArtifactImage.sprite = artifact.Image;
                this.ui.PopupArtifact.Show();

                AchievementManager.Instance.UnlockAchievement(AchievementType.FoundArtefeact);
            }
        }
        // Cleared whether or not an artifact was shown, so reloading this view on the same planet
        // rolls again only when the debug flag is set.
        info.HasArtifact = false;


        if (View.Instance.CurrentMiniSpaceShip != null)
        {
            // Rocky surfaces are looked up in the Iron resource's rendering list, indexed by the
            // planet's IndexRendering and IndexBackground. ChangeBackgroundState uses the same
            // lookup.
            Resource resource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
            RenderingPlanet3D rendering = resource.RenderingPlanet3D[info.IndexRendering];
            View.Instance.CurrentMiniSpaceShip.color = rendering.Surfaces[info.IndexBackground].ColorStarShip;
        }

        // Paired with the false call in UnloadView, which hides the same background.
        this.ChangeBackgroundState(true);

    }

    public void GetArtifact()
    {
        List<Result> results = new List<Result>();
        results.Add(new Result("learn", "rand"));
        AdventureView.Instance.ShowResultValues(results, this.CloseRewardPopup);
    }

    public void CloseRewardPopup()
    {

    }

    public void UnloadView()
    {
        // Reverses LoadView by hiding the surface background and resetting the mini ship tint to
        // white.
        this.ChangeBackgroundState(false);

        if (View.Instance.CurrentMiniSpaceShip != null)
        {
            View.Instance.CurrentMiniSpaceShip.color = Color.white;
        }
    }

    /// <summary>
    /// Toggles the background object of the selected planet's rocky surface. It must resolve the
    /// same surface on show and hide, so both calls need the same selected planet.
    /// </summary>
    private void ChangeBackgroundState(bool isVisible)
    {
        var info = GameplayManager.Instance.Player.CurrentStar.GetSelectedInfo<PlanetInfo>();
        Resource resource = Data.Instance.Resources.Find(r => r.Type == ResourceType.Iron);
        RenderingPlanet3D rendering = resource.RenderingPlanet3D[info.IndexRendering];
        rendering.Surfaces[info.IndexBackground].Background.gameObject.SetActive(isVisible);
    }
}
