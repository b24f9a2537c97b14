using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using UnityEngine;

namespace SDK
{
    /// <summary>
    /// Store billing, cloud save and sign-in wrapper. Results arrive from the native side through
    /// UACommunication; nothing here answers by itself.
    /// </summary>
    public abstract class BillingSDK
    {
        // run once by PurchaseSuccessCallBack instead of the default diamond grant
        public Action PaySucceed { get; set; }

        public event Action<string> OnSubscriptionComplete;

        /// <summary>
        /// Items are configured by their Google Play sku; on iOS the App Store sku of the same
        /// Recharge or promotion row is used instead.
        /// </summary>
        public string PayPlatformTransform(string sku)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return sku;
            }
            List<Recharge> infos = DAO<Recharge>.GetAllInfos("Recharge");
            Recharge recharge = infos == null ? null : infos.Find((Recharge p) => { return p.google_play == sku; });
            if (recharge != null)
            {
                return recharge.app_store;
            }
            List<promotion> offInfos = DAO<promotion>.GetAllInfos("promotion");
            promotion off = offInfos == null ? null : offInfos.Find((promotion p) => { return p.google_play == sku; });
            return off != null ? off.app_store : sku;
        }

        public abstract void InitializeSDK();
        public abstract void Buy(string sku, Action succed = null);
        internal abstract void SubscriptionCallBack(string data);
        internal abstract void PurchaseCallBack(string data);
        public abstract void Subscription(string sku);
        public abstract bool QuerySubscription(string sku);
        public abstract void OpenEmail();
        public abstract void OpenAPPMarket();
        public abstract bool IsIosBang();
        public abstract void Download();
        public abstract void Save(string SaveData);
        public abstract void Login();
        public abstract bool IsLogined();
        public abstract void Restore();

        // A paid sku: the caller's own reward (PaySucceed) if it set one, else the pack's diamonds, doubled on the
        // first purchase of the sku.
        public virtual void PurchaseSuccessCallBack(string sku)
        {
            Debug.Log("购买成功后的回调--------------");
            if (this.PaySucceed != null)
            {
                this.PaySucceed();
                this.PaySucceed = null;
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                return;
            }

            Dictionary<string, string> queryInfo = new Dictionary<string, string>();
            queryInfo.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            queryInfo.Add("gp", sku);
            if (PlayerPrefs.GetString(sku, "0") == "1")
            {
                queryInfo.Add("isFirstTime", "0");
            }
            else
            {
                queryInfo.Add("isFirstTime", "1");
                PlayerPrefs.SetString(sku, "1");
            }

            DBuyService.Instance.dBuy(queryInfo, (JsonData data) => { FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull(); }, (int ec) => { FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull(); }, null);
        }

        public virtual void SubscriptionSuccessCallBack(string sku)
        {
            if (OnSubscriptionComplete != null)
            {
                OnSubscriptionComplete(sku);
            }
        }
    }
}
