/*
 * Drives the settings overlay, the sound switch, the debug-button trigger, the resolution list and
 * the expand button through key presses, taps, touches and frames, each against a small UI scene
 * built inside EngineHost.Build. The settings tests share SettingsScene, which fills the desktop,
 * settings and button fields only when Build runs it. The other tests build their scene in a
 * lambda or local function and keep the created components in captured locals for the assertions.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : CalendarUiTest
{
    DesktopSettingsManager desktop;
    SettingsManager settings;
    Button gear, help, terms, tutorial;

    void SettingsScene()
    {
        UiRoot();
        desktop = UiCanvas(typeof(DesktopSettingsManager)).GetComponent<DesktopSettingsManager>();
        // The menu and overlay are separate children of the desktop canvas, yet the first test
        // expects one Escape to show both and the next to hide both.
        Transform menu = (desktop.settingsMenu = Child(desktop.transform, false)).transform;
        desktop.overlay = Child(desktop.transform, false);
        settings = desktop.settingsMenu.AddComponent<SettingsManager>();
        settings.VersionText = Add<TextMeshProUGUI>(menu);
        // The gear sits on the shared ui root, outside the menu, so it can still be tapped once
        // the menu is closed; the first test ends by reopening the menu through it.
        gear = Btn(1800, 1000, Add<SettingsButton>(ui).onClick);
        help = Btn(100, 500, settings.onHelpClicked, menu); terms = Btn(300, 500, settings.onTermsClicked, menu);
        tutorial = Btn(500, 500, settings.onTutorialClicked, menu);
    }

    [Fact]
    public void EscapeOpensTheSettingsAndLinksOpenTheBrowser()
    {
        EngineHost.Build(SettingsScene);
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.Escape);
        Assert.True(desktop.settingsMenu.activeSelf && desktop.overlay.activeSelf);
        Assert.Equal("Version " + Application.version, settings.VersionText.text);
        Tap(help);
        Tap(terms);
        Assert.Equal(new[] { "https://www.greetings.example/faq/advent", "https://www.greetings.example/terms.asp" }, Application.openedURLs);
        EngineHost.PressKey(KeyCode.Escape);
        Assert.False(desktop.settingsMenu.activeSelf || desktop.overlay.activeSelf);
        Tap(gear);
        Assert.True(desktop.settingsMenu.activeSelf);
    }

    [Fact]
    public void TutorialRestartsOnlyInTheMainScene()
    {
        PlayerPrefs.SetInt("GENERAL_ONBOARDING", 1);
        EngineHost.Build(SettingsScene);
        // Both scene names map to the same MainOnboarding builder, so only the active scene's name
        // differs between the two taps. In Homebase the tap starts nothing and the menu stays
        // open; in MainScene onboarding starts at its first screen-space step and the menu closes.
        EngineHost.Scenes["MainScene"] = EngineHost.Scenes["Homebase"] = () => MainOnboarding();
        Load("Homebase");
        EngineHost.PressKey(KeyCode.Escape);
        Tap(tutorial);
        Assert.Equal((false, true), (combined.OnboardingInProgress(), desktop.settingsMenu.activeSelf));
        Load("MainScene");
        Tap(tutorial);
        Assert.Equal((true, false), (combined.OnboardingInProgress(), desktop.settingsMenu.activeSelf));
        Assert.True(combined.ScreenSpaceOnboardingSteps[0].gameObject.activeSelf);
    }

    [Fact]
    public void SoundSwitchSetsTheMixerAndIsKept()
    {
        var mixer = new AudioMixer();
        SfxButton sfx = null;
        Button button = null;
        // Reused for both builds; each run reassigns the captured sfx and button, so the
        // assertions after the second Build read the new objects.
        void Scene()
        {
            UiRoot();
            sfx = Add<SfxButton>(ui);
            sfx.icon = Add<Image>(ui);
            sfx.sfxOn = new SfxButton.State { snapshot = mixer.FindSnapshot("On"), sprite = Art("on") };
            sfx.sfxOff = new SfxButton.State { snapshot = mixer.FindSnapshot("Off"), sprite = Art("off") };
            button = Btn(100, 100, sfx.ChangeState);
        }
        EngineHost.Build(Scene);
        EngineHost.Frame();
        Assert.Equal("On", AudioMixerSnapshot.current.name);
        Tap(button);
        Assert.Equal(("Off", "off"), (AudioMixerSnapshot.current.name, sfx.icon.sprite.name));
        // The Off choice survives Restart and a fresh Build, so it is kept outside the scene
        // objects.
        Restart();
        EngineHost.Build(Scene);
        EngineHost.Frame();
        Assert.Equal("Off", AudioMixerSnapshot.current.name);
    }

    [Fact]
    public void DebugChordsAndFourFingerPressesToggleTheDebugButton()
    {
        GameObject debug = null;
        EngineHost.Build(() => Add<DebugButtonTrigger>(null).DebugButton = debug = Child(null, false));
        EngineHost.Key(KeyCode.LeftControl, true);
        EngineHost.Key(KeyCode.LeftShift, true);
        EngineHost.PressKey(KeyCode.D);
        // Ctrl+Shift+D shows the button; G with the chord still held hides it again, as the first
        // loop check shows.
        Assert.True(debug.activeSelf);
        EngineHost.PressKey(KeyCode.G);
        SystemInfo.deviceType = DeviceType.Handheld;
        // Each round is four touches for two frames, then two touches for one frame, with the
        // device reported as Handheld. The button stays hidden after each of the first six rounds
        // and shows after the seventh.
        for (int i = 0; i < 7; i++)
        {
            Assert.False(debug.activeSelf);
            EngineHost.Touches(new Touch[4]);
            EngineHost.Frames(2);
            EngineHost.Touches(new Touch[2]);
            EngineHost.Frame();
        }
        Assert.True(debug.activeSelf);
    }

    [Fact]
    public void ResolutionsOfKnownAspectAreListedAndFullscreenToggles()
    {
        // Eight modes, with 1280x720 twice and refresh rates 60 to 67 by position. The dropdown
        // must list five, largest first, with the duplicate once and 640x480 and 1366x768 left
        // out.
        Screen.resolutions = new[] { (640, 480), (800, 600), (1024, 768), (1280, 720), (1280, 720), (1366, 768), (1920, 1080), (2560, 1080) }
            .Select((r, i) => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 + i }).ToArray();
        DebugResolutionSettings res = null;
        Button full = null;
        EngineHost.Build(() =>
        {
            UiRoot();
            res = Add<DebugResolutionSettings>(ui);
            res.dropdown = Add<TMP_Dropdown>(ui);
            res.fullscreenButtonText = Add<TextMeshProUGUI>(ui);
            full = Btn(100, 100, res.ToggleFullScreen);
        });
        EngineHost.Frame();
        Assert.Equal(new[] { "2560x1080", "1920x1080", "1280x720", "1024x768", "800x600" }, res.dropdown.options.Select(o => o.text));
        // Index 1 is 1920x1080 in that list. The button text names the mode a tap would switch to,
        // so it reads Windowed while fullscreen and Fullscreen after the toggle.
        Assert.Equal((1, 1920, 1080, true, "Windowed"), (res.dropdown.value, Screen.width, Screen.height, Screen.fullScreen, res.fullscreenButtonText.text));
        res.dropdown.value = 3;
        Assert.Equal((1024, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
        Tap(full);
        Assert.Equal((false, "Fullscreen", 3), (Screen.fullScreen, res.fullscreenButtonText.text, res.dropdown.value));
        // Opened again after the window was resized: it stays windowed at the closest size.
        res.gameObject.SetActive(false);
        // 1900x1000 is nearest to 1920x1080, so the list reopens on index 1 at that size, still
        // windowed.
        EngineHost.ScreenSize(1900, 1000);
        res.gameObject.SetActive(true);
        Assert.Equal((1, 1920, 1080, false), (res.dropdown.value, Screen.width, Screen.height, Screen.fullScreen));
        // In lowest terms 800:500 is 16:10 (both divided by 50) and 1920:1080 is 16:9 (both
        // divided by 120).
        Assert.Equal(("16:10", "16:9"), (res.GetAspectRatio(800, 500), res.GetAspectRatio(1920, 1080)));
    }

    [Fact]
    public void ExpandButtonShowsItsElementsAsSetForStartAndTogglesThem()
    {
        ExpandUI expand = null;
        Button button = null;
        EngineHost.Build(() =>
        {
            UiRoot();
            expand = Add<ExpandUI>(ui);
            expand.isOpenOnStart = true;
            // The first element starts hidden. isOpenOnStart shows both after the first frame, and
            // each tap then sets both to the same state.
            expand.elements = new[] { Child(ui, false), Child(ui) };
            button = Btn(100, 100, expand.onClick);
        });
        EngineHost.Frame();
        string Shown() { return string.Concat(expand.elements.Select(e => e.activeSelf ? 1 : 0)); }
        Assert.Equal("11", Shown());
        Tap(button);
        Assert.Equal("00", Shown());
        Tap(button);
        Assert.Equal("11", Shown());
    }
}
