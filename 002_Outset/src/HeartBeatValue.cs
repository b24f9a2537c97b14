/*
 * Animates a counter on four Text elements. It counts up from a start value to a target, then back
 * down to 1. HeartBeat sets the start, target and step count and switches on the upward phase.
 * Update then advances one step at most every Rate seconds; once target is matched, or 100 is
 * reached, it switches to a downward phase that steps once per Rest seconds. HeartText4 and
 * HeartText1 carry the ones digit, and HeartText3 and HeartText2 the tens digit. In each pair the
 * first shows the new digit at once, and the second only when its DOTween hop up by 20 units
 * completes; both then snap back down.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeartBeatValue : MonoBehaviour
{
    public Text HeartText1;
    public Text HeartText2;
    public Text HeartText3;
    public Text HeartText4;
    /// <summary>
    /// Value being shown, changed by exactly one on each tick in either phase.
    /// </summary>
    int current;
    int target;
    /// <summary>
    /// Upward step count, target minus start; when target is not above start this is zero or
    /// negative and the upward loop never runs.
    /// </summary>
    int num;
    /// <summary>
    /// True while the upward phase runs.
    /// </summary>
    bool Open;
    /// <summary>
    /// Lets each tick change current only once: cleared right after the change, set again once that
    /// value's digit tweens have been started.
    /// </summary>
    bool sw;
    /// <summary>
    /// True while the downward phase runs.
    /// </summary>
    bool on;
    /// <summary>
    /// Time.time after which the next upward step may run.
    /// </summary>
    float next;
    public float Rate=0.05f;
    /// <summary>
    /// Time.time after which the next downward step may run.
    /// </summary>
    float time = 0;
    public float Rest = 1f;
    /// <summary>
    /// Set in Awake to the most recently woken instance, for static access.
    /// </summary>
    public static HeartBeatValue instance;
    public  void Awake()
    {

        instance = this;
    }
	/// <summary>
	/// Starts the upward phase; HeartBeatOver is truncated, so 13.9 targets 13, and sw is set so
	/// the first tick increments.
	/// </summary>
	public void HeartBeat(int HeartBeatStart,float HeartBeatOver)
    {
        current = HeartBeatStart;
        target = (int)HeartBeatOver;
        num = target - current;
        Open = true;
        sw = true;
    }
    void Update()
    {
        if (Open)
        {
            // Runs num passes in one frame, but the first pass that steps moves next past
            // Time.time, so with a positive Rate later passes in that frame fail the time check
            // and current rises at most one step per frame.
            for (int i = 0; i < num; i++)
            {
                // At 99 or more the upward phase is switched off, though the rest of this frame's
                // loop still runs.
                if (current >= 99)
                {
                    Open = false;
                }
                // A current of 0 or below never enters here, so such a start shows and counts
                // nothing.
                if (current >= 1 && current <= 99)
                {
                    if (Time.time > next)
                    {
                        next = Time.time + Rate;
                        if (sw)
                        {
                            current += 1;
                            sw = false;
                        }
                        // Ones digit only: for 37, HeartText4 shows 7 at once, while HeartText1
                        // hops up over 0.01 s and takes the 7 on completion; both then return with
                        // a zero-length tween.
                        if (current%10!=0)
                        {
                            int c = current % 10;                    
                            HeartText4.text = c.ToString();                          
                            HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y + 20, .01f).OnComplete(() => { HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y - 20, 0f); });
                            HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y + 20, .01f).OnComplete(() => { HeartText1.text = c.ToString(); HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y - 20, 0f); });
                            sw = true;                    
                        }
                        // On a multiple of ten both digits roll: 40 writes tens 4 to HeartText3
                        // and HeartText2 and ones 0 to HeartText4 and HeartText1.
                        if (current%10==0)
                        {
                            int d = current / 10;
                            int c = current % 10;
                            HeartText3.text = d.ToString();
                            HeartText3.transform.DOLocalMoveY(HeartText3.transform.localPosition.y + 20,.01f).OnComplete(() => { HeartText3.transform.DOLocalMoveY(HeartText3.transform.localPosition.y - 20, 0f); });
                            HeartText2.transform.DOLocalMoveY(HeartText2.transform.localPosition.y + 20,.01f).OnComplete(() => { HeartText2.text = d.ToString(); HeartText2.transform.DOLocalMoveY(HeartText2.transform.localPosition.y - 20, 0f); });
                            HeartText4.text = c.ToString();
                            HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y + 20, .01f).OnComplete(() => { HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y - 20, 0f); });
                            HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y + 20, .01f).OnComplete(() => { HeartText1.text = c.ToString(); HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y - 20, 0f); });                    
                            sw = true;
                        }
                    }
                    // Counting up stops, and counting down starts, when current reaches target.
                    // For example start 1 and target 13 gives num 12, so it stops at 13.
                    if (current == target)
                    {
                        Open = false;
                        on = true;
                    }
                    else
                    {
                        // Cleared on every unmatched pass so the countdown waits until target is
                        // matched.
                        on = false;
                    }
                }
            }
        }
        // A value of 100 or more switches on the countdown whether or not it matched target.
        if (current >= 100)
        {
            on = true;
        }
        if (on)
        {
            // Downward steps are Rest seconds apart and use 0.5 s hops instead of 0.01 s.
            if (Time.time > time)
            {
                time = Time.time + Rest;
                if (sw)
                {
                    current -= 1;
                    sw = false;
                }
                if (current%10!=0)
                {
                    
                        int c = current % 10;               
                        HeartText4.text = c.ToString();                 
                        HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y - 20, 0f); });
                        HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText1.text = c.ToString(); HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y - 20, 0f); });                
                    sw = true;
                }
                // At a multiple of ten only the ones digit, 0, is redrawn; the tens digit changes
                // on the next step, when the value ends in 9.
                if (current%10==0)
                {                  
                        int c = current % 10;                   
                        HeartText4.text = c.ToString();                    
                        HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y - 20, 0f); });
                        HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText1.text = c.ToString(); HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y - 20, 0f); });
                    sw = true;
                }
                // Crossing down a ten, say 20 to 19, redraws tens as 1 and ones as 9; for 9 itself
                // HeartText2 is cleared instead of showing a tens digit.
                if (current%10==9)
                {

                    int d = current / 10;
                    int c = current % 10;
                    if (current < 10)
                    {
                        HeartText2.text = null;
                    }
                    else
                    {
                        HeartText3.text = d.ToString();
                        HeartText3.transform.DOLocalMoveY(HeartText3.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText3.transform.DOLocalMoveY(HeartText3.transform.localPosition.y - 20, 0f); });
                        HeartText2.transform.DOLocalMoveY(HeartText2.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText2.text = d.ToString(); HeartText2.transform.DOLocalMoveY(HeartText2.transform.localPosition.y - 20, 0f); });
                    }
                    HeartText4.text = c.ToString();
                    HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText4.transform.DOLocalMoveY(HeartText4.transform.localPosition.y - 20, 0f); });
                    HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y + 20, .5f).OnComplete(() => { HeartText1.text = c.ToString(); HeartText1.transform.DOLocalMoveY(HeartText1.transform.localPosition.y - 20, 0f); });              
                    sw = true;
                }
                // Countdown ends at 1: target 13 counts down from 13 and stops after twelve steps.
                if (current <= 1)
                {
                    on = false;
                }
            }
        }
    }
}
