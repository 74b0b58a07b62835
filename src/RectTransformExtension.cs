using System;
using UnityEngine;

/// <summary>
/// Tweens anchoredPosition with iTween.ValueTo; the iTweenEventHandler on the object receives the
/// values and the end of the tween.
/// </summary>
public static class RectTransformExtension
{
    public static void MoveTo(this RectTransform target, Vector2 to, float time, float delay, iTween.EaseType ease, Action onComplete)
    {
        iTweenEventHandler handler = target.GetComponent<iTweenEventHandler>();
        if (handler == null)
        {
            handler = target.gameObject.AddComponent<iTweenEventHandler>();
        }
        handler.OnUpdateMoveDelegate = value => target.anchoredPosition = value;
        handler.OnCompleteDelegate = onComplete;

        iTween.ValueTo(target.gameObject, iTween.Hash(
            "from", target.anchoredPosition, "to", to, "time", time, "delay", delay, "easetype", ease,
            "onupdate", "OnUpdateMove", "oncomplete", "OnComplete"));
    }
}
