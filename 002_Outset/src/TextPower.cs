/*
 * Shows bonus text from a shared static pool: Open takes the first inactive TextPower in _text,
 * activates it and calls its Init, which after time seconds writes the localized "mp5" text, "+"
 * and the value. Descoryobj hides an entry, clears its text and restores its start position and
 * scale, so it can be reused.
 */
using UnityEngine;
using Outset;
using System.Collections.Generic;
using DG.Tweening;

public class TextPower : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; only entries whose GameObject is inactive are taken for reuse.
    /// </summary>
    public static List<TextPower> _text = new List<TextPower>();

    //使用过程中只需要用这两个

    float v;
    Vector3 v3 = new Vector3();
    public float time=2f;

    // Use this for initialization
    void Start ()
    {
        // Start position kept so Descoryobj can put the text back.
        v3 = transform.localPosition;

    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void Init(float value)
    {
        v = value;
        Invoke("OpenText",time);
    }

    void OpenText()
    {
        gameObject.SetActive(true);
        transform.GetComponent<UnityEngine.UI.Text>().text = Localization.Instance.GetText("mp5")+"+" + v;
    }

    public void Descoryobj()
    {
        gameObject.SetActive(false);
        transform.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
        transform.localPosition = v3;
        transform.localScale = Vector3.one;
    }

    public void Open(float value)
    {
        v = value;
        OpenText1();
    }

    //用这个
    void OpenText1()
    {               
        // If every pooled entry is active, nothing is shown and the value is dropped.
        for(int i=0;i< _text.Count;i++)
        {
            if (!_text[i].gameObject.activeSelf)
            {
                _text[i].gameObject.SetActive(true);
                _text[i].Init(v);
                break;
            }
        }
    }
	
}
