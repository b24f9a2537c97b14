// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage): what they show is kept as data, nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material assigned;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // As in Unity, a graphic with no material of its own reports the shared default UI material.
        public virtual Material material
        {
            get
            {
                if (assigned != null) return assigned;
                if (defaultMaterial == null) defaultMaterial = new Material(new Shader { name = "UI/Default" }) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { assigned = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string content = "";

        public virtual string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        Sprite overrideValue;
        float fill = 1f;

        public Sprite sprite { get; set; }

        // Reads back the sprite shown: the override when set, else sprite.
        public Sprite overrideSprite
        {
            get { return overrideValue != null ? overrideValue : sprite; }
            set { overrideValue = value; }
        }

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }

        public virtual void SetNativeSize() { }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
