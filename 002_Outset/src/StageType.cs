/// <summary>
/// Stage kinds; Pass is the only one.
/// </summary>
public enum StageType
{
    Pass,
}
