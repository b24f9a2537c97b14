/*
 * Draws a wire box of set size and color at this object.
 */
using UnityEngine;

public class ShowBox : MonoBehaviour {

    public Vector3 size;
    public Color color;

    void OnDrawGizmos()
    {

        Gizmos.color = color;
        Gizmos.DrawWireCube(this.transform.position, size);
    }
}
