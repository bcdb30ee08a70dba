// Stand-in for the Unity player itself (Unity cannot be had here): scenes, assets, messages and the frame loop, driven by the host.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        /// <summary>
        /// Plays host-registered scene builders in place of the Unity player. The host resets the
        /// state, registers scenes with addScene, then calls start and frame. Each frame runs
        /// pending Start calls, a physics step, Update on enabled started scripts, coroutines and
        /// the onFrame hook, then timed destroys, async loads and requested scene loads at the end
        /// of the frame. While a scene builds, deferDepth holds back Awake and OnEnable until
        /// flushPending, and refresh keeps each script's Awake, OnEnable and OnDisable state in
        /// step with its object. Messages are looked up by reflection on the script's type chain
        /// and cached, and invoke logs and swallows the exceptions it catches.
        /// </summary>
        internal static event Action onReset;
        internal static event Action onFrame;

        internal static int generation;
        internal static int deferDepth;
        internal static bool buildingAssets;
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static List<GameObject> gameObjects = new List<GameObject>();
        static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static string pendingScene;

        public static string sceneName { get; private set; } = "";
        public static bool quitRequested { get; internal set; }

        #region Host API
        public static void reset()
        {
            generation++;
            deferDepth = 0;
            buildingAssets = false;
            pendingDestroys = new List<KeyValuePair<Object, float>>();
            gameObjects = new List<GameObject>();
            scripts = new List<MonoBehaviour>();
            startQueue = new List<MonoBehaviour>();
            pending = new List<MonoBehaviour>();
            asyncOps = new List<AsyncOperation>();
            scenes.Clear();
            pendingScene = null;
            sceneName = "";
            quitRequested = false;
            Time.reset();
            Input.reset();
            if (onReset != null) { onReset(); }
        }

        public static void addScene(string name, Action build) { scenes[name] = build; }

        public static void buildAssets(Action build)
        {
            buildingAssets = true;
            try { build(); }
            finally { buildingAssets = false; }
        }

        public static void start(string scene) { loadScene(scene); }

        public static void frame()
        {
            Time.advance();
            Input.beginFrame();
            runStarts();
            Physics.step();
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (!mb.dead && mb.started && mb.onEnabled) { send(mb, "Update"); }
            }
            Coroutines.runFrame();
            if (onFrame != null)
            {
                try { onFrame(); }
                catch (Exception ex) { logException(ex); }
            }
            endOfFrame();
            Input.endFrame();
            gameObjects.RemoveAll(g => g.dead);
            scripts.RemoveAll(s => s.dead);
        }

        public static void frames(int n) { for (int i = 0; i < n; i++) { frame(); } }
        public static void wait(float seconds) { frames((int)Math.Ceiling(seconds * 60 - 0.001)); }

        public static void setAxis(string axis, float v) { Input.axes[axis] = v; }
        public static void setTilt(float x) { Vector3 a = Input.acceleration; Input.acceleration = new Vector3(x, a.y, a.z); }
        public static void setMouse(float x, float y, bool down)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            if (!down && Input.mouseHeld) { Input.upPending = true; }
            Input.mouseHeld = down;
        }

        public static void quit() { teardown(); }

        public static List<GameObject> sceneObjects()
        {
            return gameObjects.FindAll(g => !g.dead && g.transform.parentValue == null);
        }
        #endregion

        #region Scenes
        internal static void requestScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
        }

        internal static AsyncOperation requestSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = name };
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                op.isDone = true;
                return op;
            }
            asyncOps.Add(op);
            return op;
        }

        static void endOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (Time.reached(d.Value)) { pendingDestroys.Remove(d); destroyNow(d.Key); }
            }
            foreach (AsyncOperation op in asyncOps.ToArray())
            {
                // In Unity, progress climbs while loading goes on. Here an operation jumps to 0.9
                // at its first end of frame and loads its scene at a later end of frame, once
                // allowSceneActivation is true.
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                if (!op.allowSceneActivation) { continue; }
                asyncOps.Remove(op);
                loadScene(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                loadScene(name);
            }
        }

        static void loadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            teardown();
            sceneName = name;
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            flushPending();
        }

        // like unloading a scene: OnDisable, then OnDestroy of every scene script; the scene objects die
        static void teardown()
        {
            List<MonoBehaviour> all = scripts.FindAll(s => !s.dead);
            foreach (MonoBehaviour mb in all)
            {
                if (mb.onEnabled && !mb.dead) { mb.onEnabled = false; send(mb, "OnDisable"); }
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.awoken && !mb.dead) { send(mb, "OnDestroy"); }
            }
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) { c.destroyed = true; }
            }
            gameObjects = new List<GameObject>();
            scripts = new List<MonoBehaviour>();
            startQueue.Clear();
            pending.Clear();
            pendingDestroys.RemoveAll(d => d.Key.dead);
        }
        #endregion

        #region Objects and messages
        internal static void registerGameObject(GameObject go) { if (!go.isAsset) { gameObjects.Add(go); } }

        internal static List<GameObject> liveSceneObjects() { return gameObjects.FindAll(g => !g.dead); }

        internal static void registerScript(MonoBehaviour mb)
        {
            if (mb.gameObject.isAsset) { return; }
            scripts.Add(mb);
            refresh(mb);
        }

        // brings a script's Awake / OnEnable / OnDisable state in line with its object and enabled flag
        internal static void refresh(MonoBehaviour mb)
        {
            if (mb.dead || mb.gameObject == null || mb.gameObject.isAsset) { return; }
            if (deferDepth > 0)
            {
                if (!mb.pending) { mb.pending = true; pending.Add(mb); }
                return;
            }
            GameObject go = mb.gameObject;
            if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; send(mb, "Awake"); }
            bool want = !mb.dead && go.activeInHierarchy && mb.enabledValue && mb.awoken;
            if (want && !mb.onEnabled)
            {
                mb.onEnabled = true;
                if (!mb.started) { startQueue.Add(mb); }
                send(mb, "OnEnable");
            }
            else if (!want && mb.onEnabled)
            {
                mb.onEnabled = false;
                send(mb, "OnDisable");
            }
        }

        internal static void refreshTree(GameObject go)
        {
            if (go.isAsset) { return; }
            foreach (Component c in go.components.ToArray()) { if (c is MonoBehaviour mb) { refresh(mb); } }
            foreach (Transform child in go.transform.children.ToArray()) { refreshTree(child.gameObject); }
        }

        internal static void flushPending()
        {
            while (deferDepth == 0 && pending.Count > 0)
            {
                List<MonoBehaviour> batch = pending;
                pending = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in batch) { mb.pending = false; }
                foreach (MonoBehaviour mb in batch) { refresh(mb); }
            }
        }

        static void runStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                MonoBehaviour mb = startQueue[i];
                if (mb.dead || mb.started || !mb.onEnabled) { continue; }
                mb.started = true;
                if (send(mb, "Start") is System.Collections.IEnumerator routine) { mb.StartCoroutine(routine); }
            }
            startQueue.Clear();
        }

        internal static void destroyNow(Object obj)
        {
            if (obj == null) { return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            List<GameObject> gos = new List<GameObject>();
            List<MonoBehaviour> mbs = new List<MonoBehaviour>();
            if (obj is GameObject root) { collectTree(root, gos, mbs); }
            else if (obj is MonoBehaviour one) { mbs.Add(one); }
            foreach (MonoBehaviour mb in mbs)
            {
                if (mb.onEnabled && !mb.dead) { mb.onEnabled = false; send(mb, "OnDisable"); }
            }
            foreach (MonoBehaviour mb in mbs)
            {
                if (mb.awoken && !mb.dead) { send(mb, "OnDestroy"); }
            }
            if (obj is GameObject g)
            {
                g.transform.attachTo(null);
                foreach (GameObject d in gos)
                {
                    d.destroyed = true;
                    foreach (Component c in d.components) { c.destroyed = true; }
                }
            }
            else if (obj is Component comp)
            {
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void collectTree(GameObject go, List<GameObject> gos, List<MonoBehaviour> mbs)
        {
            gos.Add(go);
            foreach (Component c in go.components) { if (c is MonoBehaviour mb) { mbs.Add(mb); } }
            foreach (Transform child in go.transform.children) { collectTree(child.gameObject, gos, mbs); }
        }

        // sends a message to every awake script of the object (trigger messages reach disabled scripts too, as in Unity)
        internal static void sendAll(GameObject go, string message, object arg)
        {
            if (go.dead) { return; }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.dead) { send(mb, message, arg); }
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo findMessage(Type type, string name, int argCount)
        {
            if (messageCache.TryGetValue((type, name, argCount), out MethodInfo found)) { return found; }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) { found = m; break; }
                }
            }
            messageCache[(type, name, argCount)] = found;
            return found;
        }

        static object send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = findMessage(mb.GetType(), message, args.Length);
            return m == null ? null : invoke(mb, m, args.Length == 0 ? null : args);
        }

        internal static object invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { logException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { logException(ex); }
            return null;
        }

        internal static void logException(Exception ex)
        {
            // Only the exception's type, message and first stack frame reach the log, as an error,
            // whereas Unity logs an uncaught script exception with its full stack trace.
            string trace = ex.StackTrace ?? "";
            int cut = trace.IndexOf('\n');
            string at = (cut < 0 ? trace : trace.Substring(0, cut)).Trim();
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + (at.Length > 0 ? " (" + at + ")" : ""));
        }
        #endregion
    }
}
