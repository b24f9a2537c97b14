/// <summary>
/// Maps two animator layer names to the indices 0 and 1.
/// </summary>
public enum AnimatorLayer
{
    Base = 0,
    Layer1 = 1,
}
