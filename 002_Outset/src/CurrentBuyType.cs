/// <summary>
/// Purchase periods free, week, mouth and year, numbered 0 to 3.
/// </summary>
public enum CurrentBuyType
{
    free = 0,
    week = 1,
    mouth = 2,
    year = 3,
}
