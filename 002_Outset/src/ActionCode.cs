/// <summary>
/// Keys of a service reply.
/// </summary>
public class ActionCode
{
    public const string ErrorCode = "ec";
    public const string ErrorMsg = "em";
    public const string Id = "id";
    public const string SyncClientData = "sync";
}
