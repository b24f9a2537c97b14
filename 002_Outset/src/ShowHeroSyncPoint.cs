/*
 * Draws a red sphere of radius 0.5 at this object in the editor.
 */
using UnityEngine;


public class ShowHeroSyncPoint : MonoBehaviour
{

   
    

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
}
