/// <summary>
/// A spot beside a bunker where a melee bot stands to hit the player; it registers with its
/// bunker.
/// </summary>
public class MeleeAttackPoint : AIAttackPosition
{
    protected override void Awake()
    {
        base.Awake();
        if (bunker != null)
        {
            bunker.AddMeleeAttackPoint(this);
        }
    }
}
