/*
 * Handles orbiting a black hole. LoadView shows the panel, and shows the wormhole button only with
 * a working WormholeGenerator. It also refreshes the HUD for black hole mode, tints the mini ship
 * by star type and unlocks an achievement. EnterBlackHole spends one Omega and either starts the
 * red ending or switches to black hole mode in the galaxy view.
 */
using Assets.Code.Model;
using UnityEngine;

public class OrbitalViewBlackHole : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public Panel Panel;
        public Transform ButtonWormhole;
    }

    public OrbitalViewBlackHole.UI ui;

    public void EnterBlackHole()
    {
        // Without Omega, only a localized popup is shown and nothing is spent.
        if( GameplayManager.Instance.Player.HasResource(ResourceType.Omega))
        {
            GameplayManager.Instance.Player.SpaceShip.LoseResource(ResourceType.Omega, 1);
            AchievementManager.Instance.UnlockAchievement(AchievementType.CreateWormhole);

            // The red ending needs both conditions: the current star sits at the green objective's
            // position, and IsLegacyRedViewed is set. Otherwise the Omega puts the game into black
            // hole mode.
            if (GameplayManager.Instance.Player.CurrentStar.Index == GameplayManager.Instance.PositionGreenObjective && GameplayManager.Instance.Player.IsLegacyRedViewed)
            {
                // IsRedEnding must be set before OrbitalViewRocky.LoadView runs, so that view
                // takes its red-ending branch with Earth rendering.
                GameplayManager.Instance.Player.IsRedEnding = true;
                GameplayManager.Instance.PublishScore(GameplayManager.Instance.ScoreRedEnding);
                ViewConfiguration configuration = View.Instance.InstantiateView(RenderingReference.Instance.PrefabRedEnding, false);
                // Only the rocky orbital view stays active, because the ending reuses its planet
                // rendering.
                View.Instance.OrbitalRockyView.gameObject.SetActive(true);
                View.Instance.OrbitalGasView.gameObject.SetActive(false);
                View.Instance.OrbitalGardenView.gameObject.SetActive(false);

                OrbitalViewRocky rockyView = View.Instance.OrbitalRockyView.GetComponent<OrbitalViewRocky>();
                rockyView.LoadView();

                // The orbital view's transition receives the red ending configuration's ChangeView
                // as its callback.
                View.Instance.OrbitalView.gameObject.GetComponent<ViewConfiguration>().ChangeView(configuration.ChangeView);
            }
            else
            {
                GameplayManager.Instance.IsInBlackHoleMode = true;
                View.Instance.GalaxyView.GetComponent<ViewConfiguration>().ChangeView();
            }
        }
        else
        {
            View.Instance.ShowPopup(LanguageDictionary.Instance.GetInterfaceDesc("omegaNeeded"), null, TextAnchor.UpperCenter);
        }
    }

    public void LoadView()
    {
        // Skipped entirely when this view's GameObject is inactive.
        if (this.gameObject.activeSelf)
        {
            this.ui.Panel.Show();
            this.ui.ButtonWormhole.gameObject.SetActive(GameplayManager.Instance.Player.HasWorkingTechnology(TechnologyType.WormholeGenerator));
            MainView.Instance.UpdateBlackHoleRendering();

            // The ship tint comes from the SolarSystem data entry whose Type matches the current
            // star's type.
            SolarSystem solarSystem = Data.Instance.SolarSystems.Find(ss => ss.Type == GameplayManager.Instance.Player.CurrentStar.Type);
            if (View.Instance.CurrentMiniSpaceShip != null)
            {
                View.Instance.CurrentMiniSpaceShip.color = solarSystem.ColorStartShip;
            }

            AchievementManager.Instance.UnlockAchievement(AchievementType.OrbitABlackHole);
        }
    }

    public void UnloadView()
    {
        if (View.Instance.CurrentMiniSpaceShip != null)
        {
            View.Instance.CurrentMiniSpaceShip.color = Color.white;
        }
    }
}
