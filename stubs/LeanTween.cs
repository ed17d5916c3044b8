// Small working replacement for the LeanTween tween library: moves positions and alphas linearly
// over the engine's scaled frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject m_Target;
    internal Func<float> m_Get;
    internal Action<float> m_Set;
    internal float m_To;
    internal float m_Time;
    internal float m_Delay;
    internal float m_Passed;
    internal float m_From;
    internal bool m_Started;

    /// <summary>
    /// Called once, when the tween ends.
    /// </summary>
    public Action onComplete;

    public LTDescr setDelay(float delay)
    {
        m_Delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Moves the value on by the frame's time; true once the tween has ended.
    internal bool Advance(float deltaTime)
    {
        m_Passed += deltaTime;
        if (m_Passed < m_Delay)
        {
            return false;
        }
        if (!m_Started)
        {
            m_Started = true;
            m_From = m_Get();
        }
        float ratio = m_Time > 0 ? Math.Min(1, (m_Passed - m_Delay) / m_Time) : 1;
        m_Set(Mathf.Lerp(m_From, m_To, ratio));
        return ratio >= 1;
    }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    private static LeanTween s_Updater;

    private void Update()
    {
        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(tween))
            {
                continue;
            }
            if (!tween.m_Target)
            {
                s_Tweens.Remove(tween);
            }
            else if (tween.Advance(Time.deltaTime))
            {
                s_Tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    private static LTDescr Add(GameObject target, float to, float time, Func<float> get, Action<float> set)
    {
        if (!s_Updater)
        {
            s_Tweens.Clear();
            s_Updater = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        var tween = new LTDescr { m_Target = target, m_To = to, m_Time = time, m_Get = get, m_Set = set };
        s_Tweens.Add(tween);
        return tween;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, to, time, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return Add(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.x, x => rectTrans.anchoredPosition = new Vector2(x, rectTrans.anchoredPosition.y));
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        return Add(rectTrans.gameObject, to, time, () => graphic.color.a, a => graphic.color.a = a);
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        return alpha(rectTransform, to, time);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return s_Tweens.Exists(tween => tween.m_Target == gameObject);
    }

    /// <summary>
    /// Stops the object's tweens, without their completion.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        s_Tweens.RemoveAll(tween => tween.m_Target == gameObject);
    }

    public static void cancelAll(bool callComplete)
    {
        LTDescr[] tweens = s_Tweens.ToArray();
        s_Tweens.Clear();
        if (callComplete)
        {
            foreach (LTDescr tween in tweens)
            {
                tween.onComplete?.Invoke();
            }
        }
    }
}
