/*
 * Google Play billing, cloud save and sign-in on Android, each a static JNI call on the native
 * GoogleBillingSDK class. Buy, Subscription and Restore first show the wait view; the native side
 * answers later with a pipe-separated string to PurchaseCallBack or SubscriptionCallBack. On
 * failure the callback only hides the wait view. On success it runs the base grant logic and then
 * reports the payment to Adjust, Umeng and GA using the matching Recharge or promotion row.
 */
using LitJson;
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SDK
{
    public class GoogleBillingSDK : BillingSDK
    {
        private AndroidJavaClass billing = new AndroidJavaClass(SDKConstKey.PACKAGENAME + ".GoogleBillingSDK");

        public override void InitializeSDK()
        {
            billing.CallStatic("InitializeSDK", SDKConstKey.GOOGLE_KEY);
        }

        public override void Buy(string sku, Action succed = null)
        {
            // PaySucceed is stored before the native call so PurchaseSuccessCallBack can find it
            // when the result arrives. A null succed means the default diamond grant applies.
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
            this.PaySucceed = succed;
            // PayPlatformTransform returns the sku unchanged on every platform except iPhone.
            sku = PayPlatformTransform(sku);
            Debug.Log("Untiy Call Pay:" + sku);
            billing.CallStatic("Buy", sku);
        }

        /// <summary>
        /// data is "result|sku".
        /// </summary>
        internal override void SubscriptionCallBack(string data)
        {
            Debug.Log("Unity 订阅回掉:" + data);
            string[] tempStrs = data.Split('|');
            // The first field is parsed as a boolean. "True" or "False" in any case is accepted;
            // other text throws FormatException.
            bool result = Convert.ToBoolean(tempStrs[(int)E_CbParam.reuslt]);
            if (!result)
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                return;
            }
            // Example: "True|vip_month" gives the sku "vip_month".
            string sku = tempStrs[(int)E_CbParam.sku];
            // Subscribers are notified, and the cloud save is re-fetched, before the analytics
            // run. A subscription sku with no Recharge row gets no analytics.
            this.SubscriptionSuccessCallBack(sku);
            List<Recharge> infos = DAO<Recharge>.GetAllInfos("Recharge");
            Recharge recharge = infos.Find((Recharge p) => { return p.google_play == sku; });
            if (recharge != null)
            {
                // The coin amount reported is the pack's gold plus diamond.
                TracePay(recharge.price_us, recharge.gold + recharge.diamond, recharge.google_play);
            }
        }

        /// <summary>
        /// data is "result|sku|name|price|currencyCode|transId".
        /// </summary>
        internal override void PurchaseCallBack(string data)
        {
            Debug.Log("Unity 购买回掉:" + data);
            string[] tempStrs = data.Split('|');
            // The success message must have all six fields, because transId is read from index 5;
            // a shorter message makes the array index throw.
            bool result = bool.Parse(tempStrs[(int)E_CbParam.reuslt]);
            if (!result)
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                return;
            }
            string sku = tempStrs[(int)E_CbParam.sku];
            string transId = tempStrs[(int)E_CbParam.transId];
            // The grant (PaySucceed or the diamond request) runs before any analytics lookup.
            PurchaseSuccessCallBack(sku);
            List<Recharge> infos = DAO<Recharge>.GetAllInfos("Recharge");
            Recharge recharge = infos.Find((Recharge p) => { return p.google_play == sku; });
            if (recharge != null)
            {
                TracePay(recharge.price_us, recharge.gold + recharge.diamond, recharge.google_play);
                // GA receives the price in US cents, truncated; for example, price_us 2.5 is sent
                // as 250.
                SniperSDKMgr.GetInstance().MyGASDK.AddBusinessEvents("USD", (int)(recharge.price_us * 100), recharge.type.ToString(), recharge.id.ToString(), String.Empty, sku, transId);
                // A Recharge match wins: the promotion table is searched only when no Recharge row
                // has this Google sku. If neither has it, nothing is reported.
                return;
            }
            List<promotion> offInfos = DAO<promotion>.GetAllInfos("promotion");
            promotion off = offInfos.Find((promotion p) => { return p.google_play == sku; });
            if (off != null)
            {
                TracePay(off.USD, off.gold + off.diamond, off.google_play);
                // Promotions are reported with an empty item type.
                SniperSDKMgr.GetInstance().MyGASDK.AddBusinessEvents("USD", (int)(off.USD * 100), String.Empty, off.id.ToString(), String.Empty, sku, transId);
            }
        }

        // analytics of one payment: Adjust, Umeng and GA
        private void TracePay(float USD, int coin, string googleSku)
        {
            // One payment goes to Adjust (event and user), Umeng, and three GA calls; the price is
            // sent to Adjust both as text and as a number.
            SniperSDKMgr.GetInstance().adjustManager.Pay("USD", USD.ToString(), USD);
            SniperSDKMgr.GetInstance().adjustManager.PayUser("USD", USD);
            SniperSDKMgr.GetInstance().MyUmengSDK.TracePay(USD, PaySource.Google, coin);
            SniperSDKMgr.GetInstance().gaManager.BuySKU(googleSku, coin);
            SniperSDKMgr.GetInstance().gaManager.ConsumCoin();
            SniperSDKMgr.GetInstance().gaManager.MaxConsumCoin(googleSku, USD);
        }

        public override void Subscription(string sku)
        {
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
            sku = PayPlatformTransform(sku);
            billing.CallStatic("Subscription", sku);
        }

        public override void SubscriptionSuccessCallBack(string sku)
        {
            // The cloud save is requested before the base class raises OnSubscriptionComplete.
            CloudSaveService.Instance.GetSaveDate();
            base.SubscriptionSuccessCallBack(sku);
        }

        public override bool QuerySubscription(string sku)
        {
            Debug.Log("Unity: QuerySubscription");
            return billing.CallStatic<bool>("QuerySubscription", sku);
        }

        public override void OpenEmail()
        {
            billing.CallStatic("OpenEmail");
        }

        public override void OpenAPPMarket()
        {
            billing.CallStatic("OpenAPPMarket", SDKConstKey.PACKAGENAME);
        }

        /// <summary>
        /// Always false on Android.
        /// </summary>
        public override bool IsIosBang()
        {
            return false;
        }

        public override void Download()
        {
            billing.CallStatic("Download");
        }

        public override void Save(string SaveData)
        {
            billing.CallStatic("Save", SaveData);
        }

        public override void Login()
        {
            Debug.Log("Unity:Login:");
            billing.CallStatic("Login");
        }

        public override bool IsLogined()
        {
            bool result = billing.CallStatic<bool>("IsLogined");
            Debug.Log("Unity:IsLogined:" + result);
            return result;
        }

        public override void Restore()
        {
            Debug.Log("Unity:Restore:");
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
            // Restore is always asked for GOOGLE_SKU_NORMAL, whatever the player bought.
            billing.CallStatic("Restore", SDKConstKey.GOOGLE_SKU_NORMAL);
        }

        /// <summary>
        /// Field positions in the pipe-separated callback string; reuslt is index 0 and transId is
        /// index 5.
        /// </summary>
        private enum E_CbParam
        {
            reuslt,
            sku,
            name,
            price,
            currencyCode,
            transId,
        }
    }
}
