/// <summary>
/// Paths shared by the loaders: DataPath is the hot-update data folder, the same one HUtils uses.
/// </summary>
public static class Util
{
    public static string DataPath
    {
        get { return FrameWork.HotUpdate.HUtils.DataPath; }
    }
}
