// Stand-in for DOTween's TweenerCore<T1,T2,TPlugOptions> and its getter/setter delegates: a Tweener that moves a value from its start to an end value.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// TPlugOptions only fills out the type: no plugin options are held or applied, unlike in
    /// DOTween.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void Apply(float progress)
        {
            if (progress >= 1f && endValue is T1 end)
            {
                setter(end);
                return;
            }
            setter(lerp(startValue, endValue, progress));
        }
    }
}
