/*
 * Plays one-shot and looping sound effects through a single AudioSource and picks background music
 * with a state machine. Effects go through PlaySound. StopSound only records a start time, and
 * Update then fades the source's volume out over DurationFadeOutFX before stopping it. Each music
 * state starts its track through Audio.Instance, may set NextMusicType and records when the track
 * will end. Transition conditions read NextMusicType and that end time to choose what plays next.
 * Other code steers music by writing NextMusicType, and the machine is ticked only outside the
 * main menu.
 */
using UnityEngine;

/// <summary>
/// Store quick reference to the sound in the Inspector.
/// </summary>
public class SoundReference : MonoBehaviour
{
    /// <summary>
    /// Requests read by the transition conditions below; other code sets NextMusicType to one of
    /// these to ask for a music change.
    /// </summary>
    public enum MusicType
    {
        Star,
        Garden,
        Ambience,
        Cinematic,
        GameOver,
        GamePlay,
        Enemy
    }

    public AudioSource AudioSource;
    public AudioListener AudioListener;

    [Header("Sound FX")]
    public AudioClip AlienDialogue;
    public AudioClip ButtonPush;
    public AudioClip Cancel;
    public AudioClip Close;
    public AudioClip Craft;
    public AudioClip Dismantle;
    public AudioClip Drill;
    public AudioClip Equipment;
    public AudioClip Fuel;
    public AudioClip GrabResource;
    public AudioClip Hulll;
    public AudioClip Omega;
    public AudioClip Orbit;
    public AudioClip Probe;
    public AudioClip ReleaseResource;
    public AudioClip Repair;
    public AudioClip Reward;
    public AudioClip Shocked;
    public AudioClip SpaceTravel;
    public AudioClip Tab;
    public AudioClip TechWin;
    public AudioClip Terraform;
    public AudioClip TouchCube;
    public AudioClip TouchStar;
    public AudioClip TouchPlanet;
    public AudioClip Vital;
    public AudioClip Warning;

    [Header("Music")]
    public AudioClip GameplayMusic;
    public AudioClip GameOverMusic;
    public AudioClip AmbienceMusic;
    public AudioClip CinematicMusic;
    public AudioClip EnemiesMusic;
    public AudioClip EndingMusic;
    public AudioClip[] GardenMusics;
    /// <summary>
    /// Seconds over which StopSound's fade takes the effect volume from SoundVolume down to zero.
    /// </summary>
    public float DurationFadeOutFX = 0.2f;
    /// <summary>
    /// Passed to Audio.Instance as the music fade time, and also subtracted from a track's end time
    /// so the next track can begin that many seconds early.
    /// </summary>
    public float DurationFadeOutMusic = 2;
    /// <summary>
    /// Starts at GamePlay; most Play*Music methods reset it to Ambience once their track starts.
    /// </summary>
    public MusicType NextMusicType = MusicType.GamePlay;
    /// <summary>
    /// Index into GardenMusics of the last track played by the parameterless PlayGardenMusic; it
    /// advances before each play.
    /// </summary>
    public int CurrentGardenMusic;
    /// <summary>
    /// Set in OnEnable, so the most recently enabled component is the one returned.
    /// </summary>
    public static SoundReference Instance;

    /// <summary>
    /// float.MinValue means no fade is running; a positive value is the Time.time at which
    /// StopSound began the fade.
    /// </summary>
    private float _startFadeOut = float.MinValue;
    /// <summary>
    /// Absolute Time.time at which the current track ends; it is 0 until the first track starts, so
    /// IsMusicEnded is true from the start.
    /// </summary>
    private float _endTimeLastMusic;
    private StateMachine _musicFSM;

    private void OnEnable()
    {
        Instance = this;
    }

    private void Start()
    {
        // When an Audio instance exists this object's listener is destroyed; the music methods
        // also do nothing without Audio.Instance.
        if (Audio.Instance != null)
        {
            Destroy(AudioListener);
        }

        CreateMusicStateMachine();
    }

    private void Update()
    {
        if (_startFadeOut > 0)
        {
            // Example: with DurationFadeOutFX 0.2 and StopSound at time 5, at 5.1 progress is 0.5
            // and the volume is half of SoundVolume; at 5.2 or later the source stops.
            float fadeProgress = (Time.time - _startFadeOut) / DurationFadeOutFX;

            AudioSource.volume = GameplayManager.Instance.Parameters.SoundVolume * (1 - fadeProgress);

            if (fadeProgress >= 1)
            {
                AudioSource.Stop();
                // Volume is restored after stopping so the next sound does not start silent, and
                // the sentinel marks the fade as over.
                AudioSource.volume = GameplayManager.Instance.Parameters.SoundVolume;
                _startFadeOut = float.MinValue;
            }
        }


        // In the main menu no transitions are checked and this component starts no music.
        if (!View.Instance.IsMainMenu)
        {
            _musicFSM.Update();
        }
    }

    private void CreateMusicStateMachine()
    {
        // Each state is paired with the Play method that starts its track; None has no method and
        // is set as the entry state at the end.
        _musicFSM = new StateMachine("Music");

        ActionState none = _musicFSM.AddActionState("None", null, null, null);
        ActionState star = _musicFSM.AddActionState("Star", PlayStarMusic, null, null);
        ActionState garden = _musicFSM.AddActionState("Garden", PlayGardenMusic, null, null);
        ActionState ambience = _musicFSM.AddActionState("Ambience", PlayAmbienceMusic, null, null);
        ActionState cinematic = _musicFSM.AddActionState("Cinematic", PlayCinematicMusic, null, null);
        ActionState enemy = _musicFSM.AddActionState("Enemy", PlayEnemiesMusic, null, null);
        ActionState gameOver = _musicFSM.AddActionState("GameOver", PlayGameOverMusic, null, null);
        ActionState gamePlay = _musicFSM.AddActionState("GamePlay", PlayGameplayMusic, null, null);

        // From GamePlay, Star waits for the gameplay track to end, while Garden cuts in as soon as
        // it is requested.
        _musicFSM.AddTransition(gamePlay, star, CanPlayStarMusic);
        _musicFSM.AddTransition(gamePlay, garden, CanPlayGardenMusicNow);

        _musicFSM.AddTransition(star, garden, CanPlayGardenMusicNow);
        // Leaving Star or Garden for Ambience needs only the track to end, since their Play
        // methods already set NextMusicType to Ambience.
        _musicFSM.AddTransition(star, ambience, IsMusicEnded);

        // The self-transition lets a fresh garden track start when the current one nears its end,
        // provided Garden has been requested again.
        _musicFSM.AddTransition(garden, garden, CanPlayGardenMusic);
        _musicFSM.AddTransition(garden, ambience, IsMusicEnded);

        // These three calls give only a target and a condition, with no source state; each
        // condition checks NextMusicType alone, without waiting for the track.
        _musicFSM.AddTransition(cinematic, CanPlayCinematicMusicNow);
        _musicFSM.AddTransition(enemy, CanPlayEnemyMusicNow);
        _musicFSM.AddTransition(gameOver, CanPlayGameOverMusicNow);

        // Ambience can restart itself once its track nears its end, because PlayAmbienceMusic
        // keeps NextMusicType at Ambience.
        _musicFSM.AddTransition(ambience, CanPlayAmbienceMusic);
        _musicFSM.AddTransition(ambience, star, CanPlayStarMusicNow);
        _musicFSM.AddTransition(ambience, garden, CanPlayGardenMusicNow);

        // Enemy and Cinematic do not change NextMusicType, so they leave for Ambience either when
        // it is requested or when their track ends.
        _musicFSM.AddTransition(enemy, ambience, CanPlayAmbienceMusicNow);
        _musicFSM.AddTransition(enemy, ambience, IsMusicEnded);

        _musicFSM.AddTransition(cinematic, ambience, CanPlayAmbienceMusicNow);

        _musicFSM.AddTransition(cinematic, ambience, IsMusicEnded);

        // From None, star music is chosen while a saved game is loading; the always-true
        // transition to GamePlay is added after it.
        _musicFSM.AddTransition(none, star, IsLoading);
        _musicFSM.AddTransition(none, gamePlay, TrueCondition);


        _musicFSM.CurrentState = none;
    }

    private bool TrueCondition()
    {
        return true;
    }

    private bool IsLoading()
    {
        return GameplayManager.Instance.Player.IsLoadingGame;
    }

    private bool IsMusicEnded()
    {
        // True from DurationFadeOutMusic seconds before the track's end. Example: a 120 s clip
        // started at time 10 ends at 130; with the default 2 s fade this returns true from 128,
        // letting the next track overlap the fade.
        return _endTimeLastMusic - DurationFadeOutMusic <= Time.time;
    }

    // Transition conditions
    private bool CanPlayStarMusic()
    {
        // The plain variants wait for the current track to end; the Now variants switch
        // immediately.
        return IsMusicEnded() && NextMusicType == MusicType.Star;
    }

    private bool CanPlayStarMusicNow()
    {
        return NextMusicType == MusicType.Star;
    }

    private bool CanPlayAmbienceMusic()
    {
        return IsMusicEnded() && NextMusicType == MusicType.Ambience;
    }

    private bool CanPlayAmbienceMusicNow()
    {
        return NextMusicType == MusicType.Ambience;
    }

    private bool CanPlayGardenMusic()
    {
        return IsMusicEnded() && NextMusicType == MusicType.Garden;
    }

    private bool CanPlayGardenMusicNow()
    {
        return NextMusicType == MusicType.Garden;
    }

    private bool CanPlayEnemyMusicNow()
    {
        return NextMusicType == MusicType.Enemy;
    }

    private bool CanPlayCinematicMusicNow()
    {
        return NextMusicType == MusicType.Cinematic;
    }
    
    private bool CanPlayGameOverMusicNow()
    {
        return NextMusicType == MusicType.GameOver;
    }

    // Sound methods
    public void PlaySound(AudioClip audioClip, bool loop = false)
    {
        if (AudioSource != null)
        {
            // A fade in progress is cut off at once and cancelled, so the new sound plays at full
            // volume instead of being faded down by Update.
            if (_startFadeOut != float.MinValue)
            {
                AudioSource.Stop();
            }
            _startFadeOut = float.MinValue;
            AudioSource.loop = loop;
            // Volume is reset on every call in case a fade lowered it.
            AudioSource.volume = GameplayManager.Instance.Parameters.SoundVolume;

            // A one-shot never loops: a looping sound plays as the source's clip.
            if (loop)
            {
                AudioSource.clip = audioClip;
                AudioSource.Play();
            }
            else
            {
                AudioSource.PlayOneShot(audioClip);
            }
            // Mute is set after playing on every call, so it always follows the current
            // SoundState setting.
            AudioSource.mute = !GameplayManager.Instance.Parameters.SoundState;
        }
    }

    public void StopSound()
    {
        AudioSource.loop = false;
        // This only starts the fade; Update lowers the volume and stops the source. Turning loop
        // off keeps a looping sound from repeating while it fades.
        _startFadeOut = Time.time;
    }

    public void PlayDrill()
    {
        PlaySound(Drill);
    }

    public void PlayProbe()
    {
        PlaySound(Probe);
    }

    public void PlayCancel()
    {
        PlaySound(Cancel);
    }

    public void PlayTouchStar()
    {
        PlaySound(TouchStar);
    }

    public void PlayTouchTab()
    {
        PlaySound(Tab);
    }

    public void PlayClose()
    {
        PlaySound(Close);
    }

    public void PlayTouchPlanet()
    {
        PlaySound(TouchPlanet);
    }

    public void PlayOrbit()
    {
        PlaySound(Orbit);
    }

    public void PlayAlienDialogue()
    {
        PlaySound(AlienDialogue);
    }

    public void PlayGrabResource()
    {
        PlaySound(GrabResource);
    }

    public void PlayButtonPush()
    {
        PlaySound(ButtonPush);
    }

    public void PlayFuel()
    {
        // Fuel, oxygen and hull sounds loop until StopSound is called.
        PlaySound(Fuel, true);
    }

    public void PlayOxygen()
    {
        PlaySound(Vital, true);
    }

    public void PlayHull()
    {
        PlaySound(Hulll, true);
    }

    public void PlayTechWin()
    {
        PlaySound(TechWin);
    }

    public void PlayEquipment()
    {
        PlaySound(Equipment);
    }

    public void PlayRepair()
    {
        PlaySound(Repair);
    }

    public void PlayCraft()
    {
        PlaySound(Craft);
    }

    public void PlayDismontle()
    {
        PlaySound(Dismantle);
    }

    public void PlayReward()
    {
        PlaySound(Reward);
    }

    public void PlayTouchCube()
    {
        PlaySound(TouchCube);
    }

    public void PlayOmega()
    {
        PlaySound(Omega);
    }

    public void PlayLifeSeed()
    {
        PlaySound(Terraform);
    }

    public void PlayWarning()
    {
        PlaySound(Warning);
    }

    public void PlayShocked()
    {
        PlaySound(Shocked);
    }

    public void PlaySpaceTravel()
    {
        PlaySound(SpaceTravel);
    }

    private void ComputeMusicDuration(AudioClip audioclip)
    {
        // Stores an absolute end time rather than a length, which IsMusicEnded compares against
        // Time.time.
        _endTimeLastMusic = Time.time + audioclip.length;
    }

    private void PlayGameplayMusic()
    {
        if (Audio.Instance != null)
        {
            Audio.Instance.PlayMusic(GameplayMusic, DurationFadeOutMusic, false);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(GameplayMusic);
        }
    }

    private void PlayGameOverMusic()
    {
        // Skips the call when the game-over clip is already the current clip, so repeated requests
        // do not restart it from the beginning.
        if (Audio.Instance != null && Audio.Instance.CurrentAudioSource.clip != GameOverMusic)
        {
            Audio.Instance.PlayMusic(GameOverMusic, DurationFadeOutMusic, false);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(GameOverMusic);
        }
    }

    private void PlayStarMusic()
    {
        if (Audio.Instance != null)
        {
            // The track list comes from the solar system whose type matches the player's current
            // star. Its index cycles: with three tracks, index 2 goes to 0. Unlike the other music
            // methods, this one uses CrossFade.
            SolarSystem ss = Data.Instance.SolarSystems.Find(s => s.Type == GameplayManager.Instance.Player.CurrentStar.Type);
            ss.CurrentMusicIndex++;
            ss.CurrentMusicIndex %= ss.Musics.Length;
            Audio.Instance.CrossFade(ss.Musics[ss.CurrentMusicIndex], DurationFadeOutMusic);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(ss.Musics[ss.CurrentMusicIndex]);
        }
    }

    private void PlayCinematicMusic()
    {
        if (Audio.Instance != null)
        {
            // Leaves NextMusicType unchanged; PlayEnemiesMusic does the same.
            Audio.Instance.PlayMusic(CinematicMusic, DurationFadeOutMusic, false);
            ComputeMusicDuration(CinematicMusic);
        }
    }

    private void PlayAmbienceMusic()
    {
        if (Audio.Instance != null)
        {
            // Ambience is the only track here passed true as the third argument to PlayMusic.
            Audio.Instance.PlayMusic(AmbienceMusic, DurationFadeOutMusic, true);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(AmbienceMusic);
        }
    }

    private void PlayGardenMusic()
    {
        if (Audio.Instance != null)
        {
            // The index advances and then wraps: with four garden tracks, 3 becomes 0. From the
            // initial 0, the first play uses index 1.
            CurrentGardenMusic++;
            CurrentGardenMusic %= GardenMusics.Length;
            Audio.Instance.PlayMusic(GardenMusics[CurrentGardenMusic], DurationFadeOutMusic, false);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(GardenMusics[CurrentGardenMusic]);
        }
    }

    public void PlayEnemiesMusic()
    {
        if (Audio.Instance != null)
        {
            Audio.Instance.PlayMusic(EnemiesMusic, DurationFadeOutMusic, false);
            ComputeMusicDuration(EnemiesMusic);
        }
    }

    public void PlayEndingMusic()
    {
        if (Audio.Instance != null)
        {
            Audio.Instance.PlayMusic(EndingMusic, DurationFadeOutMusic, false);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(EndingMusic);
        }
    }

    /// <summary>
    /// Plays a chosen garden track without touching CurrentGardenMusic; the index must lie inside
    /// GardenMusics.
    /// </summary>
    public void PlayGardenMusic(int index)
    {
        if (Audio.Instance != null)
        {
            Audio.Instance.PlayMusic(GardenMusics[index], DurationFadeOutMusic, false);
            NextMusicType = MusicType.Ambience;
            ComputeMusicDuration(GardenMusics[index]);
        }
    }

}
