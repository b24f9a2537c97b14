/// <summary>
/// Bullet kinds: None is 0, Warhead is 1 and Bomb is 2.
/// </summary>
public enum BulletType
{
    None = 0,
    Warhead = 1,
    Bomb = 2,
}
