// Stand-in for the LeanTween library: moves a GameObject to a point over time with its ease,
// then calls the completion callback. Tweens run on a hidden runner object in the player loop.
using System;
using System.Collections;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad }

public class LTDescr
{
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween _runner;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        if (_runner == null) _runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var d = new LTDescr();
        _runner.StartCoroutine(Move(gameObject.transform, to, time, d));
        return d;
    }

    static float Ease(LeanTweenType type, float t)
    {
        return type == LeanTweenType.easeInOutQuad ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;
    }

    static IEnumerator Move(Transform target, Vector3 to, float time, LTDescr d)
    {
        Vector3 from = target.position;
        for (float elapsed = 0; elapsed < time && target != null; elapsed += Time.deltaTime)
        {
            target.position = from + (to - from) * Ease(d.ease, elapsed / time);
            yield return null;
        }
        if (target == null) yield break;
        target.position = to;
        d.onComplete?.Invoke();
    }
}
