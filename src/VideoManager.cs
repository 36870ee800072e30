/*
 * Runs a single-video scene. Start fades the music out, sizes the video quad, canvases and poster
 * to the screen, and loads the first video clip and the poster sprite asynchronously through
 * Addressables; whichever load finishes second fades away the loading panel. PlayVideo shows the
 * player UI and starts playback, Update hides the poster once frame 1 is reached, and the clip's
 * end switches to the post-video canvas. The playback, mute and caption buttons keep the mobile
 * and desktop button sprites and subtitle players in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using SubtitltesTool;

public class VideoManager : MonoBehaviour
{
    public AssetReference[] videoClipRefs;
    public AssetReference posterSprite;

    [Range(0.1f,1.0f)]
    public float fadeSpeed = 1.0f;

    public VideoPlayer vp;
    /// <summary>
    /// Both flags must be true before the loading panel fades; each completion handler sets its own
    /// flag and then checks both.
    /// </summary>
    private bool posterAsyncLoaded = false;
    private bool videoAsyncLoaded = false;

    public GameObject quadVideoPlayer;

    public SpriteRenderer PosterSpriteRenderer;
    public GameObject posterImage;
    private Material m_Material;
    private Color m_Color;

    /// <summary>
    /// Once true, Update stops checking the frame; SkipToEnd also sets it after hiding the poster
    /// itself.
    /// </summary>
    private bool posterGone;

    // UI
    [Header("UI Canvases")]
    public Canvas LoadingCanvas;
    public CanvasGroup LoadingCanvasGroup;
    public Canvas preVideoCanvas;
    public GameObject videoPlayerParent;
    public Canvas videoPlayerCanvasMobile;
    public Canvas videoPlayerCanvasDesktop;
    public Canvas postVideoCanvas;
    public GameObject GlobalUIParent;
    public CanvasGroup GlobalUIDesktopCanvasGroup;
    public CanvasGroup MobileUIDesktopCanvasGroup;

    [Header("UI Buttons and Sprites")]
    public Image MobilePlayPauseButton;
    public Image DesktopPlayPauseButton;
    public Sprite PlaySprite;
    public Sprite PauseSprite;

    public Image MobileMuteButton;
    public Image DesktopMuteButton;
    public Sprite MuteSprite;
    public Sprite UnmuteSprite;

    public Image MobileCCButton;
    public Image DesktopCCButton;
    public Sprite CCEnableSprite;
    public Sprite CCDisableSprite;

    public GameObject MobileCaptionContainer;
    public GameObject DesktopCaptionContainer;

    [Header("Subtitles")]
    public SRTSubtitlePlayer DesktopSRTPlayer;
    public SRTSubtitlePlayer MobileSRTPlayer;

    /// <summary>
    /// Handles for the pending Addressables loads, kept so their Completed events can be
    /// subscribed.
    /// </summary>
    private AsyncOperationHandle<VideoClip> PrepareVideo;
    private AsyncOperationHandle<Sprite> PosterImageAsync;

    // Start is called before the first frame update
    void Start()
    {
        MusicPlayer.FadeOutMusicPlayerVolume(1f);

        scaleVideoQuadPlayer();
        scaleVideoPlayerCanvas();
        scalePoster();

        // Only the first entry of videoClipRefs is loaded.
        PrepareVideo = videoClipRefs[0].LoadAssetAsync<VideoClip>();
        PrepareVideo.Completed += VideoReady;

        PosterImageAsync = posterSprite.LoadAssetAsync<Sprite>();
        PosterImageAsync.Completed += PosterReady;
        

    }

    // Update is called once per frame
    void Update()
    {
        // after first frame is rendered, hide poster
        if(!posterGone)
        {
            // Checked every frame until vp.frame reaches 1; a frame of 0 keeps the poster showing.
            if(vp.frame >= 1)
            {
                posterImage.SetActive(false);
                posterGone = true;
            }
        }
    }

    void PosterReady(AsyncOperationHandle<Sprite> obj) 
    {
        PosterSpriteRenderer.sprite = obj.Result;
        posterAsyncLoaded = true;

        if(posterAsyncLoaded && videoAsyncLoaded)
        {
            FadeOutLoadingPanel();
        }
    }

    void VideoReady(AsyncOperationHandle<VideoClip> obj)
    {
        vp.clip = obj.Result;
        // EndReached is attached here once per completed load, so the clip's end switches to the
        // post-video canvas.
        vp.loopPointReached += EndReached;

        vp.frame = 0;

        videoAsyncLoaded = true;

        if(posterAsyncLoaded && videoAsyncLoaded)
        {
            FadeOutLoadingPanel();
        }
    }

    /// <summary>
    /// Fades the loading canvas group to 0 over one second, then deactivates the canvas so it no
    /// longer covers the scene.
    /// </summary>
    void FadeOutLoadingPanel()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.SetAutoKill(true);
        sequence.SetEase(Ease.Linear);
        sequence.Append(LoadingCanvasGroup.DOFade(0f, 1f));
        sequence.AppendCallback(LoadingCanvasInactive);
    }

    void VideoPrepared(VideoPlayer vp)
    {
        vp.Play();
    }

    void LoadingCanvasInactive()
    {
        LoadingCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// If the player is not yet prepared, it prepares first and plays from VideoPrepared; otherwise
    /// it plays at once. Subtitles restart from 0 only when a caption container is active.
    /// </summary>
    public void PlayVideo(int index)
    {
        quadVideoPlayer.SetActive(true);

        // important to clear last frame first; it otherwise 
        // freezes on previous frame if prior video hasn't ended yet
        vp.targetTexture.Release();
        vp.frame = 0;

        preVideoCanvas.gameObject.SetActive(false);

        videoPlayerParent.gameObject.SetActive(true);

        postVideoCanvas.gameObject.SetActive(false);

        GlobalUIParent.SetActive(true);

        if(!vp.isPrepared)
        {
            vp.Prepare();
            vp.prepareCompleted += VideoPrepared;
        }
        else
        {
            vp.Play();
        }

        if(DesktopCaptionContainer.activeSelf || MobileCaptionContainer.activeSelf)
        {
            DesktopSRTPlayer.Play(0);
            MobileSRTPlayer.Play(0);
        }

    }

    /// <summary>
    /// Fits a 16:9 quad to the screen. With world width 20 and height 10 (aspect 2, wider than
    /// 1.78) the scale is 17.78 by 10 and the height fills; with 10 by 10 (aspect 1) it is 10 by
    /// 5.625 and the width fills.
    /// </summary>
    void scaleVideoQuadPlayer()
    {
        var height = ScreenSize.GetScreenToWorldHeight;
        var width = ScreenSize.GetScreenToWorldWidth;

        var aspect = width/height;

        float videoAspect = 16f/9f;

        if(aspect > videoAspect)
        {
            quadVideoPlayer.transform.localScale = new Vector3(height*(16f/9f), height, 1);
        }
        else
        {
            quadVideoPlayer.transform.localScale = new Vector3(width, width*(9f/16f), 1);
        }
    }

    /// <summary>
    /// Canvases keep scale 1 at 16:9 or wider; narrower screens shrink them by the aspect divided
    /// by 16:9, so a 4:3 screen gives 1.333 / 1.778 = 0.75.
    /// </summary>
    void scaleVideoPlayerCanvas()
    {
        var height = ScreenSize.GetScreenToWorldHeight;
        var width = ScreenSize.GetScreenToWorldWidth;
        var aspect = width/height;

        float videoAspect = 16f/9f;

        if(aspect >= videoAspect)
        {
            videoPlayerCanvasMobile.transform.localScale = new Vector3(1f, 1f, 1);
            videoPlayerCanvasDesktop.transform.localScale = new Vector3(1f, 1f, 1);
        }
        else
        {
            float scaleVal = aspect/videoAspect;

            videoPlayerCanvasMobile.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
            videoPlayerCanvasDesktop.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
        }

    }

    /// <summary>
    /// Uses the same rule as the canvases on a base scale of 100, so a 4:3 screen gives 75.
    /// </summary>
    void scalePoster()
    {
        var height = ScreenSize.GetScreenToWorldHeight;
        var width = ScreenSize.GetScreenToWorldWidth;
        var aspect = width/height;

        float videoAspect = 16f/9f;

        if(aspect >= videoAspect)
        {
            posterImage.transform.localScale = new Vector3(100, 100, 1);
        }
        else
        {
            float scaleVal = aspect/videoAspect;
            posterImage.transform.localScale = new Vector3(scaleVal*100, scaleVal*100, 1);
        }

    }

    /// <summary>
    /// Called through loopPointReached at the clip's end. It pauses the player, swaps to the
    /// post-video canvas and sets both UI canvas groups to full opacity.
    /// </summary>
    void EndReached(VideoPlayer vp)
    {
        vp.Pause();

        preVideoCanvas.gameObject.SetActive(false);

        videoPlayerParent.gameObject.SetActive(false);

        postVideoCanvas.gameObject.SetActive(true);

        GlobalUIParent.SetActive(true);

        GlobalUIDesktopCanvasGroup.alpha = 1f;
        MobileUIDesktopCanvasGroup.alpha = 1f;

    }

    public void SkipToEnd()
    {
        quadVideoPlayer.SetActive(true);
        posterImage.SetActive(false);
        posterGone = true;

        // Seeks back one second's worth of frames from the end and plays from there: 3000 frames
        // at 30 fps gives frame 2970.
        vp.frame = (long)vp.frameCount - (long)vp.frameRate;
        vp.Play();

        preVideoCanvas.gameObject.SetActive(false);
        videoPlayerParent.gameObject.SetActive(false);
        postVideoCanvas.gameObject.SetActive(true);

        GlobalUIParent.SetActive(true);

        GlobalUIDesktopCanvasGroup.alpha = 1f;
        MobileUIDesktopCanvasGroup.alpha = 1f;
    }

    /// <summary>
    /// Does nothing when the player is neither playing nor paused. The button shows the action the
    /// next press takes: Play while paused, Pause while playing. Subtitles follow only when
    /// captions are visible.
    /// </summary>
    public void PlayPause()
    {
        if(vp.isPlaying)
        {
            vp.Pause();
            MobilePlayPauseButton.sprite = PlaySprite;
            DesktopPlayPauseButton.sprite = PlaySprite;

            if(DesktopCaptionContainer.activeSelf || MobileCaptionContainer.activeSelf)
            {
                DesktopSRTPlayer.Pause();
                MobileSRTPlayer.Pause();
            }
        }
        else if(vp.isPaused)
        {
            vp.Play();
            MobilePlayPauseButton.sprite = PauseSprite;
            DesktopPlayPauseButton.sprite = PauseSprite;

            if(DesktopCaptionContainer.activeSelf || MobileCaptionContainer.activeSelf)
            {
                DesktopSRTPlayer.Continue();
                MobileSRTPlayer.Continue();
            }
        }
    }

    /// <summary>
    /// Toggles mute on audio track 0 only; the button sprite shows the action the next press takes.
    /// </summary>
    public void MuteVideo()
    {
        if(vp.GetDirectAudioMute(0) == false)
        {
            vp.SetDirectAudioMute(0, true);
            MobileMuteButton.sprite = UnmuteSprite;
            DesktopMuteButton.sprite = UnmuteSprite;
        }
        else
        {
            vp.SetDirectAudioMute(0, false);
            MobileMuteButton.sprite = MuteSprite;
            DesktopMuteButton.sprite = MuteSprite;
        }
    }

    /// <summary>
    /// Either container being active counts as captions on. Turning captions on restarts both
    /// subtitle players at the video's current time, so they match any seek made while captions
    /// were off.
    /// </summary>
    public void CaptionToggle()
    {
        if(DesktopCaptionContainer.activeSelf || MobileCaptionContainer.activeSelf)
        {
            DesktopCaptionContainer.SetActive(false);
            MobileCaptionContainer.SetActive(false);

            MobileCCButton.sprite = CCDisableSprite;
            DesktopCCButton.sprite = CCDisableSprite;

            DesktopSRTPlayer.Pause();
            MobileSRTPlayer.Pause();
        }
        else
        {
            DesktopCaptionContainer.SetActive(true);
            MobileCaptionContainer.SetActive(true);

            MobileCCButton.sprite = CCEnableSprite;
            DesktopCCButton.sprite = CCEnableSprite;

            DesktopSRTPlayer.Play((float)(vp.time));
            MobileSRTPlayer.Play((float)(vp.time));
        }
    }

    public void PlayVideoAgain()
    {
        PlayVideo(0);
    }

    /// <summary>
    /// Counterpart of the fade-out call in Start.
    /// </summary>
    public void FadeMusicPlayerBack()
    {
        MusicPlayer.FadeInMusicPlayerVolume(1f);
    }

}
