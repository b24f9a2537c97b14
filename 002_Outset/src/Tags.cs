/// <summary>
/// Unity tags the battle code compares objects with.
/// </summary>
public static class Tags
{
    public const string unit_target = "unit_target";
}
