/*
 * Counts the gold and element result labels up from zero. Start sets fixed targets and calls
 * ResultValueAnimation every 0.02 s. Each label rises by a sixtieth of its target until it reaches
 * it, and then shows the exact target. The repeating call runs until CanclAnimation cancels it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class WinAnimaiton : PageBase
{
    #region 变量
    public Animator ani;
    private float I_Exp = 0f;
    private float glod = 0f;
    private float element = 0f;
    public Label lib_glod;
    public Label lib_Exp;
    public Label lib_element;
    int i = 0;
    int a = 0;
    int b = 0;
    float s;
   
    #endregion
    private void Start()
    {
        I_Exp = 120;
        glod = 8000;
        element = 700;
        float b = 1 / glod;
        InvokeRepeating("ResultValueAnimation", 0.0f, 0.02f);
    }

    void ResultPlayStart_2(string name)
    {
        ani = this.GetComponent<Animator>();
        ani.Play(name);
    }

    void ResultPlayStart()
    {

    }

    void ResultValueAnimation()
    {
        ResultValueAnimationGlod();
        ResultValueAnimationElement();
    }
    void ResultValueAnimationGlod()
    {
        if(a < glod)
        {
            lib_glod.Text = a.ToString();
            // The cast comes before the integer division, so 8000 / 60 steps by 133, the label
            // reaches 8000 on about the 61st tick (about 1.2 s), and element steps by 11.
            a += (int)glod / (60);
        }
        else
        {
            lib_glod.Text = glod.ToString();
        }
    }
 
    void ResultValueAnimationElement()
   {
        if (i < element)
        {
            lib_element.Text = i.ToString();
            i += (int)element / (60);

        }
        else
        {
            lib_element.Text = element.ToString();
         }
    }

    void CanclAnimation()
    {
        CancelInvoke();
    }




    // Update is called once per frame
    void Update()
    {

    }
}
