/// <summary>
/// Language codes of push notifications.
/// </summary>
public class Lan
{
    public const string lan_en = "en";
}
