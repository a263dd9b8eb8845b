// Stand-in for the Unity engine: the host's side of the engine. It registers scene builders,
// prefab assets and resources, runs frames (messages, coroutines, fixed steps, deferred
// destroys) and feeds input. Not a Unity API: the player and the tests drive the engine with it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static SceneData persistentScene = NewPersistentScene();
        internal static int assetDepth;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly Stack<SceneData> buildTargets = new Stack<SceneData>();
        static readonly Stack<List<Component>> batches = new Stack<List<Component>>();
        static List<Component> assetComponents;
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inEndOfFrame, inFrame;

        // Errors logged (Debug.LogError, exceptions thrown by messages and coroutines) since Reset.
        public static readonly List<string> Errors = new List<string>();

        static SceneData NewPersistentScene() { return new SceneData { name = "DontDestroyOnLoad", loaded = true }; }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            components.Clear();
            foreach (var s in SceneManager.loaded) s.loaded = false;
            SceneManager.loaded.Clear();
            SceneManager.active = null;
            persistentScene.loaded = false;
            persistentScene = NewPersistentScene();
            buildTargets.Clear();
            batches.Clear();
            assetDepth = 0;
            assetComponents = null;
            pendingDestroys.Clear();
            operations.Clear();
            Coroutine.running.Clear();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Time.Reset();
            Application.lastOpenedURL = null;
            Errors.Clear();
            inEndOfFrame = inFrame = false;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static T BuildAsset<T>(Func<T> build) where T : Object
        {
            var outer = assetComponents;
            assetComponents = new List<Component>();
            assetDepth++;
            try
            {
                var asset = build();
                foreach (var c in assetComponents) Cloner.Normalize(c);
                return asset;
            }
            finally { assetDepth--; assetComponents = outer; }
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }
        public static void SetButton(string name, bool down) { Input.buttons[name] = down; }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var c in components.ToArray())
                if (c is T t && !c.destroyed && Loaded(c.go) && c.go.activeInHierarchy && Enabled(c)) yield return t;
        }

        static bool Enabled(Component c) { return c is Behaviour b ? b.enabled : !(c is Collider col) || col.enabled; }

        // Live GameObjects: not destroyed, not assets, in a loaded scene, persistent, or in no scene.
        // A snapshot: objects may be created or destroyed while it is walked.
        public static IEnumerable<GameObject> AllLiveObjects()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && Loaded(go)) yield return go;
        }
        static bool Loaded(GameObject go)
        {
            var s = go.tf.root.go.sceneData;
            return s == null || s.loaded;
        }

        internal static SceneData TargetScene()
        {
            return buildTargets.Count > 0 ? buildTargets.Peek() : SceneManager.active;
        }

        internal static void Created(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static void Created(Component c)
        {
            if (c.go.isAsset) { assetComponents?.Add(c); return; }
            components.Add(c);
            if (batches.Count > 0) { c.pendingAwake = true; batches.Peek().Add(c); }
            else if (c.go.activeInHierarchy) Awaken(c);
        }

        internal static void BeginBatch() { batches.Push(new List<Component>()); }
        internal static void EndBatch()
        {
            var list = batches.Pop();
            if (batches.Count > 0) { batches.Peek().AddRange(list); return; }
            foreach (var c in list) c.pendingAwake = false;
            foreach (var c in list)
                if (!c.destroyed && !c.awakened && c.go.activeInHierarchy) Awaken(c);
        }

        internal static void BuildScene(SceneData data, Action build)
        {
            buildTargets.Push(data);
            BeginBatch();
            try { build(); }
            finally
            {
                buildTargets.Pop();
                foreach (var c in batches.Peek()) Cloner.Normalize(c);
                EndBatch();
            }
        }

        static void Awaken(Component c)
        {
            c.awakened = true;
            if (!(c is MonoBehaviour)) return;
            Send(c, "Awake");
            if (!c.destroyed && ((Behaviour)c).enabled && c.go.activeInHierarchy) Send(c, "OnEnable");
        }

        // Called after a change that may have turned go's hierarchy on or off.
        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed || go.activeInHierarchy == wasActive) return;
            bool now = !wasActive;
            foreach (var c in ActiveSubtree(go).SelectMany(g => g.components.ToArray()).ToArray())
            {
                if (c.destroyed || c.pendingAwake) continue;
                if (now)
                {
                    if (!c.awakened) Awaken(c);
                    else if (c is MonoBehaviour m && m.enabled) Send(c, "OnEnable");
                }
                else if (c.awakened)
                {
                    if (c is MonoBehaviour m && m.enabled) Send(c, "OnDisable");
                    Coroutine.StopAll(c);
                }
            }
        }

        // The object and its descendants whose own flag is on (those whose activity follows go).
        static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.tf.children.ToArray())
                if (child.go.activeSelf)
                    foreach (var g in ActiveSubtree(child.go)) yield return g;
        }

        internal static void Send(Component c, string message)
        {
            var type = c.GetType();
            MethodInfo m;
            if (!messageCache.TryGetValue((type, message), out m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messageCache[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, null);
                // Any message that returns an IEnumerator is started as a coroutine here; Unity
                // accepts this for Start and some event messages, but it reports an error for
                // per-frame messages such as Update.
                if (result is System.Collections.IEnumerator e && c is MonoBehaviour mb && !c.destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, t <= 0 ? double.MinValue : Time.timeD + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is Transform tr && tr.go != null && !(tr.go.destroyed)) { Debug.LogError("Can't destroy Transform component of '" + tr.name + "'"); return; }
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray()) Unhook(c, g.activeInHierarchy);
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                if (go.tf.parentTransform != null) go.tf.parentTransform.children.Remove(go.tf);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                Unhook(c, c.go.activeInHierarchy);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.tf.children.ToArray())
                foreach (var g in Subtree(child.go)) yield return g;
        }

        static void Unhook(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c.awakened && c is MonoBehaviour m)
            {
                if (active && m.enabled) Send(c, "OnDisable");
                Send(c, "OnDestroy");
            }
            Coroutine.StopAll(c);
            components.Remove(c);
        }

        internal static AsyncOperation Queue(Action action)
        {
            var op = new AsyncOperation { action = action, requestFrame = Time.frameCount };
            operations.Add(op);
            return op;
        }

        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                foreach (var op in operations.Where(o => o.requestFrame < Time.frameCount).ToList())
                {
                    operations.Remove(op);
                    op.Complete();
                }
                Time.Advance();

                while (Time.NextFixedStep())
                {
                    foreach (var c in Eligible()) { EnsureStarted(c); if (Eligible(c)) Send(c, "FixedUpdate"); }
                    Physics.Step(Time.fixedDeltaTime);
                }
                Time.EndFixed();

                foreach (var c in Eligible()) EnsureStarted(c);
                foreach (var c in Eligible()) { EnsureStarted(c); if (Eligible(c)) Send(c, "Update"); }
                Coroutine.ResumeFrame();
                foreach (var c in Eligible()) { EnsureStarted(c); if (Eligible(c)) Send(c, "LateUpdate"); }

                inEndOfFrame = true;
                Coroutine.ResumeEndOfFrame();
                inEndOfFrame = false;
                for (int guard = 0; guard < 10; guard++)
                {
                    var due = pendingDestroys.Where(p => p.Value <= Time.timeD).ToList();
                    if (due.Count == 0) break;
                    foreach (var p in due) { pendingDestroys.Remove(p); DestroyNow(p.Key); }
                }
                pendingDestroys.RemoveAll(p => !Object.Alive(p.Key));
            }
            finally { inFrame = inEndOfFrame = false; Time.EndFixed(); }
        }

        static bool Eligible(Component c)
        {
            return !c.destroyed && c.awakened && c is MonoBehaviour m && m.enabled && c.go.activeInHierarchy;
        }
        static List<Component> Eligible() { return components.Where(Eligible).ToList(); }
        static void EnsureStarted(Component c)
        {
            if (c.started || !Eligible(c)) return;
            c.started = true;
            Send(c, "Start");
        }
    }
}
