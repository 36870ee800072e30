using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent loader that plays a transition, loads LoaderSettings.nextScenes, fills the bar and
/// reports completion through events.
/// </summary>
public class LoaderManager : MonoBehaviour
{
    public LoaderCanvas loaderCanvas;
    public LoadingBar loadingBar;
    public Animator loaderTransition;

    private int completedSceneLoads = 0;

    private int numSceneLoads;

    private bool allScenesLoaded;

    public float transitionTime;

    private static LoaderManager loaderManager;

    public static LoaderManager instance
    {
        get
        {
            // The instance is cached after the first lookup. A destroyed instance compares as
            // false, so it is looked up again.
            if (!loaderManager)
            {
                loaderManager = FindObjectOfType(typeof(LoaderManager)) as LoaderManager;
            }

            return loaderManager;
        }
    }

    // We provide a Singleton component with unmodifiable loading settings
    private static LoaderSettings loaderSettings;
    private static Stopwatch watch = new Stopwatch();
    private bool isLoading;

    void Awake()
    {
        // A copy arriving with a new scene finds two loaders and destroys itself. The surviving
        // one persists across scene changes.
        if (FindObjectsOfType<LoaderManager>().Length != 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

        // We always start off with a hidden canvas
        loaderCanvas.Hide();
    }

    // Method we call on to start the loading process
    public void Load(LoaderSettings settings)
    {
        // Calls made during a running load are dropped, not queued.
        if (isLoading)
        {
            return;
        }

        loaderSettings = settings;

        loaderCanvas.setBackgroundImage(settings.backgroundImage);

        loadingBar.CurrentValue = 0;

        loaderCanvas.Show();

        isLoading = true;

        watch.Restart();

        startSceneLoad();
    }

    void startSceneLoad()
    {
        completedSceneLoads = 0;
        // nextScenes must hold at least one scene, and its length sets the size of each bar step.
        numSceneLoads = loaderSettings.nextScenes.Length;
        allScenesLoaded = false;
        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        loaderTransition.SetTrigger("Start");
        // Waits for the Start transition before the Single load replaces the current scenes.
        yield return new WaitForSeconds(transitionTime);
        loadScenesAsync();
    }

    IEnumerator EndLoadLevel()
    {
        loaderTransition.SetTrigger("End");
        yield return new WaitForSeconds(transitionTime);
    }

    void loadScenesAsync()
    {
        // The first scene loads Single, unloading every scene while DontDestroyOnLoad objects
        // survive. The rest load additively, and only the first is reported to analytics.
        Addressables.LoadSceneAsync(loaderSettings.nextScenes[0], LoadSceneMode.Single).Completed += OnSceneLoadComplete;
        AnalyticsEvent.Custom("SceneTransition", new Dictionary<string, object>
        {
            {"name", loaderSettings.nextScenes[0]}
        });
        for (int i = 1; i < loaderSettings.nextScenes.Length; i++)
        {
            Addressables.LoadSceneAsync(loaderSettings.nextScenes[i], LoadSceneMode.Additive).Completed += OnSceneLoadComplete;
        }
    }

    void OnSceneLoadComplete(AsyncOperationHandle<SceneInstance> handle)
    {
        // Only successful loads advance the bar; a failed one is still counted, so loading
        // finishes. The step must run while numSceneLoads still holds the total.
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            stepLoadingBar();
        }
        completedSceneLoads++;
    }

    void onAllSceneLoadingComplete()
    {
        numSceneLoads = 0;
        allScenesLoaded = true;
        EventManager.instance.DispatchEvent("onScenesLoaded", new VoidEventArgs());
    }

    void onLoadingComplete()
    {
        reset();
        // Clearing isLoading lets the next Load call through.
        isLoading = false;
        EventManager.instance.DispatchEvent("onLoadingComplete", new VoidEventArgs());
        watch.Stop();
        StartCoroutine(EndLoadLevel());
    }

    void reset()
    {
        loaderSettings = null;
    }

    void Update()
    {
        // For now this is what we are going to use to monitor the current loading progress
        // we might need to change it up a bit, but lets keep this at the back burner for now.
        if (isLoading)
        {
            // Both checks can pass in the same frame, so loading finishes on the frame the last
            // scene is counted.
            if (isSceneLoadingComplete())
            {
                onAllSceneLoadingComplete();
            }

            if (isLoadingComplete())
            {
                onLoadingComplete();
            }
        }
    }

    bool isSceneLoadingComplete()
    {
        return numSceneLoads == completedSceneLoads;
    }

    bool isLoadingComplete()
    {
        return allScenesLoaded;
    }

    int getTotalSteps()
    {
        return numSceneLoads;
    }
    void stepLoadingBar()
    {
        // With 3 scenes, each success adds 0.333, reaching about 1 after the third.
        loadingBar.CurrentValue = loadingBar.CurrentValue + (1f / getTotalSteps());
    }
}
public class LoaderSettings {
    // Definitions of functions to call to perform loading
    public List<LoaderStep> loaderFunctionsAsync = new List<LoaderStep>();
    public List<LoaderStep> loaderFunctionsSync = new List<LoaderStep>();

    public string backgroundImage;
    public string[] nextScenes;
}
