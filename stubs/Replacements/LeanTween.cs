// Replacement for the LeanTween tweening library: alpha, anchored position, scale and z rotation tweens, advanced every frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The library's LeanTweenType has many more ease types, and this stub keeps only these six.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, animationCurve }

public class LTDescr
{
    internal Component target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, passed, delay;
    internal bool started, pingPong, ignoreTimeScale;
    private LeanTweenType easeType = LeanTweenType.linear;
    private AnimationCurve curve;
    private Action onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { this.easeType = easeType; return this; }
    public LTDescr setEase(AnimationCurve easeCurve) { curve = easeCurve; easeType = LeanTweenType.animationCurve; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { started = true; from = get(); }
        passed += dt;
        while (pingPong && time > 0f && passed >= time) { passed -= time; (from, to) = (to, from); }
        if (!pingPong && passed >= time)
        {
            set(to);
            return true;
        }
        float ratio = time > 0f ? passed / time : 1f;
        set(from + (to - from) * Ease(ratio));
        return false;
    }

    private float Ease(float r) => easeType switch
    {
        LeanTweenType.easeOutQuad => r * (2f - r),
        LeanTweenType.easeInQuad => r * r,
        LeanTweenType.easeInOutQuad => r < 0.5f ? 2f * r * r : 1f - 2f * (1f - r) * (1f - r),
        LeanTweenType.animationCurve when curve != null => curve.Evaluate(r),
        _ => r
    };

    internal void Complete() => onComplete?.Invoke();
}

public static class LeanTween
{
    private class Runner : MonoBehaviour
    {
        private void Update() => Advance();
    }

    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static Runner runner;

    private static LTDescr Add(Component target, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        LTDescr d = new LTDescr { target = target, to = to, time = time, get = get, set = set };
        tweens.Add(d);
        return d;
    }

    private static void Advance()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (d.target == null) { tweens.Remove(d); continue; }
            if (d.Step(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime))
            {
                tweens.Remove(d);
                d.Complete();
            }
        }
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
        Add(canvasGroup, new Vector3(to, 0f, 0f), time, () => new Vector3(canvasGroup.alpha, 0f, 0f), v => canvasGroup.alpha = v.x);

    /// <summary>
    /// Only x and y are tweened here, whereas the library's move for a RectTransform tweens
    /// anchoredPosition3D, including z.
    /// </summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) =>
        Add(rectTrans, to, time, () => new Vector3(rectTrans.anchoredPosition.x, rectTrans.anchoredPosition.y, 0f), v => rectTrans.anchoredPosition = v);

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) =>
        Add(rectTrans, to, time, () => rectTrans.localScale, v => rectTrans.localScale = v);

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(t, new Vector3(to, 0f, 0f), time, () => new Vector3(t.localScale.x, 0f, 0f), v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z));
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(t, new Vector3(0f, to, 0f), time, () => new Vector3(0f, t.localScale.y, 0f), v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z));
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(t, new Vector3(to, 0f, 0f), time,
            () => { float z = t.localEulerAngles.z; return new Vector3(z - 360f * MathF.Round((z - to) / 360f), 0f, 0f); },
            v => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, v.x));
    }

    public static void cancel(RectTransform rectTrans) => tweens.RemoveAll(d => d.target != null && d.target.gameObject == rectTrans.gameObject);
}
