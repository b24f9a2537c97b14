using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// The opened box of the store reward pop-up: shows the box icon and plays its drop animation.
/// </summary>
public class Box3Dshow : MonoBehaviour
{
    public Image icon;
    public Animator animator;

    public void Init(string iconName)
    {
        gameObject.SetActive(true);
        icon.sprite = ResUtil.GetItemBigIconById(iconName);
    }

    public void PlayDown()
    {
        animator.Play("Down");
    }
}
