using UnityEngine;

/// <summary>
/// Star level of a weapon or aide: the first lv stars are lit, the rest hidden.
/// </summary>
public class StarLvWidget : MonoBehaviour
{
    public GameObject[] stars;

    public void SetShowLv(int lv)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < lv);
        }
    }
}
