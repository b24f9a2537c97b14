using System;
using System.Collections.Generic;
using Outset;
using LitJson;

/// <summary>
/// Lists the goods of one store tab (PurchaseItem.store_type = "type", shop_type = "stype") in
/// their display order, each as [purchaseItemId, boughtCount] from the purchase limit records.
/// </summary>
public class GetShopListService
{
    private static GetShopListService _instance;

    public static GetShopListService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetShopListService();
            }
            return _instance;
        }
    }

    public void shopList(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData rn = new JsonData();
        string pid;
        requestParam.TryGetValue("pid", out pid);
        string typeStr;
        requestParam.TryGetValue("type", out typeStr);
        string stypeStr;
        requestParam.TryGetValue("stype", out stypeStr);
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(typeStr) || string.IsNullOrEmpty(stypeStr))
        {
            rn["ec"] = 10000;
            DataManager.Instance.handleData(rn, true, false, succ);
            return;
        }

        List<PurchaseItem> items = DAO<PurchaseItem>.GetInfosWithSqlPrepare("select * from PurchaseItem where store_type=? and shop_type=? order by \"order\"", Convert.ToInt32(typeStr), Convert.ToInt32(stypeStr));
        JsonData data = new JsonData();
        data.SetJsonType(JsonType.Array);
        foreach (PurchaseItem item in items)
        {
            T_PlayerPuchaseLimitRecord record = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", pid, "prop_id", item.id);
            // like the purchase check, a record outside a set [start, end) window counts nothing
            int bought = 0;
            if (record != null && (item.start == 0 || item.end == 0 || (record.buyTime >= item.start && record.buyTime < item.end)))
            {
                bought = record.totalNum;
            }
            JsonData good = new JsonData();
            good.Add(item.id);
            good.Add(bought);
            data.Add(good);
        }

        rn["ec"] = 0;
        rn["data"] = data;
        DataManager.Instance.handleData(rn, true, false, succ);
    }
}
