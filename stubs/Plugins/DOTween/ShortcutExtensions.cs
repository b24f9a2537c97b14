// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOFade, DOColor, ...): each tweens one property of its component, which is the tween's target for DOKill/DOTween.Kill.
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // snapping (rounding to whole units) is accepted and ignored: the game always passes false.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        /// <summary>
        /// snapping is ignored here and in DOLocalMoveX, DOLocalMoveY and DOAnchorPos as well; in
        /// DOTween, passing true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerps.Angles), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.z, z => { Vector3 s = target.localScale; s.z = z; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerps.Vector2), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Alpha(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Alpha(target, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Colour(target, endValue, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return Colour(target, endValue, duration);
        }

        // Kills the tweens started on this component; see DOTween.Kill.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        /// <summary>
        /// Every tween made here moves linearly whatever ease is set later, whereas DOTween's
        /// default ease is not linear.
        /// </summary>
        static Tweener Float(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, Lerps.Float), target);
        }

        static Tweener Vector(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Lerps.Vector3), target);
        }

        static Tweener Colour(Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(() => target.color, c => target.color = c, endValue, duration, Lerps.Color), target);
        }

        // Only the alpha moves; the other channels keep whatever they are set to meanwhile.
        static Tweener Alpha(Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
    }
}
