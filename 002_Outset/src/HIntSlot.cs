/// <summary>
/// Keeps an int XORed with an HDataTypeFactory key in a ring of entries. Each write takes a fresh
/// key and moves to the next entry, wrapping to 0, and reads XOR back: 5 with key 3 is stored as 6,
/// and 6 ^ 3 is 5.
/// </summary>
public class HIntSlot
{
    private int[] _values;
    private int _xor_key;
    private int _index;
    public HIntSlot()
    {
        _values = new int[HDataTypeFactory.ValueArraySize];
        _index = HDataTypeFactory.RandomValueIndex % _values.Length;
    }

    public int Value
    {
        get
        {
            return _values[_index] ^ _xor_key;
        }
        set
        {
            _xor_key = HDataTypeFactory.IntXORKey;
            int next_index = _index + 1;
            if (next_index >= _values.Length)
                next_index = 0;
            _values[next_index] = value ^ _xor_key;
            _index = next_index;
        }
    }

    public static HIntSlot NewSlot()
    {
        return new HIntSlot();
    }
}
