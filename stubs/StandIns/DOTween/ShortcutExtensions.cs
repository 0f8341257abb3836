// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI module's ones): DOFade on CanvasGroup,
// DOColor on Graphic, DOAnchorPos on RectTransform, and on Transform DOMove, DOLocalMove(X/Y), DOScale(Y/Z), DORotate,
// DOLocalRotate, DOLocalJump and DOShakePosition/Rotation/Scale (which end exactly where they started). Each tween has its
// component as target, so it dies quietly with it (DOTween's safe mode).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<T> On<T>(this TweenerCore<T> t, object target) { t.target = target; return t; }
        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;

        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).On(target);
        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.To(() => target.color, c => target.color = c, endValue, duration).On(target);
        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration).On(target);

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.position, v => target.position = Snap(v, snapping), endValue, duration).On(target);
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration).On(target);
        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition.x, x => { var p = target.localPosition; p.x = snapping ? MathF.Round(x) : x; target.localPosition = p; }, endValue, duration).On(target);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition.y, y => { var p = target.localPosition; p.y = snapping ? MathF.Round(y) : y; target.localPosition = p; }, endValue, duration).On(target);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration).On(target);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<float> DOScaleY(this Transform target, float endValue, float duration)
            => DOTween.To(() => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration).On(target);
        public static TweenerCore<float> DOScaleZ(this Transform target, float endValue, float duration)
            => DOTween.To(() => target.localScale.z, z => { var s = target.localScale; s.z = z; target.localScale = s; }, endValue, duration).On(target);

        /// <summary>
        /// Returns a Vector3 tween of Euler angles, whereas DOTween's DORotate tweens a Quaternion
        /// and returns a Quaternion tweener.
        /// </summary>
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new RotateTweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode).On(target);
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new RotateTweener(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode).On(target);

        /// <summary>
        /// Gives a single tweener, whereas DOTween's DOLocalJump returns a Sequence, so calls that
        /// exist only on Sequence cannot be made on this result.
        /// </summary>
        public static TweenerCore<Vector3> DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => new JumpTweener(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, jumpPower, numJumps).On(target);

        public static TweenerCore<Vector3> DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => new ShakeTweener(() => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, strength, vibrato, randomness, fadeOut).On(target);
        public static TweenerCore<Vector3> DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => new ShakeTweener(() => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, fadeOut).On(target);
        public static TweenerCore<Vector3> DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => new ShakeTweener(() => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato, randomness, fadeOut).On(target);
    }

    // Euler angles: Fast turns the short way per axis, FastBeyond360 as given, the AxisAdd modes add to the start
    sealed class RotateTweener : TweenerCore<Vector3>
    {
        readonly RotateMode mode;
        internal RotateTweener(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, RotateMode mode)
            : base(g, s, end, duration, DOTween.L3, (a, b) => a + b) { this.mode = mode; }
        protected override void Startup()
        {
            base.Startup();
            // Both AxisAdd modes simply add the end Euler angles to the start ones, unlike
            // DOTween, where WorldAxisAdd turns around world axes through quaternions.
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) { if (!relative) endValue += startValue; }
            else if (mode == RotateMode.Fast) endValue = new Vector3(Near(startValue.x, endValue.x), Near(startValue.y, endValue.y), Near(startValue.z, endValue.z));
        }
        static float Near(float from, float to) { float d = (to - from) % 360; if (d > 180) d -= 360; else if (d < -180) d += 360; return from + d; }
    }

    // a straight move to the end plus numJumps arcs of height jumpPower
    sealed class JumpTweener : TweenerCore<Vector3>
    {
        readonly float power; readonly int jumps;
        internal JumpTweener(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, float power, int jumps)
            : base(g, s, end, duration, DOTween.L3, (a, b) => a + b) { this.power = power; this.jumps = Math.Max(1, jumps); }
        protected override Vector3 Evaluate(int loop, float eased)
        {
            var v = base.Evaluate(loop, eased);
            float f = eased * jumps; f -= MathF.Floor(f);
            if (eased > 0 && eased < 1) v.y += power * 4 * f * (1 - f);
            return v;
        }
    }

    // random offsets around the start (vibrato a second, shrinking with fadeOut) that end at zero
    sealed class ShakeTweener : TweenerCore<Vector3>
    {
        /// <summary>
        /// The fixed seed makes every run shake the same way, unlike DOTween, which draws its
        /// offsets from Unity's random generator.
        /// </summary>
        static readonly System.Random s_random = new System.Random(1);
        Vector3[] points;
        readonly float strength, randomness, seconds; readonly int vibrato; readonly bool fadeOut;
        internal ShakeTweener(DOGetter<Vector3> g, DOSetter<Vector3> s, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            : base(g, s, default, duration, DOTween.L3, (a, b) => a + b)
        { this.strength = strength; this.vibrato = vibrato; this.randomness = randomness; this.fadeOut = fadeOut; seconds = duration; ease = Ease.Linear; }
        protected override void Startup()
        {
            startValue = endValue = getter();
            int n = Math.Max(1, (int)(vibrato * seconds));
            points = new Vector3[n + 1];
            float angle = (float)(s_random.NextDouble() * 360);
            for (int i = 1; i < n; i++)
            {
                float len = strength * (fadeOut ? 1 - (float)i / n : 1), a = angle * MathF.PI / 180;
                points[i] = new Vector3(MathF.Cos(a) * len, MathF.Sin(a) * len, (float)(s_random.NextDouble() * 2 - 1) * len * 0.5f);
                angle += 180 + (float)((s_random.NextDouble() * 2 - 1) * randomness);
            }
        }
        protected override Vector3 Evaluate(int loop, float eased)
        {
            if (eased <= 0 || eased >= 1) return startValue;
            float f = eased * (points.Length - 1); int i = (int)f;
            return startValue + DOTween.L3(points[i], points[i + 1], f - i);
        }
    }
}
