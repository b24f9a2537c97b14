namespace FrameWork.HotUpdate
{
    /// <summary>
    /// How long ResMgr keeps a cached asset or bundle: Temp entries go with DisposeTempCache, Stable
    /// bundles only lose their AB mirror there, the others stay.
    /// </summary>
    public enum CacheType
    {
        Temp,
        Stable,
        Cache,
        NoCache,
        Normal,
        Permenant,
    }
}
