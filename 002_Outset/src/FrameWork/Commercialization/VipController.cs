/*
 * Builds one card object per VipType by reflection, asks the billing SDK which card's subscription
 * is active, and keeps that card as currentCard, falling back to the None card. InitVip must run
 * before Get, Subscribe or SendMessageToController, because they index the card dictionary. Card
 * classes call SendMessageToController after a completed purchase, which swaps currentCard and
 * raises OnVipChanged.
 */
using System;
using System.Collections.Generic;
using SDK;
using UnityEngine;
using FrameWork;
using LitJson;
using Outset;

namespace FrameWork.Commercialization
{
    /// <summary>
    /// 特权管理器
    /// </summary>
    public class VipController : Singleton<VipController>
    {
        private Dictionary<VipType, VipCardBase> vipDic = new Dictionary<VipType, VipCardBase>();
        public VipCardBase currentCard { get; private set; }
        public bool isVip { get { return !(currentCard is NoneCard); } }
        public bool hasSubTestVip { get { return module_state.Instance.GetPlayerModule(701); } set { module_state.Instance.Record(701, 1); } }
        public event Action<VipCardBase> OnVipChanged;

        public bool Init()
        {
            return true;
        }

        public void InitVip(Action callback)
        {
            // Each index is cast back to VipType, so enum values must run from 0 to N-1. The class
            // name is the value's name plus Card (None gives NoneCard), and that class needs a
            // constructor taking VipType.
            for (int i = 0; i < Enum.GetNames(typeof(VipType)).Length; i++)
            {
                var className = ((VipType)i).ToString() + "Card";
                var vipCard = Activator.CreateInstance(Type.GetType(className), (VipType)(i)) as VipCardBase;
                vipDic.Add((VipType)i,vipCard );
                // Cards with an empty skuID, like NoneCard, are never queried. A query that throws
                // is logged and treated as not subscribed.
                if (!string.IsNullOrEmpty(vipCard.skuID))
                {
                    try
                    {
                        if (SniperSDKMgr.GetInstance().MyGoogleBillingSDK.QuerySubscription(vipCard.skuID))
                        {
                            // Each active subscription overwrites currentCard, so when several are
                            // active the last one in enum order is kept.
                            currentCard = vipCard;
                            if (vipCard.skuID == "sniper.honor.real3d.shooter.assassin.free.android.vip7" || vipCard.skuID == "sniper.honor.3d.shooter.assassin.free.ios.vip7")
                            {
                                //订阅的时候记录订阅过测试vip
                                module_state.Instance.Record(701,1);
                            }
                            Debug.Log(vipCard.skuID + " is true");
                        }
                        else {
                            Debug.Log(vipCard.skuID + " is false");
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
            var dic = new Dictionary<string, string>();
            dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            if (currentCard == null)
            {
                currentCard = vipDic[VipType.None];
            }
            Debug.Log("Card is Inited");
            // The callback runs only from the success handler of AddTotalEp.
            AddAndSubEpService.Instance.AddTotalEp(dic,(data) => {
                if (callback != null) callback();
            }, null, null);
        }

        public VipCardBase Get(VipType type)
        {
            return vipDic[type];
        }

        public void Subscribe(VipType type)
        {
            vipDic[type].Subscribe();
        }
        public void SendMessageToController(VipType type) {
            currentCard = vipDic[type];
            if (OnVipChanged != null)
            {
                OnVipChanged(currentCard);
            }
        }
    }
}
