/// <summary>
/// Game functions that keep a player_module_status row; the id is the row's type.
/// </summary>
public class FunctionConfig
{
    public enum FuncId
    {
        Shop = 200,
    }
}
