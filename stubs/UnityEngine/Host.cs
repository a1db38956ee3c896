// Stand-in for the part of the Unity engine that runs a game: the frame loop, the scripts'
// messages in Unity's order (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), Invoke,
// coroutines, scene loading and deferred Destroy; plus the small host API the start and the tests
// drive it with (load a scene, advance time, tap or touch an object, find an object by its path).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scripts through a frame loop of fixed steps, calling their message methods by
    /// reflection. Pending Invoke calls, coroutines, scene loads and destroys wait in static lists,
    /// which Reset empties. Scenes are built from JSON files in ScenesFolder.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Wait(1) runs 30 frames, while in Unity deltaTime
        /// follows the real frame rate and changes from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static string ScenesFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        public static string ActiveScene { get; private set; } = "";
        /// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does the host.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Raised once a frame after every Update, due Invoke and coroutine step.</summary>
        public static event Action FrameEnd;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(MonoBehaviour b, string name, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine { public MonoBehaviour b; public IEnumerator e; public float resumeAt; public int frame; }

        internal static IEnumerable<GameObject> Live => objects.Where(g => !g.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Register(Component c) { if (c is MonoBehaviour b) behaviours.Add(b); }

        // ---------------------------------------------------------------- host API

        public static void Reset()
        {
            DG.Tweening.DOTween.KillAll();
            foreach (GameObject go in Live.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); loads.Clear();
            pendingScene = null; ActiveScene = "";
            Time.timeScale = 1; Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = 0; Time.frameCount = 0;
            Errors.Clear();
        }

        /// <summary>Loads a scene at once, as the engine does for the first scene.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            LoadSceneNow(name);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames for that many seconds of real time; scaled time follows Time.timeScale.</summary>
        public static void Wait(float seconds) => Step(Math.Max(1, (int)Math.Round(seconds / FrameTime)));

        /// <summary>An object by its full path, or else by the end of its path, active ones first.</summary>
        public static GameObject Find(string path)
        {
            List<GameObject> live = Live.ToList();
            List<GameObject> found = live.Where(g => g.transform.Path == path).ToList();
            if (found.Count == 0) found = live.Where(g => g.transform.Path.EndsWith("/" + path)).ToList();
            return found.OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
        }

        /// <summary>
        /// A finger's tap: a touch for one frame, then the button's onClick, when it is active,
        /// interactable and within the finger's reach.
        /// </summary>
        public static bool Tap(string path)
        {
            Button button = Find(path)?.GetComponent<Button>();
            if (!Tappable(button, Drawn()) || !Touch(path) || !Tappable(button, Drawn())) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Keeps a finger down on an object for that many seconds (one frame at the least), raising
        /// EasyTouch's On_TouchDown each frame, when nothing stretched over the screen covers it.
        /// </summary>
        public static bool Touch(string path, float seconds = 0)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy || Covered(go, Drawn())) return false;
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
            {
                HedgehogTeam.EasyTouch.EasyTouch.TouchDown(go);
                Step();
            }
            return true;
        }

        static bool Tappable(Button button, List<GameObject> drawn) =>
            button != null && button.gameObject.activeInHierarchy && button.enabled && button.interactable && Hit(button, drawn);

        /// <summary>
        /// A tap reaches a button through its own graphic or an active child's that takes raycasts,
        /// unless a graphic drawn later and stretched over the screen covers it.
        /// </summary>
        static bool Hit(Button button, List<GameObject> drawn)
        {
            Graphic own = button.GetComponent<Graphic>();
            return (own == null || own.raycastTarget || button.transform.Walk().Any(g =>
                g != button.gameObject && g.activeInHierarchy && g.GetComponent<Graphic>() is Graphic c && c.enabled && c.raycastTarget))
                && !Covered(button.gameObject, drawn);
        }

        /// <summary>An active, raycast graphic, not the object's own nor inside it, drawn later over the whole screen.</summary>
        static bool Covered(GameObject go, List<GameObject> drawn) =>
            drawn.Skip(drawn.IndexOf(go) + 1).Any(g => !g.transform.IsChildOf(go.transform) &&
                g.GetComponent<Graphic>() is Graphic c && c.enabled && c.raycastTarget &&
                g.transform is RectTransform r && r.anchorMin == Vector2.zero && r.anchorMax == Vector2.one);

        /// <summary>The active objects in the order they are drawn: the roots as loaded, each before its children.</summary>
        static List<GameObject> Drawn() =>
            Live.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList()
                .SelectMany(root => root.transform.Walk()).Where(g => g.activeInHierarchy).ToList();

        /// <summary>Sends the application's quit message, as the engine does when the game closes.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.Where(b => !b.destroyed).ToList()) Send(b, "OnApplicationQuit");
        }

        /// <summary>Sends the application's pause message, as the engine does when the player leaves the game and comes back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.Where(b => !b.destroyed).ToList()) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>What the screen shows: active objects with their texts, buttons and bars.</summary>
        public static string Describe()
        {
            var sb = new StringBuilder();
            List<GameObject> drawn = Drawn();
            foreach (GameObject go in drawn)
            {
                var parts = new List<string>();
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) parts.Add("\"" + text.text + "\"");
                Button button = go.GetComponent<Button>();
                if (button != null) parts.Add(button.interactable && Hit(button, drawn) ? "[button]" : "[button, off]");
                Image image = go.GetComponent<Image>();
                if (image != null && image.filled) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                if (parts.Count > 0) sb.AppendLine(go.transform.Path + "  " + string.Join("  ", parts));
            }
            return sb.ToString();
        }

        public static void Report(Exception ex)
        {
            if (ex is TargetInvocationException t && t.InnerException != null) ex = t.InnerException;
            Errors.Add(ex.ToString());
            Console.Error.WriteLine("[exception] " + ex.GetType().Name + ": " + ex.Message + " " +
                (ex.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
        }

        // ---------------------------------------------------------------- frame

        static void Frame()
        {
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            for (int pass = 0; pass < 8; pass++)
            {
                List<MonoBehaviour> starting = behaviours.Where(b => !b.started && b.enabledNotified && !b.destroyed).ToList();
                if (starting.Count == 0) break;
                foreach (MonoBehaviour b in starting)
                {
                    if (b.started || !b.enabledNotified || b.destroyed) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Physics moves once per frame by that frame's scaled time, and the loop sends only
            // Start and Update, while Unity steps physics at fixed intervals and also sends
            // FixedUpdate and LateUpdate.
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.enabledNotified && !b.destroyed) Send(b, "Update");
            RunInvokes();
            RunRoutines();
            foreach (AsyncOperation op in loads.ToList()) op.Advance();
            try { FrameEnd?.Invoke(); } catch (Exception ex) { Report(ex); }
            RunDestroys();
            if (Time.frameCount % 60 == 0)
            {
                objects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        static void LoadSceneNow(string name)
        {
            foreach (GameObject go in Live.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
            loads.Clear();
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            string file = Path.Combine(ScenesFolder, name + ".json");
            if (!File.Exists(file)) throw new FileNotFoundException("No scene " + name, file);
            Loader.BuildScene(name, File.ReadAllText(file));
        }

        // ---------------------------------------------------------------- messages

        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            try { m.Invoke(c, arg == null ? null : new[] { arg }); }
            catch (Exception ex) { Report(ex); }
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        /// <summary>Awake on first activation, then OnEnable or OnDisable as the object's state changes.</summary>
        internal static void RefreshActive(GameObject go, bool recurse = true)
        {
            if (go.isAsset || Loader.Building || go.destroyed) return;
            foreach (GameObject g in recurse ? go.transform.Walk().ToList() : new List<GameObject> { go })
            {
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (g.activeInHierarchy && !b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    bool on = g.activeInHierarchy && b.enabled && !b.destroyed;
                    if (on && !b.enabledNotified) { b.enabledNotified = true; Send(b, "OnEnable"); }
                    else if (!on && b.enabledNotified) { b.enabledNotified = false; Send(b, "OnDisable"); }
                }
            }
        }

        // ---------------------------------------------------------------- objects

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Instantiate needs an object");
            // Only objects built from scene data can be copied here, so Instantiate throws for any
            // other object, while Unity copies any live object or prefab.
            if (src.source == null) throw new NotSupportedException(src.name + " was not built from data and can't be copied");
            GameObject copy;
            Loader.depth++;
            try
            {
                copy = Loader.Build(src.source, src.name + "(Clone)");
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position != null) copy.transform.position = position.Value;
                if (rotation != null) copy.transform.rotation = rotation.Value;
            }
            finally { Loader.depth--; }
            RefreshActive(copy);
            return original is Component ? copy.GetComponent(original.GetType()) : (Object)copy;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.transform.Walk().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.enabledNotified) { b.enabledNotified = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- Invoke and coroutines

        internal static void AddInvoke(MonoBehaviour b, string name, float t) => invokes.Add((b, name, Time.time + t));

        internal static void CancelInvoke(MonoBehaviour b, string name) =>
            invokes.RemoveAll(i => i.b == (object)b && (name == null || i.name == name));

        internal static bool IsInvoking(MonoBehaviour b, string name) => invokes.Any(i => i.b == (object)b && i.name == name);

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(i) || i.b.destroyed) continue;
                MethodInfo m = FindMethod(i.b.GetType(), i.name, 0);
                if (m == null) { Report(new MissingMethodException(i.b.GetType().Name, i.name)); continue; }
                try { m.Invoke(i.b, null); } catch (Exception ex) { Report(ex); }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e)
        {
            var r = new Routine { b = b, e = e };
            if (Advance(r)) routines.Add(r);
            // The Coroutine returned is empty and linked to no routine, while Unity's can be
            // passed to StopCoroutine to end just that routine.
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour b) => routines.RemoveAll(r => r.b == (object)b);

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.e.MoveNext()) return false;
            }
            catch (Exception ex) { Report(ex); return false; }
            r.frame = Time.frameCount;
            // Only WaitForSeconds delays a routine here, by scaled time as in Unity; any other
            // yielded value, a nested coroutine included, resumes it on the next frame, while
            // Unity waits for a yielded coroutine to finish.
            r.resumeAt = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.b.destroyed || !r.b.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.frame < Time.frameCount && Time.time >= r.resumeAt - 1e-5f && !Advance(r)) routines.Remove(r);
            }
        }
    }
}
