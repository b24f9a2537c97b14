/* 这个管理器负责生成跟时间相关的后台命中算法以及计算结果返回
 * 需要的数据：
 * 这关的guardtime 游戏开始后的一段时间内无法命中
 * 武器攻击力 攻击力越强，越容易命中
 * 当场上敌人的数量超过一个限定值时，命中结果转为向下！
 */
using UnityEngine;
using Outset;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that turns the current stage's tuning values and the player's weapon into a global hit
/// percentage, shaped by elapsed play time and by the number of firing bots.
/// </summary>
public class GlobalHitRateManager
{
    static GlobalHitRateManager _instance;
    StageLevel _stageLevelInfo;
    HWeapon _playerWeapon;

    public float time_0;
    private float time_1;
    private float time_2;
    private float time_3;
    private float time_4;
    private float time_5;
    private float enemy_0;
    private float enemy_1;
    private float enemy_2;
    private float enemy_3;

    private float startTime;
    private float guardtime;

    
    private double _hitChance = 0.1f;
    public float T; //游戏进程：小于0的值无意义，意味着还在保护期内

    public static GlobalHitRateManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GlobalHitRateManager();
        }
        return _instance;
    }

    public void InitData()
    {
        _stageLevelInfo = DAO<StageLevel>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        // InitData must run only after the current level id and the local player's weapon manager
        // are set, because both are read here directly.
        _playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
        
        startTime = PVELevelManager.Instance.GameStartTime;
        time_0= _stageLevelInfo.time_0;
        time_1 = _stageLevelInfo.time_1;
        time_2= _stageLevelInfo.time_2;
        time_3 = _stageLevelInfo.time_3;
        time_4 = _stageLevelInfo.time_4;
        time_5 = _stageLevelInfo.time_5;
        enemy_0 = _stageLevelInfo.enemy_0;
        enemy_1 = _stageLevelInfo.enemy_1;
        enemy_2 = _stageLevelInfo.enemy_2;
        enemy_3 = _stageLevelInfo.enemy_3;
        guardtime= _stageLevelInfo.guardtime;
        GameRoot.Instance.StartCoroutine(WaitUntilWeapon());
    }

    IEnumerator WaitUntilWeapon()
    {
        yield return new WaitUntil(() =>
        {
            return _playerWeapon != null;
        });
        // Power correction applies only when the stage's fire value exceeds the weapon's power.
        // Example: fire 120, power 100, WeaponPowerGrow 10 and power_revise 0.1 give power_k 0.2.
        // So guardtime, time_1 and time_4 shrink by 20%, time_0 gains 0.2, and startTime moves
        // earlier by the already shrunk time_1 times 0.2.
        if (_playerWeapon.Detail != null && _stageLevelInfo.fire > _playerWeapon.Detail.power.Value)//从StaticValueManager里计算武器伤害修正
        {
            float temp = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.WeaponPowerGrow);
            float difference = ((_stageLevelInfo.fire - _playerWeapon.Detail.power.Value)) / temp;
            float power_k = difference * _stageLevelInfo.power_revise;
            guardtime *= 1 - power_k;
            time_0 += power_k;
            time_1 *= 1 - power_k;
            startTime -= time_1 * power_k;
            time_4 *= 1 - power_k;
        }
    }

    public void ShowRate()
    {
        if (TaskLevel.Instance.CurEventID <= TaskLevel.Instance._waves.Length - 1)
        {
            if (TaskLevel.Instance._waves[TaskLevel.Instance.CurEventID].UseGlobalHitRate)
            {
                Debug.Log("全局命中率：" + GetHitRate());
            }
        }
    }

    public int GetHitRate()
    {
        // The guard period is measured from the real game start, not from the shifted startTime,
        // and the method returns 0 throughout it.
        if (Time.time - PVELevelManager.Instance.GameStartTime < guardtime)
            return 0;

        T = Time.time - startTime;
        int count = 0;
        for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
        {
            BotAgent bot = Pawn.AlivedPawns[i]._aiAgent as BotAgent;
            if (bot != null && bot._botAIConfig.fAttackPriority == 1 && bot.IsFiring == true)
            {
                count++;
            }
        }
        // Each atan(x)/3.1416 + 0.5 term is a smooth step from 0 to 1 that equals 0.5 at its
        // centre. Example: T equal to both time_1 and time_4, time_2 0.4, time_3 0.1, count equal
        // to enemy_0, enemy_2 0.2 and enemy_3 0 give (0.5 × 0.5 × 0.4 + 0.1) × (0.5 × 0.2 + 1) =
        // 0.22, returned as 22 after truncation.
        _hitChance = ((T / (T + time_1)) * (Mathf.Atan((T - time_4) * time_5) / 3.1416 + 0.5) * time_2 + time_3) * ((Mathf.Atan((count - enemy_0) * enemy_1) / 3.1416 + 0.5) * enemy_2 + enemy_3 + 1);

        return (int)(_hitChance * 100);
    }

}
