using System;
using UnityEngine;
using FrameWork;

/// <summary>
/// Starts the one-shot sub-tutorials and remembers, per role, which ones are done (PlayerPrefs, so
/// it survives restarts).
/// </summary>
public class SubTutorialManager : Singleton<SubTutorialManager>
{
    public void Init()
    {
    }

    public bool IsEndSubTutorial(SubTutorialPhase phase)
    {
        return PlayerPrefs.GetInt(Key(phase), 0) == 1;
    }

    public void SaveSubTutorial(SubTutorialPhase phase)
    {
        PlayerPrefs.SetInt(Key(phase), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each step loads its own prefab; callback runs when the player has pressed through it.
    /// </summary>
    public void InitSubTutorial(SubTutorialPhase phase, Action callback)
    {
        TutorialPhaseBase tutorial = null;
        switch (phase)
        {
            case SubTutorialPhase.SubTutorialEp:
                tutorial = new SubTutorialEp(callback);
                break;
            case SubTutorialPhase.SubTutorialReward:
                tutorial = new SubTutorialReward(callback);
                break;
            case SubTutorialPhase.SubTutorialDelayUpgrade:
                tutorial = new SubTutorialDelayUpgrade(callback);
                break;
            case SubTutorialPhase.SubTutorialBlackListMode:
                tutorial = new SubTutorialBlackListMode(callback);
                break;
        }
        PageManager.Instance.tutorial = tutorial;
        tutorial.Start(null, this);
    }

    private string Key(SubTutorialPhase phase)
    {
        return phase + "_" + UserRoleManager.Instance.userRoleInfo.srvData.id;
    }
}
