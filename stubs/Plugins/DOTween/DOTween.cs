// Stand-in for DOTween's static DOTween class: DOTween.To, DOTween.Kill, and the list of live tweens the "[DOTween]" runner object advances each frame.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, Lerps.Float), null);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Lerps.Vector3), null);
        }

        // Kills every tween whose target or id is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || targetOrId == null) continue;
                if (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        // Registers a new tween and makes sure the runner object exists.
        internal static T Add<T>(T tween, object target) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tween.target = target;
            tween.active = true;
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tween.active = false;
            tweens.Remove(tween);
        }

        // One frame: tweens added during this frame wait for the next one.
        internal static void Update()
        {
            if (tweens.Count == 0) return;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetDestroyed())
                {
                    Remove(t);
                    continue;
                }
                t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }
}
