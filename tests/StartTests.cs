/*
 * Drives the app's start-up under the test engine host: Bootstrap loads and frames run until an
 * Activate component exists, then tests type, click, right-click and press keys on the activation
 * screen and read back its text, colours and button states. StartPathTest keeps the found Activate
 * in a field that Type, Submit and the assertions use, so Start must run first. StartTests points
 * the production and stage roots at a local LicenceServer or an unused port through the
 * UNITY_URL_MAP environment variable, which Dispose clears. The last test checks JanusClient's URL
 * and body building without loading any scene.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Starts as the example does: Bootstrap loads and the frame loop runs to the activation screen.</summary>
public abstract class StartPathTest : EngineTest
{
    /// <summary>
    /// Keys of the UNITY_URL_MAP entries that Map writes; each test maps them to the local server
    /// or to the dead root.
    /// </summary>
    protected const string Prod = "https://api.cardservice.example/simple", Stage = "https://stage.api.cardservice.example/simple";
    /// <summary>
    /// Set inside Start's wait predicate and null before it, so Type and Submit only work after
    /// Start.
    /// </summary>
    protected Activate activate;

    protected void Start(string clipboard = "")
    {
        // The clipboard is set before any scene loads; the desktop test expects this value already
        // in the code field when the screen appears.
        EngineHost.Clipboard = clipboard;
        StartScenes.Register();
        SceneManager.LoadScene("Bootstrap");
        // The assignment inside the predicate keeps the found component; the test fails if none
        // appears within RunUntil's limit of 150.
        Assert.True(EngineHost.RunUntil(() => (activate = UnityEngine.Object.FindObjectOfType<Activate>()) != null, 150));
        // One more frame runs after the component is found, before the test reads or drives the
        // screen.
        EngineHost.Frame();
    }

    protected static void Click(Vector2 point) { EngineHost.Click(point.x, point.y); }

    protected void Type(string text)
    {
        // One character per frame, so per-frame checks see each growing length; typing
        // "ABCDE-FGHI" takes ten frames and leaves Submit disabled.
        foreach (char c in text) { activate.codeInput.text += c; EngineHost.Frame(); }
    }

    /// <summary>Runs frames until the condition holds, letting a local server answer meanwhile.</summary>
    protected static void Await(Func<bool> condition)
    {
        // A wall-clock limit of ten seconds; the 1 ms sleep between frames gives the local
        // server's thread time to answer.
        var watch = Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < 10) { EngineHost.Frame(); Thread.Sleep(1); }
        // Checked again after the loop, so a timeout fails the test rather than falling through.
        Assert.True(condition());
    }

    public override void Dispose()
    {
        // The map is cleared so the next test starts with unmapped roots.
        Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
        base.Dispose();
    }
}

public class StartTests : StartPathTest
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own server, disposed in Dispose.
    /// </summary>
    readonly LicenceServer server = new LicenceServer();
    /// <summary>
    /// A root on another port from FreePort that no server here listens on; the tests expect
    /// Unknown backend error from it.
    /// </summary>
    readonly string deadRoot = "http://127.0.0.1:" + LicenceServer.FreePort();

    /// <summary>
    /// Entries are key=value joined by ';', e.g. Map(server.Url, deadRoot) gives
    /// "&lt;Prod&gt;=&lt;server url&gt;;&lt;Stage&gt;=&lt;dead root&gt;".
    /// </summary>
    void Map(string prod, string stage) { Environment.SetEnvironmentVariable("UNITY_URL_MAP", Prod + "=" + prod + ";" + Stage + "=" + stage); }

    string Submit(string code)
    {
        // Cleared directly so earlier input never joins the new code; Submit then waits for the
        // field to become interactable again, which marks the end of the request, and returns the
        // message.
        activate.codeInput.text = "";
        Type(code);
        Click(StartScenes.SubmitButton);
        Await(() => activate.codeInput.interactable);
        return activate.output.text;
    }

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    [Fact]
    public void TheDesktopStartReachesTheActivationScreen()
    {
        // The clipboard code reaches the field without any paste, and Submit is enabled because it
        // is longer than ten characters.
        Start("ABCDE-FGHI-JKLM");

        Assert.Equal(new[] { "Bootstrap", "Splash", "UpdateScene" }, SceneManager.history);
        Assert.True(activate.gameObject.activeInHierarchy);
        Assert.False(activate.downloadDisplay.gameObject.activeInHierarchy);
        Assert.False(LoaderManager.instance.loaderCanvas.gameObject.activeSelf);
        Assert.Equal("ABCDE-FGHI-JKLM", activate.codeInput.text);
        Assert.True(activate.submitButton.interactable);
    }

    [Theory]
    [InlineData(DeviceType.Handheld, "Update_Mobile")]
    [InlineData(DeviceType.Unknown, "Splash")]
    public void OtherDevicesGoElsewhereFromTheSplash(DeviceType device, string scene)
    {
        // Only the device type changes: after three seconds a handheld has moved on to
        // Update_Mobile while Unknown still sits on Splash.
        SystemInfo.deviceType = device;
        StartScenes.Register();
        SceneManager.LoadScene("Bootstrap");
        EngineHost.RunFor(3f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("ABCDE-FGHI-JKLM", true, "Invalid Activation code")]
    [InlineData("HELLO-WORLD-1", true, "Invalid Activation code format")]
    [InlineData("ABCDE-FGHI-JKLM", false, "Unknown backend error")]
    public void EveryCodeIsRefusedAndShownAndTheFormComesBack(string code, bool serviceUp, string message)
    {
        // Production goes to the local server when serviceUp, otherwise to the dead root; stage
        // always goes to the dead root.
        Map(serviceUp ? server.Url : deadRoot, deadRoot);
        Start();
        Click(StartScenes.CodeField);
        Type(code);
        Click(StartScenes.SubmitButton);
        // Checked right after the click, while the request is pending: progress text shown and
        // Submit disabled.
        Assert.Equal("Attempting to activate product...", activate.output.text);
        Assert.False(activate.submitButton.interactable);

        Await(() => activate.codeInput.interactable);
        // Three more seconds show the message, screen and scene still hold after the form comes
        // back.
        EngineHost.RunFor(3f);

        Assert.Equal(message, activate.output.text);
        Assert.True(activate.submitButton.interactable);
        Assert.False(activate.successText.activeSelf);
        Assert.True(activate.gameObject.activeInHierarchy);
        Assert.False(PlayerPrefs.HasKey("GAME_ACTIVATED"));
        Assert.Equal("UpdateScene", SceneManager.GetActiveScene().name);
        // The field is tinted only when the service answered with a refusal; an unreachable
        // service leaves it white, and clicking the field clears the tint.
        Assert.Equal(serviceUp ? new Color(204f, 0f, 0f, 0.4f) : Color.white, activate.codeInputBackground.color);

        Click(StartScenes.CodeField);
        Assert.Equal(Color.white, activate.codeInputBackground.color);
    }

    [Fact]
    public void KeyChordsSwitchBetweenStageAndProduction()
    {
        // Stage goes to the server and production to the dead root, so the message after each
        // Submit shows which root was used.
        Map(deadRoot, server.Url);
        Start();
        // Ctrl and Shift stay held across both presses: Ctrl+Shift+D selects stage, Ctrl+Shift+G
        // production.
        EngineHost.Key(KeyCode.LeftControl, true);
        EngineHost.Key(KeyCode.LeftShift, true);
        EngineHost.PressKey(KeyCode.D);
        Assert.Equal("Switched to Stage", activate.output.text);
        Assert.Equal("Invalid Activation code", Submit("ABCDE-FGHI-JKLM"));

        EngineHost.PressKey(KeyCode.G);
        Assert.Equal("Switched to Production", activate.output.text);
        Assert.Equal("Unknown backend error", Submit("ABCDE-FGHI-JKLM"));
    }

    [Fact]
    public void SubmitIsEnabledOnlyPastTenCharacters()
    {
        // Ten characters keep Submit off and clicking it only shows the prompt; an eleventh
        // enables it, and setting the text directly back to ten disables it again.
        Map(server.Url, server.Url);
        Start();
        Type("ABCDE-FGHI");
        Assert.False(activate.submitButton.interactable);
        Click(StartScenes.SubmitButton);
        Assert.Equal("Enter your activation code", activate.output.text);

        Type("J");
        Assert.True(activate.submitButton.interactable);
        activate.codeInput.text = "ABCDE-FGHI";
        Assert.False(activate.submitButton.interactable);
    }

    [Theory]
    [InlineData(" 'abcde fghi jklm'* ", "abcde fghi jklm")]
    [InlineData("DG0123abcd-0123-4567-89ab-cdef01234567 thanks", "DG0123abcd-0123-4567-89ab-cdef01234567 thanks")]
    [InlineData("DG0123abcd-0123-4567-89ab-cdef01234567 thank you", "")]
    [InlineData("ABCDE-FGHI-JKL", "")]
    public void ARightClickFillsTheFieldFromTheClipboardWhenItHoldsACode(string clipboard, string field)
    {
        Start();
        // Set after Start so only the right click, not start-up, can read this value.
        EngineHost.Clipboard = clipboard;
        EngineHost.MouseButton(1, true);
        EngineHost.Frame();
        EngineHost.MouseButton(1, false);
        EngineHost.Frame();

        // Quotes, asterisk and outer spaces are gone in the first case, the second is kept whole,
        // the third and the 14-character code leave the field empty; Submit follows the typing
        // rule of more than ten characters.
        Assert.Equal(field, activate.codeInput.text);
        Assert.Equal(field.Length > 10, activate.submitButton.interactable);
    }

    [Fact]
    public void JanusClientBuildsUrlsQueriesAndForms()
    {
        // makeFullUrl joins root and path, puts client_id first, form-encodes values (space to
        // '+', '&' to %26) and keeps a trailing '&' even without parameters; absolute and
        // protocol-relative paths pass through unchanged and drop the parameters.
        var client = new JanusClient("https://d.example/api", "abc");

        Assert.Equal("https://d.example/api/x?client_id=abc&a=b+c&k=%26", client.makeFullUrl("/x", new Dictionary<string, string> { { "a", "b c" }, { "k", "&" } }));
        Assert.Equal("https://d.example/api/x?client_id=abc&", client.makeFullUrl("/x"));
        Assert.Equal("https://o.example/y", client.makeFullUrl("https://o.example/y", new Dictionary<string, string> { { "a", "b" } }));
        Assert.Equal("//o.example/y", client.makeFullUrl("//o.example/y"));

        // makePost builds a POST to the full URL; makePostBody gives a form-encoded body without
        // files and a multipart body holding the field name and file bytes when files are given.
        UnityWebRequest post = client.makePost("/digital-gift/activate", new Dictionary<string, string> { { "code", "AB CD" } });
        Assert.Equal("POST", post.method);
        Assert.Equal("https://d.example/api/digital-gift/activate?client_id=abc&", post.url);
        Assert.Equal("code=AB+CD", Encoding.UTF8.GetString(client.makePostBody(new Dictionary<string, string> { { "code", "AB CD" } }).data));
        string multipart = Encoding.UTF8.GetString(client.makePostBody(new Dictionary<string, string> { { "code", "X" } }, new Dictionary<string, byte[]> { { "file", Encoding.UTF8.GetBytes("PNGDATA") } }).data);
        Assert.Contains("name=code", multipart);
        Assert.Contains("PNGDATA", multipart);
    }
}
