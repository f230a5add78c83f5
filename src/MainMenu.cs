/*
 * Drives the title screen. Start loads the saved parameters, plays the title music and picks the
 * language: a stored Language preference wins, otherwise Steam's game language is mapped to a
 * Language value, and with neither the loaded default stays and no refresh is made. It then keeps
 * the object across scene loads, enables Continue only when a save file exists, and shows the
 * version. Menu buttons set Player.IsLoadingGame and a target scene, and LoadLevel runs a tenth of
 * a second later. New game and quick game ask for confirmation when a save exists, and quitting
 * always asks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class MainMenu : MonoBehaviour
{
    //--------------------------------------------------------

    [Serializable]
    public class UI
    {
        public Transform LanguagesPanel;

        public Transform OptionsPanel;

        public Camera CameraFx;

        public Button ContinueButtonMobile;
        public Button ContinueButtonPC;

        public Text BuildNumber;

        public Popup PopupOptions;
        public PopupConfirm PopupConfirmAction;
        public Popup PopupCredits;
    }
	
	//--------------------------------------------------------
	
    public UI ui;

    public AudioClip TitleMusic;

	//------------

	public static MainMenu Instance;
	/// <summary>
	/// Public, but Start overwrites it with a 1x1 fully transparent texture, which OnGUI draws into
	/// the one-pixel rect at the top-left of the screen on each GUI pass.
	/// </summary>
	public Texture2D _transparentPixel;

	//-------

	Rect _rect = new Rect(0, 0, 1, 1);

	/// <summary>
	/// Holds the raw language name Steam reports, such as french; it is set only when no Language
	/// preference exists.
	/// </summary>
	string _currentLanguage;
    /// <summary>
    /// Scene index that LoadLevel opens: ContinueGame sets it to 4, NewGameImmediate to 2 and
    /// QuickGameImmediate to 4.
    /// </summary>
    int _levelToLoad;
    //--------------------------------------------------------

    public void OnEnable()
	{
		Instance = this;
	}

	//--------------------------------------------------------

	void Start()
	{
		// Caps rendering at 60 frames per second on platforms that honour targetFrameRate.
		Application.targetFrameRate = 60;
		//--------------

		GameplayManager.Instance.Parameters.Load();
		PlayMusic();
		
		//---------------

		if (PlayerPrefs.HasKey("Language"))
		{
			// Parameters.Load has already read the stored language, so only the in-game text needs
			// refreshing.
			GameplayManager.Instance.RefreshLanguageInGame();
		}
		else if (SteamManager.Initialized)
		{
			_currentLanguage = Steamworks.SteamApps.GetCurrentGameLanguage();
			
			// Steam names map to Language values; any other name, for example italian, falls back
			// to English.
			switch(_currentLanguage)
			{
			case "french":
				
				GameplayManager.Instance.Parameters.Language = Language.fr;
				break;
				
			case "english":
				
				GameplayManager.Instance.Parameters.Language = Language.en;
				break;

            case "russian":

                GameplayManager.Instance.Parameters.Language = Language.ru;
                break;

            case "spanish":

                GameplayManager.Instance.Parameters.Language = Language.es;
                break;

            case "german":

                GameplayManager.Instance.Parameters.Language = Language.de;
                break;

			default:

				GameplayManager.Instance.Parameters.Language = Language.en;
				break;
			}
			
			GameplayManager.Instance.RefreshLanguageInGame();
		}

		// Keeps this object across scene loads, so its OnGUI draw continues in later scenes.
		DontDestroyOnLoad(this);

		// Both the mobile and PC Continue buttons are usable only when a save file exists at
		// SaveManager.SaveFilePath.
		ui.ContinueButtonMobile.interactable = System.IO.File.Exists(SaveManager.SaveFilePath);
        ui.ContinueButtonPC.interactable = System.IO.File.Exists(SaveManager.SaveFilePath);

        // For example, Version 1.2 shows as v1.2.
        ui.BuildNumber.text = string.Format("v{0}", GameplayManager.Instance.Parameters.Version);

		_transparentPixel = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		_transparentPixel.SetPixel(0, 0, new Color(0,0,0,0));
		_transparentPixel.Apply();
	}

    //--------------------------------------------------------

    void PlayMusic()
    {
        if (Audio.Instance != null)
            Audio.Instance.PlayMusic(TitleMusic, transition: 2.0f);
    }

	//--------------------------------------------------

	public void SetFrenchLanguage()
	{
		// Each language setter stores the choice in Parameters and refreshes the in-game text;
		// nothing is written to PlayerPrefs here.
		GameplayManager.Instance.Parameters.Language = Language.fr;
		GameplayManager.Instance.RefreshLanguageInGame();
	}
	
	//--------------------------------------------------
	
	public void SetEnglishLanguage()
	{
		GameplayManager.Instance.Parameters.Language = Language.en;
		GameplayManager.Instance.RefreshLanguageInGame();
    }

    //--------------------------------------------------

    public void SetRussianLanguage()
    {
        GameplayManager.Instance.Parameters.Language = Language.ru;
        GameplayManager.Instance.RefreshLanguageInGame();
    }

    //--------------------------------------------------

    public void SetGermanLanguage()
    {
        GameplayManager.Instance.Parameters.Language = Language.de;
        GameplayManager.Instance.RefreshLanguageInGame();
    }

    //--------------------------------------------------

    public void SetSpanishLanguage()
    {
        GameplayManager.Instance.Parameters.Language = Language.es;
        GameplayManager.Instance.RefreshLanguageInGame();
	}
	
	//--------------------------------------------------
	
	public void ShowLanguagesPanel()
	{
		ui.LanguagesPanel.gameObject.SetActive(true);
	}
	
	//--------------------------------------------------
	
	public void HideLanguagesPanel()
	{
		ui.LanguagesPanel.gameObject.SetActive(false);
	}

	//--------------------------------------------------
	
	public void ShowOptionsPanelMobile()
	{
		ui.OptionsPanel.gameObject.SetActive(true);
	}
	
	//--------------------------------------------------
	
	public void HideOptionsPanelMobile()
	{
		ui.OptionsPanel.gameObject.SetActive(false);
	}

	//--------------------------------------------------
	
	public void ShowOptionsPanelPC()
	{
        ui.PopupOptions.Show();
    }
	
	//--------------------------------------------------
	
	public void HideOptionsPanelPC()
	{
        ui.PopupOptions.Hide();
	}

	//--------------------------------------------------

	public void ContinueGame()
	{
        GameplayManager.Instance.Player.IsLoadingGame = true;
        // Scene 4, the same as QuickGame; the two differ only in IsLoadingGame.
        _levelToLoad = 4;
        Invoke("LoadLevel", 0.1f);
    }

    //--------------------------------------------------

    public void NewGame()
	{
        // With a save on disk, the new game starts only after the player confirms in the popup;
        // without one, it starts at once.
        if (System.IO.File.Exists(SaveManager.SaveFilePath))
        {
            ui.PopupConfirmAction.Show(LanguageDictionary.Instance.GetInterfaceDesc("newGameDeleteProgress"), () => 
            {
                NewGameImmediate();
            });
        }
        else
        {
            NewGameImmediate();
        }
	}

    //--------------------------------------------------

    void NewGameImmediate()
    {
        // Empties PopupManager's popup list and marks a fresh game before scene 2 loads a tenth of
        // a second later.
        PopupManager.Instance.Popups.Clear();
        GameplayManager.Instance.Player.IsLoadingGame = false;
        _levelToLoad = 2;
        Invoke("LoadLevel", 0.1f);
    }

    //--------------------------------------------------

    public void QuickGame()
    {
        if (System.IO.File.Exists(SaveManager.SaveFilePath))
        {
            ui.PopupConfirmAction.Show(LanguageDictionary.Instance.GetInterfaceDesc("newGameDeleteProgress"), () =>
            {
                QuickGameImmediate();
            });
        }
        else
        {
            QuickGameImmediate();
        }
    }

    //--------------------------------------------------

    void QuickGameImmediate()
    {
        // Same as NewGameImmediate, but targets scene 4 and skips scene 2.
        GameplayManager.Instance.Player.IsLoadingGame = false;
        _levelToLoad = 4;

        PopupManager.Instance.Popups.Clear();
        Invoke("LoadLevel", 0.1f);
    }

    //--------------------------------------------------

    void LoadLevel()
    {
        // Uses whichever index the last caller stored in _levelToLoad.
        Application.LoadLevel(_levelToLoad);
    }

    //--------------------------------------------------

    public void QuitGame()
	{
        // The game quits only from the confirm callback.
        ui.PopupConfirmAction.Show(LanguageDictionary.Instance.GetInterfaceDesc("confirmQuit"), () =>
            {
                Application.Quit();
            }
            );
	}

    //--------------------------------------------------

    public void ShowCredits()
    {
        ui.PopupCredits.Show();
    }

    //--------------------------------------------------

    public void ShowFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplegamepage");
    }

    //--------------------------------------------------

    public void ShowTwitter()
    {
        Application.OpenURL("https://twitter.com/example_studio");
    }

	//--------------------------------------------------

	public void OnGUI()
	{
		// Drawn on each GUI pass; the texture is transparent, so nothing visible appears.
		GUI.DrawTexture(_rect, _transparentPixel);
	}
}
