// Replacement for the LeanTween library, written from its callers: tweens values, UI positions,
// local positions and rotations frame by frame over their time, from an object of its own kept
// across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal float time, elapsed;
    internal int loops = 1;
    internal Action<float> step, onUpdate;
    internal Action onComplete;
    internal Func<float, float> ease = t => t;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setLoopCount(int loopCount) { loops = loopCount; return this; }

    public LTDescr setEaseOutBack()
    {
        ease = t => 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2);
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween instance;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static LTDescr Add(float time, Action<float> step)
    {
        if (!instance)
        {
            instance = new GameObject("LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(instance.gameObject);
        }
        var tween = new LTDescr { time = time, step = step };
        tweens.Add(tween);
        return tween;
    }

    public static void cancelAll() => tweens.Clear();

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(delayTime, null).setOnComplete(callback);

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr tween = null;
        return tween = Add(time, t => tween.onUpdate?.Invoke(from + (to - from) * t));
    }

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector3 from = rectTransform.anchoredPosition;
        return Add(time, t => rectTransform.anchoredPosition = from + (to - from) * t);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.localPosition;
        return Add(time, t => gameObject.transform.localPosition = from + (to - from) * t);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var from = gameObject.transform.localEulerAngles;
        return Add(time, t => gameObject.transform.localEulerAngles = from + axis * (add * t));
    }

    private void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            tween.elapsed += Time.deltaTime;
            var done = tween.elapsed >= tween.time - 0.0001f;
            tween.step?.Invoke(tween.ease(done ? 1 : tween.elapsed / tween.time));
            if (!done) continue;
            if (--tween.loops > 0)
            {
                tween.elapsed = 0;
                continue;
            }
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanMoveX(this RectTransform rectTransform, float to, float time)
    {
        var from = rectTransform.anchoredPosition.x;
        return LeanTween.Add(time, t => rectTransform.anchoredPosition = new Vector2(from + (to - from) * t, rectTransform.anchoredPosition.y));
    }

    public static LTDescr LeanMoveY(this RectTransform rectTransform, float to, float time)
    {
        var from = rectTransform.anchoredPosition.y;
        return LeanTween.Add(time, t => rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, from + (to - from) * t));
    }
}
