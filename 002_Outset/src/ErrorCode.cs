/// <summary>
/// Reply codes ("ec") of the local services. Success is 0, as every literal success in the
/// services; the others match the literal codes the services use for the same case.
/// </summary>
public class ErrorCode
{
    public const int OK = 0;
    public const int RequestSucess = 0;
    public const int normal = 0;
    public const int DATA_ERROR = 10000;
    public const int missing_param = 10000;
    public const int RequestError = 10000;
    public const int USER_NOT_FOUND = 2;
    public const int PlayerNotExist = 2;
    public const int no_allow = 3;
    public const int data_no_find = 4;
    public const int NO_FIND_THIS_ACHIEVE = 301;
    public const int ACHIEVE_NOT_FINISH = 302;
    public const int ACHIEVE_HAS_GET = 303;
    public const int ACHIEVE_DATA_HAS_LOCKED = 304;
    public const int SKILL_HAS_EQUIP = 402;
    public const int SKILL_NOT_ENOUGH = 403;
    public const int NO_SET_THIS_DECORATION = 501;
    public const int DBOperatorFail = 600;
    public const int PropUseOut = 702;
}
