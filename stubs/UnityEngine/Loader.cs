// Stand-in for Unity's asset loading: Resources.Load reads plain JSON data files (one per prefab
// or asset, under Resources/, named by the path the scripts load) and scenes are the same form.
//
// A prefab file: {"base": "other/prefab" (optional), "objects": {"<child path>": {entry}, ...}},
// "" being the root. An entry holds "active", "layer" (name), "tag", "pos", "scale", "rot"
// (z angle), and a key per component type with its field values: numbers, strings, enum names,
// [x, y(, z)] vectors and colours, references to another object of the same file by its path
// (a component of the field's type is added to it when missing), "res:<path>" for another resource,
// a count for an array of blank sprites, and for a Button's onClick a list of
// "[path:]Component.Method[(argument)]" as the inspector wires it. A scene file is the same with
// full paths, each first segment a root object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Unity searches every folder named Resources in the project, but this stub reads only the
        /// one Resources folder under the program's base directory.
        /// </summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        /// <summary>A data file's text; a folder's _default.json stands for each name it lacks.</summary>
        public static string LoadText(string path)
        {
            string file = Path.Combine(Folder, path + ".json");
            if (File.Exists(file)) return File.ReadAllText(file);
            string dflt = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "", "_default.json");
            return File.Exists(dflt) ? File.ReadAllText(dflt) : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object found)) return found;
            string text = LoadText(path);
            string name = Path.GetFileName(path);
            JsonNode data = text == null ? null : JsonNode.Parse(text);
            Object asset;
            // A path with no data file gives a new blank Sprite, AudioClip, SkeletonDataAsset or,
            // for any other type, GameObject in this stub, whereas Unity's Resources.Load returns
            // null when no asset sits at the path.
            if (data?["objects"] != null) asset = Loader.BuildAsset(path, data.AsObject());
            else if (data?["animations"] != null || type == typeof(SkeletonDataAsset)) asset = new SkeletonDataAsset(path, text);
            else if (type == typeof(Sprite)) asset = new Sprite();
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else asset = new GameObject(name, true) { source = Loader.Blank };
            asset.name = name;
            return cache[(path, type)] = asset;
        }
    }

    internal static class Loader
    {
        internal static int depth;
        internal static bool Building => depth > 0;
        internal static readonly Source Blank = new Source(new List<(string, JsonObject)>(), "");
        static Dictionary<string, Type> types;

        /// <summary>The entries an object was built from and its own path among them.</summary>
        internal class Source
        {
            public readonly List<(string path, JsonObject entry)> entries;
            public readonly string path;
            public Source(List<(string, JsonObject)> entries, string path) { this.entries = entries; this.path = path; }
        }

        class Context
        {
            public readonly Dictionary<string, GameObject> map = new Dictionary<string, GameObject>();
            public Source source;
            public string root;
            public string rootName;
            public bool asset;
        }

        internal static GameObject BuildAsset(string path, JsonObject data)
        {
            depth++;
            try { return Build(new Source(Entries(data), ""), Path.GetFileName(path), true); }
            finally { depth--; }
        }

        internal static GameObject Build(Source source, string name) => Build(source, name, false);

        static GameObject Build(Source source, string name, bool asset)
        {
            var ctx = new Context { source = source, root = source.path, rootName = name, asset = asset };
            depth++;
            try
            {
                GameObject root = Ensure(ctx, source.path);
                Fill(ctx, source.entries.Where(e => e.path == source.path || e.path.StartsWith(source.path == "" ? "" : source.path + "/")));
                return root;
            }
            finally { depth--; }
        }

        internal static void BuildScene(string name, string text)
        {
            var source = new Source(Entries(JsonNode.Parse(text).AsObject()), null);
            var ctx = new Context { source = source };
            depth++;
            try { Fill(ctx, source.entries); }
            finally { depth--; }
            foreach (GameObject root in ctx.map.Values.Where(g => g.transform.parent == null).ToList()) Host.RefreshActive(root);
        }

        static List<(string, JsonObject)> Entries(JsonObject data)
        {
            var list = new List<(string path, JsonObject entry)>();
            if (data["base"] != null)
                list = Entries(JsonNode.Parse(Resources.LoadText((string)data["base"])).AsObject())
                    .Select(e => (e.Item1, (JsonObject)e.Item2.DeepClone())).ToList();
            foreach (var kv in data["objects"].AsObject())
            {
                int i = list.FindIndex(e => e.path == kv.Key);
                if (i < 0) { list.Add((kv.Key, (JsonObject)kv.Value.DeepClone())); continue; }
                foreach (var part in kv.Value.AsObject())
                {
                    if (part.Value is JsonObject fields && list[i].entry[part.Key] is JsonObject old)
                        foreach (var f in fields) old[f.Key] = f.Value?.DeepClone();
                    else list[i].entry[part.Key] = part.Value?.DeepClone();
                }
            }
            return list;
        }

        static GameObject Ensure(Context ctx, string path)
        {
            if (ctx.map.TryGetValue(path, out GameObject go)) return go;
            bool isRoot = path == ctx.root;
            int cut = path.LastIndexOf('/');
            go = new GameObject(isRoot ? ctx.rootName : path.Substring(cut + 1), ctx.asset);
            go.source = new Source(ctx.source.entries, path);
            if (!isRoot && (cut >= 0 || ctx.root != null))
                go.transform.SetParent(Ensure(ctx, cut >= 0 ? path.Substring(0, cut) : "").transform, false);
            return ctx.map[path] = go;
        }

        static void Fill(Context ctx, IEnumerable<(string path, JsonObject entry)> entries)
        {
            var fields = new List<(Component, JsonObject)>();
            foreach (var (path, entry) in entries.ToList())
            {
                GameObject go = Ensure(ctx, path);
                foreach (var part in entry)
                {
                    switch (part.Key)
                    {
                        case "active": go.activeSelfValue = (bool)part.Value; break;
                        case "layer": go.layer = LayerMask.NameToLayer((string)part.Value); break;
                        case "tag": go.tag = (string)part.Value; break;
                        case "pos": go.transform.localPosition = (Vector3)Convert(ctx, part.Value, typeof(Vector3)); break;
                        case "scale": go.transform.localScale = (Vector3)Convert(ctx, part.Value, typeof(Vector3)); break;
                        case "rot": go.transform.localRotation = Quaternion.Euler(0, 0, (float)part.Value); break;
                        default:
                            Type type = FindType(part.Key) ?? throw new InvalidDataException("No component type " + part.Key);
                            Component c = go.GetComponent(type);
                            if (c == null || c.GetType() != type) c = go.AddComponent(type);
                            if (part.Value is JsonObject f) fields.Add((c, f));
                            break;
                    }
                }
            }
            foreach (var (c, f) in fields)
                foreach (var kv in f) Assign(ctx, c, kv.Key, kv.Value);
        }

        static void Assign(Context ctx, object target, string name, JsonNode value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(name, flags);
                if (field != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType)) Wire(ctx, (UnityEventBase)field.GetValue(target), value);
                    else field.SetValue(target, Convert(ctx, value, field.FieldType));
                    return;
                }
                PropertyInfo prop = t.GetProperty(name, flags);
                if (prop?.SetMethod != null) { prop.SetValue(target, Convert(ctx, value, prop.PropertyType)); return; }
            }
            throw new InvalidDataException(target.GetType().Name + " has no field " + name);
        }

        static object Convert(Context ctx, JsonNode value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return (string)value;
            if (type == typeof(bool)) return (bool)value;
            if (type.IsEnum) return value.GetValueKind() == System.Text.Json.JsonValueKind.String
                ? Enum.Parse(type, (string)value) : Enum.ToObject(type, (int)value);
            if (type.IsPrimitive) return System.Convert.ChangeType((double)value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                float[] v = value.AsArray().Select(n => (float)(double)n).ToArray();
                float At(int i, float d) => i < v.Length ? v[i] : d;
                if (type == typeof(Color)) return new Color(At(0, 1), At(1, 1), At(2, 1), At(3, 1));
                if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                return new Vector3(At(0, 0), At(1, 0), At(2, 0));
            }
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = value is JsonArray arr
                    ? arr.Select(n => Convert(ctx, n, element)).ToList()
                    : Enumerable.Range(0, (int)value).Select(i => Convert(ctx, JsonValue.Create(i.ToString()), element)).ToList();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(ctx, (string)value, type);
            object plain = Activator.CreateInstance(type);
            foreach (var kv in value.AsObject()) Assign(ctx, plain, kv.Key, kv.Value);
            return plain;
        }

        /// <summary>An object of this file by its path, or a resource; art needs no file.</summary>
        static Object Reference(Context ctx, string text, Type type)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(SkeletonDataAsset))
                return Resources.Load(text.StartsWith("res:") ? text.Substring(4) : text, type);
            GameObject go = text.StartsWith("res:")
                ? (GameObject)Resources.Load(text.Substring(4), typeof(GameObject))
                : Ensure(ctx, text);
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            Component c = go.GetComponent(type);
            if (c == null && !type.IsAbstract) c = go.AddComponent(type);
            return c ?? throw new InvalidDataException(text + " has no " + type.Name);
        }

        /// <summary>"[path:]Component.Method[(argument)]": a persistent call as the inspector sets it.</summary>
        static void Wire(Context ctx, UnityEventBase evt, JsonNode calls)
        {
            foreach (JsonNode node in calls.AsArray())
            {
                string call = (string)node;
                string path = null;
                int colon = call.IndexOf(':');
                if (colon >= 0) { path = call.Substring(0, colon); call = call.Substring(colon + 1); }
                string arg = null;
                int paren = call.IndexOf('(');
                if (paren >= 0) { arg = call.Substring(paren + 1, call.Length - paren - 2); call = call.Substring(0, paren); }
                string[] parts = call.Split('.');
                Type type = FindType(parts[0]) ?? throw new InvalidDataException("No component type " + parts[0]);
                Component target = path != null
                    ? Ensure(ctx, path).GetComponent(type)
                    : ctx.map.Values.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
                if (target == null) throw new InvalidDataException("No " + parts[0] + " for " + (string)node);
                MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1))
                    ?? throw new InvalidDataException("No method " + call);
                object value = arg == null ? null
                    : System.Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
                evt.AddPersistent(target, m, value);
            }
        }

        internal static Type FindType(string name)
        {
            if (types == null || !types.ContainsKey(name))
            {
                try { System.Reflection.Assembly.Load("Game"); } catch (IOException) { }
                types = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                    .Where(t => typeof(Component).IsAssignableFrom(t))
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            }
            return types.TryGetValue(name, out Type type) ? type : null;
        }
    }
}
