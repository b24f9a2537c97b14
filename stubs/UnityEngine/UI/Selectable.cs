// Stand-in for Unity's Selectable, Button, Toggle, Slider and Scrollbar: values with Unity's clamping and change events; Button and Toggle answer pointer clicks.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Image targetImage;

        public bool interactable { get; set; } = true;

        public Image image
        {
            get
            {
                if (targetImage == null) targetImage = GetComponent<Image>();
                return targetImage;
            }
            set { targetImage = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here; Unity's Button answers only the left button.
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here; Unity's Toggle answers only the left button.
            if (IsActive() && interactable) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float min;
        float max = 1f;
        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set { min = value; Set(current); }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; Set(current); }
        }

        public virtual float value
        {
            get { return current; }
            set { Set(value); }
        }

        // Clamped to [minValue, maxValue]; onValueChanged fires only when the value changes.
        void Set(float input)
        {
            float v = input < min ? min : input > max ? max : input;
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float current;

        public float value
        {
            get { return current; }
            // Clamped and stored only; Unity's Scrollbar also fires onValueChanged when the value
            // changes.
            set { current = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
