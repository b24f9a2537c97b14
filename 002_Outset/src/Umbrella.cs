/*
 * Lets an umbrella detach from its holder and fall under physics, or play its opening animation.
 */
using UnityEngine;

public class Umbrella : MonoBehaviour
{
    public void BeThrowAeay()
    {
        // Detaching keeps the world position, so the umbrella falls from where it was.
        gameObject.transform.SetParent(null);
        gameObject.AddComponent<Rigidbody>().useGravity = true;
    }

    public void Open()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Open", true);
        }
    }
}
