/// <summary>
/// Equipment slots, 1-based; the equips arrays take the value minus 1.
/// </summary>
public enum EquipmentType
{
    Helmet = 1,
    Vest,
    Uniform,
    Boot,
    Glove,
}
