/*
 * Test card on the Recharge row with type 4 and group 4. It shares the paid cards' boost values
 * and purchase flow. It also clears the SubVipCardKey preference on every completion event, asks
 * the weapon display to refresh once EP is added, and passes itself along with the success event.
 */
using UnityEngine;
using FrameWork;
using FrameWork.Commercialization;
using SDK;
using LitJson;
using System.Collections.Generic;
using Outset;

public class TestCard : VipCardBase
{
    public TestCard(VipType type) : base(type)
    {
        goldPromote = StaticValueManager.Instance.GetStaticValue(StaticType.GoldAccelerate) + 1;
        energyPromote = 1 - StaticValueManager.Instance.GetStaticValue(StaticType.EnegyAccelerate);
        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnegyVipMax);
        skuID = DAO<Recharge>.GetAllInfos("Recharge").Find(recharge => { return recharge.type == 4 && recharge.group == 4; }).google_play;

        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OnSubscriptionComplete += OnSubScriptionComplete;
    }
    public override void Subscribe()
    {
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Subscription(skuID);
    }

    private void OnSubScriptionComplete(string obj)
    {
        // This runs before the sku check, so a completed subscription for any card resets the key
        // to 0.
        PlayerPrefs.SetInt("SubVipCardKey", 0);
        if (obj != skuID)
        {
            return;
        }
        // The subscription flag is recorded before switching cards, so OnVipChanged listeners
        // already see it.
        VipController.Instance.hasSubTestVip = true;
        VipController.Instance.SendMessageToController(type);
        var chapterid = StageManager.Instance.GetNewestChapterUnLocked();
        var weaponChaper = DAO<WeaponInfo>.GetAllInfos("WeaponInfo");
        WeaponInfo vipWeapon = null;
        for (int i = 0; i < weaponChaper.Count; i++)
        {
            if (weaponChaper[i].s_type != 3) continue;
            if (weaponChaper[i].chapter_id == chapterid)
            {
                vipWeapon = weaponChaper[i];
                break;
            }
        }
        if (vipWeapon != null && !StorageManager.Instance.weaponDict.ContainsKey(vipWeapon.id))
        {
            StoreManager.Instance.ReqPurchaseGoods(vipWeapon.id, true, 3, null, null);
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["pid"] = UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
        AddAndSubEpService.Instance.AddEpCallBack(dic, (data) =>
        {
            EventDispatcher.SendEvent("ShowLevelEP");
            // Extra refresh event for the weapon display, sent together with ShowLevelEP after the
            // server call succeeds.
            EventDispatcher.SendEvent("UI_DisplayWeapon_Refresh");
        }, null, null);
        // Unlike the other cards, this one passes itself as the argument to listeners of the
        // success event.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, this);

    }
}
