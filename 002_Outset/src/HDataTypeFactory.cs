using System;

/// <summary>
/// Keys and codecs of the slot values (HFloatSlot, HIntSlot) that keep numbers XOR-scrambled in
/// memory; every read of a key gives a fresh random one.
/// </summary>
public static class HDataTypeFactory
{
    private static readonly Random _random = new Random();

    public const int ValueArraySize = 4;

    public static int RandomValueIndex
    {
        get { return _random.Next(ValueArraySize); }
    }

    public static byte ByteXORKey
    {
        get { return (byte)_random.Next(1, 256); }
    }

    public static int IntXORKey
    {
        get { return _random.Next(1, int.MaxValue); }
    }

    // The float's bits XOR the key repeated in each byte.
    public static uint GetFloatEncValue(float value, byte key)
    {
        return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0) ^ Spread(key);
    }

    public static float GetFloatDecValue(uint value, byte key)
    {
        return BitConverter.ToSingle(BitConverter.GetBytes(value ^ Spread(key)), 0);
    }

    private static uint Spread(byte key)
    {
        return (uint)(key | key << 8 | key << 16 | key << 24);
    }
}
