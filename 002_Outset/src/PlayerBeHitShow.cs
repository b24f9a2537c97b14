/*
 * Shows hit overlays faded with AlphaTween. clawHit fades the at overlay, and JetHit fades one
 * tween and one bullet hole. HideAll sets every overlay to transparent but keeps their objects
 * active, so a later fade can show them. When beHit is true, Update clears the indexed overlays
 * after damageDuration.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerBeHitShow : MonoBehaviour
{
    [Tooltip("")]

    public AlphaTween[] tween;
    public AlphaTween[] Bulletholes;
    private int tweenindex;
    private int BulletholesIndex;

    private bool beHit;
    private float starTime;  //开始减血的时间，用于相隔一定长时间再次减血

    [Tooltip("伤害闪烁时间")]
    public float damageDuration = 0.5f;
   public AlphaTween at;
    void Awake()
    {
        HideAll();
    }

    private void Update()
    {
      
        // Clears only the tween and bullet hole at the current indices, plus at.
        if (beHit && Time.time - starTime > damageDuration)
        {
            beHit = false;
            tween[tweenindex].SetAlpha(0);
            Bulletholes[BulletholesIndex].SetAlpha(0);
            at.SetAlpha(0);
        }
    }
  
    public void clawHit()
    {
        at.FadeTo(1f, 0, damageDuration);
    }
    public void JetHit()
    {
        // The length checks keep the fixed indices 2 and 6 inside the arrays.
        if (tween.Length >= 3)
        {            
                tween[2].FadeTo(0.8f, 0, damageDuration);          
        }
        if(Bulletholes.Length >=7)
        {
            Bulletholes[6].FadeTo(0.8f, 0, damageDuration);
        }
    }

    public void HideAll()
    {
        foreach (var test in tween)
        {
            test.SetAlpha(0);
            test.gameObject.SetActive(true);
        }
        foreach (var test in Bulletholes)
        {
            test.SetAlpha(0);
            test.gameObject.SetActive(true);
        }
        at.SetAlpha(0);
        at.gameObject.SetActive(true);
       
    }
}
