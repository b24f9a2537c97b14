/*
 * Loops a frame animation on the attached Image while enabled, showing each sprite for Speed
 * seconds and pausing WaiteTime after the last one before starting over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TextAnimatorCtrl : MonoBehaviour
{
    public Sprite[] sprites;
    Image image;
    public float Speed=0.05f;
    public float WaiteTime=1f;

    void OnEnable()
    {
        image = GetComponent<Image>();
        StartCoroutine(StartAni());
    }
    IEnumerator StartAni()
    {
        for(int i=0;i<sprites.Length;i++)
        {
            image.sprite = sprites[i];
            yield return new WaitForSeconds(Speed);
        }
        yield return new WaitForSeconds(WaiteTime);
        // Repeats by starting a fresh coroutine; with an empty sprites array each cycle is only
        // the WaiteTime pause.
        StartCoroutine(StartAni());
    }

    // Update is called once per frame
	void Update ()
    {
	
	}
}
