// Stand-in for Unity's ScrollRect: content and scroll position as data; setting the position fires onValueChanged, nothing moves by itself.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        float horizontalPosition;
        float verticalPosition;

        [SerializeField] RectTransform m_Content;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition
        {
            get { return horizontalPosition; }
            set
            {
                // Unity derives this from where the content sits and moves the content when it is
                // set; here the value is only stored.
                if (value == horizontalPosition) return;
                horizontalPosition = value;
                onValueChanged.Invoke(new Vector2(horizontalPosition, verticalPosition));
            }
        }

        public virtual void StopMovement() { }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
