// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: components kept in a list per object,
// AddComponent (honours [RequireComponent]; Awake and OnEnable when the object is active), SetActive with
// OnEnable/OnDisable through the hierarchy, GetComponent(s)(InChildren/InParent), SendMessage,
// BroadcastMessage, coroutines and Invoke (run by StandIn.Engine's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true, m_asset;
        internal SceneData m_scene;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform());
            Engine.Register(this);
            Engine.Defer(() => { foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t); });
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            if (c is Transform t) { m_transform = t; m_components.Insert(0, t); } else m_components.Add(c);
            if (c is MonoBehaviour mb) Engine.Behaviours.Add(mb);
        }

        public Transform transform => m_transform;
        public Scene scene => new Scene(Root.m_scene);
        internal GameObject Root { get { var t = m_transform; while (t.m_parent != null) t = t.m_parent; return t.gameObject; } }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && m_activeSelf && (m_transform.m_parent == null ? !m_asset : m_transform.m_parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) m_transform.ReplaceWith(new RectTransform());
                return m_transform;
            }
            // [DisallowMultipleComponent] is not checked here, so a second copy is added, whereas
            // Unity refuses to add it and logs an error.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.GetComponents(type));
                foreach (var ch in g.m_transform.m_children) Walk(ch.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type) => GetComponentsInParent(type).FirstOrDefault();
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            for (var t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents(type));
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_components.ToArray()) if (c is MonoBehaviour) any |= Engine.Call(c, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Every SendMessage in the tree uses DontRequireReceiver, so RequireReceiver never
            // logs an error here. Unity reports one when no object in the tree has the method.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var ch in m_transform.m_children.ToArray()) ch.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity gives the Sphere a SphereCollider, the Capsule and Cylinder CapsuleColliders,
            // and every primitive its built-in mesh. Here those three get a MeshCollider, and only
            // the Plane is given a mesh.
            var go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), type == PrimitiveType.Cube ? typeof(BoxCollider) : typeof(MeshCollider));
            if (type == PrimitiveType.Plane) go.GetComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh = PlaneMesh();
            return go;
        }
        /// <summary>The plane primitive: 10 by 10 units in x-z, 11 by 11 vertices, uv 0..1 along +x and +z.</summary>
        static Mesh PlaneMesh()
        {
            var v = new Vector3[121]; var uv = new Vector2[121]; var t = new int[600];
            for (int i = 0; i < 121; i++) { v[i] = new Vector3(i % 11 - 5, 0, i / 11 - 5); uv[i] = new Vector2(i % 11 / 10f, i / 11 / 10f); }
            for (int q = 0, k = 0; q < 100; q++) foreach (var d in new[] { 0, 11, 1, 1, 11, 12 }) t[k++] = q / 10 * 11 + q % 10 + d;
            return new Mesh { name = "Plane", vertices = v, uv = uv, triangles = t };
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        public override string name { get => m_go?.name; set { if (m_go != null) m_go.name = value; } }
        /// <summary>
        /// Any string is compared as it is, whereas Unity logs an error when the tag is not defined
        /// in its tag list.
        /// </summary>
        public bool CompareTag(string t) => m_go.tag == t;
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => m_go.SendMessage(methodName);
        public void BroadcastMessage(string methodName) => m_go.BroadcastMessage(methodName);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_live; // OnEnable called and OnDisable not since
        public bool enabled { get => m_enabled; set { if (m_enabled == value) return; m_enabled = value; if (m_go != null) Engine.Refresh(m_go); } }
        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.owner == this);
    }
}
