/*
 * Holds battle-wide state for PVE play and turns kill and hit reports into combo counts, scores,
 * sounds, UI feedback and task events. Init creates the shared BattleDataManager once; OnKilled,
 * OnGetPoint and FireEvent then read and update it, while OnGVEKilled keeps a separate
 * BattleDataManager for each killer in teamDataManager. Combos are judged from the local player's
 * LastKillTime and lastisheadshoot, which OnKilled writes only after judging the current kill, so
 * each kill is compared with the one before it. LeveLScore rows are read once per level and kept
 * in cache. Equipped skills are stored so their use can be reported through GetPropsParamString.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

public class PVEGameManager : Singleton<PVEGameManager>
{
    public BattleDataManager DataManager
    {
        get { return _dataManager; }
    }

    public List<EquipSkill> skills;
    public TaskLevel gameLevel;
    /// <summary>
    /// Null until Init runs; ClearBattleData, FireEvent, OnKilled and OnGetPoint all dereference
    /// it, so Init must come first.
    /// </summary>
    private BattleDataManager _dataManager;

    /// <summary>
    /// 爆头数
    /// </summary>
    public int BtHeartShootValue = 1;

    /// <summary>
    /// Seconds allowed between kills for a combo: kills at 10.0 s and 17.9 s chain (7.9 &lt; 8),
    /// while a kill at 18.0 s resets the count.
    /// </summary>
    public float comboInterval = 8;
    /// <summary>
    /// LeveLScore rows keyed by the victim's level, filled on first use by the kill handlers.
    /// </summary>
    public Dictionary<int, LeveLScore> cache = new Dictionary<int, LeveLScore>();

    /// <summary>
    /// 全局增益battle分数增益
    /// </summary>
    public float scoreFactorOfBuff = 1;

    /// <summary>
    /// 全局增益exp增益
    /// </summary>
    public float expFactorOfBuff = 1;

    public void ClearGlobalBuff()
    {
    }


    /// <summary>
    /// One BattleDataManager per killing actor, created on that actor's first kill in OnGVEKilled;
    /// entries are never removed here.
    /// </summary>
    private Dictionary<ActionController, BattleDataManager> teamDataManager =
        new Dictionary<ActionController, BattleDataManager>();


    public void InitSkills(List<EquipSkill> s)
    {
        skills = s;

    }

    /// <summary>
    /// Replaces every stored skill with the same skillId; nothing happens before InitSkills or when
    /// no ID matches.
    /// </summary>
    public void UpdateSkill(EquipSkill s)
    {
        if (skills == null)
        {
            return;
        }
        else
        {
            for (int i = 0; i < skills.Count; i++)
            {
                if (skills[i].skillId == s.skillId)
                {
                    skills[i] = s;
                }
            }
        }
    }


    /// <summary>
    /// Completes at once; a second call keeps the existing data manager and its data.
    /// </summary>
    public AsyncLoadProcess Init()
    {
        var process = new AsyncLoadProcess();
        if (_dataManager == null)
        {
            _dataManager = new BattleDataManager();
            _dataManager.ClientData = new BattleData();
        }

        process.SetComplete();
        return process;
    }


    /// <summary>
    /// Builds "itemId=realUsed|used" pairs joined by commas, e.g. two skills give
    /// "1001=3|4,1002=2|2"; skills with no config or item ID 0 are skipped, and null skills give an
    /// empty string.
    /// </summary>
    public string GetPropsParamString()
    {
        string propsParams = string.Empty;
        List<string> propslist = new List<string>();
        if (skills != null)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                SkillBase skillconfig = DAO<SkillBase>.GetById(skills[i].skillId);
                int itemid = 0;
                if (skillconfig != null)
                {
                    itemid = skillconfig.iItemResId;
                }

                if (itemid == 0)
                {
                    continue;
                }

                propslist.Add(string.Format("{0}={1}|{2}", itemid, skills[i].RealUsedCount, skills[i].UsedCount));
            }

            propsParams = string.Join(",", propslist.ToArray());
        }

        return propsParams;
    }


    /// <summary>
    /// Replaces only the client data with a fresh BattleData; the manager itself is kept.
    /// </summary>
    public void ClearBattleData()
    {
        _dataManager.ClientData = null;
        _dataManager.ClientData = new BattleData();
    }


    /// <summary>
    /// 触发任务系统的相关事件
    /// </summary>
    /// <param name="isHeadshot"></param>
    /// <param name="victim"></param>
    /// <param name="killer"></param>
    private void FireEvent(bool isHeadshot,bool isLimbashot,bool isChestshot, Pawn victim, AIAgent killer)
    {
        TaskEventComboData data2 = new TaskEventComboData();
        data2.victim = victim;
        data2.isHeadShot = isHeadshot;
        // Reads the combo count after the caller has updated it, so the task system sees the count
        // including this kill.
        data2.comboLevel = _dataManager.CurrentCombo;
        data2.killer = killer.AcOwner;

        // The three hit flags are checked separately, so more than one block can run for one kill,
        // each only when the killer is an AIPlayerBase.
        if (isHeadshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            FrameWork.Singleton<TaskManager>.Instance.OnHeadShoot(data2);
            //出现爆头爆头数字
            PVEUIManager.Instance.indicator.ShowHeadShootNum(1);
            //出现爆头数量
            BtManager.Instance.OnbtValueChange(BtHeartShootValue);
            EventDispatcher.SendEvent("refreshTask",new SystemTaskEvent(TaskMode.Daily,(int)DailyTask.Headshot,null,null));
            victim.SelfUIAgent.ShowShootUi(0);
        }
        if (isLimbashot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("LimbaKill data===> TaskManager");
            FrameWork.Singleton<TaskManager>.Instance.OnLimbaShoot(data2);
            
            victim.SelfUIAgent.ShowShootUi(1);
        }
        if (isChestshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("chestKill data===>TaskManager");
            FrameWork.Singleton<TaskManager>.Instance.OnChestShoot(data2);
            
            victim.SelfUIAgent.ShowShootUi(2);
        }
        
        // Only an AIPlayer killer records the victim as the local player's _dietarget; any other
        // killer clears it.
        if (killer.AcOwner.AIAgent is AIPlayer)
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = victim;
        }
        else
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = null;
        }
        // Kill and combo task events go out for every kill, whatever part was hit.
        FrameWork.Singleton<TaskManager>.Instance.OnKill(data2);
        FrameWork.Singleton<TaskManager>.Instance.OnComboKill(data2);
        TaskEventCombeHeadShoot data3 = new TaskEventCombeHeadShoot();
        data3.victim = victim;
        data3.killer = killer.AcOwner;
        data3.headshootcomboLevel = _dataManager.CurHeadshootCombo;
        FrameWork.Singleton<TaskManager>.Instance.OnComboHeadShoot(data3);
        EventDispatcher.SendEvent("refreshTask",new SystemTaskEvent(TaskMode.Daily,(int)DailyTask.Kill,_dataManager.MaxCombo,null));
        EventDispatcher.SendEvent("refreshTask",new SystemTaskEvent(TaskMode.Daily,(int)DailyTask.Killafterjump,null,null));
    }


    /// <summary>
    /// Updates a per-killer combo count and derives a score for the kill, creating the killer's
    /// BattleDataManager on first use.
    /// </summary>
    public void OnGVEKilled(AIAgent killer, Pawn victim, DAMAGE_TYPE damageType,
        Vector3 hitPoint)
    {
        BattleDataManager childBattleDataManager;
        if (!teamDataManager.ContainsKey(killer.AcOwner))
        {
            childBattleDataManager = new BattleDataManager();
            childBattleDataManager.ClientData = new BattleData();
            teamDataManager.Add(killer.AcOwner, childBattleDataManager);
        }

        BattleDataManager battleDataManager = teamDataManager[killer.AcOwner];
        bool isHeadshot = false;
        ActionController victimAc = victim as ActionController;
        if (victimAc != null)
        {
            isHeadshot = (victimAc.AIAgent as AIBehaviorAgent).IsHeadshot;
        }

        // The combo check uses the local player's last kill time even when another actor is the
        // killer.
        if (IsCombo(ActorManager.Instance.LocalPlayer))
        {
            battleDataManager.OnPlayerCombo(isHeadshot);
        }
        else
        {
            battleDataManager.ResetCombo(isHeadshot);
        }

        LeveLScore battleData;
        // A level without a score row is cached as a row of zero scores.
        cache.TryGetValue(victim.ConfigData.level, out battleData);
        if (battleData == null)
        {
            battleData = DAO<LeveLScore>.GetById(victim.ConfigData.level) ?? new LeveLScore();
            cache.Add(victim.ConfigData.level, battleData);
        }

        int battleScore;
        // Combo is capped at 11; with fKilledScore 100 and fMultiKilledScore 20, combo 5 gives 100
        // + 4×20 = 180, and combo 15 is treated as 11, giving 300.
        int curCombo = Math.Min(11, battleDataManager.CurrentCombo);
        if (isHeadshot)
        {
            // A headshot score ignores the combo and adds the headshot bonus to the kill score.
            battleScore = (battleData.fKilledScore + battleData.fShootHeadScore);
        }
        else
        {
            battleScore = battleData.fKilledScore + (curCombo - 1) * battleData.fMultiKilledScore;
        }

        // Scaled by the victim's reward factor and truncated by the int cast: 180 × 1.5 gives 270.
        battleScore = (int) (battleScore * victim.ConfigData.rewardScoreFactor);

        if (killer.IsLocalPlayer)
        {
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;
            if (killer._sndEffect == null)
            {
                return;
            }

            if (isHeadshot)
            {
                killer._sndEffect.PlayHeadShot();
            }
            else
            {
                // The combo sound uses the shared _dataManager count, not the per-killer count
                // updated above.
                killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
            }
        }
    }

    /// <summary>
    /// Handles kills by player, bot or melee agents; kills by any other agent are ignored.
    /// </summary>
    public void OnKilled(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        
        if (killer is AIPlayerBase||killer is BotAgent || killer is MeleeAgent)
        {
            bool isHeadshot = false;
            bool isLimbashot = false;
            bool isChestshot=false;
            ActionController victimAc = victim as ActionController;
            if (victimAc != null)
            {
                isHeadshot = (victimAc._aiAgent as AIBehaviorAgent).IsHeadshot;
                
                isLimbashot = (victimAc._aiAgent as AIBehaviorAgent).IsLimbashot;
                isChestshot = (victimAc._aiAgent as AIBehaviorAgent).IsChestshot;
            }     
            // Runs before LastKillTime is updated further down, so the interval is measured from
            // the previous kill.
            if (IsCombo(ActorManager.Instance.LocalPlayer))
            {
                _dataManager.OnPlayerCombo(isHeadshot);
            }
            else
            {
                _dataManager.ResetCombo(isHeadshot);
            }
            
            // The headshot streak grows only when the previous kill was also a headshot; kills
            // that are not headshots leave it unchanged here.
            if (isHeadshot)
            {
                if (isComboHeadShoot(ActorManager.Instance.LocalPlayer))
                {
                    _dataManager.OnPlayerComboHeadShoot();
                }
                else
                {
                    _dataManager.ResertPlayerComboHeadShoot();
                }
            }
            // Fired after the combo counters change, so the task events carry counts that include
            // this kill.
            FireEvent(isHeadshot, isLimbashot, isChestshot, victim, killer);

            if (isHeadshot)
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = true;
            }
            else
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = false;
            }
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;
            LeveLScore battleData;
            cache.TryGetValue(victim.ConfigData.level, out battleData);
            if (battleData == null)
            {
                battleData = DAO<LeveLScore>.GetById(victim.ConfigData.level) ?? new LeveLScore();
                cache.Add(victim.ConfigData.level, battleData);
            }
            int curCombo = Math.Min(11, _dataManager.CurrentCombo);
           
            // Kills by agents other than an AIPlayer are shown as team kills, using the killer's
            // instance ID and the victim's tag.
            if (!(killer is AIPlayer))
            {
                PVEUIManager.Instance.indicator.OnTeamKill(killer.GetInstanceID(), victim.gameObject.tag);
            }
            // Without a sound effect the method returns here, skipping the target indicator and
            // the task label.
            if (killer._sndEffect == null)
            {
                return;
            }
            // Target units get their own indicator and return before the kill sound and task
            // label.
            if (victim.gameObject.CompareTag(Tags.unit_target))
            {
                PVEUIManager.Instance.indicator.OnKillTarget(victim);
                return;
            }
            if (isHeadshot)
            {
                killer._sndEffect.PlayHeadShot();
            }
            else
            {
                killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
            }
            
            PVEUIManager.Instance.indicator.ShowTaskLabel();
        }
    }


    /// <summary>
    /// Sends only task events for civilian kills, leaving the combo counters, kill time and sounds
    /// unchanged.
    /// </summary>
    public void OnKilledCivilianAgent(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        if (killer is AIPlayerBase||killer is BotAgent || killer is MeleeAgent)
        { 
            bool isHeadshot = false;
            bool isLimbashot = false;
            bool isChestShot = false;

            ActionController victimAc = victim as ActionController;

            if (victimAc != null)
            {
                isHeadshot = (victimAc._aiAgent as AIBehaviorAgent).IsHeadshot;
                isChestShot = (victimAc._aiAgent as AIBehaviorAgent).IsChestshot;
                isLimbashot = (victimAc._aiAgent as AIBehaviorAgent).IsLimbashot;
            }
            FireEvent(isHeadshot, isLimbashot, isChestShot, victim, killer);
        }
    }

    /// <summary>
    /// Adds the score that the victim's BotBase row gives for this point type; a victim with no row
    /// adds nothing.
    /// </summary>
    public void OnGetPoint(AIAgent killer, Pawn victim, BattlePointType BPT, Vector3 hitPoint)
    {
        bool isHeadshot = false;
        ActionController victimAc = victim as ActionController;
        if (victimAc != null)
        {
            isHeadshot = (victimAc._aiAgent as AIBehaviorAgent).IsHeadshot;
        }

        BotBase botBase;
        int sharePointValue = 0;
        int battleScore = 0;
        int curCombo = Math.Min(11, _dataManager.CurrentCombo);
        botBase = DAO<BotBase>.GetById(victim.ConfigData.dbid);
        if (botBase != null)
        {
            switch (BPT)
            {
                case BattlePointType.Hit:
                    battleScore = botBase.hit_score;
                    if (killer.AcOwner.AIAgent is AIPlayerBase)
                    {
                        // Only a hit by an AIPlayerBase shows the hit indicator, though every hit
                        // adds its score.
                        PVEUIManager.Instance.indicator.HitEnemy();
                    }

                    _dataManager.RefreshAssessScore(battleScore);


                    break;
                case BattlePointType.HeadShot:

                    battleScore = botBase.headshot_score;

                    _dataManager.RefreshAssessScore(battleScore);


                    break;
                case BattlePointType.Break:
                    battleScore = botBase.break_score;
                    _dataManager.RefreshAssessScore(battleScore);
                    break;
                case BattlePointType.Execute:
                    battleScore = botBase.execute_score;
                    _dataManager.RefreshAssessScore(battleScore);
                    break;
                case BattlePointType.Kill:
                    battleScore = botBase.kill_score;
                    _dataManager.RefreshAssessScore(battleScore);

                    break;
            }
        }
    }

    /// <summary>
    /// 连击判定
    /// </summary>
    /// <param name="killer"></param>
    /// <returns></returns>
    public bool IsCombo(ActionController killer)
    {
        // Uses a strict comparison, so a gap of exactly comboInterval breaks the combo.
        return Time.time - killer.LastKillTime < comboInterval;
    }

    public static int friendId = -1;

    public bool isComboHeadShoot(ActionController killer)
    {
        // Reflects the kill recorded before the current one, because OnKilled updates
        // lastisheadshoot only after this check.
        return killer.lastisheadshoot;
    }
}
