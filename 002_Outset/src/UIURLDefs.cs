/// <summary>
/// Holds the request paths for server calls as static strings, grouped by feature. Each path is a
/// fragment beginning with a slash, not a full address.
/// </summary>
public class UIURLDefs
{

    #region[人物相关]

    //更换激活人物
    public static string PlayerSelect = "/player/select";
    //锁定/解锁武器
    public static string WeaponLock = "/weapon/lock";
    //使用皮肤（传空表示卸下皮肤）
    public static string PlayerSkin = "/player/skin";

    #endregion

    #region【副本相关】

    //进入关卡
    public static string StageStart = "/stage/start";

    #endregion

    #region【获取网络时间相关】

    /// <summary>
    /// Unlike the other paths, this one begins with an upper-case segment.
    /// </summary>
    public static string GetNetTime = "/ServerTime";

    #endregion

    #region【道具相关】

    //使用道具
    public static string UseItem = "/useItem";
    //出售道具
    public static string SellItem = "/item/sell";

    #endregion

    #region【商店相关】

    //获取商店列表
    public static string ShopList = "/shop/list";
    //商城刷新
    public static string DailyRefresh = "/shop/refresh";

    #endregion

    #region【装备相关】

    //武器装备升级
    public static string EquipUpgrade = "/equip/upgrade";

    /// <summary>
    /// Adds an extra /lansq prefix to the upgrade path, so it is a different route from
    /// EquipUpgrade and not an alias of it.
    /// </summary>
    public static string EquipUpgradeLansq = "/lansq/equip/upgrade";

    #endregion

    #region【充值相关】

    //充值验证
    public static string RechargeVerify = "/recharge/verify";

    #endregion

    #region【生存模式相关】
    //生存模式重置
    public static string StageReset = "/stage/reset";
    //每日打卡
    public static string DailySign = "/player/sign";

    //每日补签
    public static string DailyResig = "/player/resig";

    //每日当今获得
    public static string DailySignAcc = "/player/sign/acc";

    public static string PlayerN7Sign = "/player/n7sign";
    #endregion

    #region 【主线任务相关】

    /// <summary>
    /// The main-task award path sits under /task/main, separate from the achievement award path
    /// below.
    /// </summary>
    public static string MainAward = "/task/main/award";

    #endregion

    #region【成就相关】

    //主界面成就领取
    public static string AchiveAward = "/achive/award";

    #endregion

}
