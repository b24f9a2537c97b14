namespace SDK
{
    /// <summary>
    /// Language codes of push notifications.
    /// </summary>
    public static class Lan
    {
        public const string lan_en = "en";
    }
}
