/*
 * Binds the AdMob wrapper on iOS to native functions that are linked into the app binary and
 * reached through "__Internal" P/Invoke. InitializeSDK, the load methods and the show methods each
 * make a single native call. Before an interstitial or reward video is shown, the UI audio
 * manager's music is stopped, and so is the PVE level's music when a level is active. ShowVideo
 * also stores the caller's callback and records a GA click event for the ad placement. The close
 * callbacks run on the UI thread; the reward-video close restarts music before deferring to the
 * base class.
 */
using SDK;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace SDK
{
    public class AdmobSDKIOS : AdmobSDK
    {

		/// <summary>
		/// "__Internal" resolves the symbol from the native code built into the iOS app rather than
		/// from a separate dynamic library, so these calls only bind in an iOS build.
		/// </summary>
		[DllImport("__Internal")]
		private static extern void admob_InitializeSDK (string appId);
		
		[DllImport("__Internal")]
		private static extern void admob_loadADInterstitialStatic();
		
		[DllImport("__Internal")]
		private static extern void admob_loadADInterstitialVideo();
		
		[DllImport("__Internal")]
		private static extern void admob_loadADRewardVideo();
		
		[DllImport("__Internal")]
		private static extern void admob_ShowInterstitial();
		
		[DllImport("__Internal")]
		private static extern bool admob_rewardVideoEnable();

        [DllImport("__Internal")]
        private static extern void admob_ShowVideo(AdvertisementType adtype);

        public override void InitializeSDK()
        {
            // The app id argument is always null here, so no id passes from C# to the native
            // initializer.
            admob_InitializeSDK(null);
        }

        /// <summary>
        /// Nothing to release: all native entry points are static and no handles are held.
        /// </summary>
        public override void Dispose()
        {
        }

        public override void loadADInterstitialStatic()
        {
            admob_loadADInterstitialStatic();
        }
        
        public override void loadADInterstitialVideo()
        {
            admob_loadADInterstitialVideo();
        }

        public override void loadADRewardVideo()
        {
            admob_loadADRewardVideo();
        }
        public override void ShowInterstitial()
        {
            // Music is stopped before the native ad takes the screen. Nothing in ShowInterstitial
            // restarts it, and UIThread_AdmobInterstitialClose only defers to the base handler.
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            // PVELevelManager.Instance is null outside a level, and this check avoids a
            // NullReferenceException when an ad is shown from a menu.
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
            // 展示插屏广告
            admob_ShowInterstitial();
        }

        public override bool rewardVideoEnable()
        {
            // 检测是否可以播放视频.
            bool isenable = admob_rewardVideoEnable();
            Debug.Log("激励视屏可用" + isenable);
            return isenable;
        }
        /// <summary>
        /// CallBack is stored in the inherited danBack field and is never invoked in this method.
        /// adtype selects the analytics event and is passed to the native show call. addouble only
        /// switches which event key combination is sent.
        /// </summary>
        public override void ShowVideo(Action CallBack, AdvertisementType adtype, AdvertisementType addouble =AdvertisementType.None)
        {
            this.danBack = CallBack;
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
            
            //调用广告开始
            FrameWork.Singleton<AdvertisingManager>.Instance.StartWait();
            // advis is a shared inherited field that holds the placement only while the switch
            // below runs.
            advis = adtype;
            FrameWork.Singleton<AdvertisingManager>.Instance.TimeStartForTaskPageRandom(); //任务界面随机奖励多次观看广告规则
            AdvertisementType field=AdvertisementType.None;
            // With addouble set, each placement's own click key is combined with
            // RewardVideo10Click by +. For example, TaskPageRandom sends RewardVideo4Click +
            // RewardVideo10Click. AllDoubleReward sends only RewardVideo10Click in both branches,
            // and a placement not listed sends no event.
            if (addouble != AdvertisementType.None)
            {
                field=addouble;
                switch (advis)
                {
                    case AdvertisementType.MainPageExcitation:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo1Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.TaskPageExcitation:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo2Click+ GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.EPPop:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo3Click+ GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.TaskPageRandom:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo4Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.DoubleReward:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo5Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.StoreExcitationGold:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo6Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.StoreExcitationGem:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo7Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.CoinNotEnough:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo8Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.LosePageNoEP:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo9Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.AllDoubleReward:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.DailyTaskQuicklyComplete:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo11Click + GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.LevelUpDouble:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo12Click + GAEventKey.RewardVideo10Click);
                        break;
                }
            }
            else
            {
                // Without a double-reward type, one key is sent per placement, numbered 1 to 12.
                // AllDoubleReward takes key 10.
                switch (advis)
                {
                    case AdvertisementType.MainPageExcitation:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo1Click);
                        break;
                    case AdvertisementType.TaskPageExcitation:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo2Click);
                        break;
                    case AdvertisementType.EPPop:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo3Click);
                        break;
                    case AdvertisementType.TaskPageRandom:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo4Click);
                        break;
                    case AdvertisementType.DoubleReward:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo5Click);
                        break;
                    case AdvertisementType.StoreExcitationGold:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo6Click);
                        break;
                    case AdvertisementType.StoreExcitationGem:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo7Click);
                        break;
                    case AdvertisementType.CoinNotEnough:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo8Click);
                        break;
                    case AdvertisementType.LosePageNoEP:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo9Click);
                        break;
                    case AdvertisementType.AllDoubleReward:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo10Click);
                        break;
                    case AdvertisementType.DailyTaskQuicklyComplete:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo11Click);
                        break;
                    case AdvertisementType.LevelUpDouble:
                        SniperSDKMgr.GetInstance().gaManager.Advertisement(GAEventKey.RewardVideo12Click);
                        break;
                }
            }
            // advis is cleared before the native call, so the shared field does not keep this
            // placement afterwards.
            advis = AdvertisementType.None;
            // The native call receives the adtype parameter and not advis, so the reset on the
            // line above does not change what is shown.
            admob_ShowVideo(adtype);
        }

        /// <summary>
        /// If PVEUIManager.Instance is null, the game background track restarts, looping at volume
        /// 1. Otherwise the level's failed music plays. The base handler runs after the music
        /// choice.
        /// </summary>
        public override void UIThread_AdmobRewardVideoClose()
        {
            if (PVEUIManager.Instance == null)
            {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1f, true);
            }
            else
            {
                PVELevelManager.Instance.PlayFailedMusic();
            }

            base.UIThread_AdmobRewardVideoClose();
        }

        /// <summary>
        /// Pass-through to the base reward handler, with no iOS-specific work.
        /// </summary>
        public override void UIThread_AdmobRewardVideoonRewarded()
        {
            base.UIThread_AdmobRewardVideoonRewarded();
        }

        /// <summary>
        /// Pass-through to the base play-start handler.
        /// </summary>
        public override void UIThread_AdmobRewardVideoPlayStart()
        {
            base.UIThread_AdmobRewardVideoPlayStart();
        }

        /// <summary>
        /// Pass-through to the base interstitial-close handler. Music stopped by ShowInterstitial
        /// is not restarted here.
        /// </summary>
        public override void UIThread_AdmobInterstitialClose()
        {
            base.UIThread_AdmobInterstitialClose();
        }
    }
}
