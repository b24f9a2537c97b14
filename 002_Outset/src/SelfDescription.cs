using UnityEngine;

/// <summary>
/// Allows you to add information about the object in its inspector
/// </summary>
public class SelfDescription : MonoBehaviour
{
    /// <summary>
    /// Gives the field a multi-line text box in the inspector. This class never reads it.
    /// </summary>
    [Multiline]
    public string description;
}
