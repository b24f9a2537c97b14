namespace SDK
{
    /// <summary>
    /// OneSignal push wrapper: schedules a local notification delay seconds from now.
    /// </summary>
    public abstract class OneSignalSDK
    {
        public abstract void PostNotification(string lan, string message, string title, long delay);
    }
}
