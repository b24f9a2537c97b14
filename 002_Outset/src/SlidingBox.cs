using UnityEngine;

/// <summary>
/// Horizontal scroll box: the content that holds the cells and the cell prefab.
/// </summary>
public class SlidingBox : MonoBehaviour
{
    public GameObject slidBoxContent;
    public GameObject prefabs;
}
