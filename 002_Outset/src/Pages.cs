/// <summary>
/// 当前页面的枚举
/// </summary>
public enum Pages
    {
    /// <summary>
    /// Values are implicit, starting with EnterBlackList at 0 and rising by one in declaration
    /// order. Inserting or reordering members therefore changes every later value.
    /// </summary>
    EnterBlackList,
    EnterPage,
    GameMainPage,
    LoadingPage,
    LosePage,
    WinPage,
    EvaluatePopPage,
    PropPage,
    StorePageLS,
    SurvivalModePage,
    WeaponDisplayPage,
    Weaponpartinfopage,
    WeaponSystemPage,
    ActivityAwardShowPage,
    ATMPage,
    EquipPopPage,
    MissionPage,
    NewAchievementsPopPage,
    PackagePopPage,
    PopTiliPage,
    Sign7PopPage,
    VideoRandomPopPage,
    VIPGameClubPage,
    Player3D,
    ItemWeight,
    
    SimpleAlertWidget,
    SimpleAlertWidget1,
    SimplePopView,
    TaskCell,
    UserLevelUpView,
    Hero_Animation_Animator,
}
