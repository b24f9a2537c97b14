// Stand-in for DOTween's Tween, Tweener and TweenCallback: a tween's timing (delay, duration, elapsed) and its callbacks; the value part is in TweenerCore.
using System;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal bool isIndependentUpdate;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;
        internal TweenCallback onRewind;
        internal bool active;

        float elapsed;
        bool started;

        // Reads the start value from the getter (done once, when the delay is over).
        internal abstract void Startup();

        // Sets the value at progress 0..1 through the setter; 1 sets the end value.
        internal abstract void Apply(float progress);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return (object)o != null && o == null;
        }

        internal void Advance(float dt)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                if (!Safe(Startup)) return;
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            float progress = EaseManager.Evaluate(elapsed, duration);
            Safe(() => Apply(progress));
        }

        // Applies the end value, takes the tween out of the runner and runs OnComplete once.
        internal void Complete()
        {
            if (!active) return;
            if (!started)
            {
                started = true;
                if (!Safe(Startup)) return;
            }
            if (!Safe(() => Apply(1f))) return;
            DOTween.Remove(this);
            if (onComplete == null) return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Like DOTween's safe mode: a getter or setter that throws kills its tween.
        bool Safe(System.Action step)
        {
            try
            {
                step();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: tween killed after an error in its getter or setter: " + e.Message);
                DOTween.Remove(this);
                return false;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}
