/*
 * Keeps a float encoded with an HDataTypeFactory byte key in a ring of uint entries. Each write
 * takes a fresh key, encodes into the next entry (wrapping to 0) and moves there; reads decode the
 * current entry.
 */
using UnityEngine;

public class HFloatSlot
{
    uint[] _value;
    byte _xor_key;
    int _index;
    public HFloatSlot()
    {
        _value = new uint[HDataTypeFactory.ValueArraySize];
        _index = HDataTypeFactory.RandomValueIndex % _value.Length;
    }
    public float Value
    {
        get {
            return HDataTypeFactory.GetFloatDecValue(_value[_index], _xor_key);
        }
        set {
            _xor_key = HDataTypeFactory.ByteXORKey;
            int next_index = _index + 1;
            if (next_index == _value.Length)
                next_index = 0;
            _value[next_index] = (uint)HDataTypeFactory.GetFloatEncValue(value, _xor_key);
            _index = next_index;
        }
    }
    public static HFloatSlot NewSlot()
    {
        return new HFloatSlot();
    }
}
