// 装备  或  武器
public enum AccoutreType
{
    // 装备
    Equip = 0,
    // 武器
    weapon = 1,
}
