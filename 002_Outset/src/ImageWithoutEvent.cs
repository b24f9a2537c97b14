/*
 * Image that draws as usual but fails every raycast check, so pointer events pass through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageWithoutEvent : Image
{
    public ImageWithoutEvent()
        : base()
    {
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return false;
    }
}
