/*
 * Marker that draws a sphere of inspector-set radius and color in the editor. As a game event
 * sender, it reports its world position, not its local one.
 */
using UnityEngine;

public class ShowPoint : MonoBehaviour, PVEGameEvents.GameEventSender 
{

    public float radius = 0.5f;
    public Color color = new Color(0.5f, 0.5f, 0.5f, 1);

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(this.transform.position, radius);
    }
};
