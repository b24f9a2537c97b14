/// <summary>
/// Reply codes of the login and daily-task services.
/// </summary>
public class GameErrorCode
{
    public const int SUCCESS = 0;
    public const int USER_NOT_EXIST = 2;
    public const int RECORD_NOT_EXIST = 1001;
    public const int PARAM_LACK = 10000;
}
