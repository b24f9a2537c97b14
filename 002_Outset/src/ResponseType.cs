/*
 * HTTPRecordCache.IsExistRecord decides whether a request counts as recorded. The login, logout,
 * game-data and refresh-user-data URLs always do. The URL_EXEC_PLSQL URL does only when its
 * request log contains one of nine listed markers. Any other URL returns false. ResponseType
 * numbers Success, LogicError and SystemError as 0 to 2.
 */
using System;
//http请求数据记录
class HTTPRecordCache
{
    // 检测是否存在请求记录
    public static bool IsExistRecord(string url, string reqLog)
    {
        // url must not be null, because every branch calls url.Equals, which compares ordinally
        // and case-sensitively.
        bool isExist = false;
        // 登录请求
        if(url.Equals(NetConfig.URL_LOGIN))
        {
            isExist = true;
        }
        else if (url.Equals(NetConfig.URL_LOGOUT))
        {
            isExist = true;
        }
        else if( url.Equals(NetConfig.URL_GAMEDATA) )
        {
            isExist = true;
        }
        else if (url.Equals(NetConfig.URL_REFRESHUSERDATA))
        {
            isExist = true;
        }
        else if( url.Equals(NetConfig.URL_EXEC_PLSQL))
        {
            // reqLog is read only on this branch, where it must not be null. Contains matches
            // substrings case-sensitively, so a log holding buyFreeGoodsX also matches
            // buyFreeGoods.
            if(reqLog.Contains("updateUserLevelRMB"))
            {
                isExist = true;
            }
            else if(reqLog.Contains("buyMallGoodsWithDiamondCharge"))
            {
                isExist = true;
            }
            else if (reqLog.Contains("buyMallGoodsWithDiamondNormal"))
            {
                isExist = true;
            }
            else if(reqLog.Contains("buyFreeGoods"))
            {
                isExist = true;
            }
            else if(reqLog.Contains("bindOtherAccounts"))
            {
                isExist = true;
            }
            else if( reqLog.Contains("updateMainTaskStatus"))
            {
                isExist = true;
            }
            else if (reqLog.Contains("updateDailyTaskStatus"))
            {
                isExist = true;
            }
            else if(reqLog.Contains("closeLevelUpPopSwitch"))
            {
                isExist = true;
            }
            else if(reqLog.Contains(NetConfig.URL_EXEC_PLSQL_SETUPLSHOMETRAIN))
            {
                isExist = true;
            }
        }
        return isExist;
    }
}
public enum ResponseType
{
    /// <summary>
    /// 成功
    /// </summary>
    Success = 0,
    /// <summary>
    /// 逻辑错误
    /// </summary>
    LogicError = 1,
    /// <summary>
    /// 服务器通信 或 程序运行时异常错误
    /// </summary>
    SystemError = 2,

}
