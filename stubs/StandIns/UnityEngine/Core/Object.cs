// Stand-in for Unity's UnityEngine.Object: names, instance ids, "== null" once destroyed, Destroy (end of frame),
// DontDestroyOnLoad, Instantiate (deep copy of the object tree; references inside the tree remapped to the copies;
// game scripts copy their serialized fields, stand-in components all their fields), FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        /// <summary>
        /// Ids count up from 1 in creation order here, while Unity gives objects created at runtime
        /// negative instance ids.
        /// </summary>
        readonly int m_id = ++s_nextId;
        internal bool m_destroyed, m_doomed; // doomed: Destroy called, Start is no longer run
        string m_name = "";
        public virtual string name { get => m_name; set => m_name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;
        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";

        public static implicit operator bool(Object o) => !(o is null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            Engine.MoveToScene(go, Engine.DontDestroyScene);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Engine.Objects.ToArray())
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) list.Add(go);
                    foreach (var c in go.m_components) if (type.IsInstanceOfType(c)) list.Add(c);
                }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root;
            Engine.Defer(() =>
            {
                root = CopyTree(srcGo, map, pairs);
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
                root.name = srcGo.name + "(Clone)";
                var st = srcGo.transform; var t = root.transform;
                if (parent != null) t.SetParent(parent, false);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
                Engine.Refresh(root);
            });
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_activeSelf = src.m_activeSelf; go.tag = src.tag; go.layer = src.layer;
            var st = src.m_transform; go.m_transform.m_lr = st.m_lr; go.m_transform.m_ls = st.m_ls; go.m_transform.m_lp = st.m_lp;
            map[src] = go; map[src.transform] = go.transform; pairs.Add((src.transform, go.transform));
            foreach (var c in src.m_components)
                if (!(c is Transform))
                {
                    var d = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
                    go.Attach(d);
                    map[c] = d; pairs.Add((c, d));
                }
            foreach (var ch in src.transform.m_children.ToArray()) CopyTree(ch.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Assembly s_own = typeof(Object).Assembly;
        static readonly Type[] s_base = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static bool Game(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return t.Assembly != s_own && !(n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft") || n.StartsWith("MoonSharp"));
        }
        // Unity's rule for the game's classes: public or [SerializeField], not readonly, of a serializable type.
        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
            && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && SerializableType(f.FieldType);
        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.Assembly == s_own || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        // Copies fields from src to dst (the game's classes: the serialized ones; stand-in and .NET classes: all fields); values are deep-copied with references into the copied tree remapped.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && !s_base.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Game(t) ? Serialized(f) : !f.IsStatic) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Type || v is MemberInfo) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // The map keeps an object that several fields share as one shared copy, and null stays
            // null; Unity's serializer copies plain serializable classes inline, so shared ones
            // come back as separate copies and a null field of such a class comes back as a new
            // instance.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate del)
            {
                var parts = del.GetInvocationList().Select(d => d.Target != null && map.TryGetValue(d.Target, out var nt) && !d.Method.IsStatic
                    ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d).ToArray();
                return Delegate.Combine(parts);
            }
            var type = v.GetType();
            if (type.Namespace != null && (type.Namespace.StartsWith("System.Threading") || type.Namespace.StartsWith("System.Net") || type.Namespace.StartsWith("System.Reflection")) || v is Pointer) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone(); map[v] = na;
                if (!type.GetElementType().IsPrimitive) for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            object copy = Game(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType) map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
