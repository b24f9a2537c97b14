/*
 * Loads the player's local data at startup in a fixed order, and tops up energy (ep) when the app
 * resumes from the background. InitAllUserData first prepares the tables and storage caches. It
 * runs the remaining setup only inside the callback of UserRoleManager.InitUserRoleData, so those
 * steps see the loaded role. The caller's callback runs from inside VipController's init callback,
 * next to a coroutine that initializes ep a frame later. OnApplicationPause records the time on
 * pause. On resume it grants one ep per full _epChangeTime minutes away, capped at the maximum,
 * and sends the new total to the server.
 */
using UnityEngine;
using LitJson;
using FrameWork;
using Outset;
using System;
using System.Collections.Generic;
using FrameWork.Commercialization;

public class UserDataManager : Singleton<UserDataManager>
{
    public bool isInit;
    private static Action<JsonData> afc;
    /// <summary>
    /// Minutes per ep point. For example, 20 minutes in the background gives 20 / 6 = 3 points.
    /// </summary>
    private int _epChangeTime = 6;
    /// <summary>
    /// DateTime.MinValue marks that no background period is pending.
    /// </summary>
    private DateTime _lastEnterBgTime = DateTime.MinValue;

    /// <summary>
    /// 初始化用户数据
    /// </summary>
    /// <param name="data"></param>
    public void InitAllUserData(JsonData data, System.Action callback = null)
    {
        //处理表
        DBManager.Instance.CreateMultipleStageDB();
        StorageManager.Instance.InitPropsCache();
        StorageManager.Instance.InitWeaponData();
        StorageManager.Instance.InitAlllWeaponData();
        StorageManager.Instance.InitSkillData();
        UserRoleManager.Instance.InitUserRoleData(delegate()
        {
            UserRoleManager.Instance.InitPlayerModuleStatus();
            PushgitManager.Instance.InitPushTime();
            AdvertisingManager.Instance.InitAdTime();
            TimeManager.Instance.InitTime();
            StorageManager.Instance.InitConsumableData();
            StageManager.Instance.InitStageResultData();
            StageManager.Instance.InitGveStageResultData();

            GlobalMiscData.Instance.Init();
            PushgitManager.Instance.Refash();
            ATMManager.Instance.InitAtmData();
            OnlineRewardManager.Instance.InitOnlineReward();

            StageManager.Instance.InitChapterDown();
            VipController.Instance.InitVip(() => { 
                // StartCoroutine only schedules InitEp, so the caller's callback below runs before
                // UserRoleManager.InitEp does.
                StartCoroutine(InitEp());
                if (callback != null) {
                    callback();
                }
            });
            WeaponPartUpgradeManager.Instance.InitUpgradeTime();

            AdvertisingManager.Instance.InitInsertInvalidate();
            StoreManager.Instance.RecoveryPurchese();
        });
        // Set once InitUserRoleData has been called. On its own this does not mean the callback
        // chain, including the caller's callback, has finished.
        isInit = true;
    }

    private System.Collections.IEnumerator InitEp()
    {
        // Waiting for the end of the current frame puts the ep init after the rest of this frame's
        // work.
        yield return new WaitForEndOfFrame();
        UserRoleManager.Instance.InitEp(null);
    }

    void OnApplicationPause(bool paused)
    {
        Debug.Log("UserDataManager(OnApplicationPause)");
        if (paused == true)
        {
            _lastEnterBgTime = DateTime.Now;
            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
        }
        else
        {
            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
            // A resume with no recorded pause, such as the first focus after launch, grants
            // nothing.
            if (_lastEnterBgTime == DateTime.MinValue)
            {
                return;
            }
            if (UserRoleManager.Instance.userRoleInfo != null)
            {
                // The (int) cast applies to TotalMinutes before the division, so whole minutes are
                // divided as integers. For example, 17.9 minutes becomes 17, and 17 / 6 gives 2
                // points.
                int times = (int)(DateTime.Now - _lastEnterBgTime).TotalMinutes / _epChangeTime;
                UserRoleInfo userRole = UserRoleManager.Instance.userRoleInfo;
                if (times < 1)
                {
                    // This return skips the reset below. The next pause overwrites the stored time
                    // anyway, so an absence shorter than _epChangeTime grants nothing.
                    return;
                }
                // Ep only rises while it is below the cap, and it is clamped to the cap. An ep
                // already at or above the cap is left as it is.
                if (userRole.srvData.ep < userRole.GetMaxEp())
                {
                    userRole.srvData.ep += times;
                    if (userRole.srvData.ep > userRole.GetMaxEp())
                    {
                        userRole.srvData.ep = userRole.GetMaxEp();
                    }
                    // Sends the new total as "num" together with the player id. The success
                    // handler is empty and no failure handler is given, so the local value stays
                    // whatever the reply.
                    Dictionary<string, string> _dicParams = new Dictionary<string, string>();
                    _dicParams.Add("num", userRole.srvData.ep.ToString());
                    _dicParams.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    AddAndSubEpService.Instance.AddAndSubEp(_dicParams, (JsonData succ) =>
                    {
                    }, null);
                }
            }
            // Cleared so a later resume without a new pause cannot grant the same period again.
            _lastEnterBgTime = DateTime.MinValue;
        }
    }
}
