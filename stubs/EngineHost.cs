// The host API of the Unity engine stand-in: what Unity and the scene files would do. The example start
// and the tests use it to build scenes, run the frame loop, set input, screen and clipboard, give scene
// contents by name, and reset the world between tests. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static int buildDepth;
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// <summary>What each scene holds, by scene name: called when the scene loads, as the scene file would.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Exceptions that scripts threw in a message or coroutine; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Work of other stand-ins that runs each frame (tweens, audio and video time).</summary>
        internal static readonly List<Action> frameTasks = new List<Action>();
        internal static string pendingScene;
        internal static readonly List<Action> resetTasks = new List<Action>();

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time; }

        /// <summary>Creates objects as a scene file does: every Awake and OnEnable runs once all of them exist.</summary>
        public static void Build(Action create)
        {
            buildDepth++;
            try { create(); }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushPending();
        }

        static void FlushPending()
        {
            while (pendingAwake.Count > 0)
            {
                Behaviour[] batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (Behaviour b in batch)
                    if (!b.isDestroyed && !b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
                foreach (Behaviour b in batch)
                    if (!b.isDestroyed && b.awoken && b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy) Enable(b);
            }
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (buildDepth > 0) { pendingAwake.Add(b); return; }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnableCalled && !b.isDestroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (c is Behaviour b && b.onEnableCalled) Disable(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Enable(Behaviour b) { b.onEnableCalled = true; Call(b, "OnEnable"); }
        internal static void Disable(Behaviour b) { b.onEnableCalled = false; Call(b, "OnDisable"); }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methodCache[key] = m;
            return m;
        }

        /// <summary>Sends a message such as "Update" to a component; an exception is logged, as Unity does.</summary>
        public static object Call(Component c, string method)
        {
            MethodInfo m = Find(c.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static IEnumerable<Behaviour> Running()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour m && !m.isDestroyed && m.enabled && m.awoken) yield return m;
            }
        }

        static void RunStarts()
        {
            foreach (Behaviour m in Running().ToArray())
            {
                // One destroyed before its Start (a duplicate removing itself in Awake) never starts or updates.
                if (m.started || m.isDestroyed || !m.isActiveAndEnabled || m.pendingDestroy || m.gameObject.pendingDestroy) continue;
                m.started = true;
                if (Call(m, "Start") is IEnumerator routine && m is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
        }

        static void Send(string method)
        {
            foreach (Behaviour m in Running().ToArray())
                if (m.started && !m.isDestroyed && m.isActiveAndEnabled) Call(m, method);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in gameObjects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m)
                        foreach (Coroutine co in m.coroutines.ToArray())
                            if (!co.done && co.Ready(endOfFrame)) co.Step();
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, other stand-ins' work, LateUpdate, destroys, a scene load.</summary>
        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            Send("FixedUpdate");
            RunStarts();
            Send("Update");
            foreach (var s in scheduled.Where(s => s.Key <= Time.time + 1e-5f).ToArray()) { scheduled.Remove(s); s.Value(); }
            foreach (InvokeEntry i in invokes.Where(i => i.time <= Time.time + 1e-5f).ToArray())
            {
                invokes.Remove(i);
                if (i.owner && i.owner.isActiveAndEnabled) Call(i.owner, i.method);
            }
            RunCoroutines(false);
            foreach (Action task in frameTasks.ToArray()) task();
            Send("LateUpdate");
            RunCoroutines(true);
            FlushDestroys();
            if (pendingScene != null) { string name = pendingScene; pendingScene = null; SceneManagement.SceneManager.LoadNow(name); }
            Input.EndFrame();
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        /// <summary>Runs frames until the condition holds; false if it still doesn't after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }
        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f) Frame();
        }

        internal static void Schedule(float time, Action action) { scheduled.Add(new KeyValuePair<float, Action>(time, action)); }
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay });
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                    c.isDestroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                gameObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (c is Behaviour b && b.onEnableCalled) Disable(b);
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            obj.isDestroyed = true;
        }

        /// <summary>Destroys every object, kept ones too, and clears time, input, scenes, prefabs and errors.</summary>
        public static void Reset()
        {
            // Twice: an OnDestroy may look a singleton up again and so make a new object.
            for (int pass = 0; pass < 2; pass++)
                foreach (GameObject go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear();
            destroyQueue.Clear(); scheduled.Clear(); invokes.Clear(); pendingAwake.Clear();
            Scenes.Clear(); Errors.Clear();
            pendingScene = null;
            buildDepth = 0;
            foreach (Action task in resetTasks) task();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SceneManagement.SceneManager.Reset();
        }

        // Input, as the player's devices give it.
        public static void MouseAt(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
        public static void MouseButton(int button, bool down) { Input.SetButton(button, down); }
        public static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }
        public static void Touches(params Touch[] touches) { Input.touchList = touches.ToList(); }
        /// <summary>Presses the left button at a screen point for one frame and releases it the next.</summary>
        public static void Click(float x, float y)
        {
            MouseAt(x, y); MouseButton(0, true); Frame();
            MouseButton(0, false); Frame();
        }
        /// <summary>Presses a key for one frame and releases it the next.</summary>
        public static void PressKey(KeyCode key) { Key(key, true); Frame(); Key(key, false); Frame(); }
        public static void ScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static string Clipboard { get { return GUIUtility.systemCopyBuffer; } set { GUIUtility.systemCopyBuffer = value; } }
    }
}
