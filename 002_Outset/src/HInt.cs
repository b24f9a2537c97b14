/*
 * Wraps an int stored in an HIntSlot, created on first access if missing, with implicit
 * conversions to and from int; a null HInt converts to 0.
 */
using System;

public class HInt
{
    private HIntSlot _slot;

    private int Value
    {
        get
        {
            if (_slot == null)
                _slot = HIntSlot.NewSlot();
            return _slot.Value;
        }
        set
        {
            if (_slot == null)
                _slot = HIntSlot.NewSlot();
            _slot.Value = value;
        }
    }

    public static implicit operator int(HInt v)
    {
        // v != null goes through the overloaded != below, which returns true for a non-null v
        // compared with null and false for a null v, giving 0.
        if (v != null)
            return v.Value;
        return 0;
    }

    public static implicit operator HInt(int v)
    {
        HInt intValue = new HInt();
        intValue.Value = v;
        return intValue;
    }

    public static bool operator ==(HInt a, HInt b)
    {
        if (Object.Equals(a, null) && Object.Equals(b, null))
            return false;
        return !Object.Equals(a, null) && !Object.Equals(b, null) && a.Value == b.Value;
    }

    public static bool operator !=(HInt a, HInt b)
    {
        if (Object.Equals(a, null) && Object.Equals(b, null))
            return false;
        return Object.Equals(a, null) || Object.Equals(b, null) || a.Value != b.Value;
    }

    /// <summary>
    /// Unlike ++ and --, this changes a in place and returns the same object, so every reference to
    /// it sees the new value: with h = 5, h + 3 leaves h at 8. A null a gives a new HInt holding b.
    /// </summary>
    public static HInt operator +(HInt a, int b)
    {
        if (Object.Equals(a, null))
        {
            HInt intValue = new HInt();
            intValue.Value = b;
            return intValue;
        }
        a.Value += b;
        return a;
    }

    /// <summary>
    /// A null operand yields 0, not 1.
    /// </summary>
    public static HInt operator ++(HInt v)
    {
        HInt value = new HInt();
        if (Object.Equals(v, null))
            value.Value = 0;
        else
            value.Value = v.Value + 1;
        return value;
    }

    public static HInt operator --(HInt v)
    {
        HInt value = new HInt();
        if (Object.Equals(v, null))
            value.Value = 0;
        else
            value.Value = v.Value - 1;
        return value;
    }

    public static HInt NewHInt()
    {
        var hInt = new HInt();
        hInt._slot = HIntSlot.NewSlot();
        return hInt;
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
