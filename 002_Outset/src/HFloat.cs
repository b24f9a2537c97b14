/*
 * Wraps a float stored in an HFloatSlot, created on first access if missing, with implicit
 * conversions to and from float so it can stand in for one. A null HFloat converts to 0.
 */
using System;

public class HFloat
{
    private HFloatSlot _slot;

    private float Value
    {
        get
        {
            if (_slot == null)
                _slot = HFloatSlot.NewSlot();
            return _slot.Value;
        }
        set
        {
            if (_slot == null)
                _slot = HFloatSlot.NewSlot();
            _slot.Value = value;
        }
    }

    public static HFloat NewHFloat()
    {
        var hf = new HFloat();
        hf._slot = HFloatSlot.NewSlot();
        return hf;
    }

    /// <summary>
    /// Object.Equals is used instead of == here and below, since == on HFloat would call the
    /// overloaded operator and recurse.
    /// </summary>
    public static implicit operator float(HFloat v)
    {
        if (Object.Equals(v, null))
            return 0.0f;
        return v.Value;
    }

    public static implicit operator HFloat(float v)
    {
        var hf = new HFloat();
        hf.Value = v;
        return hf;
    }

    /// <summary>
    /// Two nulls are equal; a null and a non-null never are, whatever the value.
    /// </summary>
    public static bool operator ==(HFloat a, HFloat b)
    {
        if (Object.Equals(a, null) && Object.Equals(b, null))
            return true;
        return !Object.Equals(a, null) && !Object.Equals(b, null) && a.Value == b.Value;
    }

    public static bool operator !=(HFloat a, HFloat b)
    {
        if (Object.Equals(a, null) && Object.Equals(b, null))
            return false;
        return Object.Equals(a, null) || Object.Equals(b, null) || a.Value != b.Value;
    }

    /// <summary>
    /// Returns a new HFloat rather than changing v: with x = 2.5f, x++ leaves x holding a new
    /// instance with 3.5. A null operand yields 0.
    /// </summary>
    public static HFloat operator ++(HFloat v)
    {
        HFloat value = new HFloat();
        if (Object.Equals(v, null))
            value.Value = 0.0f;
        else
            value.Value = v.Value + 1.0f;
        return value;
    }

    public static HFloat operator --(HFloat v)
    {
        HFloat value = new HFloat();
        if (Object.Equals(v, null))
            value.Value = 0.0f;
        else
            value.Value = v.Value - 1.0f;
        return value;
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("{0}", Value);
    }
}
