namespace SDK
{
    /// <summary>
    /// Adjust wrapper. Events are sent through AdjustEventKey.
    /// </summary>
    public abstract class AdjustSDK
    {
    }
}
