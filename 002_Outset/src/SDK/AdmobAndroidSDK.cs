/*
 * Bridges the AdMob wrapper to a native AdmobSDK class, with static JNI calls for init, load, show
 * and availability. ShowVideo stores the reward callback in danBack, which the base class hands to
 * AdvertisingManager when the native side reports a reward. Before a video it stops the menu and
 * level music, starts the manager's wait state and logs a GA click event for the placement. When
 * the video closes, music is restarted and the base class raises the flag that closes the wait
 * HUD.
 */
using System;
using UnityEngine;

namespace SDK
{
    public class AdmobAndroidSDK : AdmobSDK
    {
        /// <summary>
        /// The Java class is resolved once per instance, from the app package name plus
        /// ".AdmobSDK"; every native call below goes through it.
        /// </summary>
        private AndroidJavaClass admob = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".AdmobSDK");

        public override void InitializeSDK()
        {
            admob.CallStatic("InitializeSDK", SDKConstKey.ANDROID_APP_ID);
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// The static and video interstitials both load with screenID; only the rewarded video uses
        /// videoID.
        /// </summary>
        public override void loadADInterstitialStatic()
        {
            admob.CallStatic("loadADInterstitialStatic", SDKConstKey.screenID);
        }

        public override void loadADInterstitialVideo()
        {
            admob.CallStatic("loadADInterstitialVideo", SDKConstKey.screenID);
        }

        public override void loadADRewardVideo()
        {
            admob.CallStatic("loadADRewardVideo", SDKConstKey.videoID);
        }

        /// <summary>
        /// Background music is stopped before the ad shows. The level's music is stopped only when
        /// a level manager exists.
        /// </summary>
        public override void ShowInterstitial()
        {
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
            admob.CallStatic("ShowInterstitial");
        }

        public override bool rewardVideoEnable()
        {
            bool isenable = admob.CallStatic<bool>("rewardVideoEnable");
            Debug.Log("激励视屏可用" + isenable);
            return isenable;
        }

        /// <summary>
        /// The callback stays in danBack until UIThread_AdmobRewardVideoonRewarded passes it on and
        /// clears it, so a new ShowVideo before a reward replaces the old callback.
        /// </summary>
        public override void ShowVideo(Action CallBack, AdvertisementType adtype, AdvertisementType addouble = AdvertisementType.None)
        {
            this.danBack = CallBack;
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
            FrameWork.Singleton<AdvertisingManager>.Instance.StartWait();
            advis = adtype;
            FrameWork.Singleton<AdvertisingManager>.Instance.TimeStartForTaskPageRandom();
            // Example: DoubleReward with addouble set to LevelUpDouble gives the key
            // RewardVideo5Click followed directly by RewardVideo10Click, and that combined string
            // is sent in a single Advertisement call.
            string key = ClickKey(advis);
            if (key != null)
            {
                // with a double reward every type but AllDoubleReward also counts RewardVideo10Click
                if (addouble != AdvertisementType.None && advis != AdvertisementType.AllDoubleReward)
                {
                    key += GAEventKey.RewardVideo10Click;
                }
                SniperSDKMgr.GetInstance().gaManager.Advertisement(key);
            }
            // advis is cleared before the native call, so it is None once ShowVideo returns.
            advis = AdvertisementType.None;
            // The native side gets the placement as the enum's integer value.
            admob.CallStatic("ShowVideo", (int)adtype);
        }

        /// <summary>
        /// Maps a placement to its GA click key. None, or any type not listed, gives null, and
        /// ShowVideo then sends no GA event.
        /// </summary>
        private static string ClickKey(AdvertisementType adtype)
        {
            switch (adtype)
            {
                case AdvertisementType.MainPageExcitation: return GAEventKey.RewardVideo1Click;
                case AdvertisementType.TaskPageExcitation: return GAEventKey.RewardVideo2Click;
                case AdvertisementType.EPPop: return GAEventKey.RewardVideo3Click;
                case AdvertisementType.TaskPageRandom: return GAEventKey.RewardVideo4Click;
                case AdvertisementType.DoubleReward: return GAEventKey.RewardVideo5Click;
                case AdvertisementType.StoreExcitationGold: return GAEventKey.RewardVideo6Click;
                case AdvertisementType.StoreExcitationGem: return GAEventKey.RewardVideo7Click;
                case AdvertisementType.CoinNotEnough: return GAEventKey.RewardVideo8Click;
                case AdvertisementType.LosePageNoEP: return GAEventKey.RewardVideo9Click;
                case AdvertisementType.AllDoubleReward: return GAEventKey.RewardVideo10Click;
                case AdvertisementType.DailyTaskQuicklyComplete: return GAEventKey.RewardVideo11Click;
                case AdvertisementType.LevelUpDouble: return GAEventKey.RewardVideo12Click;
            }
            return null;
        }

        public override void UIThread_AdmobRewardVideoClose()
        {
            // Outside a level (no PVEUIManager) the game background music resumes; inside a level,
            // the level manager plays its failed music instead.
            if (PVEUIManager.Instance == null)
            {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1f, true);
            }
            else
            {
                PVELevelManager.Instance.PlayFailedMusic();
            }
            // The base call runs after the music change and sets ControlCloseWaitHud, which
            // AdvertisingManager handles on its update.
            base.UIThread_AdmobRewardVideoClose();
        }
    }
}
