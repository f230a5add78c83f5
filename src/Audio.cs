using UnityEngine;

/// <summary>
/// Music player kept across scenes. Two sources take turns: a new track starts on the idle one
/// and the two cross-fade over the transition, so CurrentAudioSource is always the newest track.
/// </summary>
public class Audio : MonoBehaviour
{
	public static Audio Instance;

	public AudioSource CurrentAudioSource;

	private AudioSource _previousAudioSource;
	private float _previousVolume;
	private float _startFade = float.MinValue;
	private float _durationFade;

	void Awake()
	{
		CurrentAudioSource = gameObject.AddComponent<AudioSource>();
		_previousAudioSource = gameObject.AddComponent<AudioSource>();
	}

	public void OnEnable()
	{
		// The first player survives scene loads; a copy brought by a reloaded scene goes away so
		// the music is not cut.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (_startFade == float.MinValue)
		{
			return;
		}

		float progress = _durationFade > 0 ? (Time.time - _startFade) / _durationFade : 1f;
		progress = Mathf.Clamp(progress, 0f, 1f);
		CurrentAudioSource.volume = GameplayManager.Instance.Parameters.MusicVolume * progress;
		_previousAudioSource.volume = _previousVolume * (1 - progress);

		if (progress >= 1)
		{
			_previousAudioSource.Stop();
			_startFade = float.MinValue;
		}
	}

	/// <summary>
	/// A final track loops until another one replaces it; the others play once.
	/// </summary>
	public void PlayMusic(AudioClip clip, float transition = 0f, bool final = false)
	{
		CrossFade(clip, transition);
		CurrentAudioSource.loop = final;
	}

	/// <summary>
	/// Starts the clip from silence on the idle source while the playing one fades out; Update
	/// moves both volumes over the transition and then stops the old source.
	/// </summary>
	public void CrossFade(AudioClip clip, float transition)
	{
		AudioSource next = _previousAudioSource;
		_previousAudioSource = CurrentAudioSource;
		_previousVolume = _previousAudioSource.volume;
		CurrentAudioSource = next;

		CurrentAudioSource.Stop();
		CurrentAudioSource.clip = clip;
		CurrentAudioSource.loop = false;
		CurrentAudioSource.volume = 0f;
		CurrentAudioSource.mute = !GameplayManager.Instance.Parameters.MusicState;
		CurrentAudioSource.Play();

		_startFade = Time.time;
		_durationFade = transition;
		Update();
	}

	public void StopMusic()
	{
		_startFade = float.MinValue;
		CurrentAudioSource.Stop();
		_previousAudioSource.Stop();
	}
}
