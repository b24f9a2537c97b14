using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text that is either raw (Text) or localised (Key); ReLoadText shows a keyed text again in the
/// current language.
/// </summary>
public class Label : MonoBehaviour
{
    private Text _text;
    private string _key;

    public Text OriginalText
    {
        get
        {
            if (_text == null)
            {
                _text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            }
            return _text;
        }
    }

    public string Key
    {
        set
        {
            _key = value;
            ReLoadText();
        }
    }

    public string Text
    {
        get { return OriginalText.text; }
        set
        {
            _key = null;
            OriginalText.text = value;
        }
    }

    public void ReLoadText()
    {
        if (_key != null)
        {
            OriginalText.text = Outset.Localization.Instance.GetText(_key);
        }
    }
}
