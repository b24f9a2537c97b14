// 飞行 方式
public enum Flymode
{
    // 从开始到结束 飞行总时间  不定
    Time = 0,
    // 单个目标的飞行距离  不定
    Distace,
}
