// Stand-in for Unity's AssetBundle (a bundle is a FOLDER: TextAsset = a file's text, ScriptableObject = `<name>.json`
// of its serialized fields (object fields by name as blank placeholders), Sprite/Texture2D = blank placeholder for a
// name in `placeholders.txt` or a `<name>.png`, GameObject = the prefab the host registered with StandIn.Engine),
// ScriptableObject, TextAsset and Resources (the registered prefabs, or null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) { var so = Create(type); so.Message("Awake"); so.Message("OnEnable"); return so; }
        internal static ScriptableObject Create(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
        internal void Message(string name)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { try { m.Invoke(this, null); } catch (TargetInvocationException ex) { Engine.Report(ex.InnerException); } return; }
            }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF');
        public override string ToString() => text;
    }


    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
        readonly string m_dir;
        readonly Dictionary<(string, Type), Object> m_cache = new Dictionary<(string, Type), Object>();
        AssetBundle(string dir) { m_dir = dir; name = Path.GetFileName(dir); }

        public static AssetBundle LoadFromFile(string path)
        {
            var dir = Path.GetFullPath(path).TrimEnd('/', '\\');
            if (!Directory.Exists(dir)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            if (s_loaded.Any(b => b.name == Path.GetFileName(dir)))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var ab = new AssetBundle(dir);
            s_loaded.Add(ab);
            return ab;
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_loaded.Remove(this);
            // Unity's Unload(true) destroys every object loaded from the bundle, prefabs included,
            // but this stub marks each cached asset destroyed except GameObjects, the prefabs
            // registered with Engine, which stay alive.
            if (unloadAllLoadedObjects) foreach (var o in m_cache.Values) if (!(o is GameObject)) o.m_destroyed = true;
            m_cache.Clear();
            m_destroyed = true;
        }

        string[] Files => Directory.GetFiles(m_dir).Select(Path.GetFileName).Where(f => f != "placeholders.txt").ToArray();
        string[] Placeholders
        {
            get
            {
                var p = Path.Combine(m_dir, "placeholders.txt");
                return File.Exists(p) ? File.ReadAllLines(p).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() : new string[0];
            }
        }
        public string[] GetAllAssetNames() => Files.Concat(Placeholders).Concat(Engine.Prefabs.Keys.Where(k => k.StartsWith(name + "/", StringComparison.OrdinalIgnoreCase)).Select(k => k.Substring(name.Length + 1))).ToArray();

        public T LoadAsset<T>(string assetName) where T : Object => LoadAsset(assetName, typeof(T)) as T;
        public Object LoadAsset(string assetName) => LoadAsset(assetName, typeof(Object));
        public Object LoadAsset(string assetName, Type type)
        {
            var key = (Path.GetFileName(assetName ?? "").ToLowerInvariant(), type);
            if (m_cache.TryGetValue(key, out var hit) && hit) return hit;
            var o = Load(key.Item1, type);
            if (o != null) m_cache[key] = o;
            return o;
        }
        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets(Type type)
        {
            IEnumerable<string> names = typeof(ScriptableObject).IsAssignableFrom(type) ? Files.Where(f => f.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                : type == typeof(GameObject) ? GetAllAssetNames().Where(n => Engine.Prefabs.ContainsKey(name + "/" + n)) : GetAllAssetNames();
            return names.Select(n => LoadAsset(n, type)).Where(o => o != null).ToArray();
        }

        // name: lower-case file name as asked (with or without extension)
        Object Load(string n, Type type)
        {
            string bare = Path.GetFileNameWithoutExtension(n);
            if (type.IsAssignableFrom(typeof(GameObject)) && (Engine.Prefabs.TryGetValue(name + "/" + n, out var pf) || Engine.Prefabs.TryGetValue(name + "/" + bare, out pf)))
                return pf;
            if (type == typeof(GameObject)) return null;
            var files = Files;
            string Pick(Func<string, bool> ok) => files.FirstOrDefault(f => f.ToLowerInvariant() == n && ok(f)) ?? files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).ToLowerInvariant() == bare && ok(f));
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var f = Pick(x => x.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
                if (f == null) return null;
                var so = ScriptableObject.Create(type);
                try { JsonConvert.PopulateObject(System.IO.File.ReadAllText(Path.Combine(m_dir, f)), so, Settings); }
                catch (JsonException) { return null; } // not an asset of that type
                so.name = Path.GetFileNameWithoutExtension(f);
                so.Message("Awake"); so.Message("OnEnable");
                return so;
            }
            string pic = Placeholders.FirstOrDefault(p => p.ToLowerInvariant() == n || p.ToLowerInvariant() == bare) ?? Path.GetFileNameWithoutExtension(Pick(x => x.EndsWith(".png", StringComparison.OrdinalIgnoreCase)));
            bool isPic = pic != null; // the asset keeps its name as listed
            if ((type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture)) && isPic) return Placeholder(type, pic);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var f = Pick(x => !x.EndsWith(".png", StringComparison.OrdinalIgnoreCase));
                if (f != null) return new TextAsset(System.IO.File.ReadAllBytes(Path.Combine(m_dir, f))) { name = Path.GetFileNameWithoutExtension(f) };
            }
            if (type == typeof(Object) && isPic) return Placeholder(typeof(Texture2D), pic);
            return null;
        }

        // A blank stand-in asset of the given type (Sprite, Texture2D, AudioClip, AnimationClip ...) with that name.
        internal static Object Placeholder(Type type, string n)
        {
            Object o;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2) { name = n }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = n;
            return o;
        }

        JsonSerializerSettings Settings => new JsonSerializerSettings { ContractResolver = new FieldResolver(), Converters = { new ObjectRefConverter(this) } };

        // Unity serializes fields (public, or [SerializeField]), not properties.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (var b = t; b != null && b != typeof(object) && b != typeof(Object); b = b.BaseType)
                    list.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                // Forcing Writable lets PopulateObject set readonly fields too, so a public
                // readonly field is filled from the JSON, whereas Unity's serializer leaves
                // readonly fields out.
                p.Readable = p.Writable = true;
                return p;
            }
        }
        // An object field given as a string: a ScriptableObject from the same bundle, a registered prefab, or a blank placeholder.
        class ObjectRefConverter : JsonConverter
        {
            readonly AssetBundle m_bundle;
            public ObjectRefConverter(AssetBundle b) { m_bundle = b; }
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => throw new NotSupportedException();
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType != JsonToken.String) { r.Skip(); return null; }
                var n = (string)r.Value;
                if (string.IsNullOrEmpty(n)) return null;
                if (typeof(ScriptableObject).IsAssignableFrom(t) || t == typeof(GameObject)) return m_bundle.LoadAsset(n, t);
                return Placeholder(t, n);
            }
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        /// <summary>
        /// Only the objects in Engine.Objects and their components are searched, not the assets
        /// loaded from bundles, whereas Unity's FindObjectsOfTypeAll also returns loaded assets
        /// such as ScriptableObjects and textures.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.Objects.ToArray()
            .SelectMany(g => new Object[] { g }.Concat(g.m_components)).Where(o => type.IsInstanceOfType(o) && o).ToArray();
        /// <summary>
        /// No asset is unloaded here: the operation comes back already finished, whereas Unity's
        /// UnloadUnusedAssets frees the assets that nothing references while the operation runs.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new SceneOp(); op.Finish(); return op; }
    }
}
