/// <summary>
/// Request paths of the game server, and the stored procedure names sent to URL_EXEC_PLSQL.
/// </summary>
public class NetConfig
{
    public const string URL_LOGIN = "/login";
    public const string URL_LOGOUT = "/logout";
    public const string URL_GAMEDATA = "/gamedata";
    public const string URL_REFRESHUSERDATA = "/refreshuserdata";
    public const string URL_EXEC_PLSQL = "/execplsql";
    public const string URL_EXEC_PLSQL_SETUPLSHOMETRAIN = "setUpLsHomeTrain";
}
