/*
 * Receiver that forwards string callbacks from the platform SDKs to game managers. Purchases and
 * subscriptions go to the billing SDK, rewarded and interstitial ad events to the ad SDK, and
 * cloud-save and download results to CloudSaveService. Login success goes to the event dispatcher.
 * Awake keeps the object alive across scene loads, so callbacks still reach it after a scene
 * change.
 */
using UnityEngine;

namespace SDK
{
    public class UACommunication : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }

        public void PurchaseCallBack(string data)
        {
           Debug.Log("购买的回调：------------------>>>" + data);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.PurchaseCallBack(data);
        }

        public void SubscriptionCallBack(string data)
        {
            Debug.Log("订阅的回调：------------------>>>" + data);
            SniperSDKMgr.GetInstance().MyGoogleBillingSDK.SubscriptionCallBack(data);
        }

		/// <summary>
		/// update subscription info
		/// </summary>
		/// <param name="trans"></param>
		public void UpdateSubscriptionInfo(string trans){
		}
        
        public void UIThread_AdmobRewardVideoClose()
        {
            SniperSDKMgr.GetInstance().MyAdmobSDK.UIThread_AdmobRewardVideoClose();
        }

        /// <summary>
        /// 广告取得道具完成回调
        /// </summary>
        public void UIThread_AdmobRewardVideoonRewarded()
        {
            SniperSDKMgr.GetInstance().MyAdmobSDK.UIThread_AdmobRewardVideoonRewarded();
        }

        /// <summary>
        /// 广告开始播放回调
        /// </summary>
        public void UIThread_AdmobRewardVideoPlayStart()
        {
            SniperSDKMgr.GetInstance().MyAdmobSDK.UIThread_AdmobRewardVideoPlayStart();
        }

        public void SaveFileSuccessCallBack(string result)
        {
            Debug.Log("Save File SucceedCallBack" + result);
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            // Only a manual save shows the confirm popup; the flag is then set back to auto, so a
            // following success just hides the wait view.
            if (!CloudSaveService.Instance._IsAutoSave)
            {
                FrameWork.Singleton<HudManager>.Instance.PopOneBtnCuStom(() =>
                {
                    CloudSaveService.Instance.RestManualSaveDate();

                }, "warn001", "set035", "Equip014", true);

                CloudSaveService.Instance._IsAutoSave = true;
            }
        }
        public void SaveFileFauilCallBack(string result)
        {
        }
        public void DownloadRecordFileSuccessCallBack(string result)
        {
            Debug.Log("unity---------->>>>" + result);
            // The downloaded result string is handed as is to CloudSaveService.GetData.
            CloudSaveService.Instance.GetData(result);

        }

        public void DownloadRecordFileFauilCallBack(string message)
        {
        }
        //login success
        public void LoginSuccessCallBack()
        {
            Debug.Log("Login_Succeed");
            // Login success is broadcast as UI_Setting_Login rather than handled here.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Setting_Login);
        }
        //login fail
        public void LoginFailCallBack()
        {
            Debug.Log("Login_Fail");
        }

    /// <summary>
    /// Hides the wait view and records the SKU in StoreManager's RecoervySku list.
    /// </summary>
    public void RecoveryPlayerConsume(string sku) {
      Debug.Log("Recovery:#################"+sku);
      FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
      FrameWork.Singleton<StoreManager>.Instance.RecoervySku.Add(sku);
    }

    public void UIThread_AdmobInterstitialClose()
      {
          SniperSDKMgr.GetInstance().MyAdmobSDK.UIThread_AdmobInterstitialClose();
      }
    }
}
