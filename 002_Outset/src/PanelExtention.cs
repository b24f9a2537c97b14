using System;
using UnityEngine.UI;
using UnityEngine;

public class PanelExtention : Image
{
    Rect _clickRect = new Rect();
    public PanelExtention():
        base()
    {
        
    }

    public void InitClickRect(Vector2 center, float width, float height)
    {
        // The corner is set directly, so every call gives the same rect. Example: center (100,50),
        // width 40 and height 20 cover x 80–120 and y 50–70.
        _clickRect.x = center.x - width / 2;
        _clickRect.y = center.y;
        _clickRect.width = width;
        _clickRect.height = height;
    }

    /// <summary>
    /// Points inside the rect return false, so clicks fall through that hole and are blocked
    /// everywhere else. The rect must be in screen pixels.
    /// </summary>
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
          if(_clickRect.Contains(screenPoint))
        {
            return false;
        }
        return true;
    }

    void Update()
    {
        // Only logs the click and hit result. It does not change the rect.
        if(Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            Debug.Log(_clickRect.center);
            Debug.Log(mousePos);
            Debug.Log(_clickRect.Contains(mousePos));
        }
    }
}
