/*
 * Drives the red damage overlay and the low-health warning. OnPlayerHpChange is the entry point.
 * On damage it flashes the tween, triggers the claw-hit overlay and may enter the low-health
 * state, which Update then fades again every lowHealthChangeTime. HpRed's alpha tracks the share
 * of health lost. From Start onward, a coroutine scales HpRed up and back down without end.
 */
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HealthIndicator : MonoBehaviour
{
    [Tooltip("贫血百分比")]
    public float lowHealthPercent = 30f;
    [Tooltip("贫血闪烁时间")]
    public float lowHealthChangeTime = 0.6f;
    [Tooltip("伤害闪烁时间")]
    public float damageDuration = 0.5f;


    public AlphaTween tween;

    private bool isLowHealth;

    private bool beHit;
    /// <summary>
    /// Shared by the low-health and hit timers; each damage event restarts both.
    /// </summary>
    private float startTime;  //开始减血的时间，用于相隔一定长时间再次减血
    public Image healthImage;
    public Image HpRed;


    private float a = 100f;
   private int b = 100;
    public float MaxScale = 1.5f;
    public float MinScale = 1f;
    public float ChangeScaleTime = 1f;
    // Use this for initialization
    void Awake()
    {
        HideAll();
    }

    private void Update()
    {
        // Fades again from 0.8 each period for as long as health stays low.
        if (isLowHealth && Time.time - startTime > lowHealthChangeTime)
        {
            startTime = Time.time;
            tween.FadeTo(0.8f, 0, lowHealthChangeTime);
        }

        if (beHit && Time.time - startTime > damageDuration)
        {
            beHit = false;
            tween.SetAlpha(0);
        }
    }

    private void Start()
    {
         StartCoroutine(Breathing());
    }
    IEnumerator Breathing()
    {
        while (true)
        {
            ShowBreathing();
            // Waits for the grow and shrink tweens, each ChangeScaleTime long, to finish before
            // starting again; with the default that is 2.05 seconds.
            yield return new WaitForSeconds(ChangeScaleTime * 2 + 0.05f);
        }
    }
    private void ShowBreathing()
    {


        HpRed.enabled = true;
        HpRed.transform.DOScale(MaxScale, ChangeScaleTime).OnComplete(() =>
        {
            HpRed.transform.DOScale(MinScale, ChangeScaleTime).OnComplete(() =>
            {
                return;
            });

        });
    }

    public void OnPlayerHpChange(float curHp, int totalHp, int delta)
    {
        // Health as a percentage; 25 of 100 gives 25, which is at or below the default 30 and so
        // counts as low.
        float per = curHp * 100 / totalHp;
        if (delta < 0)
        {
            startTime = Time.time;
            if (per <= lowHealthPercent)
            {
                if (!isLowHealth)
                {
                    isLowHealth = true;
                    if (ActorManager.Instance.LocalPlayer._aiAgent._sndEffect != null)
                    {
                        ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayHeartBeat();
                    }
                    beHit = false;
                    tween.FadeTo(0.8f, 0, lowHealthChangeTime);
                }
            }
            beHit = true;
            tween.FadeTo(0.8f, 0, damageDuration);

            PVEUIManager.Instance.indicator.playerBeHitShow.clawHit();
        }
        else
        {

            // Only healing above the threshold or dying clears the low-health state; further
            // damage never does.
            if (per > lowHealthPercent) { isLowHealth = false; }
        }

        if (curHp <= 0) { isLowHealth = false; }
        if (HpRed != null)
        {
            // Needs a CanvasGroup on HpRed. At 40 of 100 HP the alpha is (1 - 0.4) * 0.5 = 0.3.
            HpRed.GetComponent<CanvasGroup>().alpha = (1 - curHp / totalHp) * 0.5f;
            // Plays the injured sound on every change at or below 70%, heals included.
            if(curHp/totalHp <= 0.7f && ActorManager.Instance.LocalPlayer._aiAgent._sndEffect != null)
            {
                ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayInjured();
            }
        }
    }

    public void OnGameEnd()
    {
    }

    public void HideAll()
    {
        healthImage.gameObject.SetActive(true);
        tween.SetAlpha(0);
    }
}
