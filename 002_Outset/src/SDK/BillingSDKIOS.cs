/*
 * Binds the billing wrapper on iOS to native functions for purchases, subscriptions, restore,
 * login, cloud save, rating and contact links. Buy, Subscription and Restore first show a full
 * wait view and then call native code. The native side reports back through PurchaseCallBack and
 * SubscriptionCallBack as a '|'-separated string, whose fields are read by E_CbParam position. On
 * success the base class's success handler runs first. The SKU is then looked up by its app_store
 * column in the Recharge table, or in the promotion table for purchases, and its USD price and
 * currency totals go to Adjust, Umeng and GA. On failure the wait view is hidden.
 */
using LitJson;
using Outset;
using SDK;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace SDK
{

    public class BillingSDKIOS : BillingSDK
    {
        private static System.Action<JsonData> SunccessCallBack;
        private static System.Action<int> FailCallBack;
        [DllImport("__Internal")]
        private static extern void applePay_buy(string sku);

        [DllImport("__Internal")]
        private static extern void applePay_subscription(string sku);

        [DllImport("__Internal")]
        private static extern void applePay_QuerySubscription(string orderId);

        [DllImport("__Internal")]
        private static extern void applePay_saveCloudData(string key, string value);

        [DllImport("__Internal")]
        private static extern void applePay_getCloudData(string key);

        [DllImport("__Internal")]
        private static extern bool applePay_CheckVip();

        [DllImport("__Internal")]
        private static extern void applePay_Login();

        [DllImport("__Internal")]
        private static extern bool applePay_IsLogined();

        [DllImport("__Internal")]
        private static extern void app_Score();

        [DllImport("__Internal")]
        private static extern void app_ContactWe();

        [DllImport("__Internal")]
        private static extern bool app_Type();

        [DllImport("__Internal")]
        private static extern void applePay_Restore(string sku);

        public override void InitializeSDK()
        {
        }

        /// <summary>
        /// succed is stored in PaySucceed before the native call. The SKU is mapped by
        /// PayPlatformTransform, so the native side receives the store's id and not the caller's.
        /// The wait view stays up until a callback hides it or another handler does.
        /// </summary>
        public override void Buy(string sku, System.Action succed = null)
        {
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
            this.PaySucceed = succed;
            sku = PayPlatformTransform(sku);
            Debug.Log("Untiy Call Pay:" + sku);
            applePay_buy(sku);
        }
        /// <summary>
        /// Expects "result|sku". For example, "true|skuA" gives tempStrs[0]="true" and
        /// tempStrs[1]="skuA". Convert.ToBoolean accepts "true" or "True" and throws
        /// FormatException for other text.
        /// </summary>
        internal override void SubscriptionCallBack(string data)
        {
            Debug.Log("Unity 订阅回掉:" + data);
            string[] tempStrs = data.Split('|');
            bool result = Convert.ToBoolean(tempStrs[(int)E_CbParam.reuslt]);

            if (result)
            {
                // Index 1 is the same position as E_CbParam.sku.
                this.SubscriptionSuccessCallBack(tempStrs[(int)1]);
                List<Recharge> infos = DAO<Recharge>.GetAllInfos("Recharge");
                // The match is made on the app_store column, while the GA calls below identify the
                // item by its google_play column.
                Recharge recharge = infos.Find((Recharge p) => { return p.app_store == tempStrs[(int)1]; });
                // The price reported is the table's fixed USD value and not a price from the
                // store.
                float USD = recharge.price_us;
                SniperSDKMgr.GetInstance().adjustManager.Pay("USD", USD.ToString(), USD);
                SniperSDKMgr.GetInstance().adjustManager.PayUser("USD", USD);
                SniperSDKMgr.GetInstance().MyUmengSDK.TracePay(recharge.price_us, PaySource.Google, recharge.gold + recharge.diamond);
                SniperSDKMgr.GetInstance().gaManager.BuySKU(recharge.google_play, recharge.gold + recharge.diamond);
                SniperSDKMgr.GetInstance().gaManager.ConsumCoin();
                SniperSDKMgr.GetInstance().gaManager.MaxConsumCoin(recharge.google_play, recharge.price_us);
            }
            else
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            }
        }
        /// <summary>
        /// A success string needs six fields, for example "true|skuA|Pack|0.99|USD|T1", which gives
        /// sku skuA and transId T1. Fewer fields throw IndexOutOfRangeException. A failure string
        /// needs only the result and sku fields, because the other fields are read only when the
        /// result is true.
        /// </summary>
        internal override void PurchaseCallBack(string data)
        {
            Debug.Log("Unity 购买回掉:" + data);
            string[] tempStrs = data.Split('|');
            bool result = bool.Parse(tempStrs[(int)E_CbParam.reuslt]);
            string sku = tempStrs[(int)E_CbParam.sku];

            if (result)
            {
                string name = tempStrs[(int)E_CbParam.name];
                float price = float.Parse(tempStrs[(int)E_CbParam.price]);
                string currencyCode = tempStrs[(int)E_CbParam.currencyCode];
                string transId = tempStrs[(int)E_CbParam.transId];

                // The base success handler runs before the table lookups, so it does not depend on
                // the SKU being found in either table.
                PurchaseSuccessCallBack(sku);
                List<Recharge> infos = DAO<Recharge>.GetAllInfos("Recharge");
                Recharge recharge = infos.Find((Recharge p) => { return p.app_store == sku; });

                if (recharge != null)
                {
                    float USD = recharge.price_us;
                    SniperSDKMgr.GetInstance().adjustManager.Pay("USD", USD.ToString(), USD);
                    SniperSDKMgr.GetInstance().adjustManager.PayUser("USD", USD);
                    SniperSDKMgr.GetInstance().MyUmengSDK.TracePay(recharge.price_us, PaySource.Google, recharge.gold + recharge.diamond);
                    SniperSDKMgr.GetInstance().gaManager.BuySKU(recharge.google_play, recharge.gold + recharge.diamond);
                    SniperSDKMgr.GetInstance().gaManager.ConsumCoin();
                    SniperSDKMgr.GetInstance().gaManager.MaxConsumCoin(recharge.google_play, recharge.price_us);
                    // The amount is sent in cents and the int cast truncates it: a price_us of 2.5
                    // becomes 250. The SKU fills the receipt argument and transId fills the
                    // signature argument, by position.
                    SniperSDKMgr.GetInstance().MyGASDK.AddBusinessEvents("USD", (int)(USD * 100), recharge.type.ToString(), recharge.id.ToString(), String.Empty, sku, transId);
                }
                else
                {
                    // A SKU missing from Recharge is looked up in the promotion table. If it is in
                    // neither table, no analytics are sent, although the success handler has
                    // already run.
                    List<promotion> offInfos = DAO<promotion>.GetAllInfos("promotion");
                    promotion off = offInfos.Find((promotion p) => { return p.app_store == sku; });
                    if (off != null)
                    {
                        float USD = off.USD;
                        SniperSDKMgr.GetInstance().adjustManager.Pay("USD", USD.ToString(), USD);
                        SniperSDKMgr.GetInstance().adjustManager.PayUser("USD", USD);
                        SniperSDKMgr.GetInstance().MyUmengSDK.TracePay(off.USD, PaySource.Google, off.gold + off.diamond);
                        SniperSDKMgr.GetInstance().gaManager.BuySKU(off.google_play, off.gold + off.diamond);
                        SniperSDKMgr.GetInstance().gaManager.ConsumCoin();
                        SniperSDKMgr.GetInstance().gaManager.MaxConsumCoin(off.google_play, off.USD);
                        SniperSDKMgr.GetInstance().MyGASDK.AddBusinessEvents("USD", (int)(USD * 100), recharge.type.ToString(), off.id.ToString(), String.Empty, sku, transId);
                    }
                }

            }
            else
            {
                // A failed result only hides the wait view. PaySucceed is not called from this
                // method.
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            }
        }
        /// <summary>
        /// Unlike Buy, no success callback is stored. Completion arrives only through
        /// SubscriptionCallBack.
        /// </summary>
        public override void Subscription(string sku)
        {
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
            sku = PayPlatformTransform(sku);

            applePay_subscription(sku);
        }

        /// <summary>
        /// Requests the cloud save data before the base subscription handling runs.
        /// </summary>
        public override void SubscriptionSuccessCallBack(string sku)
        {

            CloudSaveService.Instance.GetSaveDate();
            base.SubscriptionSuccessCallBack(sku);

        }

        /// <summary>
        /// Answers from the native VIP check whatever the sku argument is.
        /// </summary>
        public override bool QuerySubscription(string sku)
        {

            Debug.Log("Unity: QuerySubscription");
            return applePay_CheckVip();
        }

        public override void OpenEmail()
        {
            Debug.Log("@@@@@@@@@@@@@@@---联系我们");
            app_ContactWe();
        }
        public override void OpenAPPMarket()
        {
            Debug.Log("@@@@@@@@@@@@@@@---评价游戏");
            app_Score();
        }
        /// <summary>
        /// Returns the native app_Type result unchanged.
        /// </summary>
        public override bool IsIosBang()
        {
            return app_Type();
        }
        /// <summary>
        /// The key argument is null, so the native side chooses which cloud entry to fetch.
        /// </summary>
        public override void Download()
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@");
            applePay_getCloudData(null);
        }

        /// <summary>
        /// Stores the whole save string under a null key.
        /// </summary>
        public override void Save(string SaveData)
        {
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@");
            applePay_saveCloudData(null, SaveData);
        }

        /// <summary>
        /// Maps response codes 1 to 9 to fixed Chinese messages. Any other value, including 0 or a
        /// negative one, returns the default unknown-error text.
        /// </summary>
        string GetFailReason(int respons)
        {
            switch (respons)
            {
                case 1:
                    return "用户按上一步或取消对话框";

                case 2:
                    return "网络连接断开";

                case 3:
                    return "所请求的类型不支持 Billing API 版本";

                case 4:
                    return "请求的商品已不再出售";

                case 5:
                    return "提供给 API 的参数无效。此错误也可能说明未在 Google Play 中针对应用内购买结算正确签署或设置应用，或者应用在其清单中不具备所需的权限";

                case 6:
                    return "API 操作期间出现严重错误";

                case 7:
                    return "未能购买，因为已经拥有此商品";

                case 8:
                    return "未能消费，因为尚未拥有此商品";

                case 9:
                    return "未安装google框架服务，无法购买";

                default:
                    return "未知错误!!!";
            }
        }
        #region
        public override void Login()
        {
            Debug.Log("Unity:Login:");
            applePay_Login();
        }

        public override bool IsLogined()
        {
            Debug.Log("Unity:IsLogined:");
            bool result = applePay_IsLogined();
            Debug.Log("Unity:IsLogined:" + result);
            return result;
        }
        #endregion

        /// <summary>
        /// Restore always sends one fixed product id and takes no parameter. The wait view shown
        /// here is hidden only by a later callback or another handler.
        /// </summary>
        public override void Restore()
        {
            Debug.Log("Unity:Restore:");
            FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
           
            applePay_Restore("sniper.honor.3d.shooter.assassin.free.ios.099");

        }

        /// <summary>
        /// Member order sets the field index in the callback string, from reuslt at 0 to transId at
        /// 5, so reordering or inserting members shifts every field read.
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
