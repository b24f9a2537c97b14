/*
 * Holds game-wide settings: the selected game mode, the input sensitivity and the current tutorial
 * phase. Instance is created lazily on first access, while the tutorial phase lives in a static
 * field read through a filtering property. Init needs the user role info loaded, since it builds
 * the PlayerPrefs key from the role's server id. RefreshTutorialPhaseAtLevelEnd reads the tutorial
 * module status and may push a new phase to the server. It stores that phase and runs the caller's
 * callback only afterwards.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

public class GlobalMiscData
{
    public enum GameMode
    {
        NONE,
        PVP,
        Challenge,
        SinglePVE,
        TeamPVE,
        Tutorial,
        SingleTeamPVE,
        RewardMode,
        BlackList,
        TargetRange, //命中范围
        MultipleHit, //击中多个
        
    }

    public enum WeaponAttribute
    {
        NONE ,//无
        FIRE,//火
        ICE,//冰
        Lightning,//电
    }

    /// <summary>
    /// Tutorial milestones the ads wait for.
    /// </summary>
    public class TutorialPhaseType
    {
        public const TutorialPhase FirstTimeEnterGame = TutorialPhase.FightGoPass;
        public const TutorialPhase FirstTimeRobCrystall = TutorialPhase.TutorialShoot;
    }

    private static TutorialPhase _tutorialPahse;

    private static GlobalMiscData _instance;
    //游戏关卡选择的模式
    public GameMode _gameMode = GameMode.NONE;

    /// <summary>
    /// Returns End when no user role is loaded, or when the stored phase falls outside
    /// FightGoPass..LobbyMatchButton, so any out-of-range value reads as finished. The range test
    /// depends on the enum's declaration order, and the setter stores any value unchecked.
    /// </summary>
    public static  TutorialPhase TutorialPhase
    {
        get
        {
            if (Singleton<UserRoleManager>.Instance == null)
            {
                return TutorialPhase.End;
            }

            if (Singleton<UserRoleManager>.Instance.userRoleInfo == null)
            {
                return TutorialPhase.End;
            }
            TutorialPhase temp = _tutorialPahse;
            if (temp >= TutorialPhase.FightGoPass &&
                temp <= TutorialPhase.LobbyMatchButton)
            {
                return temp;
            }
            return TutorialPhase.End;
        }
        set { _tutorialPahse = value; }
    }
    
    private float _sensitivity = 0.75f;
    public float Sensitivity
    {
        get { return _sensitivity; }
        // Logs an error for values at or below 0.01, but still clamps them to the
        // SENSITIVITY_MIN..SENSITIVITY_MAX range. When a role is loaded, it saves the clamped
        // value under "Sensitivity" plus the role id.
        set
        {
            _sensitivity = value;
            if (_sensitivity <= 0.01)
            {
                Log.E("the input's value is {0}",_sensitivity);
            }
            _sensitivity = Mathf.Clamp(_sensitivity, CommonConstants.SENSITIVITY_MIN,
                CommonConstants.SENSITIVITY_MAX);
            Log.D("the input's value is {0}~~~~~~~~~~~~~~~~", _sensitivity);
			if (Singleton<UserRoleManager>.Instance.userRoleInfo != null) {
				PlayerPrefs.SetFloat ("Sensitivity"+Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString(), _sensitivity);
			}
        }

        
    }

    public static GlobalMiscData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GlobalMiscData();
            }

            return _instance;
        }
    }

    public void Init()
    {
		string key = "Sensitivity" + Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString ();

		// A stored 0 counts as unset and is replaced by the DefualtSensitivity static value. Any
		// other stored value passes through the Sensitivity setter, so it is clamped and written
		// back.
		if (PlayerPrefs.HasKey(key))
        {
			//上次存储的灵敏度值为0

			if (PlayerPrefs.GetFloat(key) == 0f) {
            Sensitivity = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DefualtSensitivity);
            }

			//存储的灵敏度值有效
			else {
			Sensitivity = PlayerPrefs.GetFloat(key);
			}

        }

        else
        {
			//没有过存储灵敏度值
            Sensitivity = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DefualtSensitivity);
        }
    }

    public bool isChallengeGame()
    {
        return _gameMode == GameMode.Challenge;
    }

    public bool isPVPGame()
    {
        return _gameMode == GameMode.PVP;
    }

    //判断玩家关卡的时候需要做特殊的教程提示
    public void RefreshTutorialPhaseAtLevelEnd(System.Action succcss=null)
    {
        // Returns without calling succcss when the phase is already End, so a caller waiting on
        // the callback gets no signal.
        if (TutorialPhase == TutorialPhase.End)
        {
            return;
        }
        // The tutorial module's int1 holds the phase and int3 flags an advance. An int3 of 1 asks
        // the server to raise int1 by one, a missing status asks it to start at
        // TutorialEquipWeapon, and any other status adopts int1 as it is.
        PlayerModuleStatus pms = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)ModuleType.Tutorial);
        if (pms != null && pms.int3 == 1)
        {
            Dictionary<string, string> Moduledictionary = new Dictionary<string, string>();
            Moduledictionary.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            Moduledictionary.Add("type", ((int)ModuleType.Tutorial).ToString());
            Moduledictionary.Add("Int_1", (pms.int1 + 1).ToString());
            Moduledictionary.Add("Int_2", "0");
            Moduledictionary.Add("Int_3", "0");
            Moduledictionary.Add("Int_4", "0");
            Moduledictionary.Add("Int_5", "0");
            Moduledictionary.Add("Int_6", "0");
            // The phase and the callback change only inside the success handler, which reads
            // pms.int1 when it runs; an int1 of 3 sends Int_1 "4" and later sets phase 4.
            module_state.Instance.UpdateModule_State(Moduledictionary, (date) =>
            {
                TutorialPhase =(TutorialPhase) (pms.int1+1);
                if (succcss != null)
                {
                    succcss();
                }
            }, null, null);
        }
        else if(pms == null){
            Dictionary<string, string> Moduledictionary = new Dictionary<string, string>();
            Moduledictionary.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            Moduledictionary.Add("type", ((int)ModuleType.Tutorial).ToString());
            Moduledictionary.Add("Int_1", ((int)TutorialPhase.TutorialEquipWeapon).ToString());
            Moduledictionary.Add("Int_2", "0");
            Moduledictionary.Add("Int_3", "0");
            Moduledictionary.Add("Int_4", "0");
            Moduledictionary.Add("Int_5", "0");
            Moduledictionary.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(Moduledictionary, (date) =>
            {
                TutorialPhase = TutorialPhase.TutorialEquipWeapon;
                if (succcss != null)
                {
                    succcss();
                }
            }, null, null);
        }
        else
        {
            // This branch completes synchronously, running succcss before the method returns.
            TutorialPhase = (TutorialPhase)(pms.int1);
            if (succcss != null)
            {
                succcss();
            }
        }
    }
}
