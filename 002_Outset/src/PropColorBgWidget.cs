using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Background tinted with the rarity colour of an item.
/// </summary>
public class PropColorBgWidget : MonoBehaviour
{
    public Image bg;

    public void SetColor(PropColor color)
    {
        bg.color = ResUtil.GetColorByPropColor((int)color);
    }
}
