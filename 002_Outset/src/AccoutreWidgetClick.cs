/// <summary>
/// 装备Widget中 物品点击的回调
/// </summary>
public delegate void AccoutreWidgetClick(int id);
