// Stand-in for DOTween's static DOTween class (DG.Tweening): To/ToAlpha, Init(...).SetCapacity, and the controls by id or
// target (Kill/Play/Pause, KillAll); its enums (Ease, LoopType, RotateMode, LogBehaviour); and the hidden
// DOTweenComponent (DG.Tweening.Core): a GameObject kept with DontDestroyOnLoad whose Update advances every tween by
// Time.deltaTime (or Time.unscaledDeltaTime for SetUpdate(true)). Tweens made during a tick start on the next one.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    /// <summary>
    /// The list stops at InOutBounce and lacks DOTween's Flash, InFlash, OutFlash and InOutFlash
    /// eases, so code that names them will not compile against this stub.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public interface IDOTweenInit { IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity); }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_component;
        sealed class Initializer : IDOTweenInit
        {
            /// <summary>
            /// Only tweenersCapacity is used, to grow the tween list, and sequencesCapacity is
            /// ignored; DOTween sizes its pools for both.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { s_tweens.Capacity = Math.Max(s_tweens.Capacity, tweenersCapacity); return this; }
        }

        /// <summary>
        /// The recycle, safe-mode and log arguments are ignored here, and Init only creates the
        /// updating component; DOTween applies them as its global settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { EnsureComponent(); return new Initializer(); }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t), (a, b) => new Vector2(a.x + b.x, a.y + b.y));
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(getter, setter, endValue, duration, L3, (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z));
        public static TweenerCore<Rect> To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
            => new TweenerCore<Rect>(getter, setter, endValue, duration,
                (a, b, t) => new Rect(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.width + (b.width - a.width) * t, a.height + (b.height - a.height) * t),
                (a, b) => new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height));
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        // tweens only the alpha of a colour, keeping its other channels as they are
        public static TweenerCore<float> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            // Gives a float tween of the alpha, whereas DOTween's ToAlpha returns a Color tweener.
            var t = To(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);
            t.owner = TweenerCore<float>.OwnerOf(getter);
            return t;
        }
        internal static Vector3 L3(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.DoKill(complete));
        public static int KillAll(bool complete = false) => Each(null, t => t.DoKill(complete));
        public static int Play(object targetOrId) => Each(targetOrId, t => t.DoPlay());
        public static int Pause(object targetOrId) => Each(targetOrId, t => t.isPlaying = false);

        // every live tween whose id or target is `match` (all of them for null)
        static int Each(object match, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in s_tweens.ToArray())
                if (t.active && (match == null || Equals(match, t.id) || Equals(match, t.target))) { act(t); n++; }
            return n;
        }

        internal static void Add(Tween t) { EnsureComponent(); s_tweens.Add(t); }
        internal static void Remove(Tween t) => s_tweens.Remove(t);
        internal static void Clear() => s_tweens.Clear();

        static void EnsureComponent()
        {
            if (s_component != null) return; // also true when the engine destroyed it: a reset engine starts with no tweens
            s_tweens.Clear();
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideInHierarchy;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_component = go.AddComponent<DOTweenComponent>();
        }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in s_tweens.ToArray()) t.Tick(t.unscaled ? unscaledDeltaTime : deltaTime);
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
        void OnDestroy() => DOTween.Clear();
    }
}

namespace DG.Tweening.Plugins.Options
{
    // the game only imports this namespace
    public struct NoOptions { }
}
