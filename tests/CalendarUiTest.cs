using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Scene parts for the calendar, prompt, ornament, onboarding, settings and popup tests: canvases with an
/// event system, buttons the pointer taps, the persistent loader and the calendar's clock.
/// </summary>
public abstract class CalendarUiTest : EngineTest
{
    protected Transform ui;

    protected void UiRoot()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        ui = UiCanvas().transform;
    }

    protected static GameObject UiCanvas(params Type[] more)
    {
        return new GameObject("Canvas", new[] { typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster) }.Concat(more).ToArray());
    }

    protected static GameObject Child(Transform parent, bool active = true, params Type[] components)
    {
        var go = new GameObject("Item", components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(Transform parent, bool active = true) where T : Component
    {
        return Child(parent, active, typeof(T)).GetComponent<T>();
    }

    /// <summary>A button at a screen point whose click runs the action, as the scene wires it.</summary>
    protected Button Btn(float x, float y, UnityAction action, Transform parent = null)
    {
        Button b = Add<Button>(parent ?? ui);
        b.gameObject.AddComponent<Image>();
        b.transform.position = new Vector3(x, y, 0f);
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    protected static void Tap(Component c) { EngineHost.Click(c.transform.position.x, c.transform.position.y); }

    /// <summary>The persistent loader, as the first scene holds it.</summary>
    protected static void Loader()
    {
        EngineHost.Build(() =>
        {
            var l = new GameObject("Loader", typeof(LoaderManager), typeof(Animator), typeof(LoadingBar), typeof(Slider), typeof(TextMeshProUGUI)).GetComponent<LoaderManager>();
            (l.loaderCanvas = Add<LoaderCanvas>(l.transform)).backgroundImage = Add<Image>(l.loaderCanvas.transform);
            l.loadingBar = l.GetComponent<LoadingBar>();
            l.loadingBar.slider = l.GetComponent<Slider>();
            l.loadingBar.displayText = l.GetComponent<TextMeshProUGUI>();
            l.loaderTransition = l.GetComponent<Animator>();
            l.transitionTime = 0.1f;
        });
    }

    protected static void WaitForScene(string name)
    {
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == name, 300), name);
    }

    /// <summary>Loads a scene the host gives, as the engine does.</summary>
    protected static void Load(string name) { SceneManager.LoadScene(name); EngineHost.Frame(); }

    /// <summary>Sets the calendar's clock through the date model's own override.</summary>
    protected static void Day(int day, int hour = 12, int month = 12) { DateModel.instance.setOverrides(2020, month, day, hour, 0, 0); }

    /// <summary>Ends the program and starts it again: objects gone, PlayerPrefs read back from their file.</summary>
    protected static void Restart() { Assert.Empty(EngineHost.Errors); EngineHost.Reset(); PlayerPrefs.Reload(); }

    protected static Sprite Art(string name) { return new Sprite { name = name }; }

    protected static List<OnboardingStep> Steps(Component canvas, int count)
    {
        return Enumerable.Range(0, count).Select(i => Add<OnboardingStep>(canvas.transform, false)).ToList();
    }

    protected CombinedOnboardingManager combined;
    protected ScrollingSceneCamera cam;
    protected Button open, next, prev, close;

    /// <summary>A scene's combined onboarding: four steps on each canvas, its step rules and the scrolling camera.</summary>
    protected T CombinedScene<T>(string flag) where T : StepRules
    {
        UiRoot();
        cam = new GameObject("Camera", typeof(Camera), typeof(ScrollingSceneCamera)).GetComponent<ScrollingSceneCamera>();
        combined = Add<CombinedOnboardingManager>(ui);
        combined.tag = "CombinedOnboarding";
        combined.ScreenSpaceOnboardingCanvas = Add<Canvas>(null, false);
        combined.WorldOnboardingCanvas = Add<Canvas>(null, false);
        combined.ScreenSpaceOnboardingSteps = Steps(combined.ScreenSpaceOnboardingCanvas, 4);
        combined.WorldOnboardingSteps = Steps(combined.WorldOnboardingCanvas, 4);
        combined.FirstRunPanel = Child(ui, false);
        combined.FirstRunOverlay = Child(ui, false);
        combined.PlayerPrefsFirstRunFlag = flag;
        combined.ssCamera = cam;
        T rules = Add<T>(ui);
        rules.sceneNav = rules.gameObject.AddComponent<SceneNavigation>();
        combined.StepRuleClass = rules;
        open = Btn(100, 100, combined.OpenOnboarding); next = Btn(300, 100, combined.NextStep);
        prev = Btn(500, 100, combined.PrevStep); close = Btn(700, 100, combined.CloseOnboarding);
        return rules;
    }

    protected MainsceneStepRules MainOnboarding()
    {
        MainsceneStepRules rules = CombinedScene<MainsceneStepRules>("GENERAL_ONBOARDING");
        rules.ssCamera = cam;
        rules.Step4CanvasGroup = Add<CanvasGroup>(ui);
        rules.DesktopActivityCalendarButton = Add<Button>(ui);
        rules.MobileActivityCalendarButton = Add<Button>(ui);
        return rules;
    }
}
