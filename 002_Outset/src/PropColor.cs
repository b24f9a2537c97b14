/// <summary>
/// Prop color grades with uneven codes 1, 2, 3, 6 and 10.
/// </summary>
public enum PropColor
{
    White = 1,
    Green = 2,
    Blue = 3,
    Purple = 6,
    Orange = 10,
}
