/*
 * Draws a white sphere of radius 0.5 at this object in the editor.
 */
using UnityEngine;

public class ShowEyePos : MonoBehaviour {
    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
