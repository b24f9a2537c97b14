using UnityEngine;

/// <summary>
/// Hashes of the animator triggers the utility-AI actions set.
/// </summary>
public static class AnimatorHash
{
    public const int Trigger_None = 0;
    public static readonly int Trigger_detecting = Animator.StringToHash("detecting");
}
