/*
 * Builds the music player, video, picture book, book camera and click-through scenes in code
 * through the MediaScene helpers. The tests drive them with clicks at fixed screen x positions,
 * frames and simulated time. MediaScene places every control in a y 50 row on a pixel canvas by
 * default, so each test class keeps its buttons' x positions as constants and Tap reaches them.
 * VideoTests also uses MusicPlayerTests.Player to check that the video scene fades the music mixer
 * out and back. Each test starts from the world EngineTest resets, and one music test calls Reset
 * itself to build a second world.
 */
using System.Collections.Generic;
using System.Linq;
using SubtitltesTool;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static MediaScene;
using static UnityEngine.EngineHost;

/// <summary>What the music, video, book and story scenes hold, built as their scene files would.</summary>
static class MediaScene
{
    /// <summary>
    /// A 1 by 1 sprite, used wherever a field only needs some sprite that Assert.Same can tell
    /// apart.
    /// </summary>
    public static Sprite NewSprite() { return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero); }
    public static T New<T>() where T : Component { return new GameObject("", typeof(T)).GetComponent<T>(); }

    public static Camera MainCamera(float size)
    {
        var cam = New<Camera>();
        cam.tag = "MainCamera";
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>An overlay canvas, laid out in screen pixels, and the scene's event system.</summary>
    public static Transform Canvas(Transform parent = null)
    {
        // Adds an EventSystem only when the scene has none, so several canvases in one scene share
        // it.
        if (EventSystem.current == null) New<EventSystem>();
        var go = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    public static T Ui<T>(Transform parent, float x, float y = 50, float w = 100, float h = 100) where T : Component
    {
        // Every UI element gets an Image, which gives buttons and the progress bar something to
        // hit and draw.
        var go = new GameObject(typeof(T).Name, typeof(RectTransform), typeof(Image));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        // Reuses the component when T is already on the object, such as Image or RectTransform,
        // and adds it otherwise.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject Btn(Transform parent, float x, UnityAction onClick)
    {
        Ui<Button>(parent, x).onClick.AddListener(onClick);
        // Ui parents the new button last, so the last child is the button just made.
        return parent.GetChild(parent.childCount - 1).gameObject;
    }

    /// <summary>
    /// Ui's default y is 50, so Tap(x) clicks the control placed at x in that row.
    /// </summary>
    public static void Tap(float x) { Click(x, 50); }
    public static float Param(AudioMixer m, string name) { m.GetFloat(name, out float v); return v; }
}

public class MusicPlayerTests : EngineTest
{
    const float Play = 100, Prev = 250, Next = 400;

    /// <summary>The kept player of the first scene: clips of 2, 2 and 1 seconds and the music mixer.</summary>
    internal static MusicPlayer Player(bool paused = false)
    {
        MusicPlayer p = null;
        Build(() =>
        {
            p = New<MusicPlayer>();
            // Sample counts over 44100 Hz give the lengths: 88200 / 44100 = 2 seconds and 44100 /
            // 44100 = 1 second.
            p.audioClips = new[] { "one", "two", "three" }.Select((n, i) => AudioClip.Create(n, i < 2 ? 88200 : 44100, 2, 44100, false)).ToList();
            p.isPaused = paused;
            p.audioMixer = new AudioMixer();
            // The volume parameter starts at 0 dB and the scripted control at 1.
            p.audioMixer.exposedParameters["MusicPlayerVolume"] = 0f;
            p.audioMixer.exposedParameters["MusicPlayerScriptedVolumeControl"] = 1f;
        });
        return p;
    }

    static MusicPlayerUIElement UI()
    {
        MusicPlayerUIElement ui = null;
        Build(() =>
        {
            Transform canvas = Canvas();
            ui = canvas.gameObject.AddComponent<MusicPlayerUIElement>();
            ui.playButton = Ui<Button>(canvas, Play);
            ui.playButtonImage = ui.playButton.GetComponent<Image>();
            ui.prevButton = Ui<Button>(canvas, Prev);
            ui.nextButton = Ui<Button>(canvas, Next);
            ui.volumeSlider = Ui<Slider>(canvas, 600);
            ui.volumeSlider.onValueChanged.AddListener(v => ui.onVolumeChange());
            ui.volumeIconImage = New<Image>();
            ui.trackListContent = Ui<RectTransform>(canvas, 960, 500);
            var prefabs = new GameObject();
            prefabs.SetActive(false);
            var track = ui.trackButtonPrefab = Ui<MusicPlayerUITrackButton>(prefabs.transform, 0, 0, 300, 50);
            track.button = track.gameObject.AddComponent<Button>();
            track.selector = New<Image>();
            track.title = New<TextMeshProUGUI>();
            track.selector.transform.SetParent(track.transform);
            track.title.transform.SetParent(track.transform);
            // Gives each Sprite field of the UI its own sprite, so the tests can tell by reference
            // which icon is shown.
            foreach (var f in typeof(MusicPlayerUIElement).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(ui, NewSprite());
        });
        return ui;
    }

    static MusicPlayerUITrackButton[] Tracks(MusicPlayerUIElement ui) { return ui.trackListContent.GetComponentsInChildren<MusicPlayerUITrackButton>(); }
    /// <summary>
    /// Index of the track whose selector is shown, or -1 if none is.
    /// </summary>
    static int Lit(MusicPlayerUIElement ui) { return System.Array.FindIndex(Tracks(ui), t => t.selector.enabled); }

    [Fact]
    public void ThePlaylistIsPlayedPausedSkippedAndChosenFromTheMusicUI()
    {
        MusicPlayer p = Player();
        MusicPlayerUIElement ui = UI();
        Frame();
        Assert.Equal(new[] { "one", "two", "three" }, Tracks(ui).Select(t => t.title.text));
        // While playing from the start, the first track is lit and the play button shows the pause
        // icon.
        Assert.Equal(0, Lit(ui));
        Assert.Same(ui.pauseButtonSprite, ui.playButtonImage.sprite);

        // Pausing shows the play icon and saves IS_MUSIC_ON as 0; playing again saves 1.
        Tap(Play);
        Assert.False(p.musicSource.isPlaying);
        Assert.Same(ui.playButtonSprite, ui.playButtonImage.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("IS_MUSIC_ON"));
        Tap(Play);
        Assert.Same(ui.pauseButtonSprite, ui.playButtonImage.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("IS_MUSIC_ON"));

        Tap(Next);
        Assert.Equal(1, Lit(ui));
        // From track 1, Prev goes to 0 and then wraps to the last track; Next then wraps to 0.
        Tap(Prev);
        Tap(Prev);
        Assert.Equal("three", p.musicSource.clip.name);
        Tap(Next);
        Assert.Equal(0, p.musicTrack);

        // The list's layout stacks the tracks downwards; the second is chosen.
        MusicPlayerUITrackButton[] tracks = Tracks(ui);
        for (int i = 0; i < 3; i++) tracks[i].transform.localPosition = new Vector3(0, -60 * i, 0);
        // Track 1 sits at y -60 under the list at y 500, so the click at 440 hits it, selects it
        // and plays it.
        Click(960, 440);
        Assert.Equal(1, Lit(ui));
        Assert.True(p.musicSource.isPlaying);
    }

    [Fact]
    public void AnEndedClipAdvancesAndWrapsButAPausedPlayerWaits()
    {
        MusicPlayer p = Player();
        // Track 2 lasts 1 second, so after 1.1 seconds the player has wrapped to track 0 and is
        // playing it.
        p.PlayTrack(2);
        RunFor(1.1f);
        Assert.Equal(0, p.musicTrack);
        Assert.True(p.musicSource.isPlaying);
        // Once paused, 3 seconds pass with the track unchanged and nothing playing.
        p.Pause();
        RunFor(3f);
        Assert.Equal(0, p.musicTrack);
        Assert.False(p.musicSource.isPlaying);

        // Reset clears the world, so a player can be built again, paused from the start.
        Reset();
        p = Player(paused: true);
        MusicPlayerUIElement ui = UI();
        RunFor(3f);
        Assert.False(p.musicSource.isPlaying);
        Assert.Equal(0, p.musicTrack);
        // A player that starts paused never starts track 0, and its UI shows the play icon.
        Assert.Same(ui.playButtonSprite, ui.playButtonImage.sprite);
    }

    [Fact]
    public void VolumeGoesToTheMixerInDecibelsAndTheSliderIconFollows()
    {
        MusicPlayer p = Player();
        MusicPlayerUIElement ui = UI();
        Frame();
        // The slider starts at full, matching the mixer's 0 dB.
        Assert.Equal(1f, ui.volumeSlider.value);
        // The slider spans x 550 to 650. At 550 it reads 0, which sets -80 dB with the off icon.
        // At 600 it reads 0.5, which sets 20·log10(0.5) ≈ -6.0206 dB with the half icon. At 640 it
        // reads 0.9 and shows the full icon.
        Click(550, 50);
        Assert.Equal(-80f, Param(p.audioMixer, "MusicPlayerVolume"));
        Assert.Same(ui.volumeOffSprite, ui.volumeIconImage.sprite);
        Click(600, 50);
        Assert.Equal(-6.0206f, Param(p.audioMixer, "MusicPlayerVolume"), 3);
        Assert.Equal(0.5f, p.GetVolumeNormalized(), 4);
        Assert.Same(ui.volumeHalfSprite, ui.volumeIconImage.sprite);
        Click(640, 50);
        Assert.Same(ui.volumeFullSprite, ui.volumeIconImage.sprite);
        // Without the volume parameter in the mixer, the normalized volume reads 0.
        p.audioMixer.exposedParameters.Remove("MusicPlayerVolume");
        Assert.Equal(0f, p.GetVolumeNormalized());
    }

    [Fact]
    public void APlayerInAReloadedSceneDestroysItselfAndTheKeptOnePlaysOn()
    {
        Scenes["Home"] = () => Player();
        SceneManager.LoadScene("Home");
        Frame();
        MusicPlayer first = MusicPlayer.instance;
        first.Next();
        // Loading Home again builds a second player. After a few frames the first, kept player is
        // the only one left, still playing track 1.
        SceneManager.LoadScene("Home");
        Frames(3);
        Assert.Same(first, Object.FindObjectsOfType<MusicPlayer>().Single());
        Assert.Equal(1, MusicPlayer.instance.musicTrack);
        Assert.True(first.musicSource.isPlaying);
    }
}

public class VideoTests : EngineTest
{
    /// <summary>
    /// x positions of the buttons on the pre-video, desktop and post-video canvases, all in the y
    /// 50 row.
    /// </summary>
    const float PlayBtn = 100, SkipBtn = 200, PauseBtn = 300, MuteBtn = 400, CCBtn = 500, ReplayBtn = 600, MusicBtn = 700;
    VideoManager vm;
    ProgressBar bar;
    VideoPlayer vp { get { return vm.vp; } }
    /// <summary>
    /// The desktop caption text, which the tests read as the current caption.
    /// </summary>
    string Caption { get { return vm.DesktopSRTPlayer.text.text; } }

    /// <summary>The video scene: the placeholder clip, poster and captions, the canvases and their buttons.</summary>
    void Scene()
    {
        Build(() =>
        {
            MainCamera(5);
            vm = New<VideoManager>();
            // The clip and the poster come through addressable references; Scene waits until the
            // loading canvas hides.
            vm.videoClipRefs = new[] { new AssetReference("Video/video") };
            vm.posterSprite = new AssetReference("Video/poster");
            vm.vp = New<VideoPlayer>();
            vm.quadVideoPlayer = vp.gameObject;
            vm.quadVideoPlayer.SetActive(false);
            vp.targetTexture = new RenderTexture(16, 9, 0);
            vm.PosterSpriteRenderer = New<SpriteRenderer>();
            vm.posterImage = vm.PosterSpriteRenderer.gameObject;
            vm.LoadingCanvas = Canvas().GetComponent<Canvas>();
            Transform pre = Canvas(), post = Canvas();
            vm.preVideoCanvas = pre.GetComponent<Canvas>();
            vm.postVideoCanvas = post.GetComponent<Canvas>();
            post.gameObject.SetActive(false);
            vm.videoPlayerParent = new GameObject();
            // The player canvases start under an inactive parent; the tests expect it active
            // during playback and inactive after the end.
            vm.videoPlayerParent.SetActive(false);
            Transform desktop = Canvas(vm.videoPlayerParent.transform), mobile = Canvas(vm.videoPlayerParent.transform);
            vm.videoPlayerCanvasDesktop = desktop.GetComponent<Canvas>();
            vm.videoPlayerCanvasMobile = mobile.GetComponent<Canvas>();
            vm.GlobalUIParent = new GameObject();
            // Fills every public Sprite, Image and CanvasGroup field with a fresh object, so the
            // manager's icon swaps can be checked by reference.
            foreach (var f in typeof(VideoManager).GetFields())
            {
                if (f.FieldType == typeof(Sprite)) f.SetValue(vm, NewSprite());
                if (f.FieldType == typeof(Image)) f.SetValue(vm, New<Image>());
                if (f.FieldType == typeof(CanvasGroup)) f.SetValue(vm, New<CanvasGroup>());
            }
            vm.DesktopSRTPlayer = Captions(desktop);
            vm.MobileSRTPlayer = Captions(mobile);
            vm.DesktopCaptionContainer = vm.DesktopSRTPlayer.gameObject;
            vm.MobileCaptionContainer = vm.MobileSRTPlayer.gameObject;
            // The bar is 1000 wide and centred at x 960, so it runs from x 460 to 1460 in the y
            // 200 row.
            bar = Ui<ProgressBar>(desktop, 960, 200, 1000, 20);
            bar.progress = bar.GetComponent<Image>();
            bar.vp = vp;
            bar.SRTPlayer = vm.DesktopSRTPlayer;
            Btn(pre, PlayBtn, () => vm.PlayVideo(0));
            Btn(pre, SkipBtn, vm.SkipToEnd);
            Btn(desktop, PauseBtn, vm.PlayPause);
            Btn(desktop, MuteBtn, vm.MuteVideo);
            Btn(desktop, CCBtn, vm.CaptionToggle);
            Btn(post, ReplayBtn, vm.PlayVideoAgain);
            Btn(post, MusicBtn, vm.FadeMusicPlayerBack);
        });
        // Scene returns only once loading has finished, and fails if that takes longer than
        // RunUntil's limit of 100.
        Assert.True(RunUntil(() => !vm.LoadingCanvas.gameObject.activeSelf, 100));
    }

    static SRTSubtitlePlayer Captions(Transform canvas)
    {
        var srt = New<SRTSubtitlePlayer>();
        srt.transform.SetParent(canvas);
        // Both caption players read the same captions file from Resources.
        srt.subtitleFile = Resources.Load<TextAsset>("Video/captions");
        srt.text = srt.gameObject.AddComponent<TextMeshProUGUI>();
        return srt;
    }

    [Fact]
    public void TheVideoLoadsPlaysWithCaptionsEndsAndReplays()
    {
        Scene();
        // The loaded clip has 90 frames, and the poster sprite is set before playing.
        Assert.Equal(90UL, vp.frameCount);
        Assert.NotNull(vm.PosterSpriteRenderer.sprite);
        Tap(PlayBtn);
        Assert.False(vm.preVideoCanvas.gameObject.activeSelf);
        // Play hides the pre-video canvas at once and the poster soon after.
        Assert.True(RunUntil(() => !vm.posterImage.activeSelf, 4));

        // The captions show "[music]" at 0.6 seconds and nothing at 1.6 seconds, and the progress
        // bar fills by frame over the 90 frames.
        Assert.True(RunUntil(() => vp.time >= 0.6));
        Assert.Equal("[music]", Caption);
        Assert.Equal(vp.frame / 90f, bar.progress.fillAmount, 2);
        Assert.True(RunUntil(() => vp.time >= 1.6));
        Assert.Equal("", Caption);

        // At the end the post-video canvas shows and the player canvases hide; replay reverses
        // that and restarts the captions near 0.
        Assert.True(RunUntil(() => vm.postVideoCanvas.gameObject.activeSelf, 120));
        Assert.False(vm.videoPlayerParent.activeSelf);
        Tap(ReplayBtn);
        Assert.True(vm.videoPlayerParent.activeSelf);
        Assert.False(vm.postVideoCanvas.gameObject.activeSelf);
        Assert.True(vp.isPlaying);
        Assert.InRange(vm.DesktopSRTPlayer.CurrentTime, 0, 0.1f);
    }

    [Fact]
    public void PauseResumeMuteAndTheCaptionToggleKeepCaptionsInStep()
    {
        Scene();
        Tap(PlayBtn);
        RunFor(0.5f);
        // While paused, neither the video time nor the caption time moves for a second; resuming
        // advances the captions again.
        Tap(PauseBtn);
        Assert.True(vp.isPaused);
        Assert.Same(vm.PlaySprite, vm.DesktopPlayPauseButton.sprite);
        double video = vp.time;
        float captions = vm.DesktopSRTPlayer.CurrentTime;
        RunFor(1f);
        Assert.Equal(video, vp.time);
        Assert.Equal(captions, vm.DesktopSRTPlayer.CurrentTime);
        Tap(PauseBtn);
        // The desktop and mobile buttons are checked alternately, each expected to follow the same
        // state.
        Assert.Same(vm.PauseSprite, vm.MobilePlayPauseButton.sprite);
        Assert.True(vm.DesktopSRTPlayer.CurrentTime > captions);

        // Mute silences direct audio track 0 and shows the unmute icon; a second tap shows the
        // mute icon.
        Tap(MuteBtn);
        Assert.True(vp.GetDirectAudioMute(0));
        Assert.Same(vm.UnmuteSprite, vm.DesktopMuteButton.sprite);
        Tap(MuteBtn);
        Assert.Same(vm.MuteSprite, vm.MobileMuteButton.sprite);

        // Turning captions off hides both containers. Turning them back on after a second expects
        // both caption players at the video time to one decimal place.
        Tap(CCBtn);
        Assert.False(vm.DesktopCaptionContainer.activeSelf || vm.MobileCaptionContainer.activeSelf);
        Assert.Same(vm.CCDisableSprite, vm.DesktopCCButton.sprite);
        RunFor(1f);
        Tap(CCBtn);
        Assert.Same(vm.CCEnableSprite, vm.MobileCCButton.sprite);
        Assert.Equal((float)vp.time, vm.DesktopSRTPlayer.CurrentTime, 1);
        Assert.Equal((float)vp.time, vm.MobileSRTPlayer.CurrentTime, 1);
    }

    [Fact]
    public void TheSeekBarMovesVideoAndCaptionsToTheClickedPoint()
    {
        Scene();
        Tap(PlayBtn);
        Tap(PauseBtn);
        // A click 700 pixels into the bar is 0.7 of its width: frame 0.7 × 90 = 63, captions at
        // 2.1 seconds showing "[bells]", and after a frame the bar filled to 0.7.
        Click(460 + 700, 200);
        Assert.Equal(63, vp.frame);
        Assert.Equal(2.1f, vm.DesktopSRTPlayer.CurrentTime, 3);
        Assert.Equal("[bells]", Caption);
        Frame();
        Assert.Equal(0.7f, bar.progress.fillAmount, 3);
        // A click 300 pixels in is 0.3 of the width: frame 27, back in "[music]".
        Click(460 + 300, 200);
        Assert.Equal(27, vp.frame);
        Assert.Equal("[music]", Caption);
    }

    [Fact]
    public void SkipPlaysTheLastSecondBehindTheEndScreenAndTheMusicFadesOutAndBack()
    {
        MusicPlayer music = MusicPlayerTests.Player();
        Scene();
        // Building the video scene turns the music player's scripted volume down to 0.
        Assert.Equal(0f, Param(music.audioMixer, "MusicPlayerScriptedVolumeControl"));
        // Skip shows the end screen at once and plays from frame 60 or 61, pausing on frame 90.
        Tap(SkipBtn);
        Assert.True(vm.postVideoCanvas.gameObject.activeSelf && !vm.posterImage.activeSelf);
        Assert.True(RunUntil(() => vp.isPlaying, 2));
        Assert.InRange(vp.frame, 60, 61);
        RunFor(1.1f);
        Assert.True(vp.isPaused);
        Assert.Equal(90, vp.frame);
        // The music button fades the scripted volume back to 1 within 1.1 seconds.
        Tap(MusicBtn);
        RunFor(1.1f);
        Assert.Equal(1f, Param(music.audioMixer, "MusicPlayerScriptedVolumeControl"));
    }
}

public class BookTests : EngineTest
{
    const float NextBtn = 100, PrevBtn = 200, OpenBtn = 300, CloseBtn = 400;

    [Fact]
    public void PagesTurnTheLastHidesNextAndTheBookClosesAndReopens()
    {
        // At a 1024 by 768 screen, the book is expected at scale 0.8 after the first frame.
        ScreenSize(1024, 768);
        BookManager bm = null;
        Build(() =>
        {
            bm = New<BookManager>();
            bm.BookCover = new GameObject();
            bm.Book = new GameObject();
            bm.Book.SetActive(false);
            // There are three left pages and four right pages, shown in pairs by index; the next
            // button hides on the third pair, the last one with a left page.
            bm.LeftBookPages = Enumerable.Range(0, 3).Select(i => new GameObject("L" + i)).ToList();
            bm.RightBookPages = Enumerable.Range(0, 4).Select(i => new GameObject("R" + i)).ToList();
            Transform canvas = Canvas();
            bm.NextPageButton = Btn(canvas, NextBtn, bm.NextPage);
            Btn(canvas, PrevBtn, bm.PrevPage);
            Btn(canvas, OpenBtn, bm.OpenBook);
            Btn(canvas, CloseBtn, bm.CloseBook);
        });
        System.Func<string> shown = () => string.Join(",", bm.LeftBookPages.Concat(bm.RightBookPages).Where(p => p.activeSelf).Select(p => p.name));
        Frame();
        Assert.Equal(new Vector3(0.8f, 0.8f, 1f), bm.Book.transform.localScale);
        Assert.Equal("L0,R0", shown());

        Tap(OpenBtn);
        Assert.True(bm.Book.activeSelf && !bm.BookCover.activeSelf);
        Tap(NextBtn);
        Assert.Equal("L1,R1", shown());
        Assert.True(bm.NextPageButton.activeSelf);
        Tap(NextBtn);
        Assert.Equal("L2,R2", shown());
        Assert.False(bm.NextPageButton.activeSelf);
        // Next on the last pair does nothing, so one Prev goes back to L1,R1.
        Tap(NextBtn);
        Tap(PrevBtn);
        Assert.Equal("L1,R1", shown());
        Assert.True(bm.NextPageButton.activeSelf);

        // Closing goes back to the first pair and shows the cover again.
        Tap(CloseBtn);
        Assert.Equal("L0,R0", shown());
        Assert.True(!bm.Book.activeSelf && bm.BookCover.activeSelf);
        Tap(OpenBtn);
        Tap(NextBtn);
        Tap(PrevBtn);
        // Prev on the first pair closes the book, leaving L0,R0 shown.
        Tap(PrevBtn);
        Assert.False(bm.Book.activeSelf);
        Assert.Equal("L0,R0", shown());
    }

    /// <summary>
    /// Compares positions to within 0.01, since pans are computed in floats.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }
    static void Wheel(float v) { Axis("Mouse ScrollWheel", v); Frame(); }
    /// <summary>
    /// Presses at one point, then moves and releases over three frames, so the drag is seen as
    /// down, moved and up.
    /// </summary>
    static void Drag(float x0, float y0, float x1, float y1) { MouseAt(x0, y0); MouseButton(0, true); Frame(); MouseAt(x1, y1); Frame(); MouseButton(0, false); Frame(); }

    [Fact]
    public void TheCameraPansAndZoomsWithinItsLimitsAndReturns()
    {
        Camera cam = null;
        GameObject reset = null, mobileReset = null;
        Build(() =>
        {
            cam = MainCamera(540);
            cam.transform.position = new Vector3(0, 0, -10);
            var c = cam.gameObject.AddComponent<BookCameraController>();
            c.DesktopResetCameraButton = reset = Btn(Canvas(), 100, () => c.animateReturnCamera());
            c.MobileResetCameraButton = mobileReset = new GameObject();
        });
        Frame();
        // Both reset buttons stay hidden while the camera is at its start.
        Assert.False(reset.activeSelf || mobileReset.activeSelf);

        // A drag moves the view against the pointer, at most to the world's edge: 1280 less half the 1920 wide view.
        Drag(960, 540, 0, 700);
        Near(new Vector3(320, 0, -10), cam.transform.position);

        // The wheel zooms in by at most 200 and never out past the start; a smaller view may go further.
        Wheel(1f);
        // One wheel step zooms in by 100 and shows both reset buttons; five more steps stop at
        // 340, which is 200 under the start.
        Assert.Equal(440f, cam.orthographicSize);
        Assert.True(reset.activeSelf && mobileReset.activeSelf);
        Wheel(5f);
        Assert.Equal(340f, cam.orthographicSize);
        Drag(960, 540, 0, 0);
        // Zoomed to 340, the view's half width is 340 × 16 / 9 ≈ 604, so the pan stops at x 1280 −
        // 604 ≈ 676 and y 540 − 340 = 200.
        Near(new Vector3(1280 - 340 * 16 / 9f, 540 - 340, -10), cam.transform.position);
        // Zooming out is clamped at the start size of 540, and the position is pulled back into
        // the limits at (320, 0).
        Wheel(-10f);
        Assert.Equal(540f, cam.orthographicSize);
        Near(new Vector3(320, 0, -10), cam.transform.position);

        Wheel(1f);
        // The reset button animates the camera back to the origin and the start size within 0.6
        // seconds, and hides both reset buttons.
        Tap(100);
        RunFor(0.6f);
        Near(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(540f, cam.orthographicSize);
        Assert.False(reset.activeSelf || mobileReset.activeSelf);
    }
}

public class ClickThroughTests : EngineTest
{
    [Fact]
    public void PagesFadeInTurnInTheirThreeModesThenTheEndingAndAReplay()
    {
        // At a 1024 by 768 screen, the background is expected at scale 75.
        ScreenSize(1024, 768);
        ClickThroughManager ct = null;
        Build(() =>
        {
            MainCamera(5);
            ct = New<ClickThroughManager>();
            ct.TextPages = Enumerable.Range(0, 5).Select(i => New<CanvasGroup>()).ToList();
            ct.FadeObjects = Enumerable.Range(0, 5).Select(i => New<CanvasGroup>()).ToList();
            ct.ClickThroughCanvas = New<CanvasGroup>();
            ct.Background = new GameObject();
            ct.Arrangement = new GameObject();
            ct.CandleSpriteRenderers = Enumerable.Range(0, 3).Select(i => New<SpriteRenderer>()).ToList();
            ct.ReplayButtonsCanvasGroup = New<CanvasGroup>();
            ct.ReplayButtonsCanvasGroupMobile = New<CanvasGroup>();
            ct.DontErasePreviousSteps = new List<int> { 2 };
            ct.ErasePreviousTwoSteps = new List<int> { 3 };
            Transform canvas = Canvas();
            ct.NextPageButton = Btn(canvas, 100, ct.NextPage);
            Btn(canvas, 200, ct.ResetClickThrough);
        });
        // Reads the five page alphas as one digit string, for example "10000" while only the first
        // page shows.
        System.Func<string> texts = () => string.Join("", ct.TextPages.Select(g => g.alpha));
        // ResetClickThrough shows the first page before any frame runs.
        ct.ResetClickThrough();
        Frame();
        Assert.Equal(new Vector3(75f, 75f, 1f), ct.Background.transform.localScale);
        Assert.Equal("10000", texts());

        // A second click during the fade is ignored; page 2 keeps page 1, page 3 erases both, page 4 only page 3.
        Tap(100);
        Tap(100);
        RunFor(0.6f);
        Assert.Equal("01000", texts());
        // Each page's fade object is expected to be fully shown along with its page.
        Assert.Equal(1f, ct.FadeObjects[1].alpha);
        foreach (string expected in new[] { "01100", "00010", "00001" })
        {
            Tap(100);
            RunFor(0.6f);
            Assert.Equal(expected, texts());
        }

        // The ending: the canvas fades, the candles light one by one, then the replay buttons.
        Tap(100);
        // After 1.1 seconds the first candle is lit, the third is not, and the replay buttons
        // cannot be used yet.
        RunFor(1.1f);
        Assert.Equal(0f, ct.ClickThroughCanvas.alpha);
        Assert.Equal(1f, ct.CandleSpriteRenderers[0].color.a);
        Assert.Equal(0f, ct.CandleSpriteRenderers[2].color.a);
        Assert.False(ct.ReplayButtonsCanvasGroup.interactable);
        RunFor(1.5f);
        Assert.Equal(new[] { 1f, 1f, 1f }, ct.CandleSpriteRenderers.Select(c => c.color.a));
        Assert.True(ct.ReplayButtonsCanvasGroup.interactable && ct.ReplayButtonsCanvasGroupMobile.interactable);
        // A next tap after the ending leaves the last page shown.
        Tap(100);
        RunFor(0.6f);
        Assert.Equal("00001", texts());

        // Reset restores the first page, the canvas and the unlit candles and disables the replay
        // buttons; next then turns pages again.
        Tap(200);
        Assert.Equal("10000", texts());
        Assert.Equal(1f, ct.ClickThroughCanvas.alpha);
        Assert.False(ct.ReplayButtonsCanvasGroup.interactable || ct.CandleSpriteRenderers[2].color.a > 0);
        Tap(100);
        RunFor(0.6f);
        Assert.Equal("01000", texts());
    }
}
