/// <summary>
/// Collects the string keys that name UI events, grouped under comments for the page or widget
/// involved. Each key is a public static string passed to the event dispatcher, as
/// AchievementPopPage does with its close key. Most values repeat the field name exactly, but some
/// differ in case, so a field name and its value are not interchangeable as text. The fields are
/// writable rather than constant, so a value reassigned at runtime changes the key for every later
/// registration and raise that reads it.
/// </summary>
public class UIEventKeyDef
{
    // EnterPage
    public static string UI_EnterPage_EnterGame = "UI_EnterPage_EnterGame";

    //SurvivalModePage
    public static string SurvivalModePage_EnterBatter = "SurvivalModePage_EnterBatter";

    //GameMianPage
    public static string UI_GameMianPage_RefreshUI = "UI_GameMianPage_RefreshUI";

    public static string UI_Chat_Move = "UI_Chat_Move"; //聊天输入框

	//切换到下一章
	public static string UI_Chapter_Change = "UI_Chapter_Change"; // param:int new chapter
	public static string UI_BossLevel_Change = "UI_BossLevel_Change"; // param:int new boss level

	//OSSLP (OnSurvivalScreenLevelPage)
	public static string UI_OSSLP_ChapterChangeAniCompleted = "UI_OSSLP_ChapterChangeAniCompleted";

	//ChangeWeaponPage
	public static string UI_ChangeWeapon_info = "UI_ChangeWeapon_info";

	//ChangeWeaponElement
	public static string UI_CWE_WeaponSelected = "UI_CWE_WeaponSelected"; //param: IntKey_Weapon
	public static string UI_CWE_SubWeaponSelected = "UI_CWE_SubWeaponSelected";
	public static string UI_CWE_ChangeSecondWeapon = "UI_CWE_ChangeSecondWeapon";

	// EnterPage相关
	public static string UI_EP_ChangeTime = "UI_EP_ChangeTime";
	public static string UI_EP_NormalLoginSucc = "UI_EP_NormalLoginSucc";
	public static string UI_EP_ServerSelected = "UI_EP_ServerSelected";
	public static string UI_EP_RedatomsLogin = "UI_EP_RedatomsLogin";

	//SurvivalLevelPage
	public static string UI_SLP_ChapterChanging = "UI_SLP_ChapterChanging";
	/// <summary>
	/// This value is distinct from UI_OSSLP_ChapterChangeAniCompleted above, so raising one key
	/// does not use the other's string.
	/// </summary>
	public static string UI_SLP_ChapterChangeAniCompleted = "UI_SLP_ChapterChangeAniCompleted";
	public static string UI_SLP_ChapterChanged = "UI_SLP_ChapterChanged"; //param: index of new chapter
	public static string UI_SLP_LevelSelected = "UI_SLP_LevelSelected";
	public static string UI_SLP_ChapterTypeChanged = "UI_SLP_ChapterTypeChanged";

	//ShopPropPage
	public static string UI_SPPP_SellSuccess = "UI_SPPP_SellSuccess";

	//MSClickedItemLogic
	public static string UI_MSClicked_ClickChanged = "UI_MSClicked_ClickChanged";

	//ComponentExchangePageLogic
	public static string UI_CEPP_ExchangeWeaponSelected = "UI_CEPP_ExchangeWeaponSelected";
	public static string UI_CEPP_ComponentTypeChanged = "UI_CEPP_ComponentTypeChanged";
	public static string UI_CEPP_ExchangeWeaponCompleted = "UI_CEPP_ExchangeWeaponCompleted";

	//WeaponInfoShow
	public static string UI_WIS_ItemSelected = "UI_WIS_ItemSelected";

	//MysticalRefreshPageLogic
	public static string UI_MRP_Refresh = "UI_MRP_Refresh";

	//ShopPageLogic
	public static string UI_SP_SubPageParamChanged = "UI_SP_SubPageParamChanged";

	//FineWeaponBuyWin
	public static string UI_SP_FineWeapon_Buy_OneOrTen = "UI_SP_FineWeapon_Buy_OneOrTen";
	/// <summary>
	/// The success key has its own value, separate from the purchase key above, so the request and
	/// its result are named by different strings.
	/// </summary>
	public static string UI_SP_FineWeapon_Buy_OneOrTen_Succ = "UI_SP_FineWeapon_Buy_OneOrTen_Succ";

	//StoreTypeShopPageCell
	public static string UI_SP_StoreItemSoldOut = "UI_SP_StoreItemSoldOut"; //param. 物品类型

	//StoreTypeShopPage
	public static string UI_SP_DailyGoodsEmpty = "UI_SP_DailyGoodsEmpty";
	public static string UI_SP_DailyGoodsRefresh = "UI_SP_DailyGoodsRefresh";
	public static string UI_SP_BuyGoods = "UI_SP_BuyGoods";

	#region 货币系统
	//MoneyInfoBorad
	public static string UI_MONEY_REFRESH = "UI_Money_Refresh";
	#endregion

	#region 物品系统
	//Item
	public static string UI_Item_Click = "UI_Item_Click";
    #endregion

    #region 签到系统
    //DailySignPage
    public static string UI_DAILY_SIGN = "UI_Daily_sign";
    /// <summary>
    /// As with UI_DAILY_SIGN above, the value's case differs from the upper-case field name, so the
    /// name and the string are not the same text.
    /// </summary>
    public static string UI_TOTAL_SIGN = "UI_Total_sign";
    #endregion

    /// <summary>
    /// The value is written in mixed case while the field name is upper case.
    /// </summary>
    public static string UI_ANNOUNCE_CLICK = "UI_Announce_Click";

    //MallPopPage
    public static string UI_MP_PopPage_Close = "UI_MP_PopPage_Close";

	//ShowGetWeaponPage
	public static string UI_SGWPP_ShowWeaponEnd = "UI_SGWPP_ShowWeaponEnd";

	//TopMenuWidget
	public static string UI_Click_Back_Key = "UI_Click_Back_Key";

	//SideListWidget
	public static string UI_Show_nav_arrow = "UI_Show_nav_arrow";

	//PopPageBase
	public static string UI_PopPage_Destory = "UI_PopPage_Destory";

	//DailyAchievementWin
	public static string UI_DAW_AchiveAward = "UI_DAW_AchiveAward";
	/// <summary>
	/// AchievementPopPage registers for this key in OnAwake and closes itself when it is raised.
	/// </summary>
	public static string UI_DAW_AchiveAward_Close = "UI_DAW_AchiveAward_Close";

	//TaskMainWidget
	public static string UI_TMW_ClickBack = "UI_TMW_ClickBack";

	//WeaponSystemPage
	public static string UI_WeaponSystem_OnWeaponbtnClick = "UI_WeaponSystem_OnWeaponbtnClick";

	//WeaponBtnType
	public static string UI_WeaponBg = "UI_WeaponBg";
	public static string UI_ChangeWeaponBg = "UI_ChangeWeaponBg";

	//WeaponSysetmPage,back to enterPage
	public static string UI_WeaponSystem_Back = "UI_WeaponSystem_Back";

	//WeaponPartPageType
	public static string UI_WeaponPartInfoUpgrade = "UI_WeaponPartInfoUpgrade";


    public static string UI_DailyTask_Red = "UI_DailyTask_Red";

    //NavigationArrow
    public static string UI_Time_Show = "UI_Time_Show";
    public static string UI_Time_Complete_Remove = "UI_Time_Complete_Remove";   //参数 小图标时间结束消除markbutton
    /// <summary>
    /// The upgrade timing keys hold values distinct from UI_Time_Show above, so each names a
    /// separate event.
    /// </summary>
    public static string UI_Upgrade_Time_Show = "UI_Upgrade_Time_Show";
    public static string UI_Upgrade_TimeComplete_Show = "UI_Upgrade_TimeComplete_Show";
    public static string UI_Advertising_Time_Show = "UI_Advertising_Time_Show";

    // Setting
    public static string UI_Setting_Login = "UI_Setting_Login";
    //HeroPropState
    public static string UI_DisplayWeapon_Refresh = "UI_DisplayWeapon_Refresh";

    //MissionPage
    public static string UI_MissionPage_BuyGoldSuccess= "UI_MissionPage_BuyGoldSuccess";
    public static string UI_MissionPage_RrefreshUI = "UI_MissionPage_RrefreshUI";

    public static string UI_VIPCARD_SUCCESS = "UI_VIPCARD_SUCCESS";

    //TopMenuWidget
    public static string UI_Online_Time = "UI_Online_Time";

    //Store
    public static string UI_Refresh_StoreItemCell = "UI_Refresh_StoreItemCell";

    //WinpageATM
    public static string UI_WinPage_ATM_Refreh = "UI_WinPage_ATM_Refreh";

    //武器购买
    public static string UI_BUY_WEAPON_SUCCESS = "UI_BUY_WEAPON_SUCCESS";

    public static string UI_RefreshProp = "UI_RefreshProp";

    public static string UI_SurvivalModePage_Lock= "UI_SurvivalModePage_Lock";
    public static string UI_SurvivalModePage_UnLock = "UI_SurvivalModePage_UnLock";
    public static string UI_SurvivalModePage_Lock_And_Down = "UI_SurvivalModePage_Lock_And_Down";
    public static string UI_urvivalModePage_MoDoubleLevelInfo = "UI_urvivalModePage_MoDoubleLevelInfo";

    public static string UI_SurvivalModePage_SetModeActive = "UI_SurvivalModePage_SetModeActive";
    public static string UI_SurvivalModePage_MoDoubleLevelActive = "UI_SurvivalModePage_MoDoubleLevelActive";

    /// <summary>
    /// This value differs from UI_SurvivalModePage_Lock above by the extra Ui segment, so the two
    /// are different keys.
    /// </summary>
    public static string UI_SurvivalModePage_UiLock = "UI_SurvivalModePage_UiLock";
    public static string UI_SurvivalModePage_UiUnLock = "UI_SurvivalModePage_UiUnLock";
    public static string UI_SurvivalModePage_UiLockRefresh = "UI_SurvivalModePage_UiLockRefresh";
    public static string UI_SurvivalModePage_DownloadWeapon = "UI_SurvivalModePage_DownloadWeapon";

    public static string UI_SurvivalModePage_MoDoubleKill_CloseClick = "UI_SurvivalModePage_MoDoubleKill_CloseClick";

    public static string UI_SurvivalModePage_EPColor = "UI_SurvivalModePage_EPColor";
    /// <summary>
    /// This key and the one below carry no UI_ prefix in either name or value, unlike most keys
    /// here.
    /// </summary>
    public static string ShowLevelEP = "ShowLevelEP";
    public static string SurvivalModePage_ReturnChapterid = "SurvivalModePage_ReturnChapterid";
}
