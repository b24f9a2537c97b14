namespace SDK
{
    /// <summary>
    /// GameAnalytics wrapper. Design events are sent through GAEventKey.
    /// </summary>
    public abstract class GASDK
    {
        // hold-breath uses in the current stage, reported and reset at stage end
        public int HoldBreathCount = 0;

        public abstract void AddDesignEvents(string eventName, float eventValue);

        public abstract void AddBusinessEvents(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature);
    }
}
