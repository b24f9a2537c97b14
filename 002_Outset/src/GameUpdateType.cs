/// <summary>
/// Update outcomes, from DontNeedUpdate at 0 to UpdateData at 3.
/// </summary>
public enum GameUpdateType
{
    DontNeedUpdate = 0,
    ForceUpgrade = 1,
    NormalUpgrade = 2,
    UpdateData = 3,
}
