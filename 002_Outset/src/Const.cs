/// <summary>
/// Root folder, under Resources, of the assets that ship as asset bundles.
/// </summary>
public class Const
{
    public const string ABPath = "ABPath/";
}
