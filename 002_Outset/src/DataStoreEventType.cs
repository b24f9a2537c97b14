public enum DataStoreEventType
{
    /// <summary>
    /// Update is 0, the default.
    /// </summary>
    Update = 0,
    Delete = 1,
    // DataStore sends 0 for every replace, so an insert and a create are updates.
    Insert = 0,
    Create = 0,
}
