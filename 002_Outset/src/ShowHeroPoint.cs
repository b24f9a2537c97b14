/*
 * Draws a blue sphere of radius 0.5 at this object in the editor.
 */
using UnityEngine;

public class ShowHeroPoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
