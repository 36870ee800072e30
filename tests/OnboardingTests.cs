using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnboardingTests : CalendarUiTest
{
    OnboardingManager manager;
    GameObject swappedOut, swappedIn;

    void HouseScene()
    {
        UiRoot();
        manager = Add<OnboardingManager>(ui);
        manager.OnboardingCanvas = Add<Canvas>(null, false);
        Transform c = manager.OnboardingCanvas.transform;
        // Overlays and the first-run panel start hidden. The manager decides what a first run
        // shows.
        manager.Overlay = Child(c, false);
        manager.EllipsesOverlay = Child(c, false);
        manager.FirstRunPanel = Child(c, false);
        manager.OnboardingSteps = Steps(c, 3);
        // A step with an invisible overlay shows the ellipses overlay instead of the regular one.
        manager.OnboardingSteps[1].UseInvisibleOverlay = true;
        // Reaching step 2 hides one object and shows the other. Stepping back restores them.
        var swap = manager.OnboardingSteps[2].gameObject.AddComponent<HideShowStep>();
        swap.GameObjectToHide = swappedOut = Child(ui);
        swap.GameObjectToShow = swappedIn = Child(ui, false);
        manager.PlayerPrefsFirstRunFlag = "HOUSE_FIRST_RUN";
        open = Btn(100, 100, manager.OpenOnboarding); next = Btn(300, 100, manager.NextStep);
        prev = Btn(500, 100, manager.PrevStep); close = Btn(700, 100, manager.CloseOnboarding);
    }

    bool[] Shown() { return manager.OnboardingSteps.Select(s => s.gameObject.activeSelf).ToArray(); }

    [Fact]
    public void FirstRunPanelShowsOnceAndStepsWalkBothWays()
    {
        EngineHost.Build(HouseScene);
        EngineHost.Frame();
        Assert.True(manager.FirstRunPanel.activeSelf && manager.OnboardingCanvas.gameObject.activeSelf);
        Tap(open);
        Assert.Equal(new[] { true, false, false }, Shown());
        Assert.Equal((false, true), (manager.FirstRunPanel.activeSelf, manager.Overlay.activeSelf));
        Tap(next);
        Assert.Equal(new[] { false, true, false }, Shown());
        Assert.Equal((true, false), (manager.EllipsesOverlay.activeSelf, manager.Overlay.activeSelf));
        Tap(next);
        // Next on the last step keeps it shown.
        Tap(next);
        Assert.Equal(new[] { false, false, true }, Shown());
        Assert.Equal((true, false, true), (manager.Overlay.activeSelf, swappedOut.activeSelf, swappedIn.activeSelf));
        Tap(prev);
        Assert.Equal(new[] { false, true, false }, Shown());
        Assert.Equal((true, false), (manager.EllipsesOverlay.activeSelf, manager.Overlay.activeSelf));
        Tap(close);
        Assert.Equal(new[] { false, false, false }, Shown());
        Assert.False(manager.OnboardingCanvas.gameObject.activeSelf);
        // The second build finds the HOUSE_FIRST_RUN flag already set, so the canvas stays hidden.
        Restart();
        EngineHost.Build(HouseScene);
        EngineHost.Frame();
        Assert.False(manager.OnboardingCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void MainSceneTourLocksTheCameraAndEndsInTheHomebase()
    {
        Loader();
        MainsceneStepRules rules = null;
        EngineHost.Build(() => rules = MainOnboarding());
        EngineHost.Frame();
        // A first run locks the camera and records GENERAL_ONBOARDING as 1 on load.
        Assert.True(combined.FirstRunPanel.activeSelf && combined.FirstRunOverlay.activeSelf && cam.LockCamera);
        Assert.Equal(1, PlayerPrefs.GetInt("GENERAL_ONBOARDING"));
        Tap(open);
        Assert.True(combined.OnboardingInProgress() && combined.WorldOnboardingSteps[0].gameObject.activeSelf);
        // During the tour the calendar button is disabled and step 4 starts transparent.
        Assert.Equal((false, false, 0f), (combined.FirstRunPanel.activeSelf, rules.DesktopActivityCalendarButton.interactable, rules.Step4CanvasGroup.alpha));
        Tap(next);
        Tap(next);
        Tap(next);
        Assert.Equal((true, false), (combined.ScreenSpaceOnboardingSteps[3].gameObject.activeSelf, combined.WorldOnboardingSteps[2].gameObject.activeSelf));
        // 1.6 s covers step 4's fade-in and the camera's move to its spot.
        EngineHost.RunFor(1.6f);
        Assert.Equal(1f, rules.Step4CanvasGroup.alpha);
        Assert.True(Vector3.Distance(new Vector3(21.83f, -0.059f, -10f), cam.transform.position) < 0.01f);
        Tap(next);
        WaitForScene("Homebase");
        // Finishing the tour clears the in-progress flag to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("GENERAL_ONBOARDING_INPROGRESS", -1));
    }

    [Fact]
    public void HomebaseTourClosesStoredAndEndsInTheMainScene()
    {
        Loader();
        HomebaseStepRules rules = null;
        EngineHost.Scenes["Homebase"] = () =>
        {
            rules = CombinedScene<HomebaseStepRules>("HOMEBASE_ONBOARDING");
            rules.DesktopReturnButton = Add<Button>(ui);
            rules.MobileReturnButton = Add<Button>(ui);
        };
        Load("Homebase");
        Tap(open);
        Assert.False(rules.DesktopReturnButton.interactable);
        Tap(close);
        // Closing early unlocks the camera, hides the world steps and leaves the in-progress flag
        // at 1.
        Assert.False(combined.OnboardingInProgress() || cam.LockCamera || combined.WorldOnboardingCanvas.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("GENERAL_ONBOARDING_INPROGRESS"));
        // The key is deleted so the last check shows that finishing writes it again.
        PlayerPrefs.DeleteKey("GENERAL_ONBOARDING_INPROGRESS");
        Tap(open);
        // Next past the last step ends the tour and loads the main scene, noting Homebase as the
        // last scene.
        for (int i = 0; i < 4; i++) Tap(next);
        WaitForScene("MainScene");
        Assert.Equal((1, "Homebase"), (PlayerPrefs.GetInt("GENERAL_ONBOARDING_INPROGRESS"), PlayerPrefs.GetString("LAST_SCENE_VISIT")));
    }
}
