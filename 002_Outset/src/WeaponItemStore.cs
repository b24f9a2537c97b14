/*
 * Fills a store item from a PurchaseItem record. It looks up the WeaponInfo by item1_id for the
 * rank and type text, then sets the name and price, hides the limit marker and stores the purchase
 * id.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemStore : StoreItem
{
    //武器等级信息
    //武器火力级别
    public Text _firePowerInfo;
    //武器评级
    public Text _weaponRank;
    //武器类型图标
    public Image _typeIcon;
    //武器类型名称
    public Text _typeName;
    //武器当前强度
    public int _curRankLevel;
    //武器最大强度
    public int _maxRankLevel;

    public override void Init(SqlDataBase sdb)
    {
        // If sdb is not a PurchaseItem, the as-cast gives null and the next line throws.
        var purchase = sdb as PurchaseItem;
        var weaponInfo = DAO<WeaponInfo>.GetById(purchase.item1_id);
        _weaponRank.text = weaponInfo.appraise;
        _name.text = purchase.name;

        _currencyCount.text = purchase.price.ToString();
        _typeName.text = weaponInfo.type_desc;

        _limitObject.SetActive(false);
        _itemID = purchase.id;
    }   
}
