/*
 * Holds weapon display state. Init asks the store for the mall's weapon goods, and AddItems turns
 * the reply into weaponList, keeping items with a non-zero limit in ascending order. SelectWeapon
 * loads currShowWeapon from storage. EquipWeapon ignores its ID and copies currShowWeapon, so it
 * must follow SelectWeapon.
 */
using System.Collections.Generic;
using CloudStorageProtocol;

/// <summary>
/// 用于武器展示界面的武器数据切换
/// </summary>
public class WeaponShowSystem : FrameWork.Singleton<WeaponShowSystem>
{


    public WeaponData currShowWeapon;           //当前展示的武器
    public WeaponData currentWeapon;            //当前装备的武器
    public List<Outset.PurchaseItem> weaponList;


    public void Init()
    {
        // The error callback is empty, so a failed request leaves weaponList as it was, which is
        // null before any success.
        FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, AddItems, (ec, em) => { });
    }

    private void AddItems(List<int[]> goodsList)
    {
        List<Outset.PurchaseItem> list = new List<Outset.PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            // Each goods entry must hold at least one element, the item id; entries whose item has
            // limit 0 are dropped.
            Outset.PurchaseItem tmp = Outset.DAO<Outset.PurchaseItem>.GetById(goodsList[i][0]);
            if (tmp.limit != 0)
            {
                list.Add(tmp);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                // Bubble sort by order. Because >= also swaps equal orders, items with the same
                // order may not keep their input sequence. For example, orders 3, 1, 2 end as 1,
                // 2, 3.
                if (list[j].order >= list[j + 1].order)
                {
                    Outset.PurchaseItem tmp = list[j + 1];
                    list[j + 1] = list[j];
                    list[j] = tmp;

                }
            }
        }
        weaponList = list;

    }



    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="ID"></param>
    public void SelectWeapon(int ID)
    {
        WeaponData targetWeapon = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(ID);
        currShowWeapon = targetWeapon;
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    /// <param name="ID"></param>
    public void EquipWeapon(int ID)
    {
        currentWeapon = currShowWeapon;
    }

    /// <summary>
    /// 解锁武器
    /// </summary>
    /// <param name="ID"></param>
    public void UpdateWeapon(int ID)
    {
    }

    /// <summary>
    /// 购买武器
    /// </summary>
    /// <param name="ID"></param>
    public void BuyWeapon(int ID)
    {

    }



}
