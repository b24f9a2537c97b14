/// <summary>
/// Sign7 modes: show is 0 and cliam is 1.
/// </summary>
public enum Sign7Mode
{
    show = 0,
    cliam = 1,
}
