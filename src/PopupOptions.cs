/*
 * Options popup that edits GameplayManager.Instance.Parameters live while it is open. Show copies
 * the current parameters as a backup and fills the controls. Toggles, sliders and arrows then
 * change the live parameters, and the music and sound sources, at once. Apply sets resolution and
 * quality, saves to PlayerPrefs and notifies the view with QualityChange; Cancel puts the backup
 * copy back and reapplies audio and language.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupOptions : Popup
{

	//--------------------------------------------------------
	
	[Serializable]
	public class UI
	{
		public Text ResolutionText;
        public Text QualityText;
        public Text LanguageText;

        public Image ButtonMusic;
        public Image ButtonSound;

        public Slider MusicSlider;
        public Slider SoundSlider;

        public Image FullScreenChek;
		public Image SkipTravelAnimationCheck;
	}

	//-----------------------------------------------------------------

	public UI ui;

	//-------------

	public Sprite MusicOn, MusicOff, SoundOn, SoundOff;
	
	public Color CheckOn, CheckOff;
	
	//-------------

	public string[] Qualities = new string[]
	{
		"Normal",
		"High"
	};

	/// <summary>
	/// The order must match the Language enum, since the index is cast to and from Language.
	/// </summary>
	public string[] Languages = new string[]
	{
		"Français",
		"English",
        "русский",
        "Deutsch",
        "Español"
    };

    //-------------

    int _indexLanguage, _indexQuality, _indexResolution;
	/// <summary>
	/// Copy made by Show; Cancel installs this copy as the live Parameters object rather than
	/// copying the values back.
	/// </summary>
	Parameters _previousParameters;

	//-------------------------------------------------

	public override void Show()
	{
		// Instantiate makes a separate ScriptableObject, so later edits to the live parameters
		// leave the backup unchanged.
		_previousParameters = Instantiate(GameplayManager.Instance.Parameters) as Parameters;
		
		//--------------

		ui.MusicSlider.value = GameplayManager.Instance.Parameters.MusicVolume;
		ui.SoundSlider.value = GameplayManager.Instance.Parameters.SoundVolume;
        
        _indexLanguage = (int)GameplayManager.Instance.Parameters.Language;
        ui.LanguageText.text = Languages[_indexLanguage];

        _indexQuality = GameplayManager.Instance.Parameters.IndexQuality;
        RefreshLanguageQuality();
        
        // Finds the index of the current screen size; if none matches, _indexResolution keeps its
        // previous value, which is 0 on the first show.
        for (int i = 0; i < Screen.GetResolution.Length; i++)
		{
			Resolution res = Screen.GetResolution[i];
			if (res.width == Screen.width && res.height == Screen.height)
			{
				_indexResolution = i;
				break;
			}
		}
        
		ui.ResolutionText.text = Screen.width + " x " + Screen.height;
		// Reads the real fullscreen state so the check box and Apply start from it.
		GameplayManager.Instance.Parameters.IsFullScreen = Screen.fullScreen;
		//--------------

		ComputeMusicIcon();
		ComputeSoundIcon();

		ComputeSkipTravelAnimation();
		ComputeFullScreenCheck();

		//--------------

		base.Show();
	}

    //-------------------------------------------------

    void RefreshLanguageQuality()
    {
        // Rebuilt from the dictionary so the quality names follow the current language.
        Qualities = new string[] 
        {
            LanguageDictionary.Instance.GetInterfaceDesc("normalQuality"),
            LanguageDictionary.Instance.GetInterfaceDesc("highQuality")
        };
        // Indexes with _indexQuality, which Show sets before calling here.
        ui.QualityText.text = Qualities[_indexQuality];
    }

    //-------------------------------------------------

    public void Apply()
	{
		// Applies the resolution last picked by ChangeResolution, or the matched current one.
		Resolution res = Screen.GetResolution[_indexResolution];

        Screen.SetResolution(res.width, res.height, GameplayManager.Instance.Parameters.IsFullScreen);
		// IndexQuality is passed straight as a quality level, so Normal at 0 and High at 1 map to
		// the first two levels.
		QualitySettings.SetQualityLevel(GameplayManager.Instance.Parameters.IndexQuality);

		GameplayManager.Instance.Parameters.Save();

		// QualityChange goes to every component under the view that defines it, and no receiver is
		// required.
		if (View.Instance != null)
			View.Instance.BroadcastMessage("QualityChange", SendMessageOptions.DontRequireReceiver);
	}
	
	//-------------------------------------------------
	
	public void Cancel()
	{
		// Resolution, fullscreen and quality only take effect in Apply, so Cancel only has to
		// restore audio and language.
		GameplayManager.Instance.Parameters = _previousParameters;

		//--------------

		if (Audio.Instance != null)
		{
			// The restored values must be pushed to the live sources, since toggles and sliders
			// changed those sources directly.
			Audio.Instance.CurrentAudioSource.volume = GameplayManager.Instance.Parameters.MusicVolume;
			Audio.Instance.CurrentAudioSource.mute = !GameplayManager.Instance.Parameters.MusicState;
		}

		//--------------

		if (SoundReference.Instance != null)
		{
			SoundReference.Instance.AudioSource.volume = GameplayManager.Instance.Parameters.SoundVolume;
			SoundReference.Instance.AudioSource.mute = !GameplayManager.Instance.Parameters.SoundState;
		}		

        //---------

        GameplayManager.Instance.RefreshLanguageInGame();
    }

	//-------------------------------------------------

	public void ToggleMusic()
	{
		GameplayManager.Instance.Parameters.MusicState = !GameplayManager.Instance.Parameters.MusicState;			

		if (Audio.Instance != null)
		{
			Audio.Instance.CurrentAudioSource.volume = GameplayManager.Instance.Parameters.MusicVolume;
			Audio.Instance.CurrentAudioSource.mute = !GameplayManager.Instance.Parameters.MusicState;
		}

		//------------

		if (GameplayManager.Instance.Parameters.MusicState && GameplayManager.Instance.Parameters.MusicVolume == 0.0f)
		{
			ChangeMusicVolume(0.1f);
		}

		ComputeMusicIcon();
	}

	//-------------------------------------------------

	public void ToggleSound()
	{
		GameplayManager.Instance.Parameters.SoundState = !GameplayManager.Instance.Parameters.SoundState;	

		if (SoundReference.Instance != null)
		{
			SoundReference.Instance.AudioSource.volume	= GameplayManager.Instance.Parameters.SoundVolume;
			SoundReference.Instance.AudioSource.mute = !GameplayManager.Instance.Parameters.SoundState;	
		}

		//------------

		if (GameplayManager.Instance.Parameters.SoundState && GameplayManager.Instance.Parameters.SoundVolume == 0.0f)
		{
			ChangeSoundVolume(0.1f);
		}

		ComputeSoundIcon();
	}

	//-------------------------------------------------

	public void ComputeMusicIcon()
	{
		if (GameplayManager.Instance.Parameters.MusicState)
			ui.ButtonMusic.sprite = MusicOn;
		else
			ui.ButtonMusic.sprite = MusicOff;
	}

	//-------------------------------------------------

	public void ComputeSoundIcon()
	{
		if (GameplayManager.Instance.Parameters.SoundState)
			ui.ButtonSound.sprite = SoundOn;
		else
			ui.ButtonSound.sprite = SoundOff;
	}

	//-------------------------------------------------

	public void SetMusicVolume(float value)
	{
		if (!IsVisible)
			return;

		GameplayManager.Instance.Parameters.MusicVolume = value;

		if (Audio.Instance != null)
		{
			Audio.Instance.CurrentAudioSource.volume = value;
		}

		//------------------------

		if (value > 0)
			GameplayManager.Instance.Parameters.MusicState = true;
		else
			GameplayManager.Instance.Parameters.MusicState = false;

		ComputeMusicIcon();
	}

	//-------------------------------------------------
	
	public void SetSoundVolume(float value)
	{
		if (!IsVisible)
			return;

		GameplayManager.Instance.Parameters.SoundVolume = value;
		
		if (SoundReference.Instance != null)
		{
			SoundReference.Instance.AudioSource.volume = value;
		}

		//------------------------
		
		if (value > 0)
			GameplayManager.Instance.Parameters.SoundState = true;
		else
			GameplayManager.Instance.Parameters.SoundState = false;
		
		ComputeSoundIcon();
	}

	//-------------------------------------------------

	public void ChangeMusicVolume(float value)
	{
		// Adds to the slider value, which the slider clamps to its limits, so on a 0 to 1 slider
		// 0.95 plus 0.1 gives 1.
		ui.MusicSlider.value += value;
	}
	
	//-------------------------------------------------
	
	public void ChangeSoundVolume(float value)
	{
		ui.SoundSlider.value += value;
	}

	//-------------------------------------------------

	public void ChangeResolution(int value)
	{
		// Wraps both ways: with 4 resolutions, index 3 plus 1 gives 0, and index 0 minus 1 gives
		// -1 in C#, which the next line turns into 3.
		_indexResolution = (_indexResolution + value) % Screen.GetResolution.Length;
		if (_indexResolution < 0)
			_indexResolution = Screen.GetResolution.Length - 1;
		
		Resolution res = Screen.GetResolution[_indexResolution];
		ui.ResolutionText.text = res.width + " x " + res.height;
	}
	

	//-------------------------------------------------

	public void ChangeLanguage(int value)
	{
		// Same wrap as ChangeResolution: with 5 languages, 4 plus 1 gives 0 and 0 minus 1 gives 4.
		_indexLanguage = (_indexLanguage + value) % Languages.Length;
		if (_indexLanguage < 0)
			_indexLanguage = Languages.Length - 1;

		ui.LanguageText.text = Languages[_indexLanguage];
		
		// Unlike resolution, the language is applied at once, and the quality names are rebuilt in
		// it.
		GameplayManager.Instance.Parameters.Language = (Language)_indexLanguage;
		GameplayManager.Instance.RefreshLanguageInGame();

        //---

        RefreshLanguageQuality();
    }

	//-------------------------------------------------

	public void ChangeQuality(int value)
	{
		// Only the stored index changes here; QualitySettings is set in Apply.
		GameplayManager.Instance.Parameters.IndexQuality = (GameplayManager.Instance.Parameters.IndexQuality + value) % Qualities.Length;
		if (GameplayManager.Instance.Parameters.IndexQuality < 0)
			GameplayManager.Instance.Parameters.IndexQuality = Qualities.Length - 1;

		_indexQuality = GameplayManager.Instance.Parameters.IndexQuality;
		ui.QualityText.text = Qualities[GameplayManager.Instance.Parameters.IndexQuality];
	}

	//-------------------------------------------------

	public void ToggleFullScreen()
	{
		// Only flips the parameter; the screen changes when Apply calls SetResolution.
		GameplayManager.Instance.Parameters.IsFullScreen = !GameplayManager.Instance.Parameters.IsFullScreen;

		ComputeFullScreenCheck();
	}

	//-------------------------------------------------

	public void ToggleSkipTravelAnimation()
	{
		GameplayManager.Instance.Parameters.SkipTravelAnimation = !GameplayManager.Instance.Parameters.SkipTravelAnimation;
		
		ComputeSkipTravelAnimation();
	}

	//-------------------------------------------------

	void ComputeFullScreenCheck()
	{
		// CheckOn and CheckOff are the colours for the two states of each check box.
		ui.FullScreenChek.color = GameplayManager.Instance.Parameters.IsFullScreen ? CheckOn : CheckOff;
	}
	
	//-------------------------------------------------
	
	void ComputeSkipTravelAnimation()
	{
		ui.SkipTravelAnimationCheck.color = GameplayManager.Instance.Parameters.SkipTravelAnimation ? CheckOn : CheckOff;
	}
}
