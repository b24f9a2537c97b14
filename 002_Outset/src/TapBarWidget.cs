using UnityEngine;

/// <summary>
/// Tab bar of the mission page; its buttons are wired in the prefab.
/// </summary>
public class TapBarWidget : MonoBehaviour
{
}
