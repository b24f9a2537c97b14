using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Head panel of a boss or elite bot: its hit points, head icon and strike-type mark.
/// </summary>
public class BotPanel : MonoBehaviour
{
    public Text hpText;
    public Image headIcon;
    public Image propertyIcon;

    public void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    public void HpText(float hp)
    {
        hpText.text = ((int)hp).ToString();
    }

    public void SetIcon(string iconName)
    {
        headIcon.sprite = ResUtil.LoadSpriteWithPath(ResUtil.GetCommonPath(ResUtil.CommonPathType.avatars) + iconName);
    }

    /// <summary>
    /// Strike type 0 has no shield, so no mark.
    /// </summary>
    public void SetBossProperty(int strikeType)
    {
        propertyIcon.gameObject.SetActive(strikeType != 0);
    }
}
