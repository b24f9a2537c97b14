/// <summary>
/// The helicopter's driver; once disabled the helicopter counts as dead and falls.
/// </summary>
public class HelicopterMoveAgent : VehicleMoveAgent
{
    [System.NonSerialized]
    public bool dead;

    public override void Disable()
    {
        base.Disable();
        dead = true;
    }
}
