/*
 * Wraps Unity PlayerPrefs reads, writes and deletes for data kept on the device: game version,
 * login account and Facebook token, last stage selection, time zone, first-time flags, story
 * chapter signs and audio settings. Most keys come from LocalDataKey, and many get a suffix with
 * the id from GetCurLoginedActorId, either inline or through GetKeyWithActorId and
 * GetStoryAutoNewChapterSignKey. Readers fall back to a fixed default when a key is absent. The
 * bool results of the save and clear methods are always true and do not report whether the write
 * happened.
 */
using FrameWork;
using Outset;
using UnityEngine;

public class LocalDataManager : Singleton<LocalDataManager>
{
    public bool Init()
    {
        return true;
    }

    /**
     * 统一清除游戏信息
     */
	public void ClearGameInfo()
    {
        ClearGameVersion();
    }

    /**
     * 统一清除角色相关信息
     */
    public void ClearUserLocalData()
    {
        // Leaves the game version, coop revival state, activity day and audio settings in place;
        // ClearGameInfo removes the version separately.
        ClearAccount();
        ClearStageSelected();
        ClearUserTimeZone();
        ClearStoryAutoNewChapterSign();
        ClearIsFirstChallengeCompletedSign();
        ClearSurvivalFirstClicked();
        ClearPvPFirstClicked();
    }

    /**
     * 本地游戏版本读取
     */
	public string GetLocalGameVersion() {
		
		// Falls back to CommonConstants.STRING_GAME_VERSION when nothing has been saved under the
		// version key.
		string localVersion = PlayerPrefs.GetString(LocalDataKey.GameVersion, 
			CommonConstants.STRING_GAME_VERSION);

		return localVersion;
	}

    /**
     * 账户信息读取
     */
    public AccountInfo GetAccountInfo()
    {
        // Always returns a new object. With nothing saved, type is AccountType cast from -1 and
        // token is null, which lets a caller detect a missing login.
        AccountInfo accountInfo = new AccountInfo();

        AccountType accountType = (AccountType)PlayerPrefs.GetInt(LocalDataKey.AccountType, -1);
        string token = PlayerPrefs.GetString(LocalDataKey.AccountToken, null);

        accountInfo.type = accountType;
        accountInfo.token = token;

        return accountInfo;
    }

    /**
     * FaceBook 账户token 读取
     */
    public string GetFaceBookToken()
    {
        // Returns null when no token has been saved.
        string fbToken = PlayerPrefs.GetString(LocalDataKey.FaceBookToken, null);

        return fbToken;
    }
    /**
     * FaceBook 账户token locked状态读取
     */
    public int GetFaceBookTokenState()
    {
        // Defaults to 0 when no state is saved.
        int fbStatus = PlayerPrefs.GetInt(LocalDataKey.FaceBookTokenState, 0);

        return fbStatus;
    }

    /**
     * 上次关卡选择 读取
     */
    public StageSelect GetLastSavedStageSelected()
    {
        // StageSelect is a value type, so every field is assigned before return and the caller
        // receives a copy. Absent keys give chapter index 1, chapter type 1, level index 1 and
        // level type 0. Keys take the form <name>_<actor id>, matching SaveStageSelected and
        // ClearStageSelected.
        StageSelect saved;

        int localCharId = GetCurLoginedActorId();

        saved.cIndex = PlayerPrefs.GetInt(LocalDataKey.ChapterIndexSelected + "_" + localCharId, 
                                          1);
        saved.cType = (ChapterType)PlayerPrefs.GetInt(LocalDataKey.ChapterTypeSelected + "_" + localCharId,
                                                      1);
        saved.lIndex = PlayerPrefs.GetInt(LocalDataKey.LevelIndexSelected + "_" + localCharId,
                                          1);
        saved.lType = (LevelType)PlayerPrefs.GetInt(LocalDataKey.LevelTypeSelected + "_" + localCharId,
                                                    0);
        return saved;
    }

    // 本地游戏版本存储
    public bool SaveGameVersion(string gameVersion) {
		// PlayerPrefs keeps writes in memory until PlayerPrefs.Save or a normal quit, so a crash
		// right after can lose them.
		PlayerPrefs.SetString(LocalDataKey.GameVersion, gameVersion);
		return true;
	}

    // 本地游戏版本清除
    public bool ClearGameVersion()
    {
        PlayerPrefs.DeleteKey(LocalDataKey.GameVersion);
        return true;
    }

    /**
     * 账户信息 存储
     */
    public bool SaveAccount(AccountType type, string token)
    {
        // The type is stored as its int value, and GetAccountInfo casts it back.
        PlayerPrefs.SetInt(LocalDataKey.AccountType, (int)type);
        PlayerPrefs.SetString(LocalDataKey.AccountToken, token);

        return true;
    }
    /**
     * FaceBook账户 token 存储
     */
    public bool SaveFaceBookToken(string token)
    {
        PlayerPrefs.SetString(LocalDataKey.FaceBookToken, token);
        return true;
    }

    public bool SaveFaceBookTokenState(int state)
    {
        PlayerPrefs.SetInt(LocalDataKey.FaceBookTokenState, state);
        return true;
    }

    /**
     * 账户信息 清除
     */
    public bool ClearAccount()
    {
        // Also removes the Facebook token and its state, so ClearUserLocalData drops both login
        // records together.
        PlayerPrefs.DeleteKey(LocalDataKey.AccountType);
        PlayerPrefs.DeleteKey(LocalDataKey.AccountToken);
        PlayerPrefs.DeleteKey(LocalDataKey.FaceBookToken);
        PlayerPrefs.DeleteKey(LocalDataKey.FaceBookTokenState);
        return true;
    }


    /**
     * 上次关卡选择 存储
     */
    public bool SaveStageSelected(StageSelect ss)
    {
        // Uses the same actor-id suffix as GetLastSavedStageSelected, so a save and a later read
        // must see the same id to round-trip.
        int localCharId = GetCurLoginedActorId();

        PlayerPrefs.SetInt(LocalDataKey.ChapterIndexSelected + "_" + localCharId, ss.cIndex);
        PlayerPrefs.SetInt(LocalDataKey.ChapterTypeSelected + "_" + localCharId, (int)ss.cType);
        PlayerPrefs.SetInt(LocalDataKey.LevelIndexSelected + "_" + localCharId, ss.lIndex);
        PlayerPrefs.SetInt(LocalDataKey.LevelTypeSelected + "_" + localCharId, (int)ss.lType);

        return true;
    }

    /**
     * 上次关卡选择 清除
     */
    public bool ClearStageSelected()
    {
        int localCharId = GetCurLoginedActorId();

        PlayerPrefs.DeleteKey(LocalDataKey.ChapterIndexSelected + "_" + localCharId);
        PlayerPrefs.DeleteKey(LocalDataKey.ChapterTypeSelected + "_" + localCharId);
        PlayerPrefs.DeleteKey(LocalDataKey.LevelIndexSelected + "_" + localCharId);
        PlayerPrefs.DeleteKey(LocalDataKey.LevelTypeSelected + "_" + localCharId);

        return true;
    }

    /**
     * 上次PVP沉浸模式复活重打 状态存储
     */
    public bool SaveCoopPrepareRevivalX1State(int state)
    {
        // GetCoopPrepareRevivalX1State returns CommonConstants.COOP_PREPARE_REVIVAL_X1_DEFAULT
        // until a value is saved under this key.
        int localCharId = GetCurLoginedActorId();
        PlayerPrefs.SetInt(LocalDataKey.CoopPrepareRevivalX1State + "_" + localCharId, state);
        return true;
    }

    /**
     * 上次PVP沉浸模式复活重打 状态读取
     */
    public int GetCoopPrepareRevivalX1State()
    {
        int localCharId = GetCurLoginedActorId();
        int state = PlayerPrefs.GetInt(LocalDataKey.CoopPrepareRevivalX1State + "_" + localCharId, 
            CommonConstants.COOP_PREPARE_REVIVAL_X1_DEFAULT);
        
        return state;
    }

    /**
     * 上次PVP沉浸模式复活重打 状态删除
     */
    public void ClearCoopPrepareRevivalX1State()
    {
        int localCharId = GetCurLoginedActorId();

        PlayerPrefs.DeleteKey(LocalDataKey.CoopPrepareRevivalX1State + "_" + localCharId);
    }

    public bool SaveUserTimeZone(int tzOffset)
    {
        // The time zone uses a single key with no actor suffix. GetUserTimeZone returns -1 when
        // that key is absent, so -1 means never saved.
        PlayerPrefs.SetInt(LocalDataKey.UserTimeZone, tzOffset);
        return true;
    }
    public int GetUserTimeZone()
    {
        return PlayerPrefs.GetInt(LocalDataKey.UserTimeZone, -1);
    }
    public bool ClearUserTimeZone()
    {
        PlayerPrefs.DeleteKey(LocalDataKey.UserTimeZone);
        return true;
    }

    public bool SaveStoryAutoNewChapterSign(int chapterId, bool isAutoDone)
    {
        string uploadKey = GetStoryAutoNewChapterSignKey(chapterId);
        // Stored as 1 or 0, since PlayerPrefs has no bool type.
        int val = isAutoDone == true ? 1 : 0;

        PlayerPrefs.SetInt(uploadKey, val);
        return true;
    }
    public bool GetStoryAutoNewChapterSign(int chapterId)
    {
        string loadKey = GetStoryAutoNewChapterSignKey(chapterId);
        int intSaved = PlayerPrefs.GetInt(loadKey, 0);
        
        // Any nonzero stored value counts as true.
        return (intSaved != 0) ? true : false;
    }
    public bool ClearStoryAutoNewChapterSign()
    {
        // PlayerPrefs cannot list its keys, so the signs are found by rebuilding the key of every
        // chapter in the Chapter table. Signs for chapter ids that are not in the table stay
        // behind.
        var chapterList = DAO<Chapter>.GetAllInfos("Chapter");
        string tempKey = string.Empty;
        for (int i = 0; i < chapterList.Count; ++i)
        {
            tempKey = GetStoryAutoNewChapterSignKey(chapterList[i].id);
            PlayerPrefs.DeleteKey(tempKey);
        }

        return true;
    }

    public bool SaveFirstChallengeCompleted(bool isCompleted)
    {
        //玩家ID
        int actorId = GetCurLoginedActorId();

        // The key has the form <IsFirstChallengeCompleted>_<actor id>, the same format
        // GetKeyWithActorId produces.
        string uploadKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);
        int tempVal = isCompleted == true ? 1 : 0;

        PlayerPrefs.SetInt(uploadKey, tempVal);
        return true;
    }
    public bool GetIsFirstChallengeCompleted()
    {
        //玩家ID
        int actorId = GetCurLoginedActorId();
        string loadKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);

        int tempVal = PlayerPrefs.GetInt(loadKey, 0);
        // Only exactly 1 counts as true here, unlike the story chapter sign, where any nonzero
        // value does.
        return (tempVal == 1);
    }
    public bool ClearIsFirstChallengeCompletedSign()
    {
        //玩家ID
        int actorId = GetCurLoginedActorId();
        string clearKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);

        PlayerPrefs.DeleteKey(clearKey);
        return true;
    }

    public bool IsSurvivalFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        // A missing key reads as 0, so the button counts as not yet clicked.
        int isClicked = PlayerPrefs.GetInt(key, 0);
        return (isClicked == 1);
    }
    public bool SaveSurvivalFirstClicked(bool isClicked)
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        int val = isClicked == true ? 1 : 0;
        PlayerPrefs.SetInt(key, val);
        return true;
    }
    public bool ClearSurvivalFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        PlayerPrefs.DeleteKey(key);
        return true;
    }

    public bool IsPvPFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        int isClicked = PlayerPrefs.GetInt(key, 0);
        return (isClicked == 1);
    }
    public bool SavePvPFirstClicked(bool isClicked)
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        int val = isClicked == true ? 1 : 0;
        PlayerPrefs.SetInt(key, val);
        return true;
    }
    public bool ClearPvPFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        PlayerPrefs.DeleteKey(key);
        return true;
    }
    public int GetActivityClickedDay()
    {
        string key = GetKeyWithActorId(LocalDataKey.ActivityBtnClickedDay);
        // Defaults to 0 when no day has been stored.
        int ActivityDay = PlayerPrefs.GetInt(key, 0);
        return ActivityDay;
    }

    public int GetSettingMusicState()
    {
        string key = LocalDataKey.SettingMusicKey;
        // Music and sound states default to 1 when unset. Their keys carry no actor suffix.
        int isOpen = PlayerPrefs.GetInt(key,1);
        return isOpen;
    }
    public bool SaveSettingMusic(int state) 
    {
        string key = LocalDataKey.SettingMusicKey;
        
        PlayerPrefs.SetInt(key,state);
        return true;
    }

    public int GetSettingSoundState()
    {
        string key = LocalDataKey.SettingSoundKey;
        int isOpen = PlayerPrefs.GetInt(key,1);
        return isOpen;
    }
    public bool SaveSettingSound(int state)
    {
        string key = LocalDataKey.SettingSoundKey;
        
        PlayerPrefs.SetInt(key,state);
        return true;
    }
    public bool ClearSettingMusic()
    {
        string key = LocalDataKey.SettingMusicKey;
        
        // Only the music key is removed; the sound state stays.
        PlayerPrefs.DeleteKey(key);
        return true;
    }
    
    private string GetStoryAutoNewChapterSignKey(int chapterId)
    {
        //玩家ID
        int actorId = GetCurLoginedActorId();

        // The key has the form <StoryAutoNewChapterSignPre>_<actor id>_<chapter id>; actor 7 and
        // chapter 12 give <prefix>_7_12.
        string retKey = string.Format("{0}_{1}_{2}", 
                                      LocalDataKey.StoryAutoNewChapterSignPre,
                                      actorId,
                                      chapterId);

        return retKey;
    }

    //如果是初始账号没有角色，则返回ID为39
    private int GetCurLoginedActorId()
    {
        int retId = 0;

        //如果登录返回的还是新角色，则取用「39」号ID
        PlayerInfo playerInfo = new PlayerInfo();
        if (playerInfo != null)
        {
            retId = 39;
        }
        else
        {
            if (UserRoleManager.Instance.userRoleInfo != null)
            {
                retId = UserRoleManager.Instance.userRoleInfo.srvData.id;
            }
        }

        return retId;
    }

    private string GetKeyWithActorId(string orginalKey)
    {
        int actorId = GetCurLoginedActorId();
        // A key name K with actor id 7 becomes K_7.
        string tempKey = string.Format("{0}_{1}", orginalKey, actorId);

        return tempKey;
    }
}

public class ServerInfo
{
    public int serverId;
    public int regionId;
    public string serverName;
    public int serverState;
    public int userCount;
}

public class PlayerInfo
{
    public int id;
    public int lv;
    public string name;
    public int atServerId;
}

/// <summary>
/// The return type of GetAccountInfo, filled from PlayerPrefs.
/// </summary>
public class AccountInfo
{
    public AccountType type;
    public string token;
}
