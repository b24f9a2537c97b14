/// <summary>
/// The steps of the main tutorial in play order; the phase is stored in module status Int1 and
/// moves on by one (GlobalMiscData). Completed and End lie after the playable range
/// FightGoPass..LobbyMatchButton.
/// </summary>
public enum TutorialPhase
{
    FightGoPass = 1,
    TutorialShoot,
    TutorialEquipWeapon,
    TutorialSkillSecond,
    TutorialSkillThird,
    TutorialUpgradeWeaponPart,
    TutorialBattle,
    TutorialBlackListMode,
    TutorialReMode,
    LobbyMatchButton,
    Completed,
    End,
}
