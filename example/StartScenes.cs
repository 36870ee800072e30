/*
 * Builds the scenes of the desktop start path in code: Register maps each scene name in
 * EngineHost.Scenes to a builder, where Bootstrap and Splash each make one manager object and
 * UpdateScene makes the whole activation and download screen. Ui, Label and MakeButton make
 * RectTransform objects under a parent. UpdateScene then wires the music player, the loader,
 * UpdateManager and Activate to each other's objects. The click points are screen points derived
 * from the screen centre, and the layout places widgets at those same points, so the points
 * Example clicks land on the widgets.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the scenes of the desktop start path hold, as their scene files would: Bootstrap, Splash and
/// UpdateScene (the activation screen, the download screen, the music player and the loader).
/// </summary>
public static class StartScenes
{
    /// <summary>The Addressables label of the content the update downloads.</summary>
    public const string ContentLabel = "videos";
    /// <summary>Screen points of what the player clicks on the activation screen.</summary>
    public static Vector2 CodeField { get { return Centre + new Vector2(0f, 40f); } }
    /// <summary>
    /// SubmitButton and ConfirmButton are the same point, (0, -60) from the centre; the confirm
    /// button sits on the download panel, which starts inactive.
    /// </summary>
    public static Vector2 SubmitButton { get { return Centre + new Vector2(0f, -60f); } }
    public static Vector2 ConfirmButton { get { return Centre + new Vector2(0f, -60f); } }
    /// <summary>
    /// On a 1920 by 1080 screen the centre is (960, 540), so CodeField is (960, 580) and
    /// SubmitButton is (960, 480).
    /// </summary>
    static Vector2 Centre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

    public static void Register()
    {
        EngineHost.Scenes["Bootstrap"] = () => new GameObject("BootstrapManager", typeof(BootstrapManager));
        EngineHost.Scenes["Splash"] = () => new GameObject("SplashScreenManager", typeof(SplashScreenManager));
        EngineHost.Scenes["UpdateScene"] = UpdateScene;
    }

    static GameObject Ui(string name, Transform parent, Vector2 position, Vector2 size, params Type[] components)
    {
        // RectTransform comes first in the component list, so the object's transform is a
        // RectTransform and the cast below holds.
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        // Passing false keeps the local values, so anchoredPosition below is measured from the
        // parent.
        if (parent != null) go.transform.SetParent(parent, false);
        var rt = (RectTransform)go.transform;
        rt.anchoredPosition = position;
        rt.sizeDelta = size;
        return go;
    }

    static TextMeshProUGUI Label(string name, Transform parent, Vector2 position, string text)
    {
        var label = Ui(name, parent, position, new Vector2(800f, 40f), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.text = text;
        // The labels take no pointer hits, so a label covering a button or the field leaves the
        // hit to what lies under it.
        label.raycastTarget = false;
        return label;
    }

    static Button MakeButton(string name, Transform parent, Vector2 position, string text, Action onClick)
    {
        var button = Ui(name, parent, position, new Vector2(240f, 60f), typeof(Image), typeof(Button)).GetComponent<Button>();
        // The Image is the graphic the Button tints, and it is what receives the pointer's hit.
        button.targetGraphic = button.GetComponent<Image>();
        Label("Text", button.transform, Vector2.zero, text);
        // The lambda turns the plain Action into the listener that onClick takes.
        button.onClick.AddListener(() => onClick());
        return button;
    }

    static void UpdateScene()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        new GameObject("EventSystem", typeof(EventSystem));
        Vector2 screen = new Vector2(Screen.width, Screen.height);
        Transform canvas = Ui("Canvas", null, Centre, screen, typeof(Canvas), typeof(GraphicRaycaster)).transform;

        // The music the update starts when it is ready.
        var music = new GameObject("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer));
        music.GetComponent<AudioSource>().playOnAwake = false;
        var player = music.GetComponent<MusicPlayer>();
        // 44100 samples a second for 180 seconds, two channels: a three-minute stereo clip with no
        // data written to it.
        player.audioClips = new System.Collections.Generic.List<AudioClip> { AudioClip.Create("Music", 44100 * 180, 2, 44100, false) };
        player.isPaused = true;

        // The loader: its canvas with the background and the bar, and the transition animator.
        var loaderObject = Ui("Loader", null, Centre, screen, typeof(Animator), typeof(LoaderManager));
        var loaderCanvas = Ui("LoaderCanvas", loaderObject.transform, Vector2.zero, screen, typeof(Canvas), typeof(GraphicRaycaster), typeof(LoaderCanvas)).GetComponent<LoaderCanvas>();
        // Sorting order 10 draws the loader canvas above the main canvas, which keeps the default
        // order of 0.
        loaderCanvas.GetComponent<Canvas>().sortingOrder = 10;
        loaderCanvas.backgroundImage = Ui("Background", loaderCanvas.transform, Vector2.zero, screen, typeof(Image)).GetComponent<Image>();
        var bar = Ui("LoadingBar", loaderCanvas.transform, new Vector2(0f, -400f), new Vector2(800f, 30f), typeof(Slider), typeof(LoadingBar)).GetComponent<LoadingBar>();
        bar.slider = bar.GetComponent<Slider>();
        bar.displayText = Label("Percent", bar.transform, new Vector2(0f, -40f), "");
        var loader = loaderObject.GetComponent<LoaderManager>();
        loader.loaderCanvas = loaderCanvas;
        loader.loadingBar = bar;
        loader.loaderTransition = loaderObject.GetComponent<Animator>();
        loader.transitionTime = 0.5f;

        // The download screen, shown once activated.
        var download = Ui("Download", canvas, Vector2.zero, screen, typeof(Canvas));
        // The download screen starts hidden; Activate receives its Canvas as downloadDisplay
        // below.
        download.SetActive(false);
        var update = new GameObject("UpdateManager", typeof(UpdateManager)).GetComponent<UpdateManager>();
        // The label string is ContentLabel, so the update downloads the content marked with that
        // label.
        update.assetLabelReference = new AssetLabelReference { labelString = ContentLabel };
        update.loadingProgress = Label("LoadingProgress", download.transform, new Vector2(0f, 120f), "");
        update.myPlayer = player;
        update.ConfirmDownloadPanel = Ui("ConfirmDownloadPanel", download.transform, Vector2.zero, screen);
        Label("Question", update.ConfirmDownloadPanel.transform, new Vector2(0f, 40f), "New content is ready to download. Download it now?");
        // Subtracting Centre turns the screen point into a position from the centre of the panel:
        // (0, -60).
        MakeButton("Download", update.ConfirmDownloadPanel.transform, ConfirmButton - Centre, "Download", update.CommenceAddressableDownload);
        // The question and the Download button stay hidden while the panel is inactive.
        update.ConfirmDownloadPanel.SetActive(false);

        // The activation form.
        var activate = Ui("Activation", canvas, Vector2.zero, screen, typeof(Activate)).GetComponent<Activate>();
        activate.downloadDisplay = download.GetComponent<Canvas>();
        activate.updateManager = update;
        // CodeField minus Centre gives (0, 40) from the centre of the activation form.
        var field = Ui("CodeInput", activate.transform, CodeField - Centre, new Vector2(600f, 60f), typeof(Image), typeof(TMP_InputField));
        activate.codeInputBackground = field.GetComponent<Image>();
        activate.codeInput = field.GetComponent<TMP_InputField>();
        activate.inputText = Label("Text", field.transform, Vector2.zero, "");
        // The label becomes the field's text component, so it shows what is typed.
        activate.codeInput.textComponent = activate.inputText;
        // Example appends one character at a time, so enoughChars runs once for each character
        // typed.
        activate.codeInput.onValueChanged.AddListener(text => activate.enoughChars());
        activate.codeInput.onSelect.AddListener(text => activate.onSelect());
        activate.output = Label("Output", activate.transform, new Vector2(0f, 120f), "Enter your activation code");
        activate.successText = Label("SuccessText", activate.transform, new Vector2(0f, 120f), "Activated!").gameObject;
        activate.successText.SetActive(false);
        activate.submitButton = MakeButton("Submit", activate.transform, SubmitButton - Centre, "Submit", activate.activate);
        // Submit starts disabled, and Example reads interactable after typing to decide whether to
        // press it.
        activate.submitButton.interactable = false;
    }
}
