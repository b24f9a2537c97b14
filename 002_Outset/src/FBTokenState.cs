using UnityEngine;

public enum FBTokenState
{
    valid = 0,              // 状态正常
    invalid_popView = 1,	// 状态无效--未avtive 返回页面并弹框提示
    /// <summary>
    /// Values are explicit. The game side does not need to check invalid.
    /// </summary>
    invalid = 2,			// 状态无效--service上会自动设置FbLoginToken为NULL并重置FBLoginToken(FBLogin_GetToken_succ)， 游戏端不需要判断该状态
}
