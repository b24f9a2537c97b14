// 装备  或  武器
public enum AccoutreType
{
    // 装备
    Equip = 0,
    equip = Equip,
    // 武器
    weapon = 1,
}
