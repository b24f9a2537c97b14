/// <summary>
///  用于设置权重
/// </summary>
public delegate void ItemWeightClick(int id);
