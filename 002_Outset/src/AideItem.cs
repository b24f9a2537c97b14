/*
 * Store entry that copies a PurchaseItem's name, price and ID into its fields and hides the limit
 * marker; finishing a buy does nothing.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;
public class AideItem : StoreItem
{
    public override void Init(Outset.SqlDataBase sdb)
    {
        PurchaseItem p = sdb as PurchaseItem;
        _name.text = p.name;
        _currencyCount.text = p.price.ToString();
        _limitObject.SetActive(false);
        _itemID = p.id;
    }
    public override void OnBuyDone(LitJson.JsonData jd)
    {
       
    }
}
