using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// The opened box of the store reward pop-up: shows the box icon and plays its drop animation, whose end
/// hands on to StoreGetBoxPopPage.OnPlayComplete (the pop-up then shows the awards).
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
        StartCoroutine(WaitDown());
    }

    IEnumerator WaitDown()
    {
        yield return new WaitUntil(() => animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
        if (StoreGetBoxPopPage.OnPlayComplete != null)
        {
            StoreGetBoxPopPage.OnPlayComplete();
        }
    }
}
