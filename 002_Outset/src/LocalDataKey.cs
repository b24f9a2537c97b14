/// <summary>
/// The PlayerPrefs keys of the local settings and flags.
/// </summary>
public static class LocalDataKey
{
    /// <summary>
    /// Each value equals its constant's name, so changing a value leaves data saved under the old
    /// key unread.
    /// </summary>
    public const string AccountToken = "AccountToken";
    public const string AccountType = "AccountType";
    public const string ActivityBtnClickedDay = "ActivityBtnClickedDay";
    public const string ChapterIndexSelected = "ChapterIndexSelected";
    public const string ChapterTypeSelected = "ChapterTypeSelected";
    public const string CoopPrepareRevivalX1State = "CoopPrepareRevivalX1State";
    public const string EnterCgMoviePlay = "EnterCgMoviePlay";
    /// <summary>
    /// The token and its state are stored under separate keys, so each can be read or cleared on
    /// its own.
    /// </summary>
    public const string FaceBookToken = "FaceBookToken";
    public const string FaceBookTokenState = "FaceBookTokenState";
    public const string FirstPvPBtnClicked = "FirstPvPBtnClicked";
    public const string FirstSurvivalBtnClicked = "FirstSurvivalBtnClicked";
    public const string GameVersion = "GameVersion";
    public const string IsFirstChallengeCompleted = "IsFirstChallengeCompleted";
    public const string LevelIndexSelected = "LevelIndexSelected";
    public const string LevelTypeSelected = "LevelTypeSelected";
    /// <summary>
    /// Music and sound settings are stored under separate keys.
    /// </summary>
    public const string SettingMusicKey = "SettingMusicKey";
    public const string SettingSoundKey = "SettingSoundKey";
    public const string StoryAutoNewChapterSignPre = "StoryAutoNewChapterSignPre";
    public const string UserTimeZone = "UserTimeZone";
}
