/*
 * Draws a green sphere of radius 0.5 at this object in the editor.
 */
using UnityEngine;

public class ShowRoadPoint : MonoBehaviour
{

  

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(this.transform.position, 0.5f);
    }
};
