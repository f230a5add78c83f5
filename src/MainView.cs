/*
 * Main HUD controller, reached through a static Instance. It shows the game-over and end-of-demo
 * popups, toggles the pause panel on Escape and drives the three navigation buttons. Button
 * visibility goes through Animator "IsShowed" bools mirrored in public fields. Clickability is
 * toggled separately through EventTrigger or Button components. UpdateBlackHoleRendering swaps HUD
 * materials and text colors when black hole mode is on, and the black hole orbital view calls it
 * on load. Several show and hide calls behave differently while the player is in the tutorial.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainView : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public Transform WarningIcon;
        public Popup PopupEnd;
        public Popup PopupEndOfDemo;
        public PopupOptions PopupOptions;

        public Text EndOfAdventureTitle;
        public Text EndOfAdventureText;

        public Text FuelText;
        public Image FuelIcon;
        public Image FuelPercentageBackground;
        public Text FuelValue;

        public Text OxygenText;
        public Image OxygenIcon;
        public Image OxygenPercentageBackground;
        public Text OxygenValue;

        public Text HullText;
        public Image HullIcon;
        public Image HullPercentageBackground;
        public Text HullValue;

        public Popup PausePanel;
        public Button PauseGiveUpButton;
        public Text NumeroBuild;

        public Animator GalaxyButtonAnimator;
        public Animator SolarStemButtonAnimator;
        public Animator SpaceShipButtonAnimator;

        public CanvasGroup CanvasGroup;

        public Animator ProgressSaved;
    }

    public UI ui;
    /// <summary>
    /// Set in OnEnable, so other views reach whichever MainView was most recently enabled.
    /// </summary>
    public static MainView Instance;

    /// <summary>
    /// Mirrors of the Animator "IsShowed" bools, written by the Change...Visibility methods.
    /// </summary>
    public bool GalaxyButtonVisibility;
    public bool SolarSystemButtonVisibility;
    public bool SpaceShipButtonVisibility;

    public void OnEnable()
    {
        Instance = this;
    }

    private void Start()
    {
        // Outside the tutorial, a DebugMode with ShowTravellingObjective off reveals all three
        // navigation buttons at start. Without a DebugMode, the buttons keep their initial state.
        if (DebugMode.Instance != null && !DebugMode.Instance.ShowTravellingObjective && !GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            this.ChangeGalaxyButtonVisibility(true);
            this.ChangeSolarSystemButtonVisibility(true);
            this.ChangeSpaceShipButtonVisibility(true);
        }
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts only when ModalPanelPopup has no children or the pause panel is already
            // visible. It also needs the galaxy view's StartTimeScrollingToStar to equal -1;
            // otherwise the key press is dropped.
            if (View.Instance.ModalPanelPopup.transform.childCount == 0 || this.ui.PausePanel.IsVisible)
            {
                if (View.Instance.GalaxyView.StartTimeScrollingToStar == -1f)
                {
                    if (!this.ui.PausePanel.IsVisible)
                    {
                        this.ShowPausePanel();
                    }
                    else
                    {
                        this.HidePausePanel();
                    }
                }
            }
        }
    }

    public void ShowProgressSaved()
    {
        this.ui.ProgressSaved.Play("ProgressSaved");
    }

    /// <summary>
    /// The three game-over methods share PopupEnd and differ only in the localized title and text
    /// keys they load.
    /// </summary>
    public void ShowEndOutOfFuel()
    {
        this.ui.PopupEnd.Show();
        this.ui.EndOfAdventureTitle.text = LanguageDictionary.Instance.GetInterfaceDesc("noFuel");
        this.ui.EndOfAdventureText.text = LanguageDictionary.Instance.GetInterfaceDesc("gameOverFuel");
    }

    public void ShowEndOutOfOxygen()
    {
        this.ui.PopupEnd.Show();
        this.ui.EndOfAdventureTitle.text = LanguageDictionary.Instance.GetInterfaceDesc("noVital");
        this.ui.EndOfAdventureText.text = LanguageDictionary.Instance.GetInterfaceDesc("gameOverVital");
    }

    public void ShowEndOutOfHull()
    {
        this.ui.PopupEnd.Show();
        this.ui.EndOfAdventureTitle.text = LanguageDictionary.Instance.GetInterfaceDesc("noHull");
        this.ui.EndOfAdventureText.text = LanguageDictionary.Instance.GetInterfaceDesc("gameOverHull");
    }

    public void ShowEndOfDemo()
    {
        // The end-of-demo popup has its own panel and sets no text.
        this.ui.PopupEndOfDemo.Show();
    }

    public void DisableMainButton(Button button)
    {
        // Only the passed button becomes non-interactable. Passing SolarSystemButton leaves Galaxy
        // and SpaceShip clickable, and a button that is none of the three leaves all three
        // clickable.
        View.Instance.GalaxyButton.interactable = (View.Instance.GalaxyButton != button);
        View.Instance.SolarSystemButton.interactable = (View.Instance.SolarSystemButton != button);
        View.Instance.SpaceShipButton.interactable = (View.Instance.SpaceShipButton != button);
    }

    public void ShowSpaceshipBreakedIcon()
    {
        // The warning icon is only toggled active here; its position and look come from the scene.
        this.ui.WarningIcon.gameObject.SetActive(true);
    }

    public void HideSpaceshipBreakedIcon()
    {
        this.ui.WarningIcon.gameObject.SetActive(false);
    }

    #region Rendering

    /// <summary>
    /// During the tutorial these calls do nothing, leaving button visibility unchanged.
    /// </summary>
    public void ShowButtons()
    {
        if (!GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            this.ChangeGalaxyButtonVisibility(true);
            this.ChangeSolarSystemButtonVisibility(true);
            this.ChangeSpaceShipButtonVisibility(true);
        }
    }

    public void HideButtons()
    {
        if (!GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            this.ChangeGalaxyButtonVisibility(false);
            this.ChangeSolarSystemButtonVisibility(false);
            this.ChangeSpaceShipButtonVisibility(false);
        }
    }


    /// <summary>
    /// Enable and DisableButtons change clickability only, not visibility. They also cover the back
    /// button owned by SpaceShipView.
    /// </summary>
    public void EnableButtons()
    {
        ChangeButtonState(this.ui.GalaxyButtonAnimator.transform, true);
        ChangeButtonState(this.ui.SolarStemButtonAnimator.transform, true);
        ChangeButtonState(this.ui.SpaceShipButtonAnimator.transform, true);
        ChangeButtonState(SpaceShipView.Instance.ui.BackButton, true);
    }

    public void DisableButtons()
    {
        ChangeButtonState(this.ui.GalaxyButtonAnimator.transform, false);
        ChangeButtonState(this.ui.SolarStemButtonAnimator.transform, false);
        ChangeButtonState(this.ui.SpaceShipButtonAnimator.transform, false);
        ChangeButtonState(SpaceShipView.Instance.ui.BackButton, false);
    }

    /// <summary>
    /// An EventTrigger takes precedence, and the Button component is toggled only when there is
    /// none. The transform must therefore carry one of the two.
    /// </summary>
    public void ChangeButtonState(Transform button, bool enabled)
    {
        EventTrigger eventTrigger = button.GetComponent<EventTrigger>();
        if (eventTrigger != null)
            eventTrigger.enabled = enabled;
        else
        {
            button.GetComponent<Button>().enabled = enabled;
        }
    }

    /// <summary>
    /// The public flag records the requested state at once, while the Animator plays the show or
    /// hide transition.
    /// </summary>
    public void ChangeGalaxyButtonVisibility(bool isVisible)
    {
        this.GalaxyButtonVisibility = isVisible;
        this.ui.GalaxyButtonAnimator.SetBool("IsShowed", isVisible);
    }

    public void ChangeSolarSystemButtonVisibility(bool isVisible)
    {
        this.SolarSystemButtonVisibility = isVisible;
        this.ui.SolarStemButtonAnimator.SetBool("IsShowed", isVisible);
    }

    public void ChangeSpaceShipButtonVisibility(bool isVisible)
    {
        this.SpaceShipButtonVisibility = isVisible;
        this.ui.SpaceShipButtonAnimator.SetBool("IsShowed", isVisible);
    }

    /// <summary>
    /// By default the material is null, which returns UI graphics to their default material, with
    /// white label text and black value text. Black hole mode swaps in the inverting material and
    /// flips both colors.
    /// </summary>
    public void UpdateBlackHoleRendering()
    {
        Material material = null;
        Color backTextColor = Color.white;
        Color frontTextColor = Color.black;
        if (GameplayManager.Instance.IsInBlackHoleMode)
        {
            material = RenderingReference.Instance.InvertCurrentImageColor;
            backTextColor = Color.black;
            frontTextColor = Color.white;
        }

        this.ui.FuelIcon.material = material;
        this.ui.OxygenIcon.material = material;
        this.ui.HullIcon.material = material;

        this.ui.FuelText.color = backTextColor;
        this.ui.OxygenText.color = backTextColor;
        this.ui.HullText.color = backTextColor;

        this.ui.FuelPercentageBackground.material = material;
        this.ui.OxygenPercentageBackground.material = material;
        this.ui.HullPercentageBackground.material = material;

        this.ui.FuelValue.color = frontTextColor;
        this.ui.OxygenValue.color = frontTextColor;
        this.ui.HullValue.color = frontTextColor;
    }

    #endregion


    #region Navigation

    public void ShowPausePanel()
    {
        // In the tutorial, the modal popup container moves to sibling index 2 while paused and
        // back to 1 on hide. This changes which siblings draw over it, so the two indices must
        // stay in step with HidePausePanel.
        if (GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            View.Instance.ModalPanelPopup.GetComponent<RectTransform>().SetSiblingIndex(2);
        }

        // Giving up is blocked during the tutorial, and the build label shows the configured
        // version prefixed with "v".
        this.ui.PauseGiveUpButton.interactable = !GameplayManager.Instance.Player.IsPlayingTutorial;
        this.ui.NumeroBuild.text = string.Format("v{0}", GameplayManager.Instance.Parameters.Version);
        this.ui.PausePanel.Show();
    }

    public void HidePausePanel()
    {
        if (GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            View.Instance.ModalPanelPopup.GetComponent<RectTransform>().SetSiblingIndex(1);
        }

        this.ui.PausePanel.Hide();
    }

    public void ShowSteamForum()
    {
        // Opens an external forum page with the platform's default handler.
        Application.OpenURL("http://game-forum.example/f14-beta");
    }

    public void ShowOptions()
    {
        // Options live in their own popup and do not close the pause panel.
        this.ui.PopupOptions.Show();
    }

    #endregion
}
