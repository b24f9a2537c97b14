public enum DataStoreEventType
{
    /// <summary>
    /// Update is 0, the default.
    /// </summary>
    Update = 0,
    Delete = 1,
}
