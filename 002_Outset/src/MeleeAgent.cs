using Outset;

/// <summary>
/// A bot that fights hand to hand: it runs to a melee point beside the player's bunker, holding
/// that point while it goes there and giving it back when the move is cancelled.
/// </summary>
public class MeleeAgent : AIBehaviorAgent
{
    private MeleeAttackPoint _currMeleeAttackPoint;

    public MeleeAttackPoint CurrMeleeAttackPoint
    {
        get { return _currMeleeAttackPoint; }
        set
        {
            ReleaseMeleePoint();
            _currMeleeAttackPoint = value;
            if (value != null)
            {
                value.WillBeUsed = true;
            }
        }
    }

    private void ReleaseMeleePoint()
    {
        if (_currMeleeAttackPoint != null)
        {
            _currMeleeAttackPoint.WillBeUsed = false;
            _currMeleeAttackPoint.Used = false;
        }
    }

    public override void OnCancleWillOccupyBunker()
    {
        base.OnCancleWillOccupyBunker();
        CurrMeleeAttackPoint = null;
    }

    public override void OnCancelMove()
    {
        base.OnCancelMove();
        CurrMeleeAttackPoint = null;
    }

    public override void OnDie(bool isSuicide = false)
    {
        CurrMeleeAttackPoint = null;
        base.OnDie(isSuicide);
    }
}
