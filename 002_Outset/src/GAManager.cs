/*
 * Sends analytics events through SDK.GAEventKey for stage results, item use, spending, purchases,
 * rewards, ads, tutorials and progress. Most methods build an event key by appending an id, SKU or
 * name to a GAEventKey constant and send one value, using Direct, Record, Calculate or Single
 * sends depending on the event. EndGameSdkRecord is the largest step. It reads item and skill use
 * from the PVE singletons, reports it and clears some counters, then keeps a running time per
 * stage in PlayerPrefs to report an average. PlayerPrefs flags also limit each tutorial event to
 * one send per key.
 */
using SDK;
using Outset;

public class GAManager
{

    /// <summary>
    /// Reads the current level id, the BtManager use count and the PVEGameManager skill list, so
    /// these must still hold the finished game's values when it is called.
    /// </summary>
    public void EndGameSdkRecord()
    {
        int stageID = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
        int btCount = BtManager.Instance.BtUse();
        //物品使用打点
        for (int i = 0; i < FrameWork.Singleton<PVEGameManager>.Instance.skills.Count; i++)
        {
            var skill = FrameWork.Singleton<PVEGameManager>.Instance.skills[i];
            // Skill ids 1 to 4 each map to their own usage key and send that skill's
            // RealUsedCount; skills with other ids are not reported.
            if (skill.skillId == 1)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.APUse + stageID, skill.RealUsedCount);
            }
            else if (skill.skillId == 2)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.BPUse + stageID, skill.RealUsedCount);
            }
            else if (skill.skillId == 3)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.MedkitUse + stageID, skill.RealUsedCount);
            }
            else if (skill.skillId == 4)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvinciblekitUse + stageID, skill.RealUsedCount);
                // Kit uses are taken off the BtManager total, so InvincibleUse gets only the
                // remainder. For example, BtUse 5 with 2 kit uses reports 3.
                btCount -= skill.RealUsedCount;
            }
        }
        // A remainder of zero or less sends nothing and leaves the BtManager count uncleared.
        if (btCount > 0)
        {
            SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvincibleUse + stageID, btCount);
            BtManager.Instance.ClearBtCount();
        }
        // Hold-breath uses are sent even when zero, then the SDK counter is reset so the next
        // stage counts from zero.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.HoldBreathUse + stageID, SDK.SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount);
        SDK.SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount = 0;
        //平均关卡时长
        float stageTime = UnityEngine.PlayerPrefs.GetFloat("StageTime" + stageID, 0);
        float gameTimeSum = PVELevelManager.Instance.GameTime;
        // Adds this game's time to the stored total for the stage; for example, a stored 120 plus
        // 30 gives 150.
        stageTime += gameTimeSum;

        float bvgTime = 0;
        // With no recorded wins the average stays 0, which also keeps the division from running on
        // zero. With 3 wins, the total of 150 averages to 50.
        if (FrameWork.Singleton<StageManager>.Instance.GetWinCountByStageID(stageID) != 0)
        {
            bvgTime = stageTime / (FrameWork.Singleton<StageManager>.Instance.GetWinCountByStageID(stageID));
        }
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.AverageEndTime + stageID, bvgTime);
        // The running total is kept under "StageTime"+id, where the sum above is read from; the
        // average is stored under "Stage"+id.
        UnityEngine.PlayerPrefs.SetFloat("StageTime" + stageID, stageTime);
        UnityEngine.PlayerPrefs.SetFloat("Stage" + stageID, bvgTime);
        // Sends the stage's tutorial key at most once, and only before the tutorial phase reaches
        // End.
        TutorialStageCheck("Tutorial" + stageID);
    }

    public void ConsumGlod(int gold)
    {
        // Spending events are keyed by the highest won stage level, not by the stage being played
        // now.
        int stageLevel = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGold + stageLevel, gold);
    }

    public void ConsumGem(int gem)
    {
        int stageLevel = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGem + stageLevel, gem);
    }

    public void ConsumCoin()
    {
        int stageLevel = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();
        // Each call counts one coin spend with value 1, whatever was actually spent.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeCoin + stageLevel, 1.0f);
    }

    public void MaxConsumCoin(string Sku, float coin)
    {
        int stageLevel = FrameWork.Singleton<StageManager>.Instance.GetMaxStageLevelIdWinned();
        // The key combines the constant, the highest won stage level and the SKU, and is sent with
        // RecordSendEvent rather than DirectSendEvent.
        SDK.GAEventKey.RecordSendEvent(SDK.GAEventKey.FirstConsumeCoin + stageLevel + Sku, coin);
    }

    /// <summary>
    /// EP = 0 
    /// </summary>
    public void EPisZero(int maxStageID)
    {
        // The key uses the stage id passed in by the caller rather than a StageManager lookup.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UseUpEp + maxStageID, 1.0f);
    }
    /// <summary>
    /// IAP购买打点
    /// </summary>
    /// <param name="Sku"></param>
    /// <param name="Coin"></param>
    public void BuySKU(string Sku, float Coin)
    {
        // One purchase sends two events for the SKU: the coin amount, and a count of 1.
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinNum + Sku, Coin);
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinCount + Sku, 1.0f);
    }

    public void ClickSKU(string Sku)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinClickCount + Sku, 1);
    }
    /// <summary>
    /// 统计每个关卡获得奖励的玩家点开领取宝箱开始数量
    /// </summary>
    /// <param name="StageID"></param>
    public void RewardStart(int StageID, int Count)
    {
        // The count is passed through as the event value.
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardStartCount + StageID, Count);
    }

    public void RewardWin(int StageID, int Count)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardWinCount + StageID, Count);
    }
    /// <summary>
    /// 展示在游戏内某商店礼包(IAP)的次数（首次 -> 成功购买）
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftShow(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftDisplayCount + GiftName, 1);
    }
    /// <summary>
    /// 点击展示的某商店礼包(IAP)的次数
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftClick(string GiftName)
    {

        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftClickCount + GiftName, 1);
    }
    /// <summary>
    /// 某商店礼包(IAP)被点击且成功购买的次数
    /// </summary>
    /// <param name="GiftName"></param>
    public void GiftBuySucceed(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftPurchasedCount + GiftName, 1);
    }

    public void Sign7Day(int Sing7ID)
    {
        // Fixed key; the reward id is sent as the value rather than appended to the key.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayReward, Sing7ID);
    }

    public void Sign7DayMax(int Sing7LastID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayLastReward, Sing7LastID);
    }

    public void StageEnter(int ID)
    {
        // Stage start, win and lose use the DR keys with SingleSendEvent and no value. The Day
        // variants further down send through DirectSendEvent with value 1 on separate keys.
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.StartCoutDR + ID);
    }
    /// <summary>
    /// 打点(每次存档) 胜利 10000+ID 
    /// </summary>
    /// <param name="pramaName"></param>
    public void StageWin(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.WinCoutDR + ID);
    }
    /// <summary>
    /// 打点(每次存档) 死亡 20000 + ID
    /// </summary>
    /// <param name="pramaName"></param>
    public void StageLose(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.LoseCoutDR + ID);
    }
    /// <summary>
    /// 点击广告位上广告
    /// </summary>
    public void Advertisement(string GAEventName)
    {
        // Sends the given name as is with value 1; AdvertismentComplete routes all its events
        // through here.
        SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
    }
    /// <summary>
    /// 观看奖励性视频
    /// </summary>
    public void AdvertismentComplete(AdvertisementType adtype , AdvertisementType advt = AdvertisementType.None)
    {
        // The second argument only selects this branch; its own value is not otherwise used. Here
        // each ad's key is joined with RewardVideo10Finish into one name, so MainPageExcitation
        // sends RewardVideo1Finish followed by RewardVideo10Finish, while AllDoubleReward sends
        // RewardVideo10Finish alone.
        if (advt != AdvertisementType.None)
        {
            switch (adtype)
            {
                case AdvertisementType.MainPageExcitation:
                    // Calls go through the GAManager held by SniperSDKMgr, not through this
                    // instance.
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.TaskPageExcitation:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.EPPop:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.TaskPageRandom:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.DoubleReward:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.StoreExcitationGold:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.StoreExcitationGem:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.CoinNotEnough:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.LosePageNoEP:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.AllDoubleReward:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.DailyTaskQuicklyComplete:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Finish + SDK.GAEventKey.RewardVideo10Finish);
                    break;
                case AdvertisementType.LevelUpDouble:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Finish + SDK.GAEventKey.RewardVideo12Finish);
                    break;
            }

        }
        else
        {
            // Without a second type, each ad type sends only its own key; ad types not listed in
            // either switch send nothing.
            switch (adtype)
            {
                case AdvertisementType.MainPageExcitation:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Finish);
                    break;

                case AdvertisementType.TaskPageExcitation:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Finish);
                    break;

                case AdvertisementType.EPPop:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Finish);
                    break;

                case AdvertisementType.TaskPageRandom:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Finish);
                    break;

                case AdvertisementType.DoubleReward:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Finish);
                    break;

                case AdvertisementType.StoreExcitationGold:
                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Finish);
                    break;

                case AdvertisementType.StoreExcitationGem:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Finish);
                    break;

                case AdvertisementType.CoinNotEnough:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Finish);
                    break;

                case AdvertisementType.LosePageNoEP:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo9Finish);
                    break;

                case AdvertisementType.AllDoubleReward:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo10Finish);
                    break;

                case AdvertisementType.DailyTaskQuicklyComplete:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo11Finish);
                    break;
                case AdvertisementType.LevelUpDouble:

                    SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo12Finish);
                    break;
            }
        }
    }

    public void TutorialCheck(string GAEventName)
    {
        // A PlayerPrefs flag under the event name makes the send happen once per local save, while
        // the log line below runs on every call.
        if (UnityEngine.PlayerPrefs.GetInt(GAEventName, 0) == 0)
        {
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            UnityEngine.PlayerPrefs.SetInt(GAEventName, 1);
        }
        Outset.Log.D(Outset.Log.Color.lightblue, "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + GAEventName);
    }

    public void TutorialStageCheck(string GAEventName)
    {
        // Sends only while the tutorial phase is before End, and only once per key.
        if (UnityEngine.PlayerPrefs.GetInt(GAEventName, 0) == 0 && GlobalMiscData.TutorialPhase < TutorialPhase.End)
        {
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            UnityEngine.PlayerPrefs.SetInt(GAEventName, 1);
        }
    }


    /// <summary>
    /// 武器部件升级快捷通道
    /// </summary>
    public void UpgradeFaster(string name)
    {
        // The part name is appended to the key, and the value is 1.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UpgradePartFaster + name, 1);
    }
    /// <summary>
    /// 试用武器开关机
    /// </summary>
    /// <param name="name"></param>
    public void TryWeapon(string name)
    {
        // The weapon name is appended to the WeaponTryOFF key.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WeaponTryOFF + name, 1);

    }
    /// <summary>
    /// VIP登录礼包点击数
    /// </summary>
    public void VipGiftClick()
    {

        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.VIPGiftClick, 1);
    }

    public void CloseADClick()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftClick, 1);
    }

    public void CloseADBuy()
    {

        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftBuy, 1);
    }

    public void StageEnterDay(int ID)
    {
        // Day variants send 1 directly on the StartCout, WinCout and LoseCout keys with the stage
        // id appended.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.StartCout + ID, 1);
    }
    /// <summary>
    /// 打点(每次存档) 胜利 10000+ID 
    /// </summary>
    public void StageWinDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WinCout + ID, 1);
    }
    /// <summary>
    /// 打点(每次存档) 死亡 20000 + ID
    /// </summary>
    public void StageLoseDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.LoseCout + ID, 1);
    }

    public void EnterNewChapter(int ID)
    {
        // Chapter and weapon ids are appended to their keys and sent with value 1.
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.EnterNewChapter + ID, 1);
    }

    public void WeaponBuy(int weaponID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.BuyWeapon + weaponID, 1);
    }


}
