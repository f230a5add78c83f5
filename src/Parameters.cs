/*
 * Holds player settings as a ScriptableObject and persists part of them to PlayerPrefs. Save
 * writes the language, both volumes, both on/off states and the travel-animation skip, and Load
 * reads back each of those keys that exists, leaving the field defaults for missing ones. Version,
 * IndexQuality, IsFullScreen, IsPlayingTutorial and IsLoadingGame are not saved.
 */
using UnityEngine;
using System;

//---------------------------------------------------------------

[Serializable]
public class Parameters : ScriptableObject
{
    //----------------------------------------------

    public string Version;

	public Language Language;

	public bool IsPlayingTutorial;

    public int IndexQuality;

    public bool IsLoadingGame = true;

	[Range(0.0f, 1.0f)]
	public float MusicVolume = 1.0f;
	[Range(0.0f, 1.0f)]
	public float SoundVolume = 1.0f;

	public bool MusicState = true;

	public bool SoundState = true;

	public bool IsFullScreen = true;
	public bool SkipTravelAnimation = true;

	//----------------------------------------------

	public void Load()
	{
		if (PlayerPrefs.HasKey("Language"))
			Language = (Language)PlayerPrefs.GetInt("Language");
		
		if (PlayerPrefs.HasKey("MusicVolume"))
			MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		
		if (PlayerPrefs.HasKey("SoundVolume"))
			SoundVolume = PlayerPrefs.GetFloat("SoundVolume");

		if (PlayerPrefs.HasKey("MusicState"))
			MusicState = (PlayerPrefs.GetInt("MusicState") == 1);
		
		if (PlayerPrefs.HasKey("SoundState"))
			SoundState = (PlayerPrefs.GetInt("SoundState") == 1);

		if (PlayerPrefs.HasKey("SkipTravelAnimation"))
			SkipTravelAnimation = (PlayerPrefs.GetInt("SkipTravelAnimation") == 1);
	}

	public void Save()
	{
		PlayerPrefs.SetInt("Language", (int)Language);

		PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
		PlayerPrefs.SetFloat("SoundVolume", SoundVolume);

		PlayerPrefs.SetInt("MusicState", MusicState ? 1 : 0);
		PlayerPrefs.SetInt("SoundState", SoundState ? 1 : 0);

		PlayerPrefs.SetInt("SkipTravelAnimation", SkipTravelAnimation ? 1 : 0);

		PlayerPrefs.Save();
	}
}
