// Stand-in for DOTween's Tween, Tweener and TweenerCore (DG.Tweening, DG.Tweening.Core) with the chain settings
// (TweenSettingsExtensions) and controls (TweenExtensions): a tween moves a value from its start (read when it first starts,
// after its delay) to its end over game time, with ease, loops (Restart/Yoyo/Incremental, -1 = infinite), direction, id and
// auto-kill, and calls OnStart/OnPlay/OnUpdate/OnStepComplete/OnComplete when DOTween does. DOTween.Tick drives it.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object id, target;
        internal UnityEngine.Object owner; // the script a DOTween.To getter belongs to: dead with it, as its getter would throw
        public TweenCallback onStart, onPlay, onUpdate, onStepComplete, onComplete;
        internal float duration, delay, delayLeft, total; // total: time position over all loops
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, unscaled, relative, isBackwards, isPlaying = true, playPending = true, started, startFired, complete, active = true;

        protected Tween(float duration) { this.duration = duration; DOTween.Add(this); }
        internal float Full => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : loops * duration;
        protected abstract void Startup();            // reads the start value
        protected abstract void Apply(int loop, float eased);

        internal void Tick(float dt)
        {
            if (!active || !isPlaying) return;
            if (!isBackwards && delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
            if (!EnsureStarted()) return;
            if (!startFired) { startFired = true; Call(onStart); }
            if (playPending) { playPending = false; Call(onPlay); }
            if (active && isPlaying) Move(isBackwards ? total - dt : total + dt, true);
        }

        bool EnsureStarted()
        {
            if (started) return true;
            started = true;
            try { Startup(); return true; } catch { KillQuietly(); return false; }
        }

        // goes to time position `to`, applies the value and fires what was passed (steps only when `steps`)
        internal void Move(float to, bool steps)
        {
            float full = Full, old = total;
            bool fwd = to >= old, wasComplete = complete;
            total = to < 0 ? 0 : to > full ? full : to;
            int n = duration <= 0 ? (fwd && !wasComplete ? 1 : 0)
                : fwd ? (int)Math.Floor(total / duration) - (int)Math.Floor(old / duration)
                : (int)Math.Ceiling(old / duration) - (int)Math.Ceiling(total / duration);
            if (!ApplyNow()) return;
            complete = total >= full;
            if (steps) { Call(onUpdate); for (int i = 0; i < n && active; i++) Call(onStepComplete); }
            if (fwd ? complete : total <= 0) isPlaying = false;
            if (complete && !wasComplete && active) { Call(onComplete); if (autoKill && active) DoKill(false); }
        }

        internal bool ApplyNow()
        {
            if ((target ?? owner) is UnityEngine.Object o && o == null) { KillQuietly(); return false; } // safe mode
            int k; float p;
            if (total >= Full) { k = Math.Max(loops, 1) - 1; p = 1; }
            else { k = (int)(total / duration); p = (total - k * duration) / duration; }
            bool back = loopType == LoopType.Yoyo && k % 2 == 1;
            try { Apply(k, Eases.Get(ease, back ? 1 - p : p)); return true; } catch { KillQuietly(); return false; }
        }

        internal void Call(TweenCallback c)
        {
            if (c == null) return;
            try { c(); } catch (Exception e) { StandIn.Engine.Report(e); }
        }

        internal void KillQuietly() { active = false; isPlaying = false; DOTween.Remove(this); }

        // controls (TweenExtensions call these)
        internal void DoPlay() { if (!active || isPlaying || (isBackwards ? total <= 0 : complete)) return; isPlaying = true; playPending = true; }
        internal void DoRewind(bool includeDelay)
        {
            if (!active) return;
            isPlaying = false; complete = false; startFired = false;
            if (includeDelay) delayLeft = delay;
            if (started) { total = 0; ApplyNow(); }
            total = 0;
        }
        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            DoRewind(true);
            if (!includeDelay) delayLeft = 0;
            isBackwards = false; DoPlay();
        }
        internal void DoGoto(float to, bool andPlay)
        {
            if (!active || !EnsureStarted()) return;
            delayLeft = 0; Move(to, false);
            if (!active) return;
            isPlaying = false;
            if (andPlay) DoPlay();
        }
        internal void DoComplete()
        {
            if (!active || loops < 0 || !EnsureStarted()) return;
            delayLeft = 0; Move(Full, false); isPlaying = false;
        }
        /// <summary>
        /// Killing here fires no callback, since this stub has no OnKill; DOTween calls a tween's
        /// OnKill callback when it is killed.
        /// </summary>
        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) DoComplete();
            if (!active) return;
            KillQuietly();
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }

    // the curves: every DOTween ease by family (In, Out = mirrored In, InOut = both halves); exact 0 and 1 at the ends
    static class Eases
    {
        public static float Get(Ease e, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            if (e == Ease.Linear) return t;
            if (e == Ease.Unset) e = Ease.OutQuad;
            int f = ((int)e - 2) / 3, kind = ((int)e - 2) % 3;
            // The InOut curves here are the In curve mirrored over both halves with unchanged
            // constants, so InOutBack overshoots with 1.70158 and InOutElastic keeps the 0.3
            // period; DOTween's InOutBack scales the overshoot by 1.525 and its InOutElastic uses
            // a period 1.5 times as long, so those two curves differ from DOTween's.
            return kind == 0 ? In(f, t) : kind == 1 ? 1 - In(f, 1 - t) : t < 0.5f ? In(f, 2 * t) / 2 : 1 - In(f, 2 - 2 * t) / 2;
        }
        static float In(int f, float t)
        {
            switch (f)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1: case 2: case 3: case 4: return MathF.Pow(t, f + 1);
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                case 6: return 1 - MathF.Sqrt(1 - t * t);
                case 7: return t <= 0 ? 0 : t >= 1 ? 1 : -MathF.Pow(2, 10 * t - 10) * MathF.Sin((10 * t - 10.75f) * 2 * MathF.PI / 3);
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1 - OutBounce(1 - t);
            }
        }
        static float OutBounce(float t) =>
            t < 1 / 2.75f ? 7.5625f * t * t : t < 2 / 2.75f ? 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f
            : t < 2.5f / 2.75f ? 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f : 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delayLeft = delay; t.delay = delay; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.DoPlay(); return t; }
        /// <summary>
        /// Pausing here fires no callback, since this stub has no OnPause; DOTween calls a tween's
        /// OnPause callback when it goes from playing to paused.
        /// </summary>
        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }
        public static void PlayForward(this Tween t) { t.isBackwards = false; t.DoPlay(); }
        public static void PlayBackwards(this Tween t) { t.isBackwards = true; t.DoPlay(); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) => t.DoRestart(includeDelay, changeDelayTo);
        public static void Rewind(this Tween t, bool includeDelay = true) => t.DoRewind(includeDelay);
        public static void Complete(this Tween t) => t.DoComplete();
        public static void Goto(this Tween t, float to, bool andPlay = false) => t.DoGoto(to, andPlay);
        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // a tween of one value of type T through its getter and setter; lerp is unclamped and exact at 0 and 1
    public class TweenerCore<T> : Tweener
    {
        public T startValue, endValue;
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) : base(duration)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.lerp = lerp; this.add = add;
            owner = OwnerOf(getter);
        }
        internal static UnityEngine.Object OwnerOf(Delegate d)
            => d.Target as UnityEngine.Object ?? d.Target?.GetType().GetField("<>4__this")?.GetValue(d.Target) as UnityEngine.Object;

        protected override void Startup() { startValue = getter(); if (relative) endValue = add(startValue, endValue); }
        internal T Value(float t) => t == 0 ? startValue : t == 1 ? endValue : lerp(startValue, endValue, t);
        protected virtual T Evaluate(int loop, float eased) => Value(loopType == LoopType.Incremental ? loop + eased : eased);
        protected override void Apply(int loop, float eased) => setter(Evaluate(loop, eased));

        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
        { endValue = (T)newEndValue; return ChangeStartValue(newStartValue, newDuration); }
        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            if (!active) return this;
            startValue = (T)newStartValue; started = true;
            if (newDuration > 0) duration = newDuration;
            total = 0; complete = false; ApplyNow();
            return this;
        }
    }
}
