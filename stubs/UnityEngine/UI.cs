// Stand-in for UnityEngine.UI (Graphic, Image, Text, Button), UnityEngine.Events (UnityAction,
// UnityEvent) and UnityEngine.SceneManagement: only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();
        internal void AddPersistent(Object target, MethodInfo method, object arg) => persistent.Add((target, method, arg));

        /// <summary>The data-wired calls first, then the ones added at run time.</summary>
        protected void InvokePersistent()
        {
            foreach (var (target, method, arg) in persistent.ToArray())
            {
                if (target == null) continue;
                try { method.Invoke(target, arg == null ? null : new[] { arg }); }
                catch (Exception ex) { Host.Report(ex); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        /// <summary>Drops the listeners added at run time; the persistent ones stay.</summary>
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); } catch (Exception ex) { Host.Report(ex); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        float _fill = 1;
        internal bool filled;
        public Sprite sprite;
        public float fillAmount
        {
            get => _fill;
            set { _fill = Mathf.Clamp01(value); filled = true; }
        }
        /// <summary>
        /// The body is empty, so the size never changes; Unity resizes the rect to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The scene is loaded at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName);
            Host.loads.Add(op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
    }
}

namespace UnityEngine
{
    /// <summary>Loads over a few frames; held at 0.9 until allowSceneActivation, as Unity does.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;

        internal AsyncOperation(string scene) { this.scene = scene; }

        internal void Advance()
        {
            if (isDone) return;
            if (progress < 0.9f) progress = Mathf.Min(0.9f, progress + 0.3f);
            else if (allowSceneActivation)
            {
                progress = 1;
                isDone = true;
                Host.RequestScene(scene);
            }
        }
    }
}
