// Stands in for Unity's player loop: the host's side of the engine (not a Unity API): frames, scenes, prefabs, input, quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        // Length of one frame, in seconds of the unscaled clock.
        public static float FixedDelta = 1f / 60f;
        // The game's Resources folder (Resources.Load reads text assets from it); by default "Resources" beside the binaries.
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Where PlayerPrefs and the game's saves go; setting it drops the loaded PlayerPrefs (read again from there).
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.dataFolder = value; PlayerPrefs.Unload(); }
        }
        // Exceptions thrown by the game's callbacks and coroutines (each is also printed), as Unity logs and goes on.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        // Set by Quit() (which Application.Quit() calls): the host stops running frames.
        public static bool QuitRequested { get; private set; }

        internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, int> sceneNames = new Dictionary<string, int>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static int pendingScene = -1;

        // Destroys everything and forgets scenes, prefabs, pending work, input, the clock and the PlayerPrefs cache.
        public static void Reset()
        {
            foreach (GameObject g in World.objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) World.DestroyNow(g);
            World.objects.Clear(); World.behaviours.Clear(); World.routines.Clear(); World.invokes.Clear(); World.pendingDestroys.Clear();
            World.deferDepth = 0;
            scenes.Clear(); sceneNames.Clear(); prefabs.Clear(); pendingScene = -1;
            Application.loadedLevelName = "";
            PlayerPrefs.Unload();
            Input.Reset();
            Time.scaledClock = Time.unscaledClock = 0; Time.deltaTime = 0f; Time.timeScale = 1f; Time.frameCount = 0;
            Exceptions.Clear();
            QuitRequested = false;
        }

        // One frame: input edges, Start for new behaviours, Update, coroutines, Invoke, LateUpdate,
        // then the end of the frame: WaitForEndOfFrame coroutines, due destroys, a pending scene load.
        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FixedDelta * Time.timeScale;
            Time.scaledClock += (double)FixedDelta * Time.timeScale;
            Time.unscaledClock += FixedDelta;
            Input.BeginFrame();
            for (bool any = true; any; )
            {
                any = false;
                foreach (Behaviour b in World.behaviours.ToArray())
                    if (!b.started && World.Live(b)) { b.started = any = true; World.Call(b, "Start"); }
            }
            Each("Update");
            World.RunRoutines(false);
            World.RunInvokes();
            Each("LateUpdate");
            World.RunRoutines(true);
            World.RunDestroys();
            LoadPendingScene();
            World.Compact();
        }

        static void Each(string method)
        {
            foreach (Behaviour b in World.behaviours.ToArray()) if (b.started && World.Live(b)) World.Call(b, method);
        }

        // Steps frames for the given seconds of the unscaled clock (none once the game has quit).
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FixedDelta - 1e-3); n > 0 && !QuitRequested; n--) Step();
        }

        // The builder creates the scene's objects; their Awake/OnEnable run after it returns, as when Unity loads a scene.
        // A second name for the same index also loads it; the last one registered is the scene's name.
        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, builder);
            sceneNames[name] = buildIndex;
        }

        // A prefab for Resources.Load(resourcesPath): kept off the scene as an inactive template.
        public static void RegisterPrefab(string resourcesPath, GameObject prefab)
        {
            prefab.transform.SetParent(null, false);
            bool was = prefab.activeInHierarchy;
            prefab.template = true;
            if (was) World.Deactivate(prefab);
            prefabs[resourcesPath] = prefab;
        }

        // A template object for an inspector's prefab field: it never wakes and is never found; Instantiate makes live copies.
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            var g = new GameObject(name) { template = true };
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        public static void SetButton(string name, bool down) { Input.Set(Input.buttons, name, down); }
        public static void SetKey(KeyCode key, bool down) { Input.Set(Input.keys, key, down); }
        public static void SetMouse(int button, bool down) { Input.Set(Input.mouse, button, down); }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches ?? new Touch[0]; }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        // OnApplicationQuit on the live behaviours, then PlayerPrefs are saved (once; Reset starts over).
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (Behaviour b in World.behaviours.ToArray()) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) World.Call(b, method, args);
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void LoadPendingScene()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in World.objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keep && !g.template) World.DestroyNow(g);
            World.pendingDestroys.RemoveAll(p => p.Key.destroyed);
            World.Compact();
            bool first = Application.loadedLevelName == "";
            Application.loadedLevelName = scenes[index].Key;
            World.deferDepth++;
            try { scenes[index].Value(); }
            catch (Exception e) { Report(e); }
            finally { World.deferDepth--; }
            foreach (GameObject g in World.objects.ToArray()) if (g.transform.parentT == null && g.activeInHierarchy) World.Activate(g);
            if (!first) Broadcast("OnLevelWasLoaded", index); // as in Unity, not for the first scene
        }

        // Asks for a scene by build index or name; it loads at the end of the frame.
        internal static void RequestScene(int index, string name)
        {
            if (name != null && !sceneNames.TryGetValue(name, out index)) index = -1;
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = index;
        }
    }
}
