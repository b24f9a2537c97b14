/*
 * Shows or hides all Images in the cross array at once by setting each one's GameObject active or
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUIPanel : MonoBehaviour
    {
    public Image[] cross;
    private void Start()
        {

        }
    public void HidePanel()
        {
        for(int i = 0;i < cross.Length;i++)
            {
            cross[i].gameObject.SetActive(false);
            }
        }
    public void ShowPanel()
        {
        for(int i = 0;i < cross.Length;i++)
            {
            cross[i].gameObject.SetActive(true);
            }
        }
    }
