/*
 * A gift banner that opens the TopupGiftPopPage pop-up and fades its CanvasGroup in or out over
 * about 0.4 seconds. Every fade first stops any fade already running, so the two loops never
 * change the alpha in the same frame.
 */
using UnityEngine;
using System.Collections;
using Outset;

using UnityEngine.UI;

public class TopupGiftWidget : MonoBehaviour
{
    public Image imgBg;
    public Label lbText;
    public CanvasGroup group;

    /// <summary>
    /// The fade duration in seconds. Each frame changes alpha by deltaTime divided by this value.
    /// </summary>
    float _time = 0.4f;

    public void OnClickGo()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("TopupGiftPopPage");
    }

    public void FadeIn()
    {
        StopAllCoroutines();
        // FadeIn always restarts from fully transparent. FadeOut keeps the current alpha, so from
        // 0.5 it takes about 0.2 seconds.
        group.alpha = 0;
        StartCoroutine(FadeInAni());
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutAni());
    }

    /// <summary>
    /// Alpha can overshoot 1 for one frame, which CanvasGroup accepts. Starting FadeOut stops this
    /// loop first.
    /// </summary>
    IEnumerator FadeInAni()
    {
        while (group.alpha < 1)
        {
            group.alpha += Time.deltaTime/_time;
            yield return null;
        }
    }

    IEnumerator FadeOutAni()
    {
        while (group.alpha > 0)
        {
            group.alpha -= Time.deltaTime / _time;
            yield return null;
        }
    }
}
