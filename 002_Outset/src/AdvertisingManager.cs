/*
 * Decides when ads are shown and pays out their rewards, using a singleton that keeps the ad table
 * and the ad cooldown timers. Init loads the ad table into adDict by id, hooks Update into the
 * game loop and preloads a rewarded video, and InitAdTime restores saved cooldowns. Interstitials
 * take two steps: PlayAdvertisement and InsertAdvertisement only arm InsertAdvertisementCallBack
 * after checking stage progress, chance and cooldown, and ExcuteInsertAdvertisement later fires it
 * once. After a video, the Play/Auto/CoinNotEnough methods record the view through module_state
 * and send gold and gem through the AdReward delegate to RewardEvent. IsInvalidate, set from
 * module status 401 or a purchase, blocks interstitials, and SDKAction plus Update run a
 * completion callback on a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FrameWork;
using Outset;
using SDK;
/// <summary>
/// 广告管理器ADManager
/// 使用说明PlayAdvertisement--InsertAdvertisement--IsRandomVideoAdvertisement--IsPlayVideo--PlayVideoAdvertisiment()
/// ......PlayAdvertisement--InsertAdvertisement--ExcuteInsertAdvertisement--TimeStartForInsert--TimeLimit();
/// ......WelfareAdvertising--IsRandomVideoAdvertisement--IsPlayVideo--IsPlayVideo--PlayVideoAdvertisiment()
/// </summary>
public class AdvertisingManager : FrameWork.Singleton<AdvertisingManager>
{
    /// <summary>
    /// One-shot completion callback: Update invokes it only once SDKAction has set isExcuteEvent,
    /// then sets it back to null, so it must be assigned again for each ad.
    /// </summary>
    public System.Action AdThreat;
    /// <summary>
    /// Every reward path goes through this delegate; Init subscribes RewardEvent to it, so calling
    /// AdReward before Init would hit a null delegate.
    /// </summary>
    private AdEvent AdReward;
    /// <summary>
    /// Set by SDKAction and consumed by Update; if it is set while AdThreat is null, it stays true
    /// until a callback is assigned, and that callback then runs on the next frame.
    /// </summary>
    public bool isExcuteEvent = false;
    //广告免费功能
    public bool IsInvalidate = false;//控制广告播放
    //插屏广告管理    
    public float TimeLimit;   
    //广告接口
    public bool PassTask;
    /// <summary>
    /// Roll from WelfareAdvertising that is kept for PlayOtherVideoAdvertisiment, so the
    /// TaskPageRandom reward paid after the video is the same kind (gold or gem) that the popup
    /// showed.
    /// </summary>
    private float RandomReward = 0f;
    /// <summary>
    /// Armed interstitial waiting to be shown; a non-null value also stops WelfareAdvertising from
    /// opening its popup.
    /// </summary>
    Action InsertAdvertisementCallBack;
    //controll the Wiat hud close limit
    public bool ControlCloseWaitHud = false;
    /// <summary>
    /// Last type passed to PlayAdvertisement; the reward methods check it against NotClickAd to
    /// drop a pending interstitial.
    /// </summary>
    AdvertisementType _AdvertisementType;
    /// <summary>
    /// Reward signature: gold amount, gem amount, and an optional callback that receives the
    /// AddMoney result.
    /// </summary>
    private delegate void AdEvent(int gold, int gem, Action<AddMoney> callback);
    /// <summary>
    /// Holds the status that IsPlayVideo last fetched; PlayVideoAdvertisiment and RecordLimit read
    /// its int1 to build the next view count, so their counts depend on IsPlayVideo having run
    /// first.
    /// </summary>
    PlayerModuleStatus pms = new PlayerModuleStatus();
    /// <summary>
    /// Ad table rows by id, where the id is the AdvertisementType value cast to int.
    /// </summary>
    Dictionary<int, Advertising> adDict = new Dictionary<int, Advertising>();
    public AdvertisingManager()
    {

    }

    public AsyncLoadProcess Init()
    {
        // Registering here is what makes Update run at all; calling Init twice would add Update
        // twice and double the TimeLimit increment.
        GameRoot.Instance.onUpdate += Update;
        AsyncLoadProcess process = new AsyncLoadProcess();
        List<Advertising> AdList = new List<Advertising>();
        // The row ids become the dictionary keys; a duplicate id makes Dictionary.Add throw and
        // stops Init before it preloads the video or subscribes RewardEvent.
        AdList = DAO<Advertising>.GetAllInfos("Advertising");
        for (int i = 0; i < AdList.Count; i++)
        {
            adDict.Add(AdList[i].id, AdList[i]);
        }
        adDict.OrderBy(o => o.Key);
        SniperSDKMgr.GetInstance().MyAdmobSDK.loadADRewardVideo();
        // Must come before any reward method runs, since they all invoke AdReward.
        AdReward += RewardEvent;
        // All the loading above is synchronous, so the process is complete before it is returned.
        process.SetComplete();
        return process;
    }

    /// <summary>
    /// 获得广告管理类型
    /// </summary>
    public Advertising GetAdvertisingObj(AdvertisementType adtype)
    {
        // TryGetValue overwrites this instance, so a type with no table row returns null.
        Advertising ad = new Advertising();
        adDict.TryGetValue((int)adtype, out ad);
        return ad;
    }

    /// <summary>
    /// 进入重置广告计时相关事件
    /// </summary>
    public void InitAdTime()
    {
        // The first call stores the current time, so TimeLimit starts near zero on a fresh
        // install.
        if (PlayerPrefs.GetString("GetLibaoTime_AdvertisingManager", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("GetLibaoTime_AdvertisingManager", System.DateTime.Now.ToString());
        }
        System.DateTime currentYear = new System.DateTime(1970, 1, 1, 0, 0, 0);
        // Subtracting the same epoch from both sides gives the plain seconds between now and the
        // stored time; for example, a time stored 600 seconds ago gives 600, and Update then keeps
        // adding frame time.
        TimeLimit = (float)((System.DateTime.Now - currentYear).TotalSeconds - (System.DateTime.Parse(PlayerPrefs.GetString("GetLibaoTime_AdvertisingManager")) - currentYear).TotalSeconds);
        PlayerModuleStatus pm = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.InsertTimeID);
        PlayerModuleStatus pm1 = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.TaskPageRandomTimeID);
        PlayerModuleStatus pm2 = UserRoleManager.Instance.GetPlayerModuleStatus(906);
        PlayerModuleStatus pm3 = UserRoleManager.Instance.GetPlayerModuleStatus(911);
        PlayerModuleStatus pm4 = UserRoleManager.Instance.GetPlayerModuleStatus(912);
        PlayerModuleStatus pm5 = UserRoleManager.Instance.GetPlayerModuleStatus(913);
        // Each saved module status carries a timer's remaining value in int2; a missing status
        // leaves that timer uninitialised, which IsCDend-style checks read as finished.
        if (pm != null)
        {
            TimeManager.Instance.InitTime(Constant.InsertTimeID, pm.int2);
        }
        if (pm1 != null)
        {
            TimeManager.Instance.InitTime(Constant.TaskPageRandomTimeID, pm1.int2);
        }
        if (pm2 != null)
        {
            TimeManager.Instance.InitTime(906, pm2.int2);
        }
        if (pm3 != null)
        {
            TimeManager.Instance.InitTime(911, pm3.int2);
        }
        if (pm4 != null)
        {
            TimeManager.Instance.InitTime(912, pm4.int2);
        }
        if (pm5 != null)
        {
            TimeManager.Instance.InitTime(913, pm5.int2);
        }
        // Preloads an interstitial so one is ready when PlayAdvertisement arms the callback.
        SniperSDKMgr.GetInstance().MyAdmobSDK.loadADInterstitialVideo();
    }

    /// <summary>
    /// 计算IsInvalidate的Bool变量
    /// </summary>
    public void InitInsertInvalidate() 
    {
        // Module status 401 with int1 == 1 is the same record that InvalidateInsertAdvertising
        // writes after a purchase.
        PlayerModuleStatus pm = UserRoleManager.Instance.GetPlayerModuleStatus(401);
        // A missing record, or any int1 other than 1, turns ads back on; IsInvalidate is reset
        // each time this runs.
        if (pm == null || pm.int1 != 1)
        { IsInvalidate = false;
            Debug.Log("IS IsInvalidate" + IsInvalidate);
        }
        else if (pm.int1 == 1)// 添加IAP广告之后 
        { IsInvalidate = true;
            Debug.Log("IS IsInvalidate" + IsInvalidate);
        }
    }

    /// <summary>
    ///进入主界面自动调用，福利广告的接口。
    /// </summary>
    public void WelfareAdvertising()
    {
        // All of these must hold: no interstitial pending, the welfare timer finished, PassTask
        // set by the caller, and the tutorial past its first phase.
        if (InsertAdvertisementCallBack == null&&IsCDendForTaskPageRandomTimeID()&&PassTask&& GlobalMiscData.TutorialPhase >GlobalMiscData.TutorialPhaseType.FirstTimeEnterGame)
        {
            // This is the normal branch, used only when ads are active: the popup also opens
            // without the random check once stage 100120 is won or chapter 2 is unlocked.
            if (IsRandomVideoAdvertisement(AdvertisementType.TaskPageRandom) || StageManager.Instance.IsStageLevelWin(100120) || StageManager.Instance.CheckNewChapterUnLocked(2))
            {
                if (!IsInvalidate)
                {
                    Advertising ad = new Advertising();
                    adDict.TryGetValue((int)AdvertisementType.TaskPageRandom, out ad);
                    // Stored in the field so the later reward uses the same roll; with ad.random
                    // 0.3, a roll of 0.5 pays gold and a roll of 0.2 pays gem.
                    RandomReward = UnityEngine.Random.Range(0.0f, 1.0f);
                    int InGold = 0;
                    int InGem = 0;
                    // 产生奖励随机数 看广告获得奖励随机获得金币或者钻石 传入计算后的金币和钻石
                    if (RandomReward >= ad.random)
                    {
                        InGold = ad.gold;
                    }
                    else
                    {
                        InGem = ad.gem;
                    }
                    // Only the gold is scaled by MaxChapterAwardInt; the gem amount from the table
                    // is passed through unchanged.
                    int _Gold = StaticVoidCtrl.MaxChapterAwardInt (InGold);
                    FrameWork.Singleton<PageManager>.Instance.PopPage("VideoRandomPopPage", _Gold, InGem);
                }
            }
            // Branch for players with ads removed: it still offers the popup, but only when the
            // chance roll in IsRandomVideoAdvertisement succeeds. Since the earlier branch
            // requires !IsInvalidate, at most one popup opens per call.
            if (IsInvalidate&&IsRandomVideoAdvertisement(AdvertisementType.TaskPageRandom))
            {
                
                    Advertising ad = new Advertising();
                    adDict.TryGetValue((int)AdvertisementType.TaskPageRandom, out ad);
                    RandomReward = UnityEngine.Random.Range(0.0f, 1.0f);
                    int InGold = 0;
                    int InGem = 0;
                    // 产生奖励随机数 看广告获得奖励随机获得金币或者钻石 传入计算后的金币和钻石
                    if (RandomReward >= ad.random)
                    {
                        InGold = ad.gold;
                    }
                    else
                    {
                        InGem = ad.gem;
                    }
                    int _Gold = StaticVoidCtrl.MaxChapterAwardInt(InGold);
                    FrameWork.Singleton<PageManager>.Instance.PopPage("VideoRandomPopPage", _Gold, InGem);
               
            }
            // Cleared after each attempt, whether or not a popup opened, so PassTask has to be set
            // again before the next welfare check.
            PassTask = false;
        }
       
        
    }

    //播放广告的入口
    public void PlayAdvertisement(AdvertisementType advertisementType)
    {
        // No interstitial can be armed until stage 100105 is won and while ads are removed.
        if (StageManager.Instance.IsStageLevelWin(100105)&&!IsInvalidate)
        {
            Advertising ad = new Advertising();
            // Recorded before the table lookup, so it changes even when the type has no row.
            _AdvertisementType = advertisementType;
            // 需要表中对应广告类型
            adDict.TryGetValue((int)advertisementType, out ad);
            if (ad != null)
            {
                // After stage 100120 is won or chapter 2 is unlocked, the insert cooldown is
                // skipped here and only the chance check in InsertAdvertisement applies.
                if ((StageManager.Instance.IsStageLevelWin(100120) && !IsInvalidate) || (StageManager.Instance.CheckNewChapterUnLocked(2) && !IsInvalidate))              // 解锁第二章也播放插页
                {
                    InsertAdvertisement(ad);
                }
                else
                {
                    //判断此广告插入形式的广告
                    if (ad.type == 1)
                    {
                        //判断广告播放插件时间倒计时
                        if (IsCDendForInsert())
                        {
                            InsertAdvertisement(ad);
                        }
                    }
                    else
                    {
                        InsertAdvertisementCallBack = null;
                    }
                }
            }
        }
    }

    //插屏广告形式的广告
    private void InsertAdvertisement(Advertising ad)
    {       
        // Random.Range(float, float) gives a value from 0 to 1; it matters only once both
        // milestones are reached, because before that a negated milestone term is already true.
        float InsertRandom = UnityEngine.Random.Range(0.0f, 1.0f);
        // Worked case: with trigger 0.4 and both stage 100120 won and chapter 2 unlocked, a roll
        // of 0.3 arms the ad and 0.6 clears it; if either milestone is missing, the ad is always
        // armed.
        if ((InsertRandom < ad.trigger && !IsInvalidate) || (!StageManager.Instance.IsStageLevelWin(100120) && !IsInvalidate) || (!StageManager.Instance.CheckNewChapterUnLocked(2) && !IsInvalidate))
        {
            //接入SDK的广告播放接口事件
            SniperSDKMgr.GetInstance().MyAdmobSDK.loadADInterstitialVideo();
            // Deferred until ExcuteInsertAdvertisement: it starts the insert cooldown, shows the
            // interstitial, then preloads the next one.
            InsertAdvertisementCallBack = ()=>
            {
                TimeStartForInsert((AdvertisementType)ad.id);
                SniperSDKMgr.GetInstance().MyAdmobSDK.ShowInterstitial();
                SniperSDKMgr.GetInstance().MyAdmobSDK.loadADInterstitialVideo();
            };
        }
        else
        {
            InsertAdvertisementCallBack = null;
        }
    }

    /// <summary>
    /// 在Manager里面执行广告播放回调
    /// </summary>
    public void ExcuteInsertAdvertisement()
    {
        // Checking IsInvalidate again here blocks an ad that was armed before a purchase turned
        // ads off.
        if (InsertAdvertisementCallBack != null&&!IsInvalidate)
        {
            Debug.Log("ExcuteInsertAdvertisement++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
            InsertAdvertisementCallBack();//广告插入回调
            // Cleared after running so each armed interstitial shows at most once.
            InsertAdvertisementCallBack = null;
        }
    }

    //检查视频广告开启的条件
    public bool IsRandomVideoAdvertisement(AdvertisementType advertisementType)
    {
        Advertising ad = new Advertising();    
        adDict.TryGetValue((int)advertisementType, out ad);
        // Random.Range(int, int) excludes the upper bound, so the roll is 0.00 to 0.99 in steps of
        // 0.01; with trigger 0.25, 25 of the 100 values pass. A type with no table row would make
        // ad null here.
        return ((float)UnityEngine.Random.Range(0, 100) * 0.01f < ad.trigger) && (GlobalMiscData.TutorialPhase > GlobalMiscData.TutorialPhaseType.FirstTimeRobCrystall);
    }

    //广告是否存在播放次数的限制  失败则不播放广告
    public bool IsPlayVideo(AdvertisementType advertisementType)
    {
        
        Advertising advertisingData =Outset.DAO<Advertising>.GetById((int)advertisementType);
        // The fetched status is kept in the pms field for the view counts built in
        // PlayVideoAdvertisiment and RecordLimit.
        pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Advertisement);

        if (pms != null)
        {
            return true;
        }
        else
        {
            // Creates the module state on first use; both branches return true, so this method
            // never blocks a video.
            module_state.Instance.AddModule_State(Constant.Advertisement);
            return true;
        }
    }

    public bool IsRefreshVideoAdvertisiment(AdvertisementType _AdvertisementType)
    {
        return true;
    }

    public bool IsEpVideoAdvertisiment()
    { 
        return UserRoleManager.Instance.userRoleInfo.srvData.ep == 0;
    }

    public bool IsLoadedAdvertisiment()
    {
        return true;
    }

    public bool IsLimitAndRefreshCD(AdvertisementType advertisementType)
    {       
        // With the shown IsRefreshVideoAdvertisiment and IsPlayVideo both returning true, this
        // returns true on every call, though IsPlayVideo still refreshes pms.
        if (IsRefreshVideoAdvertisiment(advertisementType) && IsPlayVideo(advertisementType))
        {
            return true;
        }
        return false;
    }

    //掉落奖励的广告
    public void PlayVideoAdvertisiment(AdvertisementType advertisementType, Action<AddMoney> callback = null)
    {
        // Next view count, taken from the last fetched pms; a null status counts as zero, so the
        // first view is recorded as 1.
        int GetADTime = (pms != null ? pms.int1 : 0) + 1;
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        args.Add("type", Constant.Advertisement.ToString());
        args.Add("Int_1", GetADTime.ToString());
        args.Add("Int_2", "0");
        args.Add("Int_3", "0");
        args.Add("Int_4", "0");
        args.Add("Int_5", "0");
        args.Add("Int_6", "0");
        // The reward is paid only inside the server callback, after the count update succeeds.
        module_state.Instance.UpdateModule_State(args, delegate(LitJson.JsonData date)
        {
            SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType, AdvertisementType.None);
            Advertising ad = new Advertising();
            adDict.TryGetValue((int)advertisementType, out ad);
            if (ad != null)//播放奖励和回调函数
            {
                // Gold is scaled by chapter through MaxChapterAwardInt; gem comes straight from
                // the table.
                int Gold = StaticVoidCtrl.MaxChapterAwardInt(ad.gold);
                AdReward(Gold, ad.gem, callback);
            }
            else
            {
                Debug.LogError("ADdb is Error Or AdType is Error");
            }
        }
          , null, null);

    }

    //签到 试炼的广告
    public void PlayRefreshVideoAdvertisiment(AdvertisementType _AdvertisementType, Action<AddMoney> callback = null )
    {
        RecordLimit(_AdvertisementType);
        // Reads the row from the DAO, not adDict; RecordLimit has already sent the view count
        // before the reward.
        Advertising ad = DAO<Advertising>.GetById((int)_AdvertisementType);
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(_AdvertisementType, AdvertisementType.None);        
        AdReward(StaticVoidCtrl.MaxChapterAwardInt(ad.gold), ad.gem,callback);
        // Sent after AdReward starts, but the reward itself finishes asynchronously in
        // DGAddService.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
    }

    //商城VIP的广告 恢复EP和棱镜就好
    //看广告恢复体力的广告
    public void PlayOtherVideoAdvertisiment(AdvertisementType advertisementType, Action<AddMoney> callback = null, Action<LitJson.JsonData> callEpback = null)
    {
        RecordLimit(advertisementType);
        // Compares the type stored by the last PlayAdvertisement, not the type passed in.
        if (_AdvertisementType==AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        Advertising ad = new Advertising();
        adDict.TryGetValue((int)advertisementType, out ad);
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType, AdvertisementType.None);
        // The EP ad grants ad.power through AddAndSubEpService, and callEpback gets the server
        // data; the AddMoney callback is not used on this path.
        if (advertisementType == AdvertisementType.EPPop)
        {            
            Dictionary<string, string> dict = new Dictionary<string, string>();            
            dict.Add("num", ad.power.ToString());
            dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());

            AddAndSubEpService.Instance.AddAndSubEp(dict, delegate(LitJson.JsonData succ)
            {
                if (callEpback!=null)
                {
                    callEpback(succ);
                }
            }, null, null);
        }   //主界面的广告的回调统一实现         
        else if (advertisementType == AdvertisementType.TaskPageRandom)//主界面的随机广告 要计算是否获得金币或者钻石
        {
            int way_1_gold = 0;//是否获得金币
            int way_2_gold = 0;//是否获得钻石
            // Reuses RandomReward from WelfareAdvertising so the reward kind matches what the
            // popup showed; types other than EPPop and TaskPageRandom get only the view count and
            // analytics.
            if (RandomReward >= ad.random)
            {
                way_1_gold = StaticVoidCtrl.MaxChapterAwardInt(ad.gold);
            }
            else
            {
                way_2_gold = ad.gem;
            }
            AdReward(way_1_gold, way_2_gold, callback);
        }       
    }

    //看广告乘以2倍奖励的广告
    public void RandomPlayVideoAdvertisiment(int gold, int Gem, Action<AddMoney> callback = null)
    {
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(AdvertisementType.DoubleReward, AdvertisementType.None);//B12 type 1是double 2是全乘
        // The caller supplies the amounts already doubled; no table row is read here.
        AdReward(gold, Gem, callback);        
    }

    //看广告自动挂机领奖励
    public void AutoVideoAdvertisiment(int gold ,int Gem, AdvertisementType adtype, Action<AddMoney> callback = null)
    {
        UnityEngine.Debug.Log("AdvertisingManager(AutoVideoAdvertisiment)");
        // Unlike RandomPlayVideoAdvertisiment, this also records the view count and reports
        // AllDoubleReward as the second analytics type.
        RecordLimit(adtype);
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(adtype, AdvertisementType.AllDoubleReward);
        AdReward(gold, Gem, callback);
    }

    //金币不足自动领奖励的广告的接口
    public void CoinNotEnoughVideoAdvertisiment(int gold,  Action<AddMoney> callback = null)
    {
        if (_AdvertisementType == AdvertisementType.NotClickAd)
        {
            InsertAdvertisementCallBack = null;
        }
        RecordLimit(AdvertisementType.CoinNotEnough);
        // Starts timer 900 plus the type value, for example type value 5 gives timer 905, using
        // the row's cd; IsCDend reads the same id.
        TimeStartForOtherCD(AdvertisementType.CoinNotEnough);
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(AdvertisementType.CoinNotEnough, AdvertisementType.None); //B12 type 2是金币不足        
        // Pays gold only; the gem amount is always zero for this ad.
        AdReward(gold, 0, callback);
    }

    /// <summary>
    /// Unlock-style ads grant nothing here; they only report to analytics and run the caller's
    /// callback.
    /// </summary>
    public void FunctionAdvertisiment(AdvertisementType advertisementType, Action callback = null)
    {
        UnityEngine.Debug.Log("AdvertisingManager(FunctionAdvertisiment)"); 
        SniperSDKMgr.GetInstance().gaManager.AdvertismentComplete(advertisementType, AdvertisementType.None); //B12 type 3是解锁          
        if (callback != null)
        {
            callback();
        }
    }

    void Update()
    {
        if (ControlCloseWaitHud)
        {
            ControlCloseWaitHud = false;
            // Flag is cleared first so the HUD is hidden once per request.
            HideWait();
        }
        // Keeps TimeLimit counting up from the elapsed time set in InitAdTime.
        TimeLimit += Time.deltaTime;

        // Runs SDK completion work on the game loop: it updates the daily ad task, then fires the
        // callback once and clears it.
        if (AdThreat != null && isExcuteEvent)
        {
            isExcuteEvent = false;
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Advertisement, 1, (date) => { EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red); });
            Debug.Log("执行视频播放完毕回调------");
            AdThreat();
            AdThreat = null;
        }
    }

    private void RewardEvent(int gold, int gem, Action<AddMoney> callback)
    {        
        // Both amounts go to DGAddService in one call; the caller's callback, if any, gets the
        // AddMoney result.
        DGAddService.Instance.AddReward(gold, gem, delegate(AddMoney money)
        {
           if (callback != null)
            {
               callback(money);
            }
        });
    }

    public void SDKAction()
    {
        // Only sets the flag; the work happens in the next Update that finds AdThreat assigned.
        isExcuteEvent = true; 
    }

    /// <summary>
    /// 根据看视频不需要CD的特点  在商店界面显示红点的标记
    /// </summary>
    public bool IsHaveFreeStoreVideo()
    {
        // Because IsLimitAndRefreshCD returns true here, the gold check always decides the result
        // and the gem check is not reached.
        if (AdvertisingManager.Instance.IsLimitAndRefreshCD(AdvertisementType.StoreExcitationGold))
        {
            return true;
        }
        if (AdvertisingManager.Instance.IsLimitAndRefreshCD(AdvertisementType.StoreExcitationGem))
        {
            return true;
        }        
        return false;
    }

    public void StartWait()
    {
        //广告超时返回
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelayFull(10, null);
    }
    public void HideWait()
    {
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
    }

    public void InvalidateInsertAdvertising(string sku,Action callback)
    {
        UnityEngine.Debug.Log("AdvertisingManager(InvalidateInsertAdvertising)");
        //把失效变量设置为true  
        Adunion4Unity.Instance.Pay(0, sku);
        AdPayCallback.Instance.SetCallback((string str) =>
        {
            AdVedioCallBack.Instance.AdFree();
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            // Writes module status 401 with Int_1 = 1, the value InitInsertInvalidate reads as ads
            // removed on later runs.
            dict.Add("type", "401");
            dict.Add("Int_1", "1");
            dict.Add("Int_2", "0");
            dict.Add("Int_3", "0");
            dict.Add("Int_4", "0");
            dict.Add("Int_5", "0");
            dict.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(dict, delegate (LitJson.JsonData date)
            {
                if (callback != null)
                {
                    callback();
                }
                // Set after the caller's callback, so that callback still sees IsInvalidate as
                // false.
                IsInvalidate = true;
            }, null, null);
        });
    }
    //设置福利广告的计时器
    public void TimeStartForTaskPageRandom()
    {
        // Fixed welfare cooldown of 180 in TimeManager units; IsCDendForTaskPageRandomTimeID
        // reports its end.
        int GetADTime = 180;
        TimeManager.Instance.SetTimeUpdate(Constant.TaskPageRandomTimeID, GetADTime);
    }

    private void TimeStartForInsert(AdvertisementType advertisementType)
    {
        int GetADTime = 0;
        // Before stage 100110 is won, the row's cd sets the insert cooldown; after that and until
        // both later milestones are reached, cd1 is used.
        if (!StageManager.Instance.IsStageLevelWin(100110) && !IsInvalidate)
        {
            GetADTime = (int)DAO<Advertising>.GetById((int)advertisementType).cd;
            Debug.Log(Constant.InsertTimeID + "time#@#$%@@@@@@@@@@@$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$" + GetADTime);
            TimeManager.Instance.SetTimeUpdate(Constant.InsertTimeID, GetADTime);
        }
        else if((!StageManager.Instance.IsStageLevelWin(100120) && !IsInvalidate) || (!StageManager.Instance.CheckNewChapterUnLocked(2) && !IsInvalidate))
        {
            // Once stage 100120 is won and chapter 2 is unlocked, or when ads are removed, no new
            // insert timer is started, and PlayAdvertisement checks no cooldown after those
            // milestones.
            GetADTime = (int)DAO<Advertising>.GetById((int)advertisementType).cd1;
            Debug.Log(Constant.InsertTimeID + "time#@#$%@@@@@@@@@@@$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$" + GetADTime);
            TimeManager.Instance.SetTimeUpdate(Constant.InsertTimeID, GetADTime);
        }
    }

    private void TimeStartForOtherCD(AdvertisementType advertisementType)
    {
        int GetADTime = (int)DAO<Advertising>.GetById((int)advertisementType).cd;
        // Per-type timers share the 900 offset; the same id has to be used in IsCDend.
        int TimerId = 900 + (int)advertisementType;
        TimeManager.Instance.SetTimeUpdate(TimerId, GetADTime);
    }
    
    private bool IsCDend(AdvertisementType advertisementType)
    {
        int TimerId = 900 + (int)advertisementType;
        // A timer that was never created counts as finished, so the first ad of a type is not
        // delayed.
        if (TimeManager.Instance.GetUpdateTime(TimerId) == null)
        {
            return true;
        }
        if (TimeManager.Instance.GetUpdateTime(TimerId).timeState == TimeState.Complete)
        {
            return true;
        }
        return false;
    }

    private bool IsCDendForInsert()
    {
        // Gates type 1 interstitials before the milestones; a missing timer means no cooldown has
        // been set yet.
        if (TimeManager.Instance.GetUpdateTime(Constant.InsertTimeID) == null)
        {
            return true;
        }
        if (TimeManager.Instance.GetUpdateTime(Constant.InsertTimeID).timeState == TimeState.Complete)
        {
            return true;
        }
        return false;
    }

    private bool IsCDendForTaskPageRandomTimeID()
    {
        // Missing or completed means WelfareAdvertising may run; TimeStartForTaskPageRandom
        // restarts it.
        if (TimeManager.Instance.GetUpdateTime(Constant.TaskPageRandomTimeID) == null)
        {
            return true;
        }
        if (TimeManager.Instance.GetUpdateTime(Constant.TaskPageRandomTimeID).timeState == TimeState.Complete)
        {
            return true;
        }
        return false;
    }
    //记录广告播放限制
    private void RecordLimit(AdvertisementType advertisementType)
    {
        Advertising advertisingData = Outset.DAO<Advertising>.GetById((int)advertisementType);
        // Rows with viewnum 0 skip the server update, so their views are not counted.
        if (advertisingData.viewnum != 0)
        {
            // Same count rule as PlayVideoAdvertisiment: last fetched int1 plus one, or 1 when no
            // status exists.
            int GetADTime = (pms != null ? pms.int1 : 0) + 1;           
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            args.Add("type", Constant.Advertisement.ToString());
            args.Add("Int_1", GetADTime.ToString());
            args.Add("Int_2", "0");
            args.Add("Int_3", "0");
            args.Add("Int_4", "0");
            args.Add("Int_5", "0");
            args.Add("Int_6", "0");
            // The result is ignored; the reward paths call AdReward without waiting for this
            // update.
            module_state.Instance.UpdateModule_State(args, delegate(LitJson.JsonData date)
            {
            }
               , null, null);           
        }
    }

}
