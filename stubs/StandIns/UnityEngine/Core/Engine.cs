// Stand-in for the Unity player loop: StandIn.Engine is the host-only API (not part of Unity) that drives the scripts.
//   Engine.Reset()                                   destroy all objects, forget scenes/prefabs/bundles, time, input, prefs cache
//   Engine.Step(float dt = 1/60f)                    one frame: scene loads, Start, FixedUpdate (+WaitForFixedUpdate, 2D
//                                                    triggers), OnMouse*, Update, coroutines, Invoke, LateUpdate, OnGUI,
//                                                    destroys, WaitForEndOfFrame
//   Engine.Run(float seconds, float dt = 1/60f)      Step until that much game time has passed
//   Engine.RunUntil(Func<bool> done, float maxSeconds = 10f, float dt = 1/60f) -> bool   Step until done() (false on time-out)
//   Engine.RegisterScene(string name, int buildIndex, Action build)   build makes the scene's objects (Awake after build);
//        SceneManager.LoadScene/LoadSceneAsync/UnloadSceneAsync take effect at the start of the next Step
//   Engine.RegisterPrefab(string bundleName, string assetName, GameObject prefab)   AssetBundle.LoadAsset<GameObject> returns it
//   Engine.AsPrefab(GameObject go) -> go             make go's root an asset (out of the scenes, never awakes; for prefab fields);
//        build a prefab inside Defer (or with its root inactive) so that its scripts never wake before that
//   Engine.Defer(Action build)                       build objects with Awake/OnEnable held until build returns (as a scene load)
//   Engine.SetMousePosition(Vector3), PressMouse(int), ReleaseMouse(int), PressKey(KeyCode), ReleaseKey(KeyCode),
//   Engine.SetTouches(params Touch[]), SetScroll(Vector2), SetScreen(int w, int h)
//   Engine.CursorTexture, CursorHotspot                the last Cursor.SetCursor's texture and hotspot
//        held states last until released; "down/up this frame", touches and scroll last one Step
//   Engine.LogSink (Action<LogType,string>, default Console), Engine.Exceptions (thrown by scripts, also logged),
//   Engine.QuitRequested, Engine.FrameCount, events BeforeUpdate / AfterLateUpdate (each frame), OnReset
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        public static Action<LogType, string> LogSink = (t, m) => Console.WriteLine(t == LogType.Log ? m : t + ": " + m);
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount => Time.frameCount;
        public static event Action BeforeUpdate, AfterLateUpdate, OnReset;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<(UnityEngine.Object obj, float at)> Doomed = new List<(UnityEngine.Object, float)>();
        internal static readonly List<AsyncOperation> Watched = new List<AsyncOperation>();
        internal static readonly List<SceneOp> SceneOps = new List<SceneOp>();
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static readonly Dictionary<string, (int index, Action build)> Registered = new Dictionary<string, (int, Action)>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        internal static SceneData Active, Building, DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { isLoaded = true };
        static int s_defer, s_fixedCount;
        static float s_fixedAcc;
        static readonly List<GameObject> s_deferred = new List<GameObject>();
        static GameObject s_hover, s_pressed;

        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) if (go.m_transform.m_parent == null) DestroyNow(go);
            Objects.Clear(); Behaviours.Clear(); Routines.Clear(); Invokes.Clear(); Doomed.Clear(); Watched.Clear(); SceneOps.Clear();
            Loaded.Clear(); Registered.Clear(); Prefabs.Clear(); AssetBundle.s_loaded.Clear(); s_deferred.Clear();
            Active = Building = null; DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { isLoaded = true };
            s_defer = s_fixedCount = 0; s_fixedAcc = 0; s_hover = s_pressed = null;
            SceneManager.ClearEvents(); Physics2D.s_touching.Clear(); Time.Reset(); Input.Reset(); PlayerPrefs.s_prefs = null; Screen.Reset();
            QuitRequested = false; Exceptions.Clear();
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, int buildIndex, Action build) => Registered[name] = (buildIndex, build);
        public static void RegisterPrefab(string bundleName, string assetName, GameObject prefab) => Prefabs[bundleName + "/" + assetName] = AsPrefab(prefab);
        public static GameObject AsPrefab(GameObject go)
        {
            var root = go.Root;
            root.m_scene?.roots.Remove(root);
            root.m_scene = null; root.m_asset = true; root.m_activeSelf = true;
            return go;
        }
        public static void Defer(Action build)
        {
            s_defer++;
            try { build(); }
            finally
            {
                if (--s_defer == 0) { var l = s_deferred.ToArray(); s_deferred.Clear(); foreach (var g in l) Refresh(g); }
            }
        }

        public static void SetMousePosition(Vector3 p) => Input.s_mouse = p;
        public static void PressMouse(int button = 0) { Input.s_mouseHeld.Add(button); Input.s_mouseDown.Add(button); }
        public static void ReleaseMouse(int button = 0) { Input.s_mouseHeld.Remove(button); Input.s_mouseUp.Add(button); }
        public static void PressKey(KeyCode k) { Input.s_held.Add(k); Input.s_down.Add(k); }
        public static void ReleaseKey(KeyCode k) { Input.s_held.Remove(k); Input.s_up.Add(k); }
        public static void SetTouches(params Touch[] touches) => Input.s_touches = touches;
        public static void SetScroll(Vector2 delta) => Input.s_scroll = delta;
        public static void SetScreen(int width, int height) { Screen.s_width = width; Screen.s_height = height; }
        public static Texture2D CursorTexture => Cursor.s_texture;
        public static Vector2 CursorHotspot => Cursor.s_hotspot;

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            float end = Time.unscaledTime + seconds - dt * 0.5f;
            while (Time.unscaledTime < end) Step(dt);
        }
        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f, float dt = 1f / 60f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done()) { if (Time.unscaledTime >= end) return false; Step(dt); }
            return true;
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            RunSceneOps();
            CheckOps();
            RunStarts();
            s_fixedAcc += dt * Time.timeScale;
            // Nothing like Unity's Time.maximumDeltaTime caps this loop. With timeScale 1, a Step
            // with dt 1 and fixedDeltaTime 0.02 runs all 50 fixed steps, whereas Unity first clips
            // the frame's time to maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && s_fixedAcc >= Time.fixedDeltaTime - 1e-6f)
            {
                s_fixedAcc -= Time.fixedDeltaTime; s_fixedCount++;
                Time.BeginFixed();
                ForLive("FixedUpdate");
                Physics2D.Simulate();
                RunRoutines(2);
                Time.EndFixed();
            }
            MouseEvents();
            BeforeUpdate?.Invoke();
            ForLive("Update");
            CheckOps();
            RunRoutines(1);
            RunInvokes();
            ForLive("LateUpdate");
            AfterLateUpdate?.Invoke();
            ForLive("OnGUI");
            foreach (var d in Doomed.ToArray()) if (d.at <= Time.time) { Doomed.Remove(d); DestroyNow(d.obj); }
            Behaviours.RemoveAll(b => b.m_destroyed);
            RunRoutines(3);
            Input.EndFrame();
        }

        // ---- objects, activation, messages
        internal static void Register(GameObject go)
        {
            Objects.Add(go);
            go.m_scene = Building ?? Active ?? NewActive();
            go.m_scene.roots.Add(go);
        }
        static SceneData NewActive() { Active = new SceneData("Untitled", -1) { isLoaded = true }; Loaded.Add(Active); return Active; }
        internal static void MoveToScene(GameObject go, SceneData sd)
        {
            go.m_scene?.roots.Remove(go);
            go.m_scene = sd; sd.roots.Add(go);
        }

        // Brings the object tree's components to the state its activity asks for: Awake once when first active,
        // OnEnable/OnDisable as a Behaviour's (active && enabled) changes.
        internal static void Refresh(GameObject go)
        {
            if (s_defer > 0) { if (!s_deferred.Contains(go)) s_deferred.Add(go); return; }
            bool live = go.activeInHierarchy;
            foreach (var c in go.m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                if (live && !c.m_awoken && !(c is Transform)) { c.m_awoken = true; Call(c, "Awake"); }
                if (c is Behaviour b)
                {
                    bool want = b.enabled && !b.m_destroyed && go.activeInHierarchy;
                    if (want && !b.m_live) { b.m_live = true; Call(b, "OnEnable"); }
                    else if (!want && b.m_live)
                    {
                        b.m_live = false; Call(b, "OnDisable");
                        if (b is MonoBehaviour mb && !go.activeInHierarchy) StopRoutines(mb, r => true);
                    }
                }
            }
            foreach (var ch in go.m_transform.m_children.ToArray()) Refresh(ch.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_methods[(type, name)] = m;
        }

        // Calls a message method (any access level) if the component's class has it; an IEnumerator result starts a coroutine.
        internal static bool Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            catch (ArgumentException ex) { Report(ex); }
            return true;
        }
        internal static void Report(Exception ex) { Exceptions.Add(ex); Debug.LogException(ex); }

        static void ForLive(string msg)
        {
            foreach (var b in Behaviours.ToArray())
                if (b.m_live && b.m_started && !b.m_destroyed && FindMethod(b.GetType(), msg) != null) Call(b, msg);
        }
        static void RunStarts()
        {
            foreach (var b in Behaviours.ToArray())
                if (b.m_live && !b.m_started && !b.m_destroyed && !IsDoomed(b)) { b.m_started = true; Call(b, "Start"); }
        }

        // ---- destroy
        static bool IsDoomed(Component c)
        {
            if (c.m_doomed) return true;
            for (var t = c.transform; t != null; t = t.m_parent) if (t.gameObject.m_doomed) return true;
            return false;
        }
        internal static void ScheduleDestroy(UnityEngine.Object o, float t) { Doomed.Add((o, Time.time + t)); if (t <= 0f) o.m_doomed = true; }
        internal static void DestroyNow(UnityEngine.Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                void Collect(GameObject g) { all.Add(g); foreach (var ch in g.m_transform.m_children) Collect(ch.gameObject); }
                Collect(go);
                foreach (var g in all) foreach (var c in g.m_components.ToArray()) Retire(c);
                foreach (var g in all) { g.m_destroyed = true; Objects.Remove(g); foreach (var c in g.m_components) c.m_destroyed = true; }
                var t = go.m_transform;
                if (t.m_parent != null) t.m_parent.m_children.Remove(t); else go.m_scene?.roots.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                Retire(c);
                c.m_destroyed = true;
                c.m_go.m_components.Remove(c);
            }
            else if (!(o is Component)) o.m_destroyed = true;
        }
        static void Retire(Component c)
        {
            if (c is Behaviour b && b.m_live) { b.m_live = false; Call(b, "OnDisable"); }
            if (c.m_awoken) { c.m_awoken = false; Call(c, "OnDestroy"); }
            if (c is MonoBehaviour mb) { StopRoutines(mb, r => true); Invokes.RemoveAll(i => i.owner == mb); }
        }

        // ---- coroutines: phase 1 = after Update, 2 = after FixedUpdate, 3 = end of frame
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_root = e };
            c.m_stack.Push(e);
            Routines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Routines.Where(r => r.m_owner == owner && which(r)).ToArray()) { c.m_done = true; Routines.Remove(c); }
        }
        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0) { c.m_done = true; Routines.Remove(c); return; }
                var e = c.m_stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); c.m_done = true; Routines.Remove(c); return; }
                if (!more) { c.m_stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction)) { c.m_stack.Push(ie); continue; }
                c.m_wait = y; c.m_frame = Time.frameCount; c.m_fixed = s_fixedCount;
                if (y is WaitForSeconds w) c.m_until = Time.time + w.m_seconds;
                return;
            }
        }
        static bool Ready(Coroutine c, int phase)
        {
            switch (c.m_wait)
            {
                case WaitForEndOfFrame _: return phase == 3;
                case WaitForFixedUpdate _: return phase == 2 && s_fixedCount > c.m_fixed;
            }
            if (phase != 1 || Time.frameCount <= c.m_frame) return false;
            switch (c.m_wait)
            {
                case WaitForSeconds _: return Time.time >= c.m_until;
                case Coroutine co: return co.m_done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }
        static void RunRoutines(int phase)
        {
            foreach (var c in Routines.ToArray())
            {
                if (c.m_done) continue;
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; Routines.Remove(c); continue; }
                bool ready;
                try { ready = Ready(c, phase); } catch (Exception ex) { Report(ex); ready = false; }
                if (ready) Advance(c);
            }
        }

        // ---- Invoke
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });
        static void RunInvokes()
        {
            foreach (var i in Invokes.ToArray())
            {
                if (!Invokes.Contains(i) || i.at > Time.time) continue;
                if (!i.owner) { Invokes.Remove(i); continue; }
                if (i.rate > 0) i.at += i.rate; else Invokes.Remove(i);
                if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- async operations and scenes
        internal static void CheckOps()
        {
            foreach (var op in Watched.ToArray())
            {
                bool done;
                try { done = op.isDone; } catch (Exception ex) { Report(ex); done = true; }
                if (!done) continue;
                Watched.Remove(op);
                try { op.Raise(); } catch (Exception ex) { Report(ex); }
            }
        }
        static void RunSceneOps()
        {
            while (SceneOps.Count > 0)
            {
                var op = SceneOps[0];
                if (op.unload == null && !op.allowSceneActivation) { op.SetProgress(0.9f); return; }
                SceneOps.RemoveAt(0);
                if (op.unload != null) { if (op.unload.isLoaded) UnloadNow(op.unload); }
                else LoadNow(op.sceneName, op.mode);
                op.Finish();
            }
        }
        internal static void LoadNow(string name, LoadSceneMode mode)
        {
            // An unregistered name throws KeyNotFoundException here, whereas Unity logs an error
            // that the scene is not in the build settings and loads nothing.
            var reg = Registered[name];
            var old = Active;
            if (mode == LoadSceneMode.Single) foreach (var s in Loaded.ToArray()) UnloadNow(s, false);
            var sd = new SceneData(name, reg.index) { isLoaded = true };
            Loaded.Add(sd);
            if (mode == LoadSceneMode.Single || Active == null) Active = sd;
            var prev = Building; Building = sd;
            try { Defer(() => { try { reg.build?.Invoke(); } catch (Exception ex) { Report(ex); } }); }
            finally { Building = prev; }
            if (Active != old) SceneManager.RaiseActiveChanged(new Scene(old), new Scene(Active));
            SceneManager.RaiseLoaded(new Scene(sd), mode);
        }
        internal static void UnloadNow(SceneData sd, bool pickActive = true)
        {
            sd.isLoaded = false;
            foreach (var go in sd.roots.ToArray()) DestroyNow(go);
            Loaded.Remove(sd);
            if (Active == sd)
            {
                Active = pickActive ? Loaded.FirstOrDefault() : null;
                if (Active != null) SceneManager.RaiseActiveChanged(new Scene(sd), new Scene(Active));
            }
            SceneManager.RaiseUnloaded(new Scene(sd));
        }

        // ---- OnMouseEnter/Over/Exit/Down/Drag/Up on the topmost 2D collider (or BoxCollider) under the mouse
        static void MouseEvents()
        {
            var cam = Camera.main;
            GameObject hit = null;
            if (cam != null)
            {
                var w = cam.ScreenToWorldPoint(Input.mousePosition);
                // Besides 2D colliders, only BoxColliders are tested, and the first enabled one
                // containing the point wins. Unity casts a ray from the camera and takes the
                // nearest hit among all 3D colliders.
                hit = Physics2D.OverlapPoint(new Vector2(w.x, w.y))?.gameObject
                    ?? UnityEngine.Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && b.Contains(w)).Select(b => b.gameObject).FirstOrDefault();
            }
            if (s_hover != hit)
            {
                if (s_hover) s_hover.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                s_hover = hit;
                if (hit) hit.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
            if (hit) hit.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0) && hit) { s_pressed = hit; hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); }
            if (s_pressed && Input.GetMouseButton(0)) s_pressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0) && s_pressed)
            {
                s_pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (s_pressed == hit) hit.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                s_pressed = null;
            }
        }
    }

    internal class SceneData
    {
        static int s_handles;
        public readonly string name; public readonly int buildIndex; public readonly int handle = ++s_handles;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    internal class SceneOp : AsyncOperation
    {
        public string sceneName; public LoadSceneMode mode; public SceneData unload;
        internal void SetProgress(float p) => progress = p;
    }
}
