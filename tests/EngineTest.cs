using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine world, PlayerPrefs and data folders in a temporary folder,
/// and no script exception left unseen.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath;

    protected EngineTest()
    {
        EngineHost.Reset();
        dataPath = Path.Combine(Path.GetTempPath(), "advent-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dataPath, "data"));
        Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(dataPath, "cache"));
        PlayerPrefs.Reload();
        SystemInfo.deviceType = DeviceType.Desktop;
        Application.openedURLs.Clear();
        Application.quitRequested = false;
        GUIUtility.systemCopyBuffer = "";
    }

    public virtual void Dispose()
    {
        Exception[] errors = EngineHost.Errors.ToArray();
        EngineHost.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
        Assert.Empty(errors);
    }

    /// <summary>A new object with the given components, awake once all exist, as a scene gives it.</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject go = null;
        EngineHost.Build(() => go = new GameObject(name, components));
        return go;
    }
}
