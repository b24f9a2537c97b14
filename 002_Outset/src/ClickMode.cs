/// <summary>
/// Click modes Master, DaliyTask, BlackList and Reward, numbered 0 to 3.
/// </summary>
public enum ClickMode
{
    Master = 0,
    DaliyTask = 1,
    BlackList = 2,
    Reward = 3,
}
