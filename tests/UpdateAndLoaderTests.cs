/*
 * Tests the content update, the scene loader and scene navigation, using StartPathTest's Start and
 * Click and advancing the engine through EngineHost. ContentOf writes fake bundles and points
 * UNITY_CONTENT_PATH at them. BeginUpdate then plays the part of a successful activation and
 * starts the download. Dispose clears the variable so later tests see no content. Assertions check
 * what the player would see: progress text, the active scene, fired events and shown sprites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UpdateAndLoaderTests : StartPathTest
{
    /// <summary>
    /// Reads the scene name fresh on every call, so RunUntil predicates can poll it.
    /// </summary>
    static string Active { get { return SceneManager.GetActiveScene().name; } }

    string ContentOf(params int[] sizes)
    {
        // Writes one zero-filled file per size, named bundle0, bundle1 and so on, e.g.
        // ContentOf(300000, 300000) gives two 300000-byte files in the label folder.
        string root = Path.Combine(dataPath, "content"), label = Path.Combine(root, StartScenes.ContentLabel);
        Directory.CreateDirectory(label);
        for (int i = 0; i < sizes.Length; i++) File.WriteAllBytes(Path.Combine(label, "bundle" + i), new byte[sizes[i]]);
        // The variable points at the root; the label folder sits beneath it.
        Environment.SetEnvironmentVariable("UNITY_CONTENT_PATH", root);
        return label;
    }

    /// <summary>What a successful activation does: the download screen replaces the form and the update starts.</summary>
    UpdateManager BeginUpdate()
    {
        var update = UnityEngine.Object.FindObjectOfType<UpdateManager>();
        // The form is hidden and the download display shown before the update starts, as
        // activation would do.
        activate.gameObject.SetActive(false);
        activate.downloadDisplay.gameObject.SetActive(true);
        update.startUpdateDownload();
        // Before any frame runs, the text already reads 0%.
        Assert.Equal("Loading: 0%", update.loadingProgress.text);
        return update;
    }

    public override void Dispose()
    {
        // Cleared before the base cleanup so no content path reaches later tests.
        Environment.SetEnvironmentVariable("UNITY_CONTENT_PATH", null);
        base.Dispose();
    }

    /// <summary>
    /// musicOn is stored under IS_MUSIC_ON; playing is the music state expected both while the
    /// loader shows and after MainScene is reached.
    /// </summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void SmallContentContinuesAtOnceToTheMainScene(int musicOn, bool playing)
    {
        // A single 1000-byte bundle is expected to skip the confirm panel and reach "Ready!"
        // within the limit of 3.
        ContentOf(1000);
        PlayerPrefs.SetInt("IS_MUSIC_ON", musicOn);
        Start();
        UpdateManager update = BeginUpdate();

        Assert.True(EngineHost.RunUntil(() => update.loadingProgress.text == "Ready!", 3));
        Assert.False(update.ConfirmDownloadPanel.activeSelf);
        Assert.Equal(playing, MusicPlayer.instance.musicSource.isPlaying);
        Assert.True(LoaderManager.instance.loaderCanvas.gameObject.activeInHierarchy);
        Assert.True(EngineHost.RunUntil(() => Active == "MainScene", 120));
        Assert.Equal(playing, MusicPlayer.instance.musicSource.isPlaying);
    }

    [Fact]
    public void LargeContentAsksFirstThenDownloadsShowingProgress()
    {
        // Two bundles totalling 600000 bytes are expected to raise the confirm panel instead, with
        // progress held at 0%.
        string label = ContentOf(300000, 300000);
        Start();
        UpdateManager update = BeginUpdate();
        EngineHost.Frames(3);
        Assert.True(update.ConfirmDownloadPanel.activeInHierarchy);
        Assert.Equal("Loading: 0%", update.loadingProgress.text);

        Click(StartScenes.ConfirmButton);
        var shown = new List<string>();
        // Records the progress text on every poll until MainScene is active.
        Assert.True(EngineHost.RunUntil(() => { shown.Add(update.loadingProgress.text); return Active == "MainScene"; }, 200));

        // Distinct keeps first-seen order, so progress must read 0%, then 50% once one of the two
        // equal bundles is done, then Ready!, with nothing else in between.
        Assert.Equal(new[] { "Loading: 0%", "Loading: 50%", "Ready!" }, shown.Distinct());
        // OrderBy keeps the check independent of the order in which the file system lists the
        // cached bundles.
        Assert.Equal(new[] { "bundle0", "bundle1" }, Directory.GetFiles(Path.Combine(dataPath, "cache", "content", StartScenes.ContentLabel)).Select(Path.GetFileName).OrderBy(f => f));
        Assert.True(MusicPlayer.instance.musicSource.isPlaying);
    }

    [Fact]
    public void TheLoaderShowsBackgroundAndBarLoadsEverySceneAndDropsALoadMeanwhile()
    {
        Start();
        LoaderManager loader = LoaderManager.instance;
        var events = new List<string>();
        EventManager.instance.AddEventListener("onScenesLoaded", e => events.Add("scenes loaded " + loader.loadingBar.displayText.text));
        EventManager.instance.AddEventListener("onLoadingComplete", e => events.Add("complete " + Active));

        loader.Load(new LoaderSettings { backgroundImage = "Images/Loaders/introgeneral3", nextScenes = new[] { "Homebase", "Overlay" } });
        // Issued while the first load is running, this load is dropped: the background stays
        // introgeneral3 and MainScene never enters the history.
        loader.Load(new LoaderSettings { backgroundImage = "Images/Loaders/introgeneral1", nextScenes = new[] { "MainScene" } });
        Assert.True(loader.loaderCanvas.gameObject.activeInHierarchy);
        Assert.Equal("introgeneral3", loader.loaderCanvas.backgroundImage.sprite.name);
        Assert.Equal("0.00%", loader.loadingBar.displayText.text);
        EngineHost.RunFor(1f);

        // After the first two history entries, the loader passes through UpdateScene and then
        // loads both requested scenes in order, leaving the first one active.
        Assert.Equal(new[] { "UpdateScene", "Homebase", "Overlay" }, SceneManager.history.Skip(2));
        Assert.Equal("Homebase", Active);
        Assert.Equal(new[] { "scenes loaded 100.00%", "complete Homebase" }, events);
        // One Start and one End trigger cover the whole two-scene load.
        Assert.Equal(new[] { "Start", "End" }, loader.loaderTransition.triggers);

        // With the earlier load finished, a new Load goes through and its background replaces the
        // old one.
        loader.Load(new LoaderSettings { backgroundImage = "Images/Loaders/introgeneral1", nextScenes = new[] { "MainScene" } });
        EngineHost.RunFor(1f);
        Assert.Equal("MainScene", Active);
        Assert.Equal("introgeneral1", loader.loaderCanvas.backgroundImage.sprite.name);

        // A scene that fails to load still ends the load, so the next Load goes through.
        loader.Load(new LoaderSettings { backgroundImage = "Images/Loaders/introgeneral2", nextScenes = new[] { "" } });
        EngineHost.RunFor(1f);
        Assert.Equal("MainScene", Active);
        loader.Load(new LoaderSettings { backgroundImage = "Images/Loaders/introgeneral1", nextScenes = new[] { "Homebase" } });
        EngineHost.RunFor(1f);
        Assert.Equal("Homebase", Active);
    }

    [Fact]
    public void NavigationAnnouncesItselfAndRemembersTheLastScene()
    {
        Start();
        foreach (string scene in new[] { "Homebase", "MainScene", "TreeBuilder_Gallery" })
            EngineHost.Scenes[scene] = () => new GameObject("Navigation", typeof(SceneNavigation), typeof(HomebaseSceneNav));
        var events = new List<string>();
        foreach (string name in new[] { SceneNavigation.GENERIC_PRE_NAVIGATION_EVENT_NAME, "navigateToMainScene", "navigateToTreeGallery" })
            EventManager.instance.AddEventListener(name, e => events.Add(name));
        // go uses the scene's navigator, or makes one where there is none, runs a second and
        // checks where it landed.
        Action<Action<SceneNavigation>, string> go = (navigate, scene) =>
        {
            navigate(UnityEngine.Object.FindObjectOfType<SceneNavigation>() ?? Make("Navigation", typeof(SceneNavigation)).GetComponent<SceneNavigation>());
            EngineHost.RunFor(1f);
            Assert.Equal(scene, Active);
        };

        // GoToLastScene fires none of the recorded events, which is why the expected list holds
        // only four.
        go(nav => nav.GoToLastScene(), "Homebase");
        go(nav => nav.GoToMainScene(), "MainScene");
        // Leaving Homebase for MainScene stores Homebase as the last scene visited.
        Assert.Equal("Homebase", PlayerPrefs.GetString(SceneNavigation.LAST_SCENE_VISIT));
        go(nav => nav.GoToTreeGallery(), "TreeBuilder_Gallery");
        go(nav => nav.GoToLastScene(), "Homebase");
        Assert.Equal(new[] { "onPrenavigation", "navigateToMainScene", "onPrenavigation", "navigateToTreeGallery" }, events);

        PlayerPrefs.DeleteKey(SceneNavigation.LAST_SCENE_VISIT);
        // With the key removed, HomebaseSceneNav moving from Homebase to MainScene writes Homebase
        // again.
        go(nav => { var hb = nav.GetComponent<HomebaseSceneNav>(); hb.sceneToNavigateTo = "MainScene"; hb.NavigateToScene(); }, "MainScene");
        Assert.Equal("Homebase", PlayerPrefs.GetString(SceneNavigation.LAST_SCENE_VISIT));
    }
}
