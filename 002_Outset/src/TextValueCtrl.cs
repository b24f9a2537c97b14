/*
 * Coroutine counts the Text up from 0 to target, one step per frame, writing info and the value
 * each time. The step is target/100, at least 1: target 250 steps by 2 over 125 frames, clamped so
 * the last value is exactly target. A target of 0 or below writes nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextValueCtrl : MonoBehaviour {

    private Text _text;
    private int value;
    public string info = "+";

    private bool IsChange = true;

    IEnumerator StartChange(int target)
    {
        int temp = 0;
        int yuzhi = target / 100;
        if (yuzhi < 1)
        {
            yuzhi = 1;
        }
        while (temp < target)
        {
            temp += yuzhi;
            if (temp > target)
            {
                temp = target;
            }
            _text.text = info + temp;
            yield return new WaitForEndOfFrame();
        }
    }
}
