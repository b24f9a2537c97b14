/// <summary>
/// Two sizing modes: AutoWidth is 0 and AutoHeight is 1.
/// </summary>
public enum AutoSizeType
{
    AutoWidth = 0,
    AutoHeight = 1,
}
