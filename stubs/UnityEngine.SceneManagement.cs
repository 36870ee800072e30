// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement), Addressables
// (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement) and Analytics. Not Unity: plain stand-ins.
// A scene's contents are what the host gives in EngineHost.Scenes. Addressables' content is a folder of
// files per label (UNITY_CONTENT_PATH/label), copied to a cache (UNITY_CONTENT_CACHE_PATH) on download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>The scenes loaded, in order, kept for the host to read.</summary>
        public static readonly List<string> history = new List<string>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads at the end of this frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Only Single mode waits for the host's pending scene. Additive loads at once in this
            // stub, while Unity defers both modes to the next frame.
            if (mode == LoadSceneMode.Single) EngineHost.pendingScene = sceneName;
            else LoadNow(sceneName, mode);
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            EngineHost.Schedule(Time.time, () => { LoadNow(sceneName, mode); op.Complete(); });
            return op;
        }

        internal static void LoadNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                Scene old = active;
                foreach (GameObject go in EngineHost.gameObjects.ToArray())
                    if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad) EngineHost.DestroyNow(go);
                if (old.name != null) sceneUnloaded?.Invoke(old);
                // buildIndex counts the scenes loaded so far, so it follows load order; Unity
                // takes it from the Build Settings list.
                active = new Scene { name = sceneName, buildIndex = history.Count };
            }
            history.Add(sceneName);
            // A name the host gives no builder for still loads here, as an empty scene, where
            // Unity logs an error for a scene missing from the build.
            if (EngineHost.Scenes.TryGetValue(sceneName, out Action build)) EngineHost.Build(build);
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }

        internal static void Reset() { active = new Scene(); history.Clear(); sceneLoaded = null; sceneUnloaded = null; }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    /// <summary>An operation the frame loop completes; Completed runs then (or at once if already done).</summary>
    public class AsyncOperationBase
    {
        internal object result;
        internal Func<float> percent = () => 0f;
        internal bool done;
        internal AsyncOperationStatus status;
        internal Exception error;
        internal bool released;
        internal event Action<AsyncOperationBase> completed;
        internal void Finish(object value, AsyncOperationStatus s)
        {
            result = value; status = s; done = true;
            completed?.Invoke(this);
            completed = null;
        }
        internal void OnComplete(Action<AsyncOperationBase> a) { if (done) a(this); else completed += a; }
    }

    public struct AsyncOperationHandle
    {
        internal AsyncOperationBase op;
        internal AsyncOperationHandle(AsyncOperationBase op) { this.op = op; }
        public bool IsDone { get { return op != null && op.done; } }
        public AsyncOperationStatus Status { get { return op == null ? AsyncOperationStatus.None : op.status; } }
        public float PercentComplete { get { return op == null ? 0f : op.done ? 1f : op.percent(); } }
        public object Result { get { return op?.result; } }
        public bool IsValid() { return op != null && !op.released; }
        public event Action<AsyncOperationHandle> Completed
        {
            add { var o = op; o.OnComplete(b => value(new AsyncOperationHandle(o))); }
            // Removing a handler does nothing in this stub; in Unity, removing from Completed
            // unregisters the handler.
            remove { }
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal AsyncOperationBase op;
        internal AsyncOperationHandle(AsyncOperationBase op) { this.op = op; }
        public bool IsDone { get { return op != null && op.done; } }
        public AsyncOperationStatus Status { get { return op == null ? AsyncOperationStatus.None : op.status; } }
        public float PercentComplete { get { return op == null ? 0f : op.done ? 1f : op.percent(); } }
        public TObject Result { get { return op != null && op.result is TObject t ? t : default(TObject); } }
        public bool IsValid() { return op != null && !op.released; }
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { var o = op; o.OnComplete(b => value(new AsyncOperationHandle<TObject>(o))); }
            remove { }
        }
        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> h) { return new AsyncOperationHandle(h.op); }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetLabelReference
    {
        public string labelString = "";
        public object RuntimeKey { get { return labelString; } }
        public override string ToString() { return labelString; }
    }

    /// <summary>A reference to an asset; LoadAssetAsync loads what its key names from the Resources folder.</summary>
    [Serializable]
    public class AssetReference
    {
        public string m_AssetGUID = "";
        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid; }
        public object RuntimeKey { get { return m_AssetGUID; } }
        public AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            var op = new AsyncOperationBase();
            string key = m_AssetGUID;
            EngineHost.Schedule(Time.time, () =>
            {
                Object asset = Resources.Load(key, typeof(TObject));
                if (asset != null) op.Finish(asset, AsyncOperationStatus.Succeeded);
                else { op.error = new Exception("No asset at " + key); op.Finish(null, AsyncOperationStatus.Failed); }
            });
            return new AsyncOperationHandle<TObject>(op);
        }
    }

    public static class Addressables
    {
        static string ContentRoot { get { return Environment.GetEnvironmentVariable("UNITY_CONTENT_PATH") ?? ""; } }
        static string CacheRoot
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_CONTENT_CACHE_PATH");
                return string.IsNullOrEmpty(v) ? Path.Combine(Application.temporaryCachePath, "content") : v;
            }
        }
        static string Label(object key) { return key is AssetLabelReference l ? l.labelString : key?.ToString() ?? ""; }

        /// <summary>The label's content files that the cache doesn't hold yet.</summary>
        static FileInfo[] Missing(string label)
        {
            string dir = Path.Combine(ContentRoot, label);
            if (ContentRoot == "" || !Directory.Exists(dir)) return new FileInfo[0];
            return new DirectoryInfo(dir).GetFiles().Where(f => !File.Exists(Path.Combine(CacheRoot, label, f.Name))).OrderBy(f => f.Name).ToArray();
        }

        static AsyncOperationBase NextFrame(Func<object> work)
        {
            var op = new AsyncOperationBase();
            EngineHost.Schedule(Time.time, () => op.Finish(work(), AsyncOperationStatus.Succeeded));
            return op;
        }

        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            string label = Label(key);
            return new AsyncOperationHandle<long>(NextFrame(() => Missing(label).Sum(f => f.Length)));
        }

        /// <summary>Copies the label's missing content files into the cache, one a frame; a world reset drops it.</summary>
        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            // autoReleaseHandle is ignored here, so the handle stays valid after completion; Unity
            // releases it automatically when the flag is true.
            string label = Label(key);
            FileInfo[] files = Missing(label);
            var op = new AsyncOperationBase();
            long total = Math.Max(files.Sum(f => f.Length), 1), copied = 0;
            int next = 0;
            op.percent = () => (float)copied / total;
            Action step = null;
            step = () =>
            {
                if (next < files.Length)
                {
                    Directory.CreateDirectory(Path.Combine(CacheRoot, label));
                    files[next].CopyTo(Path.Combine(CacheRoot, label, files[next].Name), true);
                    copied += files[next].Length;
                    next++;
                    EngineHost.Schedule(Time.time, step);
                    return;
                }
                op.Finish(null, AsyncOperationStatus.Succeeded);
            };
            EngineHost.Schedule(Time.time, step);
            return new AsyncOperationHandle(op);
        }

        /// <summary>Releases the operation: its handles are no longer valid.</summary>
        public static void Release(AsyncOperationHandle handle) { handle.op.released = true; }

        /// <summary>Loads the scene through SceneManager; done the next frame. An empty key is no address: it fails.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single)
        {
            string name = Label(key);
            if (name == "")
            {
                var failed = new AsyncOperationBase { error = new Exception("InvalidKeyException: no location for an empty key") };
                EngineHost.Schedule(Time.time, () => failed.Finish(null, AsyncOperationStatus.Failed));
                return new AsyncOperationHandle<SceneInstance>(failed);
            }
            return new AsyncOperationHandle<SceneInstance>(NextFrame(() =>
            {
                SceneManager.LoadNow(name, loadMode);
                return new SceneInstance { Scene = SceneManager.GetActiveScene() };
            }));
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    /// <summary>Records the events sent, for the host to read.</summary>
    public static class AnalyticsEvent
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();
        static AnalyticsEvent() { EngineHost.resetTasks.Add(() => sent.Clear()); }
        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            // Nothing is sent to a service and the result is always Ok, whereas Unity can report
            // NotInitialized or AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }
    }
}
