using UnityEngine;

namespace Multiple.Core.Components
{
    /// <summary>
    /// A crosshair of the battle UI: its ring opens with the weapon's spread; kinds refine the
    /// recoil, hold-breath and move effects.
    /// </summary>
    public class Crosshair : MonoBehaviour
    {
        public CrosshairType crosshairType;
        public RectTransform[] ringParts = new RectTransform[0];

        // Moves the ring parts out from the centre by the distance.
        public void SetCrosshairDistance(float distance)
        {
            foreach (RectTransform part in ringParts)
            {
                if (part == null)
                {
                    continue;
                }
                Vector2 p = part.anchoredPosition;
                float length = Mathf.Sqrt(p.x * p.x + p.y * p.y);
                if (length > 0f)
                {
                    part.anchoredPosition = new Vector2(p.x / length * distance, p.y / length * distance);
                }
            }
        }

        public virtual void BxEffext()
        {
        }

        public virtual void QuitBX()
        {
        }

        public virtual void RecoilEffect()
        {
        }

        public virtual void ShowMoveAni(float x, float y)
        {
        }
    }
}
