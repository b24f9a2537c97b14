/*
 * Holds line-drawing settings and can clear a RectTransform's children.
 */
using UnityEngine;

public class DrawLineUtil : MonoBehaviour
{
    public float height;
    public GameObject linePrefab;

    int current;
    RectTransform currentRt;

    /// <summary>
    /// DetachChildren drops them at once, since Destroy waits for the end of the frame.
    /// </summary>
    private void DestoryAllChild(RectTransform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            Destroy(tf.GetChild(i).gameObject);
        }
        tf.DetachChildren();
    }
}
