/// <summary>
/// Notification message codes 1, 2, 4 and 10.
/// </summary>
public enum NotifyMsgType
{
    PvpInviteFriend = 1,
    GvEInviteFriend = 2,
    SyncData = 4,
    Chat = 10,
}
