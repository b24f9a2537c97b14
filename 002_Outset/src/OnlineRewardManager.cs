using System.Collections.Generic;
using Outset;
using UnityEngine;

/// <summary>
/// Rewards for time spent online: the OnlineReward rows are claimed in id order, each once the
/// online-reward countdown (Constant.OnlineRewardTimeID) has run out. The id of the next reward
/// is kept in the player's module status row Constant.OnlineReward (int1).
/// </summary>
public class OnlineRewardManager : FrameWork.Singleton<OnlineRewardManager>
{
    private List<OnlineReward> _rewards = new List<OnlineReward>();
    private int _index;

    public void Init()
    {
        _rewards.Clear();
        _index = 0;
    }

    /// <summary>
    /// Reads the rewards and the player's next one; starts the countdown when none is running.
    /// </summary>
    public void InitOnlineReward()
    {
        _rewards = DAO<OnlineReward>.GetAllInfos("OnlineReward") ?? new List<OnlineReward>();
        _rewards.Sort((a, b) => a.id.CompareTo(b.id));
        _index = 0;
        PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.OnlineReward);
        if (status != null)
        {
            int found = _rewards.FindIndex(r => r.id == status.int1);
            _index = found >= 0 ? found : 0;
        }
        if (_rewards.Count > 0 && TimeManager.Instance.GetUpdateTime(Constant.OnlineRewardTimeID) == null)
        {
            TimeManager.Instance.SetTimeUpdate(Constant.OnlineRewardTimeID, _rewards[_index].onlinetime);
        }
    }

    /// <summary>
    /// Whether the next reward can be claimed now.
    /// </summary>
    public bool ISReward()
    {
        UpdateTime time = TimeManager.Instance.GetUpdateTime(Constant.OnlineRewardTimeID);
        return _rewards.Count > 0 && time != null && time.timeState == TimeState.Complete;
    }

    /// <summary>
    /// The icon of the next reward: diamonds when it gives any, gold otherwise.
    /// </summary>
    public Sprite GetOnlineImage()
    {
        bool gem = _rewards.Count > 0 && _rewards[_index].gem > 0;
        return ResUtil.Store_GetIconByGroup(gem ? "jewel1" : "coin1");
    }

    /// <summary>
    /// Pays the next reward, shows it, and starts the countdown of the one after it; after the
    /// last reward the first comes again once the last one's cd has passed.
    /// </summary>
    public void GetReward()
    {
        if (!ISReward())
        {
            HudManager.Instance.HideWaitView();
            return;
        }
        OnlineReward reward = _rewards[_index];
        DGAddService.Instance.AddReward(reward.gold, reward.gem, money =>
        {
            HudManager.Instance.HideWaitView();
            int wait;
            if (_index + 1 < _rewards.Count)
            {
                _index++;
                wait = _rewards[_index].onlinetime;
            }
            else
            {
                _index = 0;
                wait = reward.cd;
            }
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            args.Add("type", Constant.OnlineReward.ToString());
            args.Add("Int_1", _rewards[_index].id.ToString());
            module_state.Instance.UpdateModule_State(args, null);
            TimeManager.Instance.SetTimeUpdate(Constant.OnlineRewardTimeID, wait);
            PageManager.Instance.PopPage("NewAchievementsPopPage", money.Gold, money.Gem);
            if (PageManager.Instance.topMenu != null)
            {
                PageManager.Instance.topMenu.Refresh();
            }
        });
    }
}
