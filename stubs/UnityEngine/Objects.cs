// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform) and the small engine types beside it. Unity is not rebuilt: this is a
// plain stand-in that lets the game's scripts run on the frames the Host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives only the name; Unity adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Host.ScheduleDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Host.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The mark goes on the root object even when a child is passed; Unity keeps only root
            // objects and warns for a child.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Host.Instantiate(original, null, position, rotation);
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AssetBundle : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroy;
        /// <summary>The data the object was built from, so Instantiate can build it afresh.</summary>
        internal Loader.Source source;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here; in Unity, objects outside the UI get a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Host.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy =>
            !destroyed && !isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.RefreshActive(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in transform.Walk())
            {
                if (go != this && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset) Host.Register(c);
            if (!Loader.Building) Host.RefreshActive(this, false);
            return c;
        }

        /// <summary>
        /// A tag that no object carries, defined or not, gives null in this stub; Unity throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null) Host.RefreshActive(gameObject, false); }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledNotified;

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Inverse(parentT.rotation) * value;
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Host.RefreshActive(gameObject);
        }

        /// <summary>
        /// A root object always gives 0 here and ignores SetSiblingIndex; in Unity, root objects
        /// have their own order among the scene's roots, and that order can be changed.
        /// </summary>
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Clamp(index, 0, parentT.children.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentT) if (t == p) return true;
            return false;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public string Path => parentT == null ? name : parentT.Path + "/" + name;

        internal IEnumerable<GameObject> Walk()
        {
            yield return gameObject;
            foreach (Transform c in children.ToList())
                foreach (GameObject g in c.Walk()) yield return g;
        }
    }

    /// <summary>
    /// Every object's transform; anchoredPosition is its local x and y. Anchors at (0, 0) and
    /// (1, 1) stretch it over the whole screen (the host's taps honour that); nothing else of
    /// layout is kept.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>The start prints the scripts' log lines; tests keep them quiet.</summary>
        public static bool Echo;
        public static void Log(object message) { if (Echo) Console.WriteLine("[log] " + message); }
        /// <summary>
        /// Warnings go through Log, so they print with the "[log]" prefix and are silenced with it
        /// when Echo is off; Unity logs warnings at their own level.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);
    }

    public enum SystemLanguage { English, Vietnamese, Unknown }

    public static class Application
    {
        public static string productName = "Lane Defense";
        /// <summary>The app's package id, which names its store page; this project's own.</summary>
        public static string identifier = "com.lanedefense.game";
        public static string persistentDataPath =
            Environment.GetEnvironmentVariable("GAME_DATA_DIR") ??
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lane-defense");
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>Vietnamese when the machine's LANG says so, English otherwise.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("vi") ? SystemLanguage.Vietnamese : SystemLanguage.English;

        /// <summary>
        /// Nothing is opened: the address is only recorded and printed, unlike Unity, which hands
        /// it to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 and changed only by assignment; in Unity both are read-only and
        /// report the real window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public struct LayerMask
    {
        public int value;
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Allies", "Enemy", "EnemyFly", "Bullet", "Platform", "Item", "MyHouse", "MonsterHouse", "UnitLight", "UnitLamp"
        };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
