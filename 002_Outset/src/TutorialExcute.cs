using UnityEngine;

/// <summary>
/// Root of a tutorial prefab: the masks that leave one spot of the screen open, and the button
/// whose click ends the step. Ending the step (HideMask) removes the prefab.
/// </summary>
public class TutorialExcute : MonoBehaviour
{
    public GameObject[] masks;
    public TutorialEvent buttonEvent;

    public void ShowMask(int index)
    {
        for (int i = 0; i < masks.Length; i++)
        {
            masks[i].SetActive(i == index);
        }
    }

    public void HideMask()
    {
        for (int i = 0; i < masks.Length; i++)
        {
            masks[i].SetActive(false);
        }
        Destroy(gameObject);
    }
}
