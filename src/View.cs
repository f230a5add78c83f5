/*
 * Scene hub holding Inspector references to cameras, canvases and game views, reachable through a
 * static Instance. Outside the main menu, Start runs InitGame. InitGame sets which views start
 * shown or hidden, loads the saved game, asks SoundReference for gameplay music and builds the
 * technology bar. The hub also shows localized popups with an optional close action, returns to
 * the previous view, and clones view prefabs under Endings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class View : MonoBehaviour
{
    [Header("Cameras")]
    public Camera CameraSpace;
    public Camera CameraGUI;
    public Camera CameraStars;
    public Camera CameraGUIPostEffect;
    public Camera CameraGUIModal;
    public Camera CameraGUIFx;
    public Camera CameraWarpZone;
    public ColorCorrectionCurves CameraGUIFxColorCorrection;
    public Animator AnimatorCameras;
    [Header("Canvases")]
    public Canvas CanvasModal;
    public Canvas CanvasStars;
    public Canvas Canvas;
    public Canvas CanvasBackground;
    public Transform Landscapes;
    public Animator AnimatorCameraBackground;
    public RectTransform RedObjective;
    public RectTransform BlueObjective;
    public RectTransform GreenObjective;
    public RectTransform YellowObjective;
    [Header("GalaxyView")]
    public GalaxyView GalaxyView;
    public Transform GalaxyInvertColor;
    public Transform GalaxyMoveable;
    public Transform GalaxyRange;
    public Transform GalaxyStars;
    public Transform GalaxyDots;
    public Transform GalaxyObjectives;
    public Transform GalaxyStarShip;
    public Transform GalaxyStarShipCircle;
    public RectTransform GalaxyInput;
    public WarpZone WarpZone;
    [Header("Adventure")]
    public AdventureView AdventureView;
    public Transform PopupAdventure;
    [Header("Solar System")]
    public SolarSystemView SolarSystemView;
    public Transform SolarSystemSpaceShip;
    [Header("Orbital")]
    public Transform OrbitalView;
    public Transform Planet3D;
    public Transform PlanetAtmosphere;
    public Transform PlanetSurface;
    public Transform PlanetClouds;
    public Transform PlanetTerraformation;
    public OrbitalViewGas OrbitalGasView;
    public Transform OrbitalRockyView;
    public Transform OrbitalGardenView;
    public ViewConfiguration OrbitalStarView;
    public ViewConfiguration OrbitalBlackHoleView;
    public LandView LandView;
    public DrillView DrillView;
    public ProbeView ProbeView;
    public Transform GardenView;
    public Transform SpaceStationView;
    public Transform AbandonedSpaceShipView;
    public Transform GardenPlanetView;
    [Header("SpaceShip")]
    public SpaceShipView SpaceShipView;
    public Transform SpaceShipModelsView;
    public Transform SpaceShipPanelView;
    public Transform SpaceShipMovingResourceItemView;
    public Transform SpaceShipPopupsView;
    public Transform SpaceShipSpecsView;
    public Transform ResourceFoundView;
    public Transform MiniSpaceShipView;
    public SpriteRenderer CurrentMiniSpaceShip;
    [Header("Main")]
    public MainView MainView;
    public Transform SelectedStarSprite;
    public Transform TelescopeRange;
    public Transform SpaceFolderRange;
    public Image Background;
    public Image BackgroundStars;
    public Transform MainButtons;
    public Button GalaxyButton;
    public Button SolarSystemButton;
    public Button SpaceShipButton;
    [Header("Gauges")]
    public Transform Gauges;
    public Transform GaugeFuelTextValues;
    public Transform GaugeOxygenTextValues;
    public Transform GaugeHullTextValues;
    public Gauge GaugeFuel;
    public Gauge GaugeOxygen;
    public Gauge GaugeHull;
    [Header("Popups")]
    public Popup Popup;
    public Popup PopupLastChance;
    public Panel ModalPanelPopup;
    public PopupTechnology PopupTechnology;
    public PopupTechnologyOptions PopupTechnologyOptions;
    public PopupConfirm PopupConfirm;
    [Header("Others")]
    public FadeToBlack FadeToBlack;
    public Transform Endings;
    public Transform TutorialView;
    public ContextualMenu ContextuelResourceMenu;
    public ContextualMenu ContextuelTechnologyMenu;

    /// <summary>
    /// BackToPreviousView expects this transform to carry a ViewConfiguration component.
    /// </summary>
    public Transform PreviousView;
    public Transform CurrentView;
    public ViewConfiguration CurrentViewConfiguration;

    /// <summary>
    /// When true, Start skips InitGame and SoundReference stops ticking its music machine.
    /// </summary>
    public bool IsMainMenu = false;

    public static View Instance;

    /// <summary>
    /// Callback for the current popup, replaced by each ShowPopup call.
    /// </summary>
    private Action _popupActionOnClose;

    public void OnEnable()
    {
        Instance = this;
    }

    private void Start()
    {
        if (!IsMainMenu)
        {
            InitGame();
        }
    }

    public void InitGame()
    {
        // Each view gets its starting visibility before the save is loaded.
        CameraGUIPostEffect.gameObject.SetActive(false);
        MainView.gameObject.SetActive(true);
        CanvasStars.gameObject.SetActive(true);
        SpaceShipView.gameObject.SetActive(false);
        SolarSystemView.gameObject.SetActive(false);
        SpaceStationView.gameObject.SetActive(false);
        AbandonedSpaceShipView.gameObject.SetActive(false);
        ResourceFoundView.gameObject.SetActive(false);
        AdventureView.gameObject.SetActive(true);
        AbandonedSpaceShipView.gameObject.SetActive(false);

        FadeToBlack.gameObject.SetActive(true);
        // The fade overlay starts enabled, covering the screen.
        FadeToBlack.GetComponent<Image>().enabled = true;

        PopupAdventure.gameObject.SetActive(false);
        LandView.gameObject.SetActive(false);

        // Loads the saved game, then requests gameplay music, which the music machine acts on when
        // it next updates.
        SaveManager.Instance.LoadGame();
        SoundReference.Instance.NextMusicType = SoundReference.MusicType.GamePlay;
        

        // Touches also produce mouse input, so mouse-driven handlers respond on touch screens.
        Input.simulateMouseWithTouches = true;

        // Runs as a coroutine, so building the bar can continue over later frames after InitGame
        // returns.
        StartCoroutine(PopupTechnology.CreateTechnologyBar());
    }

    public void BackToPreviousView()
    {
        SoundReference.Instance.PlayTouchTab();
        // Switching is handed to the previous view's ViewConfiguration, after the tab sound.
        PreviousView.GetComponent<ViewConfiguration>().ChangeView();
    }

    public void ShowPopup(string textKey, Action actionOnClose = null, TextAnchor textAnchor = TextAnchor.UpperCenter)
    {
        string popupText = LanguageDictionary.Instance.GetInterfaceDesc(textKey);
        // Falls back to the key itself when no localized text is found, so a raw sentence passed
        // as the key is shown as is.
        if (string.IsNullOrEmpty(popupText))
        {
           popupText = textKey;
        }

        Popup.Show(popupText);
        // Alignment is set on every call, so the default UpperCenter replaces any earlier choice.
        Popup.Description.alignment = textAnchor;
        // A call without an action stores null and so clears any earlier action.
        _popupActionOnClose = actionOnClose;
    }

    public void HidePopup()
    {
        Popup.Hide();
        // The action is not cleared after it runs; a second HidePopup before the next ShowPopup
        // runs it again.
        if (_popupActionOnClose != null)
        {
            _popupActionOnClose();
        }
    }

    public ViewConfiguration InstantiateView(ViewConfiguration view, bool changeView = true)
    {
        ViewConfiguration newView = Instantiate(view);
        // Passing false keeps the clone's local position, rotation and scale relative to Endings
        // instead of its world placement.
        newView.transform.SetParent(Endings, false);

        // With changeView false, the caller gets the clone and can switch to it later.
        if (changeView)
        {
            newView.ChangeView();
        }

        return newView;
    }
}
