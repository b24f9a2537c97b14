using UnityEngine;

/// <summary>
/// The ragdoll of a unit: on death the animator stops and the body falls; the hit part gets the
/// killing force. Reset puts the animated body back.
/// </summary>
public class RagdollAgent : MonoBehaviour
{
    public void ShowDeadWithoutHit()
    {
        SetRagdoll(true);
    }

    public void ShowDead(GameObject hitPart, Vector3 hitDir, int force, Vector3 hitPoint)
    {
        SetRagdoll(true);
        if (hitPart != null)
        {
            Rigidbody body = hitPart.GetComponent<Rigidbody>();
            if (body != null)
            {
                body.AddForceAtPosition(hitDir.normalized * force, hitPoint, ForceMode.Impulse);
            }
        }
    }

    public void ResetRagdoll()
    {
        SetRagdoll(false);
    }

    private void SetRagdoll(bool dead)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.enabled = !dead;
        }
        foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
        {
            body.isKinematic = !dead;
        }
    }
}
