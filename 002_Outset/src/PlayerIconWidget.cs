using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Player head icon, with an optional level badge.
/// </summary>
public class PlayerIconWidget : MonoBehaviour
{
    public Image icon;
    public Text lvText;

    /// <summary>
    /// A level below 0 hides the badge.
    /// </summary>
    public void Refresh(string iconName, int lv)
    {
        icon.sprite = ResUtil.LoadSpriteWithPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.avatars) + iconName);
        lvText.gameObject.SetActive(lv >= 0);
        lvText.text = lv.ToString();
    }
}
