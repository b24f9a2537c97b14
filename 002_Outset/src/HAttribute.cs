using UnityEngine;

/// <summary>
/// A bounded value of a unit (hit points, strike points, attack): the value always stays between
/// its minimum and maximum.
/// </summary>
public class HAttribute
{
    private float _min;
    private float _max;
    private float _value;
    private float _default;

    public void Init(float min, float max, float value, float defaultValue)
    {
        _min = min;
        _max = max;
        _default = defaultValue;
        Value = value;
    }

    public float Value
    {
        get { return _value; }
        set { _value = Mathf.Clamp(value, _min, _max); }
    }

    public float Max
    {
        get { return _max; }
    }

    public float Default
    {
        get { return _default; }
    }

    public float RealValue
    {
        get { return _value; }
    }

    // Share of the maximum, 0 when there is no maximum.
    public float PercentsValue
    {
        get { return _max > 0 ? _value / _max : 0f; }
    }

    // Adds the offset (negative to take away) and returns the new value.
    public float AddOffset(float offset)
    {
        Value = _value + offset;
        return _value;
    }

    public void SetMaxValue(float max)
    {
        _max = max;
        Value = _value;
    }

    public void SetMinValue(float min)
    {
        _min = min;
        Value = _value;
    }
}
