/// <summary>
/// Plain data pairing a defense attribute with its owning ActionController.
/// </summary>
public class HDefender
{
    public HAttribute _defensePoint;

    public ActionController _owner;   
}
