/*
 * Pulses a UI Image without end. Start records the Image's original scale and alpha, then StartAni
 * scales it to MaxScalc times that scale and back while it fades to Alpha and back, each leg
 * taking _Time.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonAnimatorCtrl : MonoBehaviour
{
    private float curalpha;
    public float MaxScalc = 1;
    public float _Time = 1;
    public float Alpha = 0.5f;

    private Vector3 curscalc = Vector3.zero;


    // Use this for initialization
    void Start()
    {
        curscalc = transform.localScale;

        curalpha = transform.GetComponent<Image>().color.a;

        StartAni();
    }

    void StartAni()
    {
        transform.DOScale(MaxScalc * curscalc, _Time).OnComplete(() =>
        {
            transform.DOScale(curscalc, _Time);
        });
        transform.GetComponent<Image>().DOFade(Alpha, _Time).OnComplete(() =>
        {
            transform.GetComponent<Image>().DOFade(curalpha, _Time).OnComplete(() =>
            {
                // Only the fade chain restarts the loop, so one cycle lasts 2 × _Time.
                StartAni();
            });
        });

    }

    // Update is called once per frame
    void Update()
    {

    }
}
