using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// This class handles the logic to manage the music player UI in various places of our application.
/// It, among others, spawns in the appropriate mp3's and handles button refrences and the logic of toggling playlist states via this script.
/// </summary>
public class MusicPlayerUIElement : MonoBehaviour
{
    //store a private refrence to the MusicPlayer Singleton 
    private MusicPlayer musicPlayer;

    //Store refrences of the different UI buttons for interaction
    public Button playButton;
    public Button prevButton;
    public Button nextButton;
    public Slider volumeSlider;
    public RectTransform trackListContent;
    public MusicPlayerUITrackButton trackButtonPrefab;

    public Image playButtonImage;
    public Sprite playButtonSprite;
    public Sprite pauseButtonSprite;

    public Image volumeIconImage;
    public Sprite volumeFullSprite;
    public Sprite volumeHalfSprite;
    public Sprite volumeOffSprite;

    public Color defaultColor = Color.white; // store the inactive color
    public Color selectedColor = new Color(1.0f, 0.5f, 0.0f); // store the active color

    private void Start()
    {
        //get refrece to the static instance of the non destory on load musicplayer singleton for managing music playback state.
        // Not found by type: a duplicate from a reloaded scene still exists until the end of this frame.
        MusicPlayer musicPlayer = MusicPlayer.instance;
        // Without a player in the scene the buttons get no listeners and stay inert.
        if (musicPlayer != null )
        {
            //this script becomes the ui driver to alter the music player state
            ConnectToMusicPlayer(musicPlayer); 
        }


    }

    #region Connect to Musicplayer for UI Update

    #region Destory
    private void OnDestroy()
    {
        // Only unsubscribe when a connection was made, since the singleton outlives this UI and
        // would otherwise call into a destroyed object.
        if(this.musicPlayer != null)
        {
            musicPlayer.OnMusicTrackChanged -= HighLightTrackButton;
            musicPlayer.OnMusicPlay -= onMusicPlay;
            musicPlayer.OnMusicPause -= onMusicPause;
        }
    }

    #endregion

    //connects the music player ui to the musicplayer singleton
    public void ConnectToMusicPlayer(MusicPlayer musicPlayer)
    {
        this.musicPlayer = musicPlayer;
        // Set before the slider listener is added, so the initial value does not echo back into
        // the mixer.
        this.volumeSlider.value = musicPlayer.GetVolumeNormalized();
        this.playButton.onClick.AddListener(musicPlayer.TogglePlay);
        this.prevButton.onClick.AddListener(musicPlayer.Previous);
        this.nextButton.onClick.AddListener(musicPlayer.Next);
        this.volumeSlider.onValueChanged.AddListener(musicPlayer.SetVolumeNormalized);

        // 🎵 Populate tracklist
        UpdateTrackListButtons();

        // 👂 Listen for events 
        musicPlayer.OnMusicTrackChanged += HighLightTrackButton;
        musicPlayer.OnMusicPlay += onMusicPlay;
        musicPlayer.OnMusicPause += onMusicPause;

        // ▶ Set player state
        playButtonImage.sprite = (this.musicPlayer.isPaused) ? playButtonSprite : pauseButtonSprite;
    }

    /// <summary>
    /// This function takes care of updating the tracklist of the provided mp3s in the UI.
    /// It removes all children before updating by using an external helper class called HelperChildren, that handles the destory message.
    /// Afterwards it populates based on prefab addition, text updating and click action.
    /// </summary>
    public void UpdateTrackListButtons()
    {
        // remove all children
        HelperChildren.DestroyAllChildren(trackListContent);

        // get list of mp3 clips
        int i = 0;
        foreach (AudioClip audioClip in musicPlayer.audioClips)
        {
            // Copied per iteration so each button's lambda keeps its own index instead of the
            // final value of i.
            int newTrackIndex = i;

            //instantiate track list prefabs
            var newButton = Instantiate(trackButtonPrefab, trackListContent);
            newButton.title.text = audioClip.name;
            newButton.button.onClick.AddListener(() => musicPlayer.PlayTrack(newTrackIndex));
            
            i++;
        }

        //update the track highlights
        HighLightTrackButton();
    }

    /// <summary>
    /// This function is called whenever the audio is playing, and changes the selector color of the track item being played.
    /// </summary>
    public void HighLightTrackButton()
    {
        // get list of mp3 clips
        int i = 0;
        // Relies on child order matching playlist order; children that lack the track button
        // component still count toward the index.
        foreach (Transform trackChild in trackListContent)
        {
            var trackButton = trackChild.GetComponent<MusicPlayerUITrackButton>();
            if (trackButton != null)
                trackButton.selector.enabled = (i == musicPlayer.musicTrack); // enable the selector if the id matches the current music track

            i++;
        }
    }


    /// <summary>
    /// This function is the callback to toggle the play track button UI to pause mode whenever the music player is played.
    /// It is registered on the OnMusicPlay event.
    /// </summary>
    public void onMusicPlay()
    {
        playButtonImage.sprite = pauseButtonSprite;
    }

    /// <summary>
    /// This function is the callback to toggle the play track button UI back to play mode whenever the music player is paused.
    /// It is registered on the OnMusicPause event.
    /// </summary>
    public void onMusicPause()
    {
        playButtonImage.sprite = playButtonSprite;
    }

    /// <summary>
    /// This function is the callback to toggle the volume control button UI based on the normalized settings
    /// </summary>
    public void onVolumeChange()
    {
        // 0 shows the off icon, above 0 up to 0.5 the half icon, and anything higher the full
        // icon.
        if(volumeSlider.value == 0)
        {
            volumeIconImage.sprite = volumeOffSprite;
        }
        else if(volumeSlider.value <=0.5)
        {
            volumeIconImage.sprite = volumeHalfSprite;
        }
        else
        {
            volumeIconImage.sprite = volumeFullSprite;
        }
    }
    #endregion

    #region Helper Functions

    /// <summary>
    /// This function is used to instantiate audioclip by using the unityweb request api. 
    /// The downloaded audioclip is added to the playlist.
    /// </summary>
    private IEnumerator DownloadAudioClip(string url)
    {
        // Create a UnityWebRequest to download the audio file
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.OGGVORBIS))
        {
            // Start the request and wait for a response
            yield return www.SendWebRequest();

            if (!www.isNetworkError && !www.isHttpError)
            {
                // Get the downloaded audio clip
                AudioClip audioClip = DownloadHandlerAudioClip.GetContent(www);

                // Do something with the audio clip, such as playing it
                audioClip.name = "⇣ " + Path.GetFileNameWithoutExtension(url) + " ⇣";
                // Appending keeps existing indices valid, so the current musicTrack still points
                // at the same clip.
                musicPlayer.audioClips.Add(audioClip);

                //update ui
                UpdateTrackListButtons();
                // Waits a frame so the rebuilt children are in place before highlighting.
                yield return new WaitForEndOfFrame();
                HighLightTrackButton();
            }
        }
    }
    #endregion
}
