/// <summary>
/// Decoration slots HAT and MASK, fixed at 2 and 3.
/// </summary>
public enum DecorationType
{
    HAT = 2,
    MASK = 3,
}
