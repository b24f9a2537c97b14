/*
 * Keeps the id of the current level and the stage, level and bunker configs loaded for it, and
 * derives chapter, difficulty type, level index and level type from the id's decimal digits.
 * SetSubLevelId fills this state; the config path properties and the bunker values read what it
 * loaded. Init hands back a load process that is already complete.
 */
using Outset;
using UnityEngine;
using FrameWork;

public class SectionManager : Singleton<SectionManager>  {

	
	
	int curChapter;

	//当前激活关卡
	int subLevelId; 
	//当前关卡类型
	public LevelType levelType;
	//当前章节类型
	public ChapterType chapterType;
	public Stage stage;
	public StageLevel stageLevel;
	public BunkerConfig bunkerConfig;
	public static string levelName;
	public static int stageId;

    public AsyncLoadProcess Init()
    {
        // The process is marked complete before it is returned, so anything waiting on it goes on
        // at once.
        AsyncLoadProcess r = new AsyncLoadProcess();		
        r.SetComplete();
        return r;
    }
	
	//地堡模式下地堡摄像机路径路径
	public string BunkerPath
	{
		get
		{
			ChapterType ct = CurChapterType;
			string str = string.Empty;
            if (ct != ChapterType.Normal)
			{
                str = ct != ChapterType.Difficult ? "_H": "_N";
			}
			string Id = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
			// The path depends only on stageLevel.id, so stageLevel must have been loaded by a
			// successful SetSubLevelId before this is read.
			return string.Format(Constant.StagePath + "{0}/Bunkers", stageLevel.id);
        }
    }
	
	//关卡配置信息
	public string LevelConfigPath
	{
		get
		{
			ChapterType ct = CurChapterType;
			string str = string.Empty;
            if (ct != ChapterType.Normal)
			{
                str = ct != ChapterType.Difficult ? "_H": "_N";
			}
			string Id = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
            return string.Format(Constant.StagePath + "{0}/LevelConfig",stageLevel.id);
        }
    }
	
	//保存所有过场动画的特征值
	public string AnimatorConfigPath
	{
		get
		{
			ChapterType ct = CurChapterType;
			string str = string.Empty;
            if (ct != ChapterType.Normal)
			{
                str = ct != ChapterType.Difficult ? "_H": "_N";
			}
			string Id = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
            return string.Format(Constant.StagePath + "{0}/AnimatorManager",stageLevel.id);
        }
    }
	
	#region 判断是否是某类特殊关卡
	public bool IsZombieLevel()
	{
		return false;
    }

    public bool IsInVehicleLevel()
	{
        return false;
    }
	#endregion
	
	public string LeveFolderlName
	{
		get
		{
			// For id 21031 this gives "Level0203e": chapter 2, level index 3, and an elite suffix
			// because the last digit is 1.
			return string.Format("Level{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
		}
	}

	public int CurChapterId
	{
		get
		{
			// The id packs fields by digit: for 21031 the chapter is 21031 / 10000 = 2.
			return subLevelId / 10000;
		}
	}
	
	public ChapterType CurChapterType
	{
		get 
		{
			// The thousands digit, cast to ChapterType; for 21031 it is 1031 / 1000 = 1.
			return (ChapterType)((subLevelId % 10000) / 1000);
		}
	}

	public int CurLevelIndex
	{
		get
		{
			// The hundreds and tens digits; for 21031 it is 31 / 10 = 3.
			return (subLevelId % 1000) / 10;
		}
	}

	public int CurLevelId
	{
		get
		{
			return subLevelId;
		}
	}

	public LevelType CurLevelType
	{
		get
		{
			// The last digit alone is the level type; IsElite tests the same digit for the value
			// 1.
			return (LevelType)(subLevelId % 10);
		}
	}

	public bool IsElite
	{
		get
		{
			return (subLevelId % 10) == 1;
		}
	}

	public Stage CurStage
	{
		get
		{
			return stage;
		}
	}

	/// <summary>
	/// <para>用关卡id 设置关卡及地堡信息</para>
	/// </summary>
	/// <param name="levelId">关卡id.</param>
	public bool SetSubLevelId(int levelId)
	{
		subLevelId = levelId;
		
		// subLevelId and stage are set before the StageLevel lookup, so they keep the new values
		// even when the method returns false.
		stage = StageManager.Instance.GetStageWithStageLevelId(subLevelId);
		
		stageLevel = DAO<StageLevel>.GetById(levelId);
		// When no StageLevel matches the id, the method returns false and bunkerConfig is left as
		// it was.
		if(stageLevel == null)return false;
		
		bunkerConfig = DAO<BunkerConfig>.GetById(stageLevel.lv_bunker);

		return true;
	}

	public StageSelect GetStageSelect()
	{
		StageSelect s = new StageSelect(CurChapterId, CurChapterType, CurLevelIndex, CurLevelType);
		return s;
	}
	
	/// <summary>
	/// Each of the four bunker and barrel values returns 0 while no bunker config is loaded.
	/// </summary>
	public int PlayerBunkerHp
	{
		get
		{
			if (bunkerConfig == null)
			{
				return 0;
			}
			return bunkerConfig.iPlayerBunkerHP;
		}
	}
	
	public int EnemyBunkerHp
	{
		get
		{
			if (bunkerConfig == null)
			{
				return 0;
			}
			return bunkerConfig.iEnemyBunkerHP;
		}
	}
	
	public int BarrelHp
	{
		get
		{
			if(bunkerConfig == null)
				return 0;
				
			return bunkerConfig.iBarrelHP;
		}
	}
	
	public int BarrelDamage
	{
		get
		{
			if (bunkerConfig == null)
			{
				return 0;
			}
			return bunkerConfig.iBarrelDemage;
		}
	}
}
