/// <summary>
/// Seat choices: AUTO is 0, LEFT is 1 and RIGHT is 2.
/// </summary>
public enum SeatType
{
    AUTO = 0,
    LEFT = 1,
    RIGHT = 2,
}
