// Stand-in for the LeanTween tweening library: a small working replacement whose tweens advance with the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutBack,
    easeOutElastic,
    easeInBack,
    easeInOutCubic
}

public class LTDescr
{
    internal GameObject m_Target;
    internal Vector3 m_From;
    internal Vector3 m_To;
    internal float m_Duration;
    internal float m_Elapsed;
    internal Action<Vector3> m_Apply;
    internal LeanTweenType m_Ease = LeanTweenType.linear;
    internal Action m_OnComplete;
    internal bool m_PingPong;

    public LTDescr setEase(LeanTweenType ease)
    {
        m_Ease = ease;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_OnComplete = onComplete;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        m_PingPong = true;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, t.localScale, to, time, v => t.localScale = v);
    }

    public static LTDescr moveX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, new Vector3(t.position.x, 0, 0), new Vector3(to, 0, 0), time, v => t.position = new Vector3(v.x, t.position.y, t.position.z));
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, t.localPosition, to, time, v => t.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, new Vector3(t.localPosition.x, 0, 0), new Vector3(to, 0, 0), time, v => t.localPosition.x = v.x);
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, new Vector3(t.localPosition.y, 0, 0), new Vector3(to, 0, 0), time, v => t.localPosition.y = v.x);
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, t.localEulerAngles, to, time, v => t.localEulerAngles = v);
    }

    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, new Vector3(t.localEulerAngles.z, 0, 0), new Vector3(to, 0, 0), time, v => t.localEulerAngles.z = v.x);
    }

    public static void cancel(GameObject go)
    {
        s_Tweens.RemoveAll(tween => ReferenceEquals(tween.m_Target, go));
    }

    public static bool isTweening(GameObject go)
    {
        return s_Tweens.Exists(tween => ReferenceEquals(tween.m_Target, go));
    }

    static LTDescr Add(GameObject go, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        LTDescr tween = new LTDescr { m_Target = go, m_From = from, m_To = to, m_Duration = time, m_Apply = apply };
        s_Tweens.Add(tween);
        return tween;
    }

    internal static void Reset()
    {
        s_Tweens.Clear();
    }

    /// <summary>
    /// Tweens move only when the engine calls Step with its frame time. An exception from an
    /// on-complete callback is passed to Engine.Report and the remaining tweens still run, whereas
    /// LeanTween itself does not catch it.
    /// </summary>
    internal static void Step(float deltaTime)
    {
        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(tween))
                continue;
            if (tween.m_Target == null)
            {
                s_Tweens.Remove(tween);
                continue;
            }
            tween.m_Elapsed += deltaTime;
            float ratio = tween.m_Duration <= 0 ? 1 : Math.Min(tween.m_Elapsed / tween.m_Duration, 1);
            float eased = Ease(tween.m_Ease, ratio);
            tween.m_Apply(tween.m_From + (tween.m_To - tween.m_From) * eased);
            if (ratio < 1)
                continue;
            if (tween.m_PingPong)
            {
                Vector3 from = tween.m_From;
                tween.m_From = tween.m_To;
                tween.m_To = from;
                tween.m_Elapsed = 0;
                continue;
            }
            s_Tweens.Remove(tween);
            try
            {
                tween.m_OnComplete?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    static float Ease(LeanTweenType ease, float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeOutBack:
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            case LeanTweenType.easeInBack:
                return t * t * ((s + 1) * t - s);
            case LeanTweenType.easeOutElastic:
                if (t <= 0 || t >= 1)
                    return t;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
            case LeanTweenType.easeInOutCubic:
                return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
            default:
                return t;
        }
    }
}
