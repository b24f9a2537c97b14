using System;

namespace SDK
{
    /// <summary>
    /// AdMob wrapper. The UIThread_* callbacks come from the native side (through UACommunication)
    /// and only set flags that AdvertisingManager.Update handles on the game loop.
    /// </summary>
    public abstract class AdmobSDK
    {
        // rewarded video callback, handed to AdvertisingManager when the reward arrives
        protected Action danBack;
        protected AdvertisementType advis;

        public abstract void InitializeSDK();
        public abstract void Dispose();
        public abstract void loadADInterstitialStatic();
        public abstract void loadADInterstitialVideo();
        public abstract void loadADRewardVideo();
        public abstract void ShowInterstitial();
        public abstract bool rewardVideoEnable();
        public abstract void ShowVideo(Action CallBack, AdvertisementType adtype, AdvertisementType addouble = AdvertisementType.None);

        public virtual void UIThread_AdmobRewardVideoClose()
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.ControlCloseWaitHud = true;
        }

        public virtual void UIThread_AdmobRewardVideoonRewarded()
        {
            FrameWork.Singleton<AdvertisingManager>.Instance.AdThreat = danBack;
            danBack = null;
            FrameWork.Singleton<AdvertisingManager>.Instance.SDKAction();
        }

        public virtual void UIThread_AdmobRewardVideoPlayStart()
        {
        }

        public virtual void UIThread_AdmobInterstitialClose()
        {
        }
    }
}
