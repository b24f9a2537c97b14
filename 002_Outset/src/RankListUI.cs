/*
 * Plays the RankShow or RankHide animation through the assigned UIAniAgent when the rank list
 * buttons are clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankListUI : WidgetBase
{
    [Header("----- Ani -----")]
    public UIAniAgent                       _aniAgent;



    public void OnRankListClickPop()
    {
        _aniAgent.Play("RankShow");
    }

    public void OnRankListClickPush()
    {
        _aniAgent.Play("RankHide");
    }
}
