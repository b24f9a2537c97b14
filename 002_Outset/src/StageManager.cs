/*
 * Tracks the player's stage progress and turns it into lock, unlock and selection decisions for
 * the stage page. Init registers handlers for three player tables and creates the two result
 * dictionaries. The Init...Data methods then bulk-load rows, and the handlers keep
 * stageResultDict, multipleStageDict and BlackList in step with each later create or delete. Lock
 * checks combine these records with StageLevel rows (required stage, required player level), and
 * CheckNewChapterUnLocked folds them into the newest unlocked chapter, which the enter-mode logic
 * uses to adjust the selection restored from local storage. A second part keeps one downloader per
 * chapter and forwards callbacks to whichever chapter is current.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using FrameWork.HotUpdate;

public class StageManager : Singleton<StageManager>
{
	// new stage win , first enter next chapter
	private bool _isUnLockedNewStage = false;
	/// <summary>
	/// Holds the stage_level_id of the change that last raised the won-stage count in
	/// OnStageLevelChange.
	/// </summary>
	private int _newestStageWinned;
	/// <summary>
	/// Highest chapter id in the unbroken run of unlocked chapters starting at 1, as last computed
	/// by CheckNewChapterUnLocked.
	/// </summary>
	private int _newestChapterIdUnLocked = 1;
	private bool _isStageStoryPlayed = false;
	/// <summary>
	/// Cached by CheckNewChapterUnLocked: true while the first stage of the newest unlocked chapter
	/// is not yet won.
	/// </summary>
	private bool _isNewChapterUnLocked = false;
	/// <summary>
	/// Snapshot of stageResultDict.Count taken on each BattleBackWinNewUnlock return, so the next
	/// one can tell whether records were added.
	/// </summary>
	private int wincount;
	/// <summary>
	/// Chapter id baseline from the previous check; the battle-return modes compare it with a fresh
	/// CheckNewChapterUnLocked to detect a newly opened chapter.
	/// </summary>
	private int _value = 1;
	/// <summary>
	/// One player_gve_stage row per Stage_id with its Count; a Count above 0 counts as a win in
	/// IsBlackStageWin and so unlocks chapters.
	/// </summary>
	public List<T_PlayerGveStage> BlackList = new List<T_PlayerGveStage>();
	/// <summary>
	/// Upper bound for chapter ids: higher ids are clamped or reported locked.
	/// </summary>
	public int MaxChapterNum = 3;
	/// <summary>
	/// Filled by InitChapterDown, keyed by chapter id.
	/// </summary>
	public Dictionary<int,ChapterItem> ChapterItemDic = new Dictionary<int, ChapterItem>();

	#region about pve

	/// <summary>
	/// Player stage records keyed by srvData.id; it stays null until Init runs, so every reader
	/// below needs Init first.
	/// </summary>
	public Dictionary<int, StageResult> stageResultDict { get; private set; }

	/// <summary>
	/// Multiple-stage records keyed by stage_level_id, created by Init.
	/// </summary>
	public Dictionary<int, MultipleStage> multipleStageDict { get; private set; }
    /// <summary>
    /// Chapter that the download methods act on; set through ChangeCurrentChapter and null for an
    /// id not in ChapterItemDic.
    /// </summary>
    public ChapterItem CurrentChapter { get; set; }
	// Logic
	void Awake()
	{
	}

	/// <summary>
	/// Handles row events for player_gve_stage: options[1] is the event type and options[2] the
	/// column values, which must contain an int "stage_id".
	/// </summary>
	private object[] OnGveStageLevelChange(bool hasCallback, params object[] options)
	{
		DataStoreEventType type = (DataStoreEventType)options[1];
		Dictionary<string, object> pairs = (Dictionary<string, object>)options[2];
		int stage_id = (int)pairs["stage_id"];
		if (type == DataStoreEventType.Create)
		{
            if (BlackList != null)
            {
                // On Create, a row for a known stage only updates Count; the other fields of the
                // existing entry are kept.
                T_PlayerGveStage gveStage = BlackList.Find(p => p.Stage_id == stage_id);
                if (gveStage != null)
                {
                    T_PlayerGveStage tempStage = new T_PlayerGveStage();
                    tempStage.InitWithAttributes(pairs);
                    gveStage.Count = tempStage.Count;
                }
                else
                {
                    gveStage = new T_PlayerGveStage();
                    gveStage.InitWithAttributes(pairs);
                    BlackList.Add(gveStage);
                }
            }
            else
            {
                // Covers BlackList having been set to null, as the assignment in
                // InitGveStageResultData can do if the query yields null.
                BlackList = new List<T_PlayerGveStage>();
                T_PlayerGveStage gveStage = new T_PlayerGveStage();
                gveStage.InitWithAttributes(pairs);
                BlackList.Add(gveStage);
            }
        }
		else if (type == DataStoreEventType.Delete)
		{
            // Removes every entry with that stage id; other event types leave the list untouched.
            if(BlackList != null)
                BlackList.RemoveAll(p => p.Stage_id == stage_id);
        }
		return null;
	}

	/// <summary>
	/// Handles row events for player_stage_level and records whether the change raised the number
	/// of won stages.
	/// </summary>
	private object[] OnStageLevelChange(bool hasCallback, params object[] options)
	{
		string tableName = (string)options[0];
		DataStoreEventType type = (DataStoreEventType)options[1];
		Dictionary<string, object> pairs = (Dictionary<string, object>)options[2];
		int stage_level_id = (int)pairs["stage_level_id"];

		// Win count before the change, compared with the count after it to decide
		// _isUnLockedNewStage.
		int lastStageNumWinned = GetWinnedStageCount();

		if (type == DataStoreEventType.Create)
		{
			// Removing first lets a Create for an existing stage replace its record instead of
			// making Dictionary.Add throw.
			stageResultDict.Remove(stage_level_id);
			StageResultSrvData data = new StageResultSrvData();
			data.InitWithDB(pairs);
			StageResult stageResult = new StageResult();
			stageResult.Init(data);
			stageResultDict.Add(stageResult.srvData.id, stageResult);
		}
		else if (type == DataStoreEventType.Delete)
		{
			stageResultDict.Remove(stage_level_id);
		}

		// Overwritten on every change, so a later change that wins nothing resets it to false
		// before UpdateStageResult reads it.
		_isUnLockedNewStage = GetWinnedStageCount() > lastStageNumWinned;
		if (_isUnLockedNewStage)
		{
			_newestStageWinned = stage_level_id;
			// Only recomputed when a win was added, so chapter unlock state follows new wins
			// immediately.
			CheckNewChapterUnLocked();
		}
		return null;
	}

	/// <summary>
	/// Handles row events for player_multiple_stage, replacing or removing the record keyed by
	/// stage_level_id.
	/// </summary>
	private object[] OnMultipleStageChange(bool hasCallback, params object[] options)
	{
		string tableName = (string)options[0];
		DataStoreEventType type = (DataStoreEventType)options[1];
		Dictionary<string, object> pairs = (Dictionary<string, object>)options[2];
		int stage_level_id = (int)pairs["stage_level_id"];
		if (type == DataStoreEventType.Create)
		{
			multipleStageDict.Remove(stage_level_id);
			T_PlayerMultipleStage pair = new T_PlayerMultipleStage();
			pair.InitWithAttributes(pairs);
			MultipleStage data = new MultipleStage();
			data.Init(pair);
			multipleStageDict.Add(data.stage_level_id, data);
		}
		else if (type == DataStoreEventType.Delete)
		{
			multipleStageDict.Remove(stage_level_id);
		}
		return null;
	}

	/// <summary>
	/// Must run before any Init...Data method or lookup, since it creates the dictionaries those
	/// read and write; it always returns true.
	/// </summary>
	public bool Init()
	{
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), OnStageLevelChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_gve_stage), OnGveStageLevelChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_multiple_stage), OnMultipleStageChange);
		stageResultDict = new Dictionary<int, StageResult>();
		multipleStageDict = new Dictionary<int, MultipleStage>();
		return true;
	}

	/// <summary>
	/// Empties only the stage results; multipleStageDict, BlackList and the cached chapter state
	/// are kept.
	/// </summary>
	public void Clear()
	{
		stageResultDict.Clear();
	}

	/// <summary>
	/// Rebuilds stageResultDict from every player_stage_level row.
	/// </summary>
	public void InitStageResultData()
	{
		stageResultDict.Clear();
		List<Dictionary<string, object>> dicts = DataStore.Instance.Query("select * from player_stage_level");
		for (int i = 0; i < dicts.Count; ++i)
		{
			StageResultSrvData data = new StageResultSrvData();
			data.InitWithDB(dicts[i]);
			StageResult stageResult = new StageResult();
			stageResult.Init(data);
			stageResultDict.Add(stageResult.srvData.id, stageResult);
		}
		// this sentence must be excuted after stage news loaded.
		CheckNewChapterUnLocked();
		// Sets the chapter baseline that the BattleBackWin modes compare against, so the first
		// battle return does not count an already open chapter as new.
		_value = _newestChapterIdUnLocked;
	}

	/// <summary>
	/// 黑名单 pve关卡
	/// </summary>
	public void InitGveStageResultData () {
        BlackList.Clear();
		// Replaces the list with the rows matched by this query; the Clear above only empties the
		// previous list object.
		BlackList = DAO<T_PlayerGveStage>.GetInfosWithCondition("player_gve_stage",
																"player_id",39);
	}

	/// <summary>
	/// Adds to the existing dictionary without clearing it, so it expects none of these
	/// stage_level_id values to be present already, as Dictionary.Add throws on a duplicate key.
	/// </summary>
	public void InitMultipleStageResultData()
	{
		List<T_PlayerMultipleStage> pairs = DAO<T_PlayerMultipleStage>.GetAllInfos("player_multiple_stage");
		for (int i=0; i<pairs.Count; ++i)
		{
			MultipleStage data = new MultipleStage();
			data.Init(pairs[i]);
			multipleStageDict.Add(data.stage_level_id, data);
		}
	}

	// get stage result
	public List<int> GetHistoryResultByStageLevelId(int stageLevelId)
	{
		StageResult result;
		Instance.stageResultDict.TryGetValue(stageLevelId, out result);
		if (result != null)
		{
			return result.GetHistoryResult();
		}
		return null;
	}

	/// <summary>
	/// Returns 0 both for a stage never played and for a null record.
	/// </summary>
	public int GetHighestScore(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			StageResult result = stageResultDict[stageLevelId];
			if (result == null) 
			{
				return 0;
			}
			return result.srvData.score;
		}
		return 0;
	}

	// stageselect save and load
	public StageSelect GetLastStageSelected()
	{
		StageSelect stagSelect = Singleton<LocalDataManager>.Instance.GetLastSavedStageSelected();
		return stagSelect;
	}

	/// <summary>
	/// Starts from the saved selection and adjusts it according to how the stage page was entered;
	/// the modes named UIBack, BattleBackFail and RaidBack return it unchanged.
	/// </summary>
	public StageSelect GetLastStageSelectedWithEnterMode(SurvivalModePage.EnterMode enterMode)
	{
		// load data from local
		StageSelect stageSelect = GetLastStageSelected();
		switch (enterMode)
		{
		case SurvivalModePage.EnterMode.UIEnter:
		{
			// Entering from the UI always jumps to the newest unlocked chapter and its last
			// unlocked stage, keeping the saved difficulty cType.
			CheckNewChapterUnLocked();
			stageSelect.cIndex = _newestChapterIdUnLocked;
			StageLevel stageLevel_ui_enter = GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
			if (stageLevel_ui_enter == null)
			{
				stageSelect.lIndex = 1;
				stageSelect.lType = LevelType.Normal;
			}
			else
			{
				stageSelect.lIndex = stageLevel_ui_enter.stage_no;
				stageSelect.lType = (LevelType)(stageLevel_ui_enter.is_elite);
			}
			break;
		}
		// After a win with no new unlock, the selection only moves if the newest unlocked chapter
		// changed since the last baseline in _value.
		case SurvivalModePage.EnterMode.BattleBackWinNoNewUnlock:
		{
			int tempValue = _value;
			CheckNewChapterUnLocked();
			_value = _newestChapterIdUnLocked;
			if (tempValue != _value)
			{
				stageSelect.cIndex = _newestChapterIdUnLocked;
				StageLevel stageLevel_battleback_win_unnew = GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
				if (stageLevel_battleback_win_unnew == null)
				{
					stageSelect.lIndex = 1;
					stageSelect.lType = LevelType.Normal;
				}
				else
				{
					stageSelect.lIndex = stageLevel_battleback_win_unnew.stage_no;
					stageSelect.lType = (LevelType)(stageLevel_battleback_win_unnew.is_elite);
				}
			}
			break;
		}
		case SurvivalModePage.EnterMode.BattleBackWinNewUnlock:
		{
			// Moves to the last unlocked stage of the saved chapter only if the record count
			// changed since the previous call; wincount starts at 0, so the first call moves
			// whenever records exist, e.g. 5 then 6 records also moves.
			int tempCount = wincount;
			wincount = stageResultDict.Count;
			if (tempCount != wincount)
			{
				StageLevel stageLevel_battleback_win_new = GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
				if (stageLevel_battleback_win_new == null)
				{
					stageSelect.lIndex = 1;
					stageSelect.lType = LevelType.Normal;
				}
				else
				{
					stageSelect.lIndex = stageLevel_battleback_win_new.stage_no;
					stageSelect.lType = (LevelType)(stageLevel_battleback_win_new.is_elite);
				}
			}
			// Then applies the same chapter-change check as the no-unlock case, which can override
			// the stage just chosen.
			int tempValue = _value;
			CheckNewChapterUnLocked();
			_value = _newestChapterIdUnLocked;
			if (tempValue != _value)
			{
				stageSelect.cIndex = _newestChapterIdUnLocked;
				StageLevel stageLevel_battleback_win_newchapter = GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
				if (stageLevel_battleback_win_newchapter == null)
				{
					stageSelect.lIndex = 1;
					stageSelect.lType = LevelType.Normal;
				}
				else
				{
					stageSelect.lIndex = stageLevel_battleback_win_newchapter.stage_no;
					stageSelect.lType = (LevelType)(stageLevel_battleback_win_newchapter.is_elite);
				}
			}
			break;
		}
		case SurvivalModePage.EnterMode.UIBack:
		case SurvivalModePage.EnterMode.BattleBackFail:
		case SurvivalModePage.EnterMode.RaidBack:
			break;
		case SurvivalModePage.EnterMode.NewChapterUnLocked:
			// Uses the cached chapter id without recomputing it, and resets to the first normal
			// stage.
			stageSelect.cIndex = _newestChapterIdUnLocked;
			stageSelect.cType = ChapterType.Normal;
			stageSelect.lIndex = 1;
			stageSelect.lType = LevelType.Normal;
			break;
		}
		return stageSelect;
	}

	/// <summary>
	/// Turns a selection into a story stage id, wrapping lIndex into 1..totalNum. With 10 stages in
	/// chapter 2, lIndex 10 gives 0, then 10, so 100210; lIndex 12 gives 100202. Returns 0 when the
	/// chapter has no normal stages.
	/// </summary>
	public int GetStageLevelIdWithStageSelect(StageSelect ss)
	{
		int totalNum = FrameWork.Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(ss.cIndex);
		if (totalNum != 0)
		{
			int temp = ss.lIndex % totalNum;
			if (temp == 0)
			{
				temp = totalNum;
			}
			return (100000 + ss.cIndex * 100 
				+ temp);
		}
		return 0;
	}

	public int GetChapterIndexWithStageLeveId(int stageLevelId)
	{
		// Ids are built as 100000 + chapter*100 + stage, so 100207 gives chapter 2.
		return (stageLevelId % 1000 / 100);
	}

	/// <summary>
	/// Reads the thousands digit: 101207 % 10000 is 1207, and 1207 / 1000 is 1; story ids from
	/// GetStageLevelIdWithStageSelect give 0.
	/// </summary>
	public int GetChapterDifficultWithStageLevelId(int stageLevelId)
	{
		int temp = stageLevelId % 10000;
		temp = temp / 1000;
		return temp;
	}

	/// <summary>
	/// For chapter 3 this gives 100301, the first story stage of that chapter.
	/// </summary>
	public int GetFirstStageLevelIdOfChapter(int chapterId)
	{
		return (100000 + chapterId * 100 + 1);
	}

	public Stage GetStageWithStageSelect(StageSelect ss)
	{
		Stage result = null;
		// Scans all Stage rows on each call; Find returns null when no row matches chapter, number
		// and elite flag.
		result = DAO<Stage>.GetAllInfos("Stage").FindAll(p => p.chapter_id == ss.cIndex)
			.FindAll(p => p.no == ss.lIndex).Find(p => p.is_elite == (int)ss.lType);
		return result;
	}

	public Stage GetStageWithStageLevelId(int stageLevelId)
	{
		Stage result = null;
		StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
		if (stageLevel != null)
		{
			// The Stage row is looked up with the StageLevel's own id.
			result = DAO<Stage>.GetById(stageLevel.id);
		}
		return result;
	}

	public StageLevel GetStageLevelWithStageSelect(StageSelect ss)
	{
		StageLevel result = null;
		result = DAO<StageLevel>.GetById(Instance.GetStageLevelIdWithStageSelect(ss));
		return result;
	}

	/// <summary>
	/// Picks the last unlocked normal stage of the chapter at the given difficulty; the chapter id
	/// is capped at MaxChapterNum.
	/// </summary>
	public StageLevel GetLastUnLockedStageLevelOfChapter(int chapterId, ChapterType chapterType)
	{
		StageLevel result = null;
		chapterId = chapterId <= MaxChapterNum? chapterId : MaxChapterNum;
		// The level filter reduces to level == (int)chapterType.
		List<StageLevel> stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel").FindAll(p => p.chapter_id == chapterId)
				.FindAll(p => p.is_elite == 0)
				.FindAll(p => p.level == ((int)chapterType-1+1));
		if (stageLevels != null && stageLevels.Count > 0)
		{
			// The first matching row is returned even when locked; later rows replace it only when
			// unlocked, so the last unlocked one in list order wins. Returns null when nothing
			// matches.
			result = stageLevels[0];
			for (int i=1; i<stageLevels.Count; ++i)
			{
				if (!IsStageLevelLocked(stageLevels[i].id))
				{
					result = stageLevels[i];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Like GetLastUnLockedStageLevelOfChapter but for elite stages, ordered by stage_no; when none
	/// match it returns a new empty StageLevel rather than null.
	/// </summary>
	public StageLevel GetLastUnLockRewardStage(StageSelect ss)
    {
		StageLevel result = new StageLevel();
		List<StageLevel> stageLevels = DAO<StageLevel>.GetInfosWithSql(
			                               string.Format("select * from StageLevel where chapter_id={0} and is_elite=1 and level={1} order by stage_no", 
				ss.cIndex, (int)ss.cType - 1 + 1));
		if(stageLevels != null && stageLevels.Count>0)
		{
			result = stageLevels[0];
			for(int i=1;i<stageLevels.Count;i++)
			{
				if(!IsStageLevelLocked(stageLevels[i].id))
				{
					result = stageLevels[i];
				}
			}
		}
		return result;
	}
    /// <summary>
    /// 获取某章黑名单关卡数目
    /// </summary>
    /// <returns>The black list net.</returns>
    public List<StageLevel> GetAllBlackListNum(int chaper){
		// Returns the rows themselves (ids 200000-299999) for the chapter; callers count them.
		List<StageLevel> allNoLocks = new List<StageLevel>();
		allNoLocks = DAO<StageLevel>.GetAllInfos("StageLevel");
		List<StageLevel> temp = allNoLocks.FindAll(p=>p.id/100000==2).FindAll(p=>p.chapter_id == chaper);
		return temp;
    }
    /// <summary>
    /// Walks the chapter's 2xxxxx stages and, for each one the player has won in BlackList, moves
    /// the result to the stage after it unless that stage has stage_no 5; the last won stage in
    /// list order decides.
    /// </summary>
    public StageLevel GetLastBlackListStage(int chaper){
		List<StageLevel> Stages = new List<StageLevel>();
		Stages = DAO<StageLevel>.GetAllInfos("StageLevel");
		List<StageLevel> atchaper = Stages.FindAll(p => p.id / 100000 == 2).FindAll(p => p.chapter_id == chaper);
		// Assumes the chapter has at least one such stage: indexing an empty list throws
		// ArgumentOutOfRangeException.
		StageLevel result = atchaper[0];
        for (int i = 0; i < atchaper.Count;i++)
        {
			if(BlackList!=null){
				T_PlayerGveStage t = BlackList.Find(p => p.Stage_id == atchaper[i].id && p.Count != 0);
				if (t != null)
				{
                        result = atchaper.Find(p => p.id == t.Stage_id);
                        if (result.stage_no != 5)
                        {
                            // Relies on the next stage having id + 1; if no row has that id,
                            // result becomes null.
                            result = atchaper.Find(p => p.id == t.Stage_id + 1);
                        }
				}

			}
		}
		return result;
    }
    /// <summary>
    /// Counts BlackList entries with a non-zero Count whose StageLevel belongs to the given
    /// chapter, working on a copy so BlackList is not changed.
    /// </summary>
    public int GetBlackByChaper(int chapter)
    {
        int num = 0;
		List<T_PlayerGveStage> playerGveStages = new List<T_PlayerGveStage>();
        if (BlackList == null)
            return 0;
		for (int i = 0; i < BlackList.Count; i++)
		{
			playerGveStages.Add(BlackList[i]);
		}
        if (playerGveStages != null)
        {
            playerGveStages.RemoveAll(p => p.Count == 0);
            if (playerGveStages != null)
            {
                playerGveStages.RemoveAll(p => !(DAO<StageLevel>.GetById(p.Stage_id).chapter_id == chapter));
            }
        }
        if(playerGveStages!=null)
        {
            num = playerGveStages.Count;
        }
        return num;
    }
	/// <summary>
	/// True only for an entry with Count above 0; a negative Count gives false.
	/// </summary>
	public bool IsBlackStageWin(int id)
	{
		if (BlackList == null)
			return false;
		T_PlayerGveStage t = BlackList.Find(p => p.Stage_id == id && p.Count != 0);
		if (t != null)
		{
			if(t.Count>0)
				return true;
		}
		return false;
	}
	/// <summary>
	/// 已解锁的奖励关
	/// </summary>
	/// <returns>The unlocked reward stages.</returns>
    public List<StageLevel> GetAllNoLockStage(){
        // Collects unlocked reward stages (ids 300000-399999) from chapters up to a limit set by
        // downloaded content.
        List<StageLevel> allNoLocks = new List<StageLevel>();
        allNoLocks = DAO<StageLevel>.GetAllInfos("StageLevel");
        List<Chapter> chapters = DAO<Chapter>.GetAllInfos("Chapter");
        int index = MaxChapterNum;
        // Starts at index 2, so the first two chapters in the list are never checked for
        // downloads; index stays MaxChapterNum if every later chapter is downloaded.
        for(int i = 2;i<chapters.Count;i++)
        {
			string str = string.Concat("chapter", chapters[i].id);
			if (!HUtils.IsDownloaded(str))
            {
                index = chapters[i].id - 1;
                break;
            }
        }
        // E.g. chapter ids 1 to 5 with chapter 3 not downloaded: index becomes 2, so rewardNum =
        // min(3, 2) = 2.
        int rewardNum = Math.Min(MaxChapterNum, index);
        List<StageLevel> temp = allNoLocks.FindAll(p => p.id / 100000 == 3).FindAll(p=>p.chapter_id<=rewardNum);
		List<StageLevel> temp2 = new List<StageLevel> ();
		for (int i = 0,count = temp.Count; i < count; i++) { 
			if(!IsStageLevelLocked(temp[i].id))
            {
				temp2.Add(temp[i]);
			}
		}
		// When no reward stage is unlocked, one is chosen at random so the list is never empty as
		// long as the fallback id exists.
		if(temp2.Count == 0)
        {
			// The int overload of Random.Range excludes the upper bound, so ranstage is 1 to 8.
			int ranstage = UnityEngine.Random.Range(1, 9);
			int stageid = 300000 + _newestChapterIdUnLocked * 100 + ranstage;
			StageLevel stageLevel = DAO<StageLevel>.GetById(stageid);
			if(stageLevel!=null)
            {
				temp2.Add(stageLevel);
			}else
            {
				stageLevel = DAO<StageLevel>.GetById(300101);
                temp2.Add(stageLevel);
            }
    	}
		return temp2;
	}

	/// <summary>
	/// Three stars per StageLevel row with level_id 1 in the chapter: 10 rows give 30.
	/// </summary>
	public int GetMaxStarOfChapter(int chapter)
	{
		List<StageLevel> stagelevel = DAO<StageLevel>.GetAllInfos("StageLevel").FindAll(p => p.chapter_id == chapter)
			                              .FindAll(p => p.level_id == 1);
		return stagelevel.Count * 3;
	}

    /// <summary>
    /// 获取章节关卡数
    /// </summary>
    /// <param name="chapter">Chapter.</param>
    public int GetMaxStageNumOfChapter(int chapter)
    {
        int num = 0;
        List<StageLevel> temp = new List<StageLevel>();
		// The loop body runs exactly once.
		for (int i = 1; i <= 1; ++i)
		{
			temp = DAO<StageLevel>.GetAllInfos("StageLevel").FindAll(p => p.level == 1)
				                                     .FindAll(p => p.is_elite == 0)
				                                     .FindAll(p => p.chapter_id == chapter);
            temp.RemoveAll(p => p.chapter_id == 0);
            num += temp.Count;

		}
        return num;
     }
		
    /// <summary>
    /// Counts level 1 elite stages across every chapter; there is no chapter filter.
    /// </summary>
    public int GetMaxRewardStageNumOfChapter(){
		int num = 0;
            List<StageLevel> temp = new List<StageLevel>();
            for (int i = 1; i <= 1; ++i)
			{
				temp = DAO<StageLevel>.GetInfosWithSql(string.Format("select * from StageLevel where level=1 and is_elite=1"));
				num += temp.Count;

			}
        return num;
    }

	public Sprite GetStageMapWithIconName(string iconName)
	{
		// Resources.Load returns null for a missing asset, which triggers the fallback sprite.
		Sprite temp = Resources.Load("Textures/NewUITextures/StageIcon/" + iconName, typeof(Sprite)) as Sprite;
		if (temp == null)
		{
			temp = Resources.Load("Textures/Common/Stage0003", typeof(Sprite)) as Sprite;
		}
		return temp;
	}

	public Sprite GetStageMapWithIconNameAtOutSet(string iconName)
	{
		Sprite temp = Resources.Load("Textures/NewUITextures/StageIcon/" + iconName, typeof(Sprite)) as Sprite;
		if (temp == null)
		{
			// The fallback loads the folder path itself as a sprite, so the result can still be
			// null.
			temp = Resources.Load("Textures/NewUITextures/StageIcon", typeof(Sprite)) as Sprite;
		}
		return temp;
	}

	/// <summary>
	/// Highest won stage id at level 1 and not elite; the cheaper key comparison runs before the
	/// StageLevel lookup, which assumes the row exists.
	/// </summary>
	public int GetMaxStageLevelIdWinnedInNormalMode()
	{
		int result = 0;
		foreach (var item in stageResultDict)
		{
			if (item.Value.IsStageWin() 
			    && item.Key > result)
			{
				StageLevel sl = DAO<StageLevel>.GetById(item.Key);
				if (sl.level == 1 && sl.is_elite == 0)
				{
					result = item.Key;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Highest won stage id across all groups and difficulties, or 0 when nothing is won.
	/// </summary>
	public int GetMaxStageLevelIdWinned()
	{
		int result = 0;
		foreach (var item in stageResultDict)
		{
			if (item.Value.IsStageWin() && item.Key > result)
			{
				result = item.Key;
			}
		}
		return result;
	}

	/// <summary>
	/// Used before and after each player_stage_level change to detect a newly won stage.
	/// </summary>
	public int GetWinnedStageCount()
	{
		int result = 0;
		foreach (var item in stageResultDict)
		{
			if (item.Value.IsStageWin())
			{
				result++;
			}
		}
		return result;
	}

	public int GetWinnedStageCountInCurChpter(int CurChapterID)
    {
		int result = 0;
		foreach (var item in stageResultDict)
		{
			// Story stage ids are 100000 + chapter*100 + stage; other modes' ids give no chapter here.
			if (item.Value.IsStageWin()&&CurChapterID==(item.Value.GetStageLeveId()-100000)/100)
			{
				result++;
			}
    	}
		return result;

	}
	/// <summary>
	/// Same count as GetWinnedStageCountInCurChpter: for id 100207, (100207 - 100000) / 100 gives
	/// chapter 2.
	/// </summary>
	public int GetWinnedStageCountInCurChapter(int chapterID)
	{
		int result = 0;
		foreach (var item in stageResultDict)
		{
			if (item.Value.IsStageWin() && chapterID == (item.Value.GetStageLeveId() - 100000) / 100)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// Maps levels 1 to 4 to localization keys; any other value falls back to the level 1 text.
	/// </summary>
	public string GetStageLevelText(int level)
	{
		string result = string.Empty;
		switch (level)
		{
		case 1:
			result = "mode001";
			break;
		case 2:
			result = "mode002";
			break;
		case 3:
			result = "mode003";
			break;
		case 4:
			result = "mode004";
			break;
		default:
			result = "mode001";
			break;
		}
		return Outset.Localization.Instance.GetText(result);
	}

	/// <summary>
	/// Levels outside 1 to 4 get white.
	/// </summary>
	public Color GetStageLevelColor(int level)
	{
		Color result = Color.white;
		switch (level)
		{
		case 1:
			result = new Color(76.0f / 255, 220.0f / 255, 1.0f / 255, 1.0f);
			break;
		case 2:
			result = new Color(59.0f / 255, 123.0f / 255, 197.0f / 255, 1.0f);
			break;
		case 3:
			result = new Color(1.0f / 1, 0.0f / 1, 0.0f / 1, 1.0f);
			break;
		case 4:
			result = new Color(192.0f / 255, 1.0f / 255, 1.0f / 1, 1.0f);
			break;
		default:
			result = Color.white;
			break;
		}
		return result;
	}

	/// <summary>
	/// Checks in order: any record at all (won or not) means unlocked; a missing StageLevel row or
	/// no prerequisite means unlocked; an unwon prerequisite means locked; a player level below
	/// req_lv means locked. E.g. req_lv 10 with player level 8 is locked.
	/// </summary>
	public bool IsStageLevelLocked(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			return false;
		}
		StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
        if (stageLevel == null || stageLevel.req_stage_level_id == 0)
		{
			return false;
		}
        if (!Instance.IsStageLevelWin(stageLevel.req_stage_level_id))
		{
			return true;
		}
		if (!(UserRoleManager.Instance.userRoleInfo.srvData.lv >= stageLevel.req_lv))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rules, except lv reports req_lv when the player's level is the only blocker; star is
	/// always 0 here, and a missing StageLevel row is not handled.
	/// </summary>
	public bool IsStageLevelLocked(int stageLevelId, out int lv, out int star)
	{
		lv = 0;
		star = 0;
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			return false;
		}
		StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
		if (stageLevel.req_stage_level_id == 0)
		{
			return false;
		}
		if (!Instance.IsStageLevelWin(stageLevel.req_stage_level_id))
		{
			return true;
		}
        if(!(UserRoleManager.Instance.userRoleInfo.srvData.lv >= stageLevel.req_lv))
		{
			lv = stageLevel.req_lv;
		}
        return !(UserRoleManager.Instance.userRoleInfo.srvData.lv >= stageLevel.req_lv);
	}

	/// <summary>
	/// A stage counts as won through its result record, through a BlackList win, or when the id is
	/// 0, which lets a requirement of 0 count as met.
	/// </summary>
	public bool IsStageLevelWin(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId) && stageResultDict[stageLevelId].IsStageWin())
		{
			return true;
		}
        if(IsBlackStageWin(stageLevelId))
        {
			return true;
		}
        if (stageLevelId == 0)
        {
            return true;
        }
        return false;
	}

	/// <summary>
	/// True once any record exists, won or not.
	/// </summary>
	public bool IsStageLevelPlayed(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// srvData.days is compared with the zero-based UTC day of year, so counts only hold on the day
	/// they were stored: on 1 February DayOfYear is 32 and days must be 31. The year is not
	/// compared.
	/// </summary>
	public int GetPassTimes(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			if (DateTime.UtcNow.DayOfYear - 1 == stageResultDict[stageLevelId].srvData.days)
			{
				return stageResultDict[stageLevelId].srvData.times;
			}
			else 
			{
				return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Same day rule as GetPassTimes, applied to the reset counter.
	/// </summary>
	public int GetResetTimes(int stageLevelId)
	{
		if (stageResultDict.ContainsKey(stageLevelId))
		{
			if (DateTime.UtcNow.DayOfYear - 1 == stageResultDict[stageLevelId].srvData.days)
			{
				return stageResultDict[stageLevelId].srvData.reset;
			}
			else 
			{
				return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Chapter 1 is always open; a chapter above MaxChapterNum never is; otherwise the prerequisite
	/// of its first stage (e.g. 100201 for chapter 2) must be won in BlackList, not in the normal
	/// results.
	/// </summary>
	public bool IsChapterUnLocked(int chapter)
	{
		if (chapter == 1)
		{
			return true;
		}
		if (chapter > MaxChapterNum)
		{
			return false;
		}
		int stageLevelId = GetFirstStageLevelIdOfChapter(chapter);
		StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
		bool b = IsBlackStageWin(stageLevel.req_stage_level_id);
		return b;
}
	// 第一章 第一小节 
	public bool IsDiffcultyUnLocked(int level)
	{
		StageLevel stageLevel = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id=1 and stage_no=1 and level={0}", level));
		return IsStageLevelWin(stageLevel.req_stage_level_id);
	}

	/// <summary>
	/// Normal difficulty is always open; other types check chapter 1, stage 1 at level (int)type,
	/// non-elite.
	/// </summary>
	public bool IsDiffcultyTypeUnLocked(ChapterType type)
	{
		if (type == ChapterType.Normal)
		{
			return true;
		}
		StageLevel stageLevel = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id=1 and stage_no=1 and is_elite=0 and level={0}", (int)type));
		return IsStageLevelWin(stageLevel.req_stage_level_id);
	}

	/// <summary>
	/// Returns the flag cached by the last CheckNewChapterUnLocked without recomputing it.
	/// </summary>
	public bool IsNewChapterUnLocked()
	{
		return _isNewChapterUnLocked;
	}

	public int GetNewestChapterUnLocked()
	{
		CheckNewChapterUnLocked();
		return _newestChapterIdUnLocked;
	}

	public bool IsLastChapterStoryEndShowed()
	{
		return true;
	}

	public bool IsNewestChapterStoryStartShowed()
	{
		return true;
	}
	/// <summary>
	/// SinglePVE reads the reset field of the stage record and needs that record to exist;
	/// BlackList mode reads Count and needs a BlackList entry; other modes give 0.
	/// </summary>
	public int GetWinCountByStageID(int StageID){
		if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE){
			return stageResultDict[StageID].srvData.reset;
		}
		else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList){
			return BlackList.Find(p=>p.Stage_id==StageID).Count;	
		}
		return 0;
}
	/// <summary>
	/// Depends on OnStageLevelChange having already processed the result row, since it decides
	/// win-with-unlock from _isUnLockedNewStage.
	/// </summary>
	public void UpdateStageResult(int stageLevelId, bool isTaskDone)
	{
		if (isTaskDone)
		{
			if (_isUnLockedNewStage)
			{
				SurvivalModePage.enterMode = SurvivalModePage.EnterMode.BattleBackWinNewUnlock;
			}
			else
			{
				SurvivalModePage.enterMode = SurvivalModePage.EnterMode.BattleBackWinNoNewUnlock;
			}
		}
		else 
		{
			SurvivalModePage.enterMode = SurvivalModePage.EnterMode.BattleBackFail;
		}
	}

	/// <summary>
	/// Replaces zero or unset fields with defaults before the lock check; lType None is stored as
	/// value 0.
	/// </summary>
	public bool SaveLastStageSelected(StageSelect ss)
	{
		ss.cIndex = ss.cIndex > 0 ? ss.cIndex : 1;
		ss.cType = (ChapterType)(((int)ss.cType != 0) ? ((int)ss.cType) : 1);
		ss.lIndex = ss.lIndex > 0 ? ss.lIndex : 1;
		ss.lType = (LevelType)((ss.lType != LevelType.None) ? ((int)ss.lType) : 0);
		if (IsStageLevelLocked(GetStageLevelIdWithStageSelect(ss)))
		{
			// Walks down from the saved chapter to the first unlocked one; chapter 1 is always
			// unlocked, so the walk ends there at the latest.
			for (int i = ss.cIndex; i > 0; i--)
			{
				ss.cIndex = i;
				if (IsChapterUnLocked(i))
				{
					break;
				}
			}
			StageLevel stageLevel_tmp = GetLastUnLockedStageLevelOfChapter(ss.cIndex, ss.cType);
			if (stageLevel_tmp == null)
			{
				ss.lIndex = 1;
				ss.lType = LevelType.Normal;
			}
			else
			{
				ss.lIndex = stageLevel_tmp.stage_no;
				ss.lType = (LevelType)(stageLevel_tmp.is_elite);
			}
		}
		// Returns whatever LocalDataManager reports for the save.
		bool t = Singleton<LocalDataManager>.Instance.SaveStageSelected(ss);
		return t;
	}

	/// <summary>
	/// Scans chapter ids 1 to the number of Chapter rows and stops at the first locked one; e.g. 1
	/// and 2 unlocked and 3 locked gives 2. With no Chapter rows the previous value is kept.
	/// </summary>
	private void CheckNewChapterUnLocked()
	{
		List<Chapter> chapters = DAO<Chapter>.GetAllInfos("Chapter");
		for (int i=1; i<=chapters.Count; ++i)
		{
			if (IsChapterUnLocked(i))
			{
				_newestChapterIdUnLocked = i;
			}
			else
			{
				break;
			}
		}
		int newestChapterFirstStageLevelID = GetFirstStageLevelIdOfChapter(_newestChapterIdUnLocked);
		// Flags the chapter as newly unlocked until its first stage (e.g. 100201) is won.
		_isNewChapterUnLocked = !IsStageLevelWin(newestChapterFirstStageLevelID);
	}

	public  bool CheckNewChapterUnLocked(int chaper)
	{		
		return IsChapterUnLocked (chaper);
	}

	/// <summary>
	/// 返回下一关卡
	/// </summary>
	/// <param name="id">Identifier.</param>
	public StageLevel NextLevelID(int id){
		
	
		List<StageLevel> Stages = new List<StageLevel>();
		
		Stages = DAO<StageLevel>.GetAllInfos("StageLevel");

		if(id / 100000 == 1){
			Stages.RemoveAll(p=> !(p.id/100000==1));
			for(int i =0; i<Stages.Count;i++){
				
				if(Stages[i].id == id){
					if(i<Stages.Count-1){
					return Stages[i+1];
					}else{
						return null;
					}
				}
			}
		}
		if(id / 100000 == 2){
			Stages.RemoveAll(p=> !(p.id/100000==2));
			for(int i =0; i<Stages.Count;i++){
				
				if(Stages[i].id == id){
					if(i<Stages.Count-1){
						return Stages[i+1];
						
					}else{
						return null;
					}
				}
			}
		}
		if(id / 100000 == 3){
			Stages.RemoveAll(p=> !(p.id/100000==3));
			for(int i =0; i<Stages.Count;i++){
				
				if(Stages[i].id == id){
					if(i<Stages.Count-1){
						return Stages[i+1];
					}else{
						return null;
					}
				}
			}
		}
		return null;

	}
	public List<StageLevel> GetAllTargetRangeListNum(int chaper){
		List<StageLevel> temp = new List<StageLevel>();
		temp = DAO<StageLevel>.GetAllInfos("StageLevel");
		// Returns every StageLevel row with an id from 400000 to 499999.
		List<StageLevel> line= temp.FindAll(p => p.id / 100000 == 4);
		return  line;

	}

	/// <summary>
	///任务目标范围 日常时间
	/// </summary>
	public void SetTargetRangeTime(){
		// 86400 seconds, one day.
		int time = 86400;
		FrameWork.Singleton<TimeManager>.Instance.SetTimeUpdate(Constant.DailyTaskModTimeID, time);
	}
	/// <summary>
	/// 获得目标范围日常时间
	/// </summary>
	/// <returns>The target range time.</returns>
	public UpdateTime GetTargetRangeTime(){
			return FrameWork.Singleton<TimeManager>.Instance.GetUpdateTime(Constant.DailyTaskModTimeID);
	}

	public TimeState GetTargetRangeTimeState(){
		return FrameWork.Singleton<TimeManager>.Instance.GetUpdateTime(Constant.DailyTaskModTimeID).timeState;
	}
	/// <summary>
	/// Counts won multiple-stage records whose stage belongs to the chapter.
	/// </summary>
	public int GetMultipStageWinnedAtChapterCount(int chapterID)
	{
		int result = 0;
		foreach (var item in multipleStageDict)
		{
			if (item.Value.IsWinned() && item.Value.MultipleStageLevel.chapter_id == chapterID)
			{
				result++;
			}
		}
		return result;
	}

	#region chapter download
	/// <summary>
	/// One ChapterItem per Chapter row, with a downloader tagged "chapter" plus the id, the same
	/// tag that GetAllNoLockStage checks with HUtils.IsDownloaded; calling it twice throws on the
	/// duplicate key.
	/// </summary>
	public void InitChapterDown()
    {
		List<Chapter> chapters = new List<Chapter>();
		chapters = DAO<Chapter>.GetAllInfos("Chapter");
		for(int i = 0;i<chapters.Count;i++){
			ChapterItem item = new ChapterItem();
			item.ChapterID = chapters[i].id;
            item.chapter = chapters[i];
            string tag = string.Concat("chapter", item.ChapterID);
			item.downloader = new MultiDownloader(tag, DownLoadType.Chapter);
			ChapterItemDic.Add(item.ChapterID, item);
        }
	}

	/// <summary>
	/// Requires CurrentChapter to have been set through ChangeCurrentChapter.
	/// </summary>
	public void StartChapterForID(Action callback)
    {

		CurrentChapter.StartDwonLoad(callback);
    }

	public MultiDownloader GetChapterDownLoad()
    {
		return CurrentChapter.downloader;
    }
    public void ChangeCurrentChapter(int ChapterID)
    {
        ChapterItem tempItem = null;
        ChapterItemDic.TryGetValue(ChapterID,out tempItem);
        // An unknown id sets CurrentChapter to null, since TryGetValue then yields null.
        CurrentChapter = tempItem;
    }
    /// <summary>
    /// This and the next two registrations do not check CurrentChapter for null, unlike the
    /// unregister and network-normal methods below.
    /// </summary>
    public void RegistrationDownLoad(Action<string> loadingCallback)
    {
        CurrentChapter.RegistrationDownLoad(loadingCallback);
    }

    public void RegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
		CurrentChapter.RegistrationDownLoadComplete(loadCompleteCallback);
	}

	public void RegistrationDownLoadFaill(Action<string> loadFaillCallback)
    {
		CurrentChapter.RegistrationDownLoadFail(loadFaillCallback);
    }

	public void UnRegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
		if(CurrentChapter!=null)
        {
            CurrentChapter.UnRegistrationDownLoadComplete(loadCompleteCallback);
        }
    }

	public void UnRegistrationDownLoad(Action<string> loadFaillCallback)
    {
		if(CurrentChapter!=null)
        {
			CurrentChapter.UnRegistrationDownLoad(loadFaillCallback);
		}
	}

	public void UnRegistrationDownLoadFaill(Action<string> loadFaillCallback)
    {
		if(CurrentChapter!=null)
        {
			CurrentChapter.UnRegistrationDownLoadFail(loadFaillCallback);
		}
    }

	public void RegistrationDownLoadNormal(Action<string> NetNormalCallback)
    {
		if (CurrentChapter != null)
        {
			CurrentChapter.RegistrationDownLoadNormal(NetNormalCallback);
		}
	}

	public void UnRegistrationDownLoadNormal(Action<string> NetNormalCallback)
    {
		if (CurrentChapter != null)
        {
			CurrentChapter.UnRegistrationDownLoadNormal(NetNormalCallback);
		}
	}
    #endregion

	// Leaves the battle scene for the stage page, as after a failed stage end.
	public void DoSkipScene()
	{
		FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "SurvivalModePage" });
	}

	#endregion
}
