/*
 * Draws a yellow sphere of radius 0.5 at this object in the editor.
 */
using UnityEngine;

public class ShowEnemyPoint : MonoBehaviour {

   void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }

 
}
