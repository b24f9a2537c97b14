/*
 * Shows a stat before and after an upgrade. Each Refresh method writes the current value into
 * _value1, then Check decides whether the arrow and _value2 appear. The next value is written only
 * when it is strictly greater, so an equal or lower value hides the arrow and leaves _value2
 * holding its old text. The methods differ only in which ConvertUtil formatter they call.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class UpgradeLabelExt : MonoBehaviour
{
    private enum LabelDataFormatType
    {
        IntFormat,
        FloatFormat,
        FloatMultiply100Format,
        PercentFormat,
        PercentMultiply100Format,
    }

    public Label _title;
    public Label _value1;
    public UnityEngine.UI.Image _arraw;
    public Label _value2;

    public void RefreshTitle(string title)
    {
        this._title.Text = title;
    }

    public void RefreshInt(int v1, int v2)
    {
        this._value1.Text = ConvertUtil.ConvertIntString(v1);

        if (Check(v1, v2))
            this._value2.Text = ConvertUtil.ConvertIntString(v2);
    }

    public void RefreshInt(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertIntString(v1);

        if (Check(v1, v2))
            this._value2.Text = ConvertUtil.ConvertIntString(v2);
    }

    public void RefreshFloat(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertFloatString(v1, false);
        if (Check(v1, v2)) 
            this._value2.Text = ConvertUtil.ConvertFloatString(v2, false);
    }

    public void RefreshFloatMultiply100(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertFloatStringMultiply100(v1, false);

        if (Check(v1, v2))
            this._value2.Text = ConvertUtil.ConvertFloatStringMultiply100(v2, false);
    }

    public void RefreshPercent(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertPercentString(v1, false);

        if (Check(v1, v2))
            this._value2.Text = ConvertUtil.ConvertPercentString(v2, false);
    }

    public void RefreshPercentMultiply100(float v1, float v2)
    {
        this._value1.Text = ConvertUtil.ConvertPercentStringMultiply100(v1, false);

        if (Check(v1, v2))
            this._value2.Text = ConvertUtil.ConvertPercentStringMultiply100(v2, false); 
    }

    /// <summary>
    /// Example: v1 10 and v2 12 show the arrow and return true, while v1 12 and v2 12 hide both and
    /// return false. Int callers are widened to float here, so ints beyond float precision compare
    /// after rounding.
    /// </summary>
    private bool Check(float v1, float v2)
    {
        if (v1 < v2)
        {
            this._value2.gameObject.SetActive(true);
            this._arraw.gameObject.SetActive(true);

            return true;
        }
        else
        {
            this._value2.gameObject.SetActive(false);
            this._arraw.gameObject.SetActive(false);

            return false;
        }
    }
}
