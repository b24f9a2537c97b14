/*
 * Drives a fill Image from 0 to 1, either at once or through a DOTween tween from the current
 * value, and calls Full after the bar settles at 1. Each new value kills any running tween first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Outset
{
    /// <summary>
    /// A bar filled from 0 to 1 through the Image of _progressTransform, moving there over a short
    /// tween unless IsNeedAnimation is off; Full runs whenever the bar reaches 1.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        public Transform _progressTransform;
        public Transform _progressAnimation;
        public float animationTime = 0.3f;

        private float _progress;
        private Tweener _tweener;

        public bool IsNeedAnimation { get; set; } = true;

        public Action Full { get; set; }

        public void SetInitProgress(float progress)
        {
            // Sets the value without animating and without calling Full.
            _tweener.Kill(false);
            Apply(progress);
        }

        public void SetProgress(float progress)
        {
            _tweener.Kill(false);
            if (!IsNeedAnimation)
            {
                Apply(progress);
                CheckFull();
                return;
            }
            // The tween starts from the current _progress; an interrupted tween is killed without
            // completing, so its CheckFull never runs.
            _tweener = DOTween.To(() => _progress, Apply, progress, animationTime).OnComplete(CheckFull);
        }

        private void Apply(float progress)
        {
            // Out-of-range values are clamped, so 1.4 fills to 1 and still counts as full.
            _progress = Mathf.Clamp(progress, 0f, 1f);
            Image bar = _progressTransform.GetComponent<Image>();
            if (bar != null)
            {
                bar.fillAmount = _progress;
            }
        }

        private void CheckFull()
        {
            if (_progress >= 1f && Full != null)
            {
                Full();
            }
        }
    }
}
