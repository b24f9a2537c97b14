/*
 * Forwards pointer down, up and click events to the first Button under the pointer other than the
 * object that the pointer's current raycast hit. This lets a Button covered by another raycast
 * target still respond. The down event's data is kept, so disabling the component sends a matching
 * up event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventShenTou : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set on each pointer down and reused by OnDisable to send a pointer-up with the same pointer
    /// data.
    /// </summary>
    PointerEventData Data;
    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData,ExecuteEvents.pointerDownHandler);
        Data = eventData;
    }



    #endregion
    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData != null && EventSystem.current != null)
            PassEvent(eventData, ExecuteEvents.pointerUpHandler,true);
    }


    #endregion
    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    void OnDisable()
    {
        OnPointerUp(Data);
    }

    public void PassEvent < T>(PointerEventData data,ExecuteEvents.EventFunction<T> function,bool b=false)
        where T : IEventSystemHandler
    {
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        // RaycastAll returns every target under the pointer sorted front to back, so the loop
        // below meets the top-most Button first.
        EventSystem.current.RaycastAll(data, raycastResults);
        GameObject go;
        var trans = data.pointerCurrentRaycast;
        go = trans.gameObject;
        //go 当前碰撞的物体，跳过当前碰撞的物体
        for (int i = 0; i < raycastResults.Count; i++)
        {
            if (go != raycastResults[i].gameObject)
            {
                var btn = raycastResults[i].gameObject.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                     
                    ExecuteEvents.Execute(raycastResults[i].gameObject, data, function);
                    // Only one Button receives the event, even if several lie under the pointer.
                    break;
                }
            }
        }
    }
}
