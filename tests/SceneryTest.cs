using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Base of the village and house tests: builds what those scenes hold (camera, event system, tappable
/// objects, the loader), taps world points and sets the calendar through DateModel's override.
/// </summary>
public abstract class SceneryTest : EngineTest
{
    protected static GameObject Obj(string name, float x = 0f, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.position = new Vector3(x, 0f, 0f);
        return go;
    }

    protected static T New<T>(string name, params Type[] types) where T : Component { return Obj(name, 0f, types).AddComponent<T>(); }

    /// <summary>An object with a 1x1 box collider at (x, 0), tagged and layered as the scene sets it.</summary>
    protected static T Tappable<T>(string name, string tag, int layer, float x, params Type[] types) where T : Component
    {
        GameObject go = Obj(name, x, types);
        go.tag = tag;
        go.layer = layer;
        go.AddComponent<BoxCollider2D>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>The main camera at z -10 and the event system every scene has.</summary>
    protected static Camera Cam(params Type[] extra)
    {
        new GameObject("EventSystem", typeof(EventSystem));
        GameObject go = Obj("Main Camera", 0f, typeof(Camera));
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        foreach (Type t in extra) go.AddComponent(t);
        return go.GetComponent<Camera>();
    }

    protected static Vector3 ScreenAt(float x) { return Camera.main.WorldToScreenPoint(new Vector3(x, 0f, 0f)); }
    protected static void Tap(float x) { Vector3 s = ScreenAt(x); EngineHost.Click(s.x, s.y); }

    /// <summary>A press the given pixels above x (by default 400, a drag) and a release on x.</summary>
    protected static void Drag(float x, float pixels = 400f)
    {
        Vector3 s = ScreenAt(x);
        EngineHost.MouseAt(s.x, s.y + pixels); EngineHost.MouseButton(0, true); EngineHost.Frame();
        EngineHost.MouseAt(s.x, s.y); EngineHost.MouseButton(0, false); EngineHost.Frame();
    }

    /// <summary>Sets a serialized field, private ones too, as the scene file does.</summary>
    protected static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>The calendar at the given December 2020 day and hour, through DateModel's override.</summary>
    protected static void SetDate(int day, int hour)
    {
        if (UnityEngine.Object.FindObjectOfType<DateModel>() == null) Make("DateModel", typeof(DateModel));
        DateModel.instance.setOverrides(2020, 12, day, hour, 0, 0);
    }

    protected static Sprite Look(string name) { return new Sprite { name = name }; }
    protected static Animator Anim(Component c, string state = "")
    {
        Animator a = c.GetComponent<Animator>() ?? c.gameObject.AddComponent<Animator>();
        a.currentState = state;
        return a;
    }

    /// <summary>The persistent loader with its canvas, bar and transition.</summary>
    protected static void Loader()
    {
        GameObject canvas = Obj("LoaderCanvas", 0f, typeof(LoaderCanvas), typeof(Slider), typeof(TextMeshProUGUI), typeof(LoadingBar), typeof(Image));
        LoaderManager loader = New<LoaderManager>("Loader", typeof(Animator));
        loader.loaderCanvas = canvas.GetComponent<LoaderCanvas>();
        loader.loaderCanvas.backgroundImage = canvas.GetComponent<Image>();
        loader.loadingBar = canvas.GetComponent<LoadingBar>();
        loader.loadingBar.slider = canvas.GetComponent<Slider>();
        loader.loadingBar.displayText = canvas.GetComponent<TextMeshProUGUI>();
        loader.loaderTransition = loader.GetComponent<Animator>();
    }

    protected static bool Loaded(string scene) { return EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == scene, 300); }
    protected static void Load(string scene) { SceneManager.LoadScene(scene); EngineHost.Frames(2); }
}
