/*
 * Fades a page in. Start makes the bg images and all child images and texts transparent, then
 * fades every bg to 0.95. When the first bg finishes, the remaining images and all texts fade to
 * full. Start sets b, so every later OnEnable replays the whole sequence.
 */
using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PageAnimator : MonoBehaviour
{
    
    public Image[] bg;

    /// <summary>
    /// Re-captured on every run from this object and its active children.
    /// </summary>
    private Image[] infoicon;

    private Text[] infotext;

    private bool b;

    private float time = 0.5f;

    void Start()
    {
        for (int i = 0; i < bg.Length; i++)
        {
            // A zero-duration fade sets the bg alpha at once, so the fade-in always starts from
            // transparent.
            bg[i].DOFade(0f, 0f);
        }     

        infoicon = transform.GetComponentsInChildren<Image>();
        infotext = transform.GetComponentsInChildren<Text>();

        for (int i = 0; i < infoicon.Length; i++)
        {
            // The two named images keep their current alpha here, but unless they are in bg they
            // still fade to 1 later.
            if (infoicon[i].name != "dikuang2" && infoicon[i].name != "dikuang1")
            {
                Color color = infoicon[i].color;
                color.a = 0;
                infoicon[i].color = color;
            }         
        }

        for (int i = 0; i < infotext.Length; i++)
        {
            Color color = infotext[i].color;
            color.a = 0;
            infotext[i].color = color;
        }

        for (int i = 0; i < bg.Length; i++)
        {
            if (i == 0)
            {
                // Only bg[0] triggers the child fade, so an empty bg leaves images and texts
                // invisible.
                bg[i].DOFade(0.95f, time).OnComplete(()=>
                {  

                    // Bg images are filtered out so they stay at 0.95 instead of being faded to 1.
                    infoicon = getimage(infoicon,bg);
                    for (int j = 0; j < infoicon.Length; j++)
                    {
                        infoicon[j].DOFade(1f, time);
                    }

                    for (int j = 0; j < infotext.Length; j++)
                    {
                        infotext[j].DOFade(1f, time);
                    }

                });
            }
            else
            {
                bg[i].DOFade(0.95f, time);
            }
                
        }

        b = true;
    }

    /// <summary>
    /// On the first enable b is still false because OnEnable runs before Start, so the sequence
    /// runs only once then.
    /// </summary>
    void OnEnable()
    {
        if(b)
        Start();
        
    }

    /// <summary>
    /// Returns values without any element also found in value2, keeping order. For example, [A, B,
    /// C] and [B] give [A, C].
    /// </summary>
    public Image[] getimage(Image[] values,Image[] value2)
    {
        List<Image> valuelist = new List<Image>();
        List<Image> valuelist2 = new List<Image>();
        List<Image> valuelist3 = new List<Image>();

        for (int i = 0; i < values.Length; i++)
        {
            valuelist.Add(values[i]);
        }

        for (int i = 0; i < value2.Length; i++)
        {
            valuelist2.Add(value2[i]);
        }


        for (int i = 0; i < valuelist.Count; i++)
        {
            for (int j = 0; j < valuelist2.Count; j++)
            {
                if (valuelist[i] == valuelist2[j])
                {
                    valuelist3.Add(valuelist[i]);                 
                }
            }
        }

        for (int i = 0; i < valuelist3.Count; i++)
        {
            valuelist.Remove(valuelist3[i]);
        }

        return valuelist.ToArray();
    }

    void Update()
    {
		
	}
    
}
