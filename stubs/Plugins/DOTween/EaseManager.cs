// Stand-in for DOTween's EaseManager: every ease is linear here (SetEase curves are stored but not applied).
namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        internal static float Evaluate(float elapsed, float duration)
        {
            if (duration <= 0f || elapsed >= duration) return 1f;
            return elapsed <= 0f ? 0f : elapsed / duration;
        }
    }
}
