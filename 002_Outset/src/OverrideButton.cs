/*
 * Relays pointer events on a UI element to three inspector-assigned UnityEvents: a press fires the
 * long-press event, a release fires the up event, and a click fires the click event. It tracks
 * whether the pointer is held, clearing that flag on release or when the pointer leaves.
 * SetHighLight swaps the target Image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OverrideButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler,
IPointerClickHandler {
    public Image _image;
    public Sprite _highLightSprite;

    bool isPointDown = false;
    public float interval = 0.1f;
    float lastInvokeTime = 0;

    [SerializeField] private UnityEvent m_OnLongpress = new UnityEvent();

    [SerializeField] private UnityEvent m_OnUp = new UnityEvent();

    [SerializeField] private UnityEvent m_OnClick = new UnityEvent();

    void Start () {
    }

    void Update () {
    }

    public void OnPointerDown (PointerEventData eventData) {
        // The long-press event fires at the moment of the press, not after a hold, and the press
        // time is stamped alongside it.
        m_OnLongpress.Invoke();
        isPointDown = true;
        lastInvokeTime = Time.time;
    }

    public void OnPointerUp (PointerEventData eventData) {
        m_OnUp.Invoke();
        isPointDown = false;
    }

    public void OnPointerClick (PointerEventData eventData) {
        m_OnClick.Invoke();
    }

    public void OnPointerExit (PointerEventData eventData) {
        isPointDown = false;
    }

    public void SetHighLight (bool toHighLight) {
        if (toHighLight) {
            // Setting overrideSprite to null makes the Image show its normal sprite again.
            _image.overrideSprite = _highLightSprite;
        }else{
            _image.overrideSprite = null;
        }
    }
}
