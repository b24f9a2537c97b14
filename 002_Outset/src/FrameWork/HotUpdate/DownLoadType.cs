namespace FrameWork.HotUpdate
{
    /// <summary>
    /// What a MultiDownloader fetches.
    /// </summary>
    public enum DownLoadType
    {
        Chapter,
        Weapon,
    }
}
