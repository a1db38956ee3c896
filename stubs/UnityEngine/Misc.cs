// Stand-in for the rest of the engine the scripts touch: Camera, Canvas, SpriteRenderer,
// LineRenderer, AudioSource (no sound: it records what it played), PlayerPrefs (kept in a JSON file
// under Application.persistentDataPath) and JsonUtility. A renderer and a device are not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Only the tag and the object's active state are checked here, so a camera whose own
        /// component is disabled can still be returned; Unity's Camera.main also requires the
        /// camera to be enabled.
        /// </summary>
        public static Camera main =>
            Host.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[2];
        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public int playCount;
        public AudioClip lastPlayed;

        public void Play() { isPlaying = true; Played(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c) => Played(c);
        void Played(AudioClip c)
        {
            playCount++;
            lastPlayed = c;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// With IncludeFields, System.Text.Json also writes public properties, which Unity's
        /// JsonUtility skips, and it writes no private fields even when they are marked
        /// [SerializeField], which Unity does write.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
