using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The musicplayer is a persistant singleton for the player music experience. 
/// It contains a list of audio clips, and a toufu of public functions and events that spawned UI scene objects can tap into.
/// </summary>

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    //store the music player instance 
    public static MusicPlayer instance;

    // store audio source 
    [HideInInspector]
    public AudioSource musicSource;

    // store the playlist 
    public List<AudioClip> audioClips;

    // store the current track 
    public int musicTrack;

    // store the music state
    public bool isPaused;

    // store the player pref key for persisting paused
    public const string MUSIC_PLAYER_PLAY = "IS_MUSIC_ON";

    //store the actions for events
    public event Action OnMusicTrackChanged;
    public event Action OnMusicPlay;
    public event Action OnMusicPause;

    //refrence to audiomixer in order to control the levels
    public AudioMixer audioMixer;

    private void Awake()
    {
        // The persistent instance has already been found alongside the new one, so any count other
        // than one means this copy is a duplicate from a reloaded scene and must go before it
        // touches the shared state.
        if (FindObjectsOfType<MusicPlayer>().Length != 1)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        musicSource = GetComponent<AudioSource>();

        // Set only on the surviving copy, so the static fade helpers always reach the object kept
        // across loads.
        instance = this;

        musicSource.clip = audioClips[musicTrack];
        // Subscribers added before Awake are rare, so UI elements also read the state directly
        // when they connect.
        OnMusicTrackChanged?.Invoke(); // ui updates subscribe to this

        //play logic
        if (isPaused == false)
            Play();
    }

    //play method
    public void Play()
    {
        // The flag is written on every call, even when already playing, so the saved state follows
        // the last request.
        PlayerPrefs.SetInt(MUSIC_PLAYER_PLAY, 1);
        isPaused = false;
        // Guarded so the play event fires only on a real change and a clip that is already running
        // is not restarted.
        if (musicSource.isPlaying == false)
        {
            OnMusicPlay?.Invoke(); // ui updates subscribe to this
            musicSource.Play();
        }
    }

    //when a track is selected
    public void PlayTrack(int selectedTrackIndex)
    {
        this.musicTrack = selectedTrackIndex;

        musicSource.clip = audioClips[musicTrack];
        OnMusicTrackChanged?.Invoke(); // ui updates subscribe to this

        Play();
    }

    //pause method
    public void Pause()
    {
        PlayerPrefs.SetInt(MUSIC_PLAYER_PLAY, 0);
        isPaused = true;
        if (musicSource.isPlaying == true)
        {
            OnMusicPause?.Invoke(); // ui updates subscribe to this

            musicSource.Pause();
        }
    }

    //method for play pause button
    public void TogglePlay()
    {
        if (!musicSource.isPlaying)
            Play();
        else
            Pause();
    }

    //next track button
    public void Next()
    {
        // Wraps forward: with 4 clips, index 3 becomes 0. An empty list would divide by zero here.
        musicTrack = (musicTrack + 1) % audioClips.Count;

        musicSource.clip = audioClips[musicTrack];
        OnMusicTrackChanged?.Invoke(); // ui updates subscribe to this

        Play();
    }

    //previous track button
    public void Previous()
    {
        // Adding Count before subtracting keeps the value non-negative: with 4 clips, index 0
        // becomes (0 + 4 - 1) % 4 = 3.
        musicTrack = (musicTrack + audioClips.Count - 1) % audioClips.Count;

        musicSource.clip = audioClips[musicTrack];
        OnMusicTrackChanged?.Invoke(); // ui updates subscribe to this

        Play();
    }

    //public changing of volume level based on normalized value
    public void SetVolumeNormalized(float linearVolume)
    {
        // Clamp the linear volume between 0 and 1
        linearVolume = Mathf.Clamp01(linearVolume);

        // Convert the linear volume to decibels, ensure it is not below -80dB
        float dB = Mathf.Max(-80, 20 * Mathf.Log10(linearVolume));

        // Set the exposed parameter value to the calculated decibels
        audioMixer.SetFloat("MusicPlayerVolume", dB);
    }

    //public function for getting current volume level normalized
    public float GetVolumeNormalized()
    {
        // Get the exposed parameter value
        if (audioMixer.GetFloat("MusicPlayerVolume", out float dB))
        {
            // Convert the decibels back to a normalized value
            return Mathf.Pow(10, dB / 20);
        }
        else
        {
            // In case the parameter is not found, return a default value (e.g., 0)
            return 0f;
        }
    }

    
    /// <summary>
    /// A clip that ends on its own stops without isPaused being set, so this advances the playlist;
    /// a user pause sets isPaused and is left alone.
    /// </summary>
    private void Update()
    {
        // handle play next track to go through the entire play list in order, looping the whole playlist
        if(musicSource.isPlaying == false && isPaused == false)
        {
            Next();
        }
    }

    # region Public Static Methods

    /// <summary>
    /// Public static function that handles the logic of scripted audiomixer volume control fading out.
    /// It uses standard IEnumerator to run via a couroutine, while using the already running MusicPlayer class coroutine call to maintain its gameobjects' instance.
    /// </summary>
    public static void FadeOutMusicPlayerVolume(float time)
    {
        // safety - if the player is not loaded, ignore for now
        if (instance != null)
        { 
            //safety - stop any other fadeout
            instance.StopAllCoroutines();
            // StopAllCoroutines also ends a running fade-in, so the latest call wins and two fades
            // never fight over the same parameter.
            instance.StartCoroutine(FadeNormalizationFilter(instance.audioMixer, "MusicPlayerScriptedVolumeControl", time, 0));
        }
    }

    /// <summary>
    /// Public static function that handles the logic of scripted audiomixer volume control fading in.
    /// It uses standard IEnumerator to run via a couroutine, while using the already running MusicPlayer class coroutine call to maintain its gameobjects' instance.
    /// </summary>
    public static void FadeInMusicPlayerVolume(float time)
    {
        // safety - if the player is not loaded, ignore for now
        if (instance != null)
        {
            //safety - stop any other fadein
            instance.StopAllCoroutines();
            instance.StartCoroutine(FadeNormalizationFilter(instance.audioMixer, "MusicPlayerScriptedVolumeControl", time, 1));
        }
    }

    #endregion

    # region Helper Functions

    /// <summary>
    /// helper function that logically steps through the fadeTime length, while using the normalized volume of our scripted control volume on our music volume to make it silent or go back to the level. 
    /// We are using it, to command a fadeout while switching canvases, i.e. a volume control. 
    /// </summary>
    public static IEnumerator FadeNormalizationFilter(AudioMixer mixer, string audioParam, float fadeTime, float targetNormalization)
    {
        //safety
        if (mixer == null)
        {
            yield break;
        }
        
        //the initial normalized volume
        float initialNormalization;
        // Stops quietly if the mixer does not expose this parameter name.
        if (!mixer.GetFloat(audioParam, out initialNormalization))
        {
            yield break;
        }

        //the current time in time passed
        float currentTime = 0f;

        //as long as the timer is not up, linerp between the initial normalization and the end and pass it to the audiomixer
        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;
            // The ratio can pass 1 on the last frame; Lerp clamps it, and the value after the loop
            // pins the exact target.
            float normalization = Mathf.Lerp(initialNormalization, targetNormalization, currentTime / fadeTime);
            mixer.SetFloat(audioParam, normalization);

            // Yields one frame at a time, so the fade length follows real frame time.
            yield return null;
        }

        // Ensure the final normalization is set correctly
        mixer.SetFloat(audioParam, targetNormalization);
    }

    #endregion
}
