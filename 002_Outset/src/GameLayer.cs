/// <summary>
/// Physics layers a shot can hit; Human, AI and Item are the Hero, Enemy and drops layers of Layer.
/// </summary>
public enum GameLayer
{
    Human = 9,
    AI = 14,
    Bunker = 16,
    Item = 17,
}
