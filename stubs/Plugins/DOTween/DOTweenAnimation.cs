// Stand-in for DOTween Pro's DOTweenAnimation component: its animation is set up in prefabs, which do not exist here, so its tween only waits `duration` seconds and then runs OnComplete.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public Tween tween;

        void Awake()
        {
            tween = Wait();
        }

        // Plays the wait again from the start, keeping the OnComplete set on `tween`.
        public void DORestart(bool fromHere)
        {
            TweenCallback onComplete = tween != null ? tween.onComplete : null;
            tween.Kill(false);
            tween = Wait().OnComplete(onComplete);
        }

        // Stops the wait: there is no animation to play backwards.
        public void DOPlayBackwards()
        {
            tween.Kill(false);
        }

        Tweener Wait()
        {
            float unused = 0f;
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(() => unused, v => unused = v, 0f, duration, Lerps.Float), this);
        }
    }
}
