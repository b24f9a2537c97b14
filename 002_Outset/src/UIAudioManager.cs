/*
 * Lists the UI audio resource names and plays them through a singleton manager. Clips are loaded
 * from Resources under UIBasePath by name; the normal button clip is cached after its first load,
 * and other clips are loaded on every request. One source plays background music and another plays
 * single music tracks, both added to the GameRoot object when first needed, plus a pool of effect
 * sources that are reused once stopped. Background music checks the saved music setting, and the
 * IsNew effect overload checks the saved sound setting.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;

public class UIAudioDefs
{
	/// <summary>
	/// Keys below are file names without a folder; the manager puts UIBasePath in front of them
	/// when loading.
	/// </summary>
	public static string 	BasePath								= "Audio/UIAudioRes/";
	public static string	UIBasePath								= "Audio/UIAudioRes/NewUI/";
	public static string	Bg_Game									= "UI_Music";
	public static string 	Fire_BG								 	= "fire_BG";
	public static string	Bg_MissionCompleted						= "bgm_mission_win";
	public static string	Bg_MissionFailed						= "bgm_mission_lose";
	public static string	Bg_BossKilled							= "bgm_mission_completed";
	public static string	Btn_GameStart							= "UI_Click_Gamestart";		//选关面板中 由于选择难度后，进入游戏
	public static string	Btn_Login 								= "UI_Btn";					//登录面板按钮
	/// <summary>
	/// Btn_Login has the same value, so the string comparison in GetClipByAudioKey serves both from
	/// the cached button clip.
	/// </summary>
	public static string	Btn_Normal								= "UI_Btn";					//在面板中所有普通按钮
	public static string	Btn_SelectLevel							= "UI_Click_Selectlevel";	//选择面板中，选择某关的声音
	public static string 	Btn_Switch								= "UI_Click_Switch";		

	public static string	Ef_Battle_Bless							= "event_buff_Bomb";			//关卡事件之牛蛋
	public static string	Ef_Decompose_Gun						= "UI_Draw";					//武器工坊，武器分解
	public static string	Ef_Buy_Gold								= "UI_Get_Gold";				//ATM机购买金币声音
	public static string	Ef_Obtain_Gun							= "UI_Gun_Obtain";				//关卡结算后，获得武器
	public static string	Ef_Gun_LvUp_Progress					= "UI_Gunup";					//武器升级，进度条数值增量表现
	public static string	Ef_Gun_Part_LvUp						= "UI_Gunupend";				//武器部件升级
	public static string	Ef_PK_Match_Loading						= "UI_Matching_Loading";		//竞技场界面，匹配Loading声音
	public static string	Ef_Match_10Sec							= "UI_Matching_10sec";			//竞技场界面，匹配10秒
	public static string	Ef_Num_Scroll							= "UI_Num";						//涉及到玩家金币、钻石等数值在有幅度变化后播放声音
	public static string 	Ef_Num_Scroll_End						= "UI_Numend";					
	public static string	Ef_Player_LvUp							= "UI_PlayerLevelUp";			//人物升级
	public static string	Ef_Obtain_Props							= "UI_Props_Obtain";			//炮弹手册界面，获得道具
	public static string	Ef_Rank_Up								= "UI_Rank_Top";				//竞技场界面，排名上升
	public static string 	Ef_Reaward								= "UI_Reaward";					//首次通关奖励声音
	public static string	Ef_Task_Receive							= "UI_Tasks_Receive";			//领取成就奖励
	public static string	Ef_Lock_Broken							= "UI_unlock";					//解锁表现
	public static string	Ef_Gun_StarUp							= "UI_Weapon_Advanced";			//武器进阶
	public static string	Ef_Gun_LvUp							= "UI_Weaponup";			//武器升级
	public static string	Ef_Level_Win							= "mission_completed_close";			//关卡结算
	public static string	Ef_Level_Win_Panel						= "mission_completed_panel";			//关卡结算	
	public static string	Ef_Level_Failed							= "mission_failed_close";			//关卡结算
	public static string	Ef_Level_Failed_Panel					= "mission_failed_panel";			//关卡结算	
	public static string	Ef_Skip_Level_1							= "UI_SkipLevels_bomb01";					//跳关按钮效果
	public static string	Ef_Skip_Level_2							= "UI_SkipLevels_bomb02";					//跳关
	public static string	Ef_Skip_Level_3							= "UI_SkipLevels_bomb03";					//跳关
	public static string	Ef_Widget_LvUp							= "UI_FangJu_Lvlup";					//炮台升级
	public static string	huode_zuanshi							= "UI_Get_Diamonds";					//获得钻石
	public static string	Ef_Buy_Aide_Suc							= "UI_Buy_Mercenary";					//购买助手成功
	public static string	Ef_Buy_Weapon_Suc						= "UI_Buy_Weapon";					//购买武器成功
	public static string	Ef_Got_DaoJu							= "UI_NiuDan_DaoJu";					//获得道具
	public static string	Ef_Buy_TiLi								= "UI_Buy_Spirit";					//购买体力
	public static string	UI_Score_Num							= "UI_Score_Num";					//步骤计分1，2，3
	public static string	UI_Score_Numed							= "UI_Score_Numed";					//计分结束
	public static string	UI_Buy_Zhufu							= "UI_Buy_Zhufu";					//购买诅咒
	public static string	UI_WinPage_Star							= "UI_WinPage_Star";					//胜利界面星级

	public static string	UI_LOGO									= "LOGO";						//logo
	public static string	UI_Click								= "Click";						//普通点击
	public static string	UI_Slide								= "Slide";						//页签切换，滑动关卡
	public static string	UI_Popup								= "Popup";						//打开，关闭UI面板
	public static string	UI_Pay_success							= "Pay_success";				//兑换成功
	public static string	UI_Weapon_Upgrade						= "Weapon_Upgrade";				//武器升级
	public static string	UI_Equip								= "Equip";						//装备武器
	public static string	UI_EXP_Increase							= "EXP_Increase";				//经验值增加
	public static string	UI_Reward								= "Reward";						//奖励
	public static string	UI_Level_Up								= "Level_Up";					//玩家升级
	public static string	UI_Click_Battle							= "Click_Battle";				//进入战斗
	public static string	UI_Pullrod								= "Pullrod";					//发射
	public static string	UI_Aim_01								= "Aim_01";						//瞄准阶段
	public static string	UI_Aim_02								= "Aim_02";						//瞄准阶段2
	public static string    UI_Getcoin                              = "Getcoin";					//金币
	public static string    UI_GetGem                               = "GetGem";						//钻石
}

public class UIAudioManager : Singleton<UIAudioManager>
{
	private AudioSource 	_bgMusicAudioSrc;		
	private AudioSource 	_musicAudioSrc;
	private bool			_isBgMusicOn = false;
	private AudioClip 		_btnNormalClip = null;	//should  be cached.
	private bool 			beEnabled;
	/// <summary>
	/// Pool of effect sources on GameRoot; an entry is added only when none is free, and this class
	/// never removes one.
	/// </summary>
	private List<AudioSource>		_audioSrcList = new List<AudioSource>();
	public bool BeEnabled
	{
		get
		{
			return beEnabled;
		}
		set
		{
			beEnabled = value;
		}
	}
	
	public bool Init()
	{
		// BeEnabled is true only when the saved sound state equals 1.
		beEnabled = (LocalDataManager.Instance.GetSettingSoundState() == 1);
		return true;
	}
	public void PlayBgMusic(string name, float volume = 1.0f, bool loop = true)
	{
            // A saved music state of 0 skips playback and leaves any current background music as
            // it is.
            if (LocalDataManager.Instance.GetSettingMusicState() == 0)
		{
			return;
		}
		AudioClip clip = GetClipByAudioKey(name);
		if (clip == null)
		{
			return;
		}
		if(_bgMusicAudioSrc == null)
		{
			_bgMusicAudioSrc = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
		}
		// The single background source is stopped before its clip is swapped, so the new clip
		// starts from its beginning.
		_bgMusicAudioSrc.Stop();
		_bgMusicAudioSrc.loop = loop;
		_bgMusicAudioSrc.volume = volume;
		_bgMusicAudioSrc.clip = clip;
		_bgMusicAudioSrc.Play();
		_isBgMusicOn = true;
	}

	public void StopBgMusic()
	{
		if(_bgMusicAudioSrc != null)
		{
			_bgMusicAudioSrc.Stop();
			_isBgMusicOn = false;
		}
		// Stopping background music also stops the separate music source.
		StopMusic ();
	}

	public void SetBgMusicVolume(float volume)
	{
		// Requires PlayBgMusic to have created the source first; before that _bgMusicAudioSrc is
		// null.
		_bgMusicAudioSrc.volume = volume;
	}


	public void PlayMusic(string name, float volume = 1f, bool loop=false)
	{
		AudioClip clip = GetClipByAudioKey (name);
		PlayMusic (clip, 1f, false);
	}

	public void PlayMusic(AudioClip clip, float volume = 1.0f, bool loop=false)
	{
		if( clip == null )
		{
			return ;	
		}
		// Only one music clip plays at a time: the previous one is stopped before the shared
		// source gets the new clip.
		StopMusic();
		if( _musicAudioSrc == null )
		{
			_musicAudioSrc = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
		}
		_musicAudioSrc.Stop();
		_musicAudioSrc.loop = loop ;
		_musicAudioSrc.volume = volume ;
		_musicAudioSrc.clip = clip ;
		_musicAudioSrc.Play();
	}

	public void StopMusic()
	{
		if( _musicAudioSrc != null )
		{
			_musicAudioSrc.Stop();	
		}
	}

	/// <summary>
	/// Returns the source playing the clip so the caller can stop or adjust it. It returns null
	/// when the clip is null or no source could be obtained because GameRoot is missing.
	/// </summary>
	public AudioSource PlayEffect(AudioClip clip, float volume = 1.0f, bool loop = false)
	{
		if (clip == null) 
		{
			return null;
		}
		AudioSource source = GetFreeAudioSource();
		if(source != null)
		{
			source.volume = volume;
			source.loop = loop;
			source.clip = clip;
			source.Play();
		}
		return source;
	}
	public void PlayEffect(string audioKey, float volume = 1.0f, bool loop = false)
	{
		PlayEffect(GetClipByAudioKey (audioKey));
	}

	public AudioSource PlayEffect(string audioKey,bool IsNew,float volume = 1.0f, bool loop = false)
	{
        // Plays only when the saved sound state is 1, and returns null otherwise.
        int soundState = LocalDataManager.Instance.GetSettingSoundState();
        if ( soundState == 1)
        {
			return PlayEffect (GetClipByAudioKey (audioKey,IsNew), volume, loop);
        }
		return null;
	}

	private AudioSource GetFreeAudioSource()
    {
        AudioSource source = null;
		for(int i=0; i<_audioSrcList.Count; i++)
		{
			// A source is free when it still exists, is not playing and is not set to loop, so a
			// looping effect keeps its source until its loop flag is cleared. The first free entry
			// is taken.
			if(_audioSrcList[i] != null && !_audioSrcList[i].isPlaying && !_audioSrcList[i].loop)
			{
				source = _audioSrcList[i];
				break;
			}
		}
		// With no free source, a new one is added to GameRoot and kept in the pool; without a
		// GameRoot the method returns null.
		if(source == null && GameRoot.Instance != null)
		{
			source = GameRoot.Instance.gameObject.AddComponent<AudioSource>();
			_audioSrcList.Add(source);
		}
		return source;
	}

	private AudioClip GetClipByAudioKey(string audioKey)
	{
		// The button clip is loaded once and kept. If the load gives null, it is tried again on
		// the next call. Other keys are loaded on each call, so "Click" loads
		// Audio/UIAudioRes/NewUI/Click.
		if (audioKey == UIAudioDefs.Btn_Normal) 
		{
			if( _btnNormalClip == null )
			{
				_btnNormalClip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
			}
			return _btnNormalClip;
		}
		AudioClip clip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
		return clip;
	}
    /// <summary>
    /// Loads by the same rules as the one-argument GetClipByAudioKey.
    /// </summary>
    private AudioClip GetClipByAudioKey(string audioKey,bool IsNew)
    {
        if (audioKey == UIAudioDefs.Btn_Normal)
        {
            if (_btnNormalClip == null)
            {
                _btnNormalClip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
            }
            return _btnNormalClip;
        }
        AudioClip clip = Resources.Load(UIAudioDefs.UIBasePath + audioKey, typeof(AudioClip)) as AudioClip;
        return clip;
    }
}
