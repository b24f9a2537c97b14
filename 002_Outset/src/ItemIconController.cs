using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Icon of an awarded item with its count.
/// </summary>
public class ItemIconController : MonoBehaviour
{
    public Image icon;
    public Text count;

    public void Init(int itemId, int num)
    {
        icon.sprite = ResUtil.GetSmallPropIconByPropId(itemId);
        count.text = num.ToString();
    }
}
