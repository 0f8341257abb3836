// Stand-in for LeanTween (bundled with Fungus; global namespace): LeanTween.alpha/color on a RectTransform's Graphic,
// LTDescr.setEase/setOnComplete, LeanTweenType. Tweens really interpolate over game time (Time.deltaTime), driven by a
// hidden "~LeanTween" component that lives across scenes; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these eleven ease types exist in this stub, while LeanTween's own enum has many more, such
/// as the quartic, quintic, exponential, circular, back, elastic and bounce eases, so the game can
/// name none of those here.
/// </summary>
public enum LeanTweenType
{
    notUsed, linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInSine, easeOutSine, easeInOutSine
}

public class LTDescr
{
    internal UnityEngine.Object target;
    internal float time, passed;
    internal Func<Action<float>> begin;   // reads the start value when the tween first runs, returns the setter for ratio 0..1
    internal Action<float> apply;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal static float eased(LeanTweenType e, float t)
    {
        switch (e)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
            case LeanTweenType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
            default: return t;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static LTDescr add(UnityEngine.Object target, float time, Func<Action<float>> begin)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            tweens.Clear();
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr { target = target, time = time, begin = begin };
        tweens.Add(d);
        return d;
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic g = rectTrans.GetComponent<Graphic>();
        return add(rectTrans, time, () =>
        {
            float from = g != null ? g.color.a : 0f;
            return t => { if (g != null) { Color c = g.color; c.a = from + (to - from) * t; g.color = c; } };
        });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic g = rectTrans.GetComponent<Graphic>();
        return add(rectTrans, time, () =>
        {
            Color from = g != null ? g.color : to;
            return t => { if (g != null) g.color = Color.Lerp(from, to, t); };
        });
    }

    void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.target == null) { tweens.Remove(d); continue; }
            if (d.apply == null) d.apply = d.begin();
            d.passed += Time.deltaTime;
            float r = d.time <= 0f ? 1f : Math.Min(1f, d.passed / d.time);
            d.apply(LTDescr.eased(d.ease, r));
            if (r >= 1f)
            {
                tweens.Remove(d);
                d.onComplete?.Invoke();
            }
        }
    }
}
