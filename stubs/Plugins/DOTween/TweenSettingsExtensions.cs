// Stand-in for DOTween's chained settings (OnComplete, OnRewind, SetUpdate, SetDelay, SetEase, SetId, SetTarget) and Tween.Kill; all accept a null tween, as DOTween's do.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        // Stored only: nothing rewinds a tween here.
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onRewind = action;
            return t;
        }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        // Stored only: the stand-in interpolates linearly.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) t.easeCurve = animCurve;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null) t.id = objectId;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        // Removes the tween without completing it, or completes it first (end value, OnComplete) when complete is true.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            if (t.active) DOTween.Remove(t);
        }
    }
}
