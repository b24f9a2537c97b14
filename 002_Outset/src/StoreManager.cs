/*
 * StoreManager is a singleton that answers store questions and sends store requests. It reads
 * purchase rows by id through DAO<PurchaseItem>, works out free-gacha state from the local
 * player_daily_stats table, and compares prices with the balance that UserRoleManager reports for
 * the item's currency. It also decides whether a weapon can be bought, and sends list, purchase
 * and recovery requests to server services whose success callbacks turn JSON into award or id
 * lists. RecoveryPurchese consumes and then empties the shared RecoervySku list. The row classes
 * at the end build themselves from column dictionaries through InitWithAttributes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using Outset;
using LitJson;
using FrameWork.Commercialization;

/// <summary>
/// Result of IsLockPurchase. islock is true for owned items or items without an unlock condition,
/// and for won stages or unmet achievements. It is false for task unlocks and for non-VIP players
/// on type-3 weapons; num carries the stage or achievement id when one applies.
/// </summary>
public class PurchaseLock
{
	public UnLockType UnlockType;
	public int num;
	public bool islock;
}

public class StoreManager: Singleton<StoreManager>
{
	/// <summary>
	/// SKUs waiting for recovery; RecoveryPurchese handles every entry and then clears the list, so
	/// entries must be added before that call.
	/// </summary>
	public List<string> RecoervySku = new List<string>();
	/// <summary>
	/// Has no setup work and always reports success.
	/// </summary>
	public bool Init()
	{
		return true;
	}

	#region PurchaseItem相关
	/// <summary>
	/// The four getters below each return the purchase row for one fixed id, 10001 to 10004, with
	/// no further checks.
	/// </summary>
	public PurchaseItem GetGoldBuyOne()
	{
		return DAO<PurchaseItem>.GetById(10001);
	}

	public PurchaseItem GetGoldBuyTen()
	{
		return DAO<PurchaseItem>.GetById(10002);
	}

	public PurchaseItem GetDiamondBuyOne()
	{
		return DAO<PurchaseItem>.GetById(10003);
	}

	public PurchaseItem GetDiamondBuyTen()
	{
		return DAO<PurchaseItem>.GetById(10004);
	}

	/// <summary>
	/// Reads the first row of player_daily_stats, so that table must hold at least one row, and the
	/// unboxing casts need its columns stored as int. The gold single draw is free while fewer than
	/// 5 have been taken and 600 seconds have passed since the last one. Example: lastBuyTime 1000
	/// is not free at time 1599 but is free at 1600.
	/// </summary>
	public FreeBuyData IsFreeGoldBuyOne()
	{
		FreeBuyData storeData = new FreeBuyData();
		List<Dictionary<string,object>> data1=DataStore.Instance.Query("select * from player_daily_stats");
		storeData.lastBuyTime = (int)data1[0]["ggacha_time"];
		storeData.boughtTimes=(int)data1[0]["ggacha_count"];
		storeData.freeDuration = 10*60;
		storeData.maxFreeTimes = 5;
		
		if (storeData.boughtTimes < storeData.maxFreeTimes) {
			// A lastBuyTime of 0 means no draw yet, so it counts as free whatever the clock says.
			if (storeData.lastBuyTime == 0 || storeData.lastBuyTime + storeData.freeDuration <= TimeUtil.GetLocalTS()) {
				storeData.isFree = true;
			}
			else {
				storeData.isFree = false;
			}
		}
		else {
			storeData.isFree = false;
		}
		
		return storeData;
	}

	/// <summary>
	/// Same rule as the gold check, but with a window of 2*24*60*60 = 172800 seconds and a limit of
	/// 1. Once dgacha_count reaches 1, the draw stays paid however much time passes.
	/// </summary>
	public FreeBuyData IsFreeDiamondBuyOne()
	{
		FreeBuyData storeData = new FreeBuyData();
		List<Dictionary<string,object>> data1 = DataStore.Instance.Query("select * from player_daily_stats");		
		storeData.lastBuyTime = (int)data1[0]["dgacha_time"];
		storeData.boughtTimes =(int)data1[0]["dgacha_count"];

		storeData.freeDuration = 2*24*60*60;
		storeData.maxFreeTimes = 1;
		
		if (storeData.boughtTimes < storeData.maxFreeTimes) {
			if (storeData.lastBuyTime == 0 || storeData.lastBuyTime + storeData.freeDuration <= TimeUtil.GetLocalTS()) {
				storeData.isFree = true;
			}
			else {
				storeData.isFree = false;
			}
		}
		else {
			storeData.isFree = false;
		}
		
		return storeData;
	}

	#endregion

	/// <summary>
	/// 获取 商城/武器 中的商城列表
	/// </summary>
	/// <returns>list[i][0] = id</returns>
	/// <returns>list[i][1] = 是否已购买 0 未购买＞0 已购买次数 count</returns>
	/// <param name="goodsList">Goods list.</param>
	public List<PurchaseItem> GetStoreItems(List<int[]> goodsList)
	{
		// Element 0 of each int array is the purchase id. Null entries are skipped, so the result
		// can be shorter than goodsList and indexes need not line up.
		List<PurchaseItem> itemList = new List<PurchaseItem>();

		for (int i = 0; i < goodsList.Count; i ++) {
			if (goodsList[i] != null) {
				itemList.Add(DAO<PurchaseItem>.GetById(goodsList[i][0]));
			}
		}
		return itemList;
	}

	/// <summary>
	/// Reads int3 of the shop module status and keeps only the last three decimal digits, so 2005
	/// gives 5. With no status record it returns 0.
	/// </summary>
	public int GetChallengeStoreCount()
	{
		PlayerModuleStatus modiSta = UserRoleManager.Instance.GetPlayerModuleStatus((int)FunctionConfig.FuncId.Shop);
		if (modiSta != null) {
			int count = modiSta.int3;
			return count % 1000;
		}
		else {
			return 0;
		}
	}

	/// <summary>
	/// Same digit rule as above, applied to int2.
	/// </summary>
	public int GetPKDailyStoreCount()
	{
		PlayerModuleStatus modiSta = UserRoleManager.Instance.GetPlayerModuleStatus((int)FunctionConfig.FuncId.Shop);
		if (modiSta != null) {
			int count = modiSta.int2;
			return count % 1000;
		}
		else {
			return 0;
		}
	}

	/// <summary>
	/// Same digit rule as above, applied to int1.
	/// </summary>
	public int GetMallDailyRefreshCount()
	{
		PlayerModuleStatus modiSta = UserRoleManager.Instance.GetPlayerModuleStatus((int)FunctionConfig.FuncId.Shop);
		if (modiSta != null) {
			int count = modiSta.int1;
			return count % 1000;
		}
		else {
			return 0;
		}
	}
	#region 获得礼品包奖励物品s
	/// <summary>
	/// Collects awards by reflection over the public fields item1_id to item10_id, each paired with
	/// itemN_num and itemN_rev_id. An unknown id gives an empty list.
	/// </summary>
	public List<AwardData> GetAwardsByGiftPackId(int id){
		List<AwardData> awardsRs = new List<AwardData> ();
		PurchaseItem item = DAO<PurchaseItem>.GetById (id);
		if (item == null) {
			return awardsRs;
		}


		// Stops at the first zero id, so slots must be filled without gaps. With item1_id=5 and
		// item2_id=0, only one award is returned even if item3_id is set.
		for (int i = 1;i <= 10;i ++) {	
			// Type.GetField returns null when no public field has that name, which ends the loop
			// on types with fewer than ten slots.
			if (item.GetType().GetField("item"+i+"_id")==null) {
				break;//强制修改 若 未发现与类相对应的属性，即 item id >10个 则break
			}
			int itemId=Convert.ToInt32(item.GetType().GetField("item"+i+"_id").GetValue (item));
			if (itemId == 0) {
				break;
			}
			AwardData aData=new AwardData();
			aData.id=itemId;
			// Once itemN_id exists, the matching _num and _rev_id fields are read with no null
			// check, so all three must exist together.
			aData.count=Convert.ToInt32(item.GetType().GetField("item"+i+"_num").GetValue (item));
			aData.rev=Convert.ToInt32(item.GetType().GetField("item"+i+"_rev_id").GetValue (item));

			awardsRs.Add (aData);

		}
		return awardsRs;
	}
	#endregion
	
	/// <summary>
	/// Starts from 10 and subtracts the shop status value int4. int4 = 3 gives 7, and a missing
	/// status gives 10.
	/// </summary>
	public int GetShowTimesOfMiddleCardBuyOne(){
		//中间优惠卡 开启次数 初始化为10次 当玩家购买后减一次
		int localTimes = 10;
		PlayerModuleStatus modiSta = UserRoleManager.Instance.GetPlayerModuleStatus((int)FunctionConfig.FuncId.Shop);
		if (modiSta != null) {
			localTimes=10-modiSta.int4;
		} 
		return localTimes;

	}

	/// <summary>
	/// 金额是否足够
	/// </summary>
	/// <returns><c>true</c>, if money enough to purchase was ised, <c>false</c> otherwise.</returns>
	/// <param name="purchaseItemId">Purchase item identifier.</param>
	public bool IsMoneyEnoughToPurchase(int purchaseItemId)
	{
		// The balance is taken in the currency given by price_type. A discount of 0 means the
		// plain price is compared, not a free item; any other value multiplies the price.
		PurchaseItem item = DAO<PurchaseItem>.GetById (purchaseItemId);
		Assert.Be (item != null, string.Format ("[StoreManager IsMoneyEnoughToPurchase] id = {0} Goods Is Not Exist ", purchaseItemId));

		int playerCoin = UserRoleManager.Instance.GetMoneyWithType ((PriceType)item.price_type); 
		if(item.discount!=0)
            return  playerCoin >= item.price * item.discount;
        else
            return  playerCoin >= item.price;
    }
    /// <summary>
    /// 金额是否足够
    /// </summary>
    /// <returns><c>true</c>, if money enough to purchase was ised, <c>false</c> otherwise.</returns>
    /// <param name="purchaseItemId">Purchase item identifier.</param>
    public bool IsMoneyEnoughToPurchase(int purchaseItemId,int count)
    {
        // Same check as the single version, with the required amount multiplied by count as well.
        PurchaseItem item = DAO<PurchaseItem>.GetById(purchaseItemId);
        Assert.Be(item != null, string.Format("[StoreManager IsMoneyEnoughToPurchase] id = {0} Goods Is Not Exist ", purchaseItemId));

        int playerCoin = UserRoleManager.Instance.GetMoneyWithType((PriceType)item.price_type);
        if (item.discount != 0)
            return playerCoin >= item.price * item.discount * count;
        else
            return playerCoin >= item.price * count;
    }

    /// <summary>
    /// Compares the balance in the given currency directly with the given price, with no lookup of
    /// a purchase row.
    /// </summary>
    public bool IsMoneyEnough(PriceType type,int price)
	{
		int playerCoin= UserRoleManager.Instance.GetMoneyWithType (type);
		return playerCoin >= (price );
	}

	/// <summary>
	/// The purchase id is also used as a WeaponInfo id here, so shop weapons and weapon data must
	/// share ids.
	/// </summary>
	public PurchaseLock IsLockPurchase(int purchaseItemId)
	{
		bool islock = false;

		//武器中是否已经拥有 
		foreach(KeyValuePair<int,WeaponData> pair in StorageManager.Instance.weaponDict)
		{
			// Owning any weapon with this id is enough to take the early-return branch below.
			if(pair.Value.weaponInfo.id == purchaseItemId)
			{
				islock = true;
				break;
			}
		}
		
		PurchaseLock locak = new PurchaseLock ();
		PurchaseItem item = DAO<PurchaseItem>.GetById (purchaseItemId);
		
		// && binds tighter than ||, so this reads as (no unlock number and type not 3 and weapon
		// s_type not 3) or owned. Either way it returns at once with NoType.
		if (item.unlock_num == 0&&item.unlock_type!=3 && DAO<WeaponInfo>.GetById (purchaseItemId).s_type!= 3 || islock) {
			locak.UnlockType = UnLockType.NoType;
			locak.num = 0;
			locak.islock = true;
			return locak;
		}
		// Unlock types other than 1, 2 and 3 leave islock false and UnlockType at its default
		// value.
		switch (item.unlock_type) {
		case 2:
			// Looks up the player_achivement row whose achive_id equals unlock_num.
			T_PlayerAchivement achievementInfo= DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement","achive_id",item.unlock_num);
			// Only a status above 1 counts as reached. Below that, only islock is set, and
			// UnlockType and num keep their defaults.
			if(achievementInfo.Status>1)
			{
				locak.islock = false;
				locak.UnlockType=UnLockType.LockType_Achievement;
				locak.num=achievementInfo.Achive_id;
			}
			else{
				locak.islock = true;
			}

			break;
		case 1:
			// islock mirrors whether the stage named by unlock_num has been won.
			locak.islock = StageManager.Instance.IsStageLevelWin(item.unlock_num);
			locak.UnlockType=UnLockType.LockType_Stage;
			locak.num=item.unlock_num;
			break;
		case 3:
			locak.UnlockType=UnLockType.LockType_Task;
			locak.islock = false;
			break;
		}

		// add vip check only when it's a weapon.s_type
		if (locak.islock && DAO<WeaponInfo>.GetById (purchaseItemId).s_type == 3) {
			if (FrameWork.Singleton<VipController>.Instance.isVip) {
				locak.islock = true;
			} else {
				locak.islock = false;
				locak.UnlockType = UnLockType.LockType_VIP;
			}
		}

		return locak;
	}




	/// <summary>
	/// 子类发起此请求 
	/// </summary>
	/// <param name="goodsId">Goods identifier.</param>
	/// <param name="isFree">If set to <c>true</c> is free.</param>
	public void ReqPurchaseGoods(int goodsId,bool isFree,int PurchaseItemCoinType,Action<List<AwardData>> succ,Action<int,string> err)
	{
		Dictionary<string,string> param = new Dictionary<string, string> ();
		param.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("id", string.Format ("{0}={1}", goodsId, 1));
		param.Add ("Type", PurchaseItemCoinType.ToString());
		if (isFree)//免费状态下为0
			param.Add ("discount", "0");
		// Only the success path is handled here; the response is serialized back to JSON so
		// LitJson can map it to a typed list.
		ShopPurchaseService.Instance.shopPurchase(param,(succData)=>{
			
			Debug.Log ("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson ());
			List<AwardData> awards = JsonMapper.ToObject<List<AwardData>> (succData.ToJson ());
            if (succ != null)
            {
                succ(awards);
            }
				PurchaseItem item =DAO<PurchaseItem>.GetById(goodsId);
		});
	}
	/// <summary>
	/// 子类发起此请求
	/// </summary>
	/// <param name="goodsId">Goods identifier.</param>
	/// <param name="isFree">If set to <c>true</c> is free.</param>
	public void ReqPurchaseGoodswithCount(int goodsId,int count,bool isFree,int PurchaseItmeCoinType,float Discount,Action<List<AwardData>> succ,Action<int,string> err)
	{
		Dictionary<string,string> param = new Dictionary<string, string> ();
		param.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("id", string.Format ("{0}={1}", goodsId, count));
		param.Add ("Type", PurchaseItmeCoinType.ToString());
		param.Add ("discount", Discount.ToString());

		ShopPurchaseService.Instance.shopPurchase(param,(succData)=>{
			
			Debug.Log ("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson ());
			List<AwardData> awards = JsonMapper.ToObject<List<AwardData>> (succData.ToJson ());
			succ(awards);
			PurchaseItem item =DAO<PurchaseItem>.GetById(goodsId);
		});
	}

    /// <summary>
    /// Same request as above without an explicit discount: "discount" is "0" when isFree and
    /// missing otherwise. succ must be non-null.
    /// </summary>
    public void ReqPurchaseGoodswithCount(int goodsId, int count, bool isFree, int PurchaseItmeCoinType, Action<List<AwardData>> succ, Action<int, string> err)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        param.Add("id", string.Format("{0}={1}", goodsId, count));
        param.Add("Type", PurchaseItmeCoinType.ToString());
        if (isFree)//免费状态下为0
            param.Add("discount", "0");
        ShopPurchaseService.Instance.shopPurchase(param, (succData) => {

            Debug.Log("[StoreManager ReqPurchaseGoods] succData = " + succData.ToJson());
            List<AwardData> awards = JsonMapper.ToObject<List<AwardData>>(succData.ToJson());
            succ(awards);
            PurchaseItem item = DAO<PurchaseItem>.GetById(goodsId);
        });
    }

    /// <summary>
    /// Store and sub-store go over as their enum integer values. The reply becomes the int-array
    /// list that GetStoreItems expects.
    /// </summary>
    public void ReqShopGoodsList(StoreType store,SubStoreType subStore,Action<List<int[]>> succ,Action<int,string> err)
	{
		Dictionary<string,string> param = new Dictionary<string, string> ();
		param.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("type", string.Empty+(int)store);
		param.Add ("stype", string.Empty+(int)subStore);

		GetShopListService.Instance.shopList(param,(succData)=>{

			List<int[]> shopList = JsonMapper.ToObject<List<int[]>> (succData.ToJson ());
			succ(shopList);
		});
	}

	/// <summary>
	/// PK and challenge coins return with no popup. Gold and diamond both show the Equip009 text,
	/// and any other currency shows empty content.
	/// </summary>
	public void PopNotEnoughMoneyView(PriceType type)
	{
		if (type == PriceType.PKCoin) {
			return;
		}
		if (type == PriceType.ChlgCoin) {
			return;
		}
		string textRs = string.Empty;
		bool isGoldGagha=true;
		if (type == PriceType.Gold) {
			textRs = Localization.Instance.GetText ("Equip009");//点击购买以获得怪物球
			isGoldGagha=true;
		}
		if (type == PriceType.Diamond) {
			textRs = Localization.Instance.GetText ("Equip009");//点击购买以获得怪物球
			isGoldGagha=false;
		}
		SimplePopPage.Options op = new SimplePopPage.Options ();   
		op.style = SimplePopPage.Style.OneBtn;
		op.content = textRs;
		op.needX = true;
		op.tipRBtn = isGoldGagha?Localization.Instance.GetText("Equip027"):Localization.Instance.GetText("Equip027");//toStore  前往商城  取消交易
		// Both button actions are empty delegates, so the popup offers no navigation.
		op.actionRBtn = delegate{
		};
		op.actionLBtn = delegate{
		};
		HudManager.Instance.PopSimplePopView(op);
	}

	#region 商城恢复内购
	/// <summary>
	/// Completion handler for the module-state update in RecoveryPurchese; it marks
	/// AdvertisingManager as invalidated.
	/// </summary>
	private static void OnPackageRecoveryComplete(LitJson.JsonData date)
	{
		FrameWork.Singleton<AdvertisingManager>.Instance.IsInvalidate = true;
	}
	/// <summary>
	/// Hides the full wait view, then asks CloudSaveService to fetch save data, the same steps as
	/// the recovery success callback.
	/// </summary>
	private static void OnPackageSendComplete(LitJson.JsonData data)
	{
		HudManager.Instance.HideWaitViewFull();
		CloudSaveService.Instance.GetSaveDate();
	}

	private static void OnPackageSendFail(int ec)
	{
		HudManager.Instance.HideWaitViewFull();
	}
    /// <summary>
    /// For each SKU, the matching Recharge row is found by its google_play value and a dBuy request
    /// is sent with that row's id. SKUs with no matching row are skipped. The list is cleared at
    /// the end even when it was empty.
    /// </summary>
    public void RecoveryPurchese()
    {
        Debug.Log("RecoervySkuCnt!!!!!!!" + RecoervySku.Count);
        if (RecoervySku != null && RecoervySku.Count > 0)
        {
            for (int i = 0; i < RecoervySku.Count; i++)
            {
                // One hard-coded SKU also sends a module-state update of type 401 with Int_1 set
                // to 1 and the other ints 0, before the normal recharge handling below.
                if (RecoervySku[i] == "sniper.honor.real3d.shooter.assassin.free.android.ads")
                {
                    Dictionary<string, string> module_param = new Dictionary<string, string>();
                    module_param.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    module_param.Add("type", "401");
                    module_param.Add("Int_1", "1");
                    module_param.Add("Int_2", "0");
                    module_param.Add("Int_3", "0");
                    module_param.Add("Int_4", "0");
                    module_param.Add("Int_5", "0");
                    module_param.Add("Int_6", "0");
                    module_state.Instance.UpdateModule_State(module_param, OnPackageRecoveryComplete, null);
                }
                Debug.Log("RecoervyGooooooooooooooooood");
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

                // The whole Recharge table is loaded again on every loop pass.
                List<Recharge> listitem = DAO<Recharge>.GetAllInfos("Recharge");
                Recharge buyitem = listitem.Find(p => p.google_play == RecoervySku[i]);
                if (buyitem!=null)
                {
                    param.Add("gp", buyitem.id.ToString());
                    // The first recovery of a SKU sends isFirstTime=1 and records the SKU, so
                    // later recoveries of the same SKU send 0.
                    if(module_state.Instance.GetFirstSku(RecoervySku[i]))
                    {
                        param.Add("isFirstTime", "1");
                        module_state.Instance.RecordSku(RecoervySku[i]);
                    }
                    else
                    {
                        param.Add("isFirstTime", "0");
                    }
                    DBuyService.Instance.dBuy(param, (LitJson.JsonData data) =>
                   {
                       HudManager.Instance.HideWaitViewFull();
                       CloudSaveService.Instance.GetSaveDate();

                   }, (int ec) =>
                   {
                       HudManager.Instance.HideWaitViewFull();
                   }
                   );
                }
            }
        }
        RecoervySku.Clear();
    }
    #endregion 商城恢复内购

    /// <summary>
    /// Returns true with no UI when the item is affordable. Otherwise it shows a popup and returns
    /// false. Gold items use Equip009 and open StorePageLS with argument 0; all other currencies
    /// use Equip010 and argument 1.
    /// </summary>
    public bool PopNotEnoughMoneyView(PurchaseItem _purchaseItem)
    {
        Debug.Log("PopNotEnoughMoneyView");
        if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            string txt = string.Empty;
            int canshu=0;
            if (_purchaseItem.price_type == (int)PriceType.Gold)
            {
                txt = "Equip009";//点击购买以获得怪物球
                canshu = 0;
            }
            else
            {
                txt = "Equip010";//点击购买以获得怪物球
                canshu = 1;
            }

            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;//提示
            op.content =  Localization.Instance.GetText(txt);
            op.tipMBtn = Localization.Instance.GetText("Equip008");//前往商城
            op.actionMBtn = delegate
            {
                FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS",canshu);
            };

            HudManager.Instance.PopSimplePopView(op);
            return false;
        }
        return true;
    }


    /// <summary>
    /// Asks the server for the mall weapon list. It passes to succ the first listed item that
    /// shares s_type with the player's highest-power weapon, has a different id and a higher order
    /// value. It passes null when no item matches, and the error callback does nothing.
    /// </summary>
    public void GetUnlockWeaponMaxPower(Action<PurchaseItem> succ)
    {
        int temp = 0;
        int order = 0;
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, (list) =>
        {
            List<int[]> goodslist = list;
            for (int i = 0; i < goodslist.Count; i++)
            {
                PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(goodslist[i][0]);
                PurchaseLock locked = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(purchaseItem.id);
                WeaponInfo wi = DAO<WeaponInfo>.GetById(purchaseItem.id);
                // Only items whose lock result is islock or NoType are considered, which includes
                // owned weapons through the early return in IsLockPurchase.
                if (locked.islock || locked.UnlockType == UnLockType.NoType)
                {

                    // The first match in server list order wins, even if a later item has a
                    // smaller order value.
                    if (StorageManager.Instance.heightPowerofPlayersWeapon().weaponInfo.s_type == wi.s_type && StorageManager.Instance.heightPowerofPlayersWeapon().weaponInfo.id != wi.id)//获取 未解锁的武器里有没有类型相同的武器
                    {
                        if (StorageManager.Instance.heightPowerofPlayersWeapon()._purchaseItem.order < purchaseItem.order)
                        {
                            temp = purchaseItem.id;
                            order = purchaseItem.order - 1;
                            succ(purchaseItem);
                            return;
                        }                       
                    }
                }
            }
            succ(null);
            
        }, (ec, em) =>
        {

        });
    }
}

#region 内购OBB专用内部功能性数据类定义
/// <summary>
/// Row holding only an id, read from the "id" column.
/// </summary>
public class T_IDGenerator : SqlDataBase
{
    int id;
    public T_IDGenerator()
    { }

    public int Id
    {
        get { return id; }
        set { this.id = value; }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.id = Convert.ToInt32(data["id"]);
        return this;
    }

}
/// <summary>
/// Player row: each column has a public field and a property. InitWithAttributes converts every
/// column by name with Convert.
/// </summary>
public class T_Player : SqlDataBase
{
    public int id;
    public int uid;
    public int gid;
    public int ot;
    public string name;
    public int skin;
    public int hat;
    public int mask;
    public int level;
    public int exp;
    public int _ep;
    public int ep_update;
    public int vip;
    public int diamond_acc;
    public int create_time;
    public int status;
    public string token;
    public int blocked;
    public int last_login;

    public int Id
    {
        get { return id; }
        set { this.id = value; }
    }

    public int Uid
    {
        get { return uid; }
        set { this.uid = value; }
    }

    public int Gid
    {
        get { return gid; }
        set { this.gid = value; }
    }

    public int Ot
    {
        get { return ot; }
        set { this.ot = value; }
    }

    public string Name
    {
        get { return name; }
        set { this.name = value; }
    }

    public int Skin
    {
        get { return skin; }
        set { this.skin = value; }
    }

    public int Level
    {
        get { return level; }
        set { this.level = value; }
    }

    public int Exp
    {
        get { return exp; }
        set { this.exp = value; }
    }

    /// <summary>
    /// The property is named ep and maps to the field _ep and the "ep" column.
    /// </summary>
    public int ep
    {
        get { return _ep; }
        set { this._ep = value; }
    }

    public int Ep_update
    {
        get { return ep_update; }
        set { this.ep_update = value; }
    }

    public int Vip
    {
        get { return vip; }
        set { this.vip = value; }
    }

    public int Diamond_acc
    {
        get { return diamond_acc; }
        set { this.diamond_acc = value; }
    }

    public int Create_time
    {
        get { return create_time; }
        set { this.create_time = value; }
    }

    public int Status
    {
        get { return status; }
        set { this.status = value; }
    }

    public string Token
    {
        get { return token; }
        set { this.token = value; }
    }

    public int Blocked
    {
        get { return blocked; }
        set { this.blocked = value; }
    }

    public int Last_login
    {
        get { return last_login; }
        set { this.last_login = value; }
    }
    public int Hat
    {
        get { return hat; }
        set { this.hat = value; }
    }
    public int Mask
    {
        get { return mask; }
        set { this.mask = value; }
    }
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.Id = Convert.ToInt32(data["id"]);
        this.Uid = Convert.ToInt32(data["uid"]);
        this.Gid = Convert.ToInt32(data["gid"]);
        this.Ot = Convert.ToInt32(data["ot"]);
        this.Name = Convert.ToString(data["name"]);
        this.Skin = Convert.ToInt32(data["skin"]);
        this.Hat = Convert.ToInt32(data["hat"]);
        this.Mask = Convert.ToInt32(data["mask"]);
        this.Level = Convert.ToInt32(data["level"]);
        this.Exp = Convert.ToInt32(data["exp"]);
        this.ep = Convert.ToInt32(data["ep"]);
        this.Ep_update = Convert.ToInt32(data["ep_update"]);
        this.Vip = Convert.ToInt32(data["vip"]);
        this.Diamond_acc = Convert.ToInt32(data["diamond_acc"]);
        this.Create_time = Convert.ToInt32(data["create_time"]);
        this.Status = Convert.ToInt32(data["status"]);
        this.Token = Convert.ToString(data["token"]);
        this.Blocked = Convert.ToInt32(data["blocked"]);
        this.Last_login = Convert.ToInt32(data["last_login"]);

        return this;
    }

    /// <summary>
    /// Fields are joined with "|" in a fixed order, with Hat and Mask placed right after Skin
    /// rather than in field order.
    /// </summary>
    public override string ToString()
    {
        return Id + "|" + Uid + "|" + Gid + "|" + Ot + "|" + Name + "|" + Skin + "|" + Hat + "|" + Mask + "|" + Level + "|" + Exp + "|" + ep + "|" + 
            Ep_update + "|" + Vip + "|" + Diamond_acc + "|" + Create_time + "|" + Status + "|" + Token + "|" + Blocked + "|" + Last_login;
    }

    /// <summary>
    /// Returns -1 and changes nothing for negative input. Otherwise it returns the number of levels
    /// gained, with the level cap equal to the number of ActorUpgrade rows.
    /// </summary>
    public int addExp(int paraExp, List<T_PlayerAchivement> updateAchiveList)
    {
        if (paraExp < 0)
        {
            return -1;
        }
        exp += paraExp;
        int dLv = 0;
        ActorUpgrade aux = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", level);
        int needExp = aux.exp;
        int lvUpperLimit = DAO<ActorUpgrade>.GetAllInfos("ActorUpgrade").Count;
        // Levels up by repeated subtraction. Example: level 1, exp 50, need 100 at level 1 and 200
        // at level 2, adding 300 gives 350, then 250 at level 2, then 50 at level 3, and returns
        // 2.
        while (exp >= needExp)
        {//exp除法运算采用减发 而不是 除法
            // Hitting the cap before or after a level-up zeroes exp, so a capped player keeps no
            // leftover experience.
            if (level + dLv >= lvUpperLimit)
            {
                exp = 0;
                break;
            }
            exp -= needExp;
            dLv++;
            aux = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", level + dLv);
            needExp = aux.exp;
            if (level + dLv >= lvUpperLimit)
            {
                exp = 0;
                break;
            }
        }
        this.Exp = exp;
        this.Level = level + dLv;
        if (dLv > 0)
        {
            // Level was updated just above, so the achievement update receives the new level, not
            // the old one.
            ServiceUtil.Instance.updateAchivement(Constant.achieve_actor_level, level, 0, id, updateAchiveList);
        }
        return dLv;
    }

    /// <summary>
    /// Sets ep and ep_update to the VIP card's energyMax for VIP players, otherwise to the static
    /// EnergyMax value. It returns the new ep.
    /// </summary>
    public int addEPByDaimond()
    {
        if (FrameWork.Singleton<VipController>.Instance.isVip)
        {
            ep = (int)FrameWork.Singleton<VipController>.Instance.currentCard.energyMax;
            ep_update = (int)FrameWork.Singleton<VipController>.Instance.currentCard.energyMax;
        }
        else
        {
            ep = (int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyMax);
            ep_update = (int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyMax);
        }
        return ep;
    }
}
/// <summary>
/// 成就信息表
/// </summary>
public class T_PlayerAchivement : SqlDataBase
{
    /// <summary>
    /// IsLockPurchase reads status and treats a value above 1 as a reached achievement.
    /// </summary>
    private int player_id;
    private int achive_id;
    private int status;
    private int param1;
    private int param2;
    private int param3;

    public int Player_id
    {
        get { return player_id; }
        set { this.player_id = value; }
    }

    public int Achive_id
    {
        get { return achive_id; }
        set { this.achive_id = value; }
    }

    public int Status
    {
        get { return status; }
        set { this.status = value; }
    }

    public int Param1
    {
        get { return param1; }
        set { this.param1 = value; }
    }

    public int Param2
    {
        get { return param2; }
        set { this.param2 = value; }
    }

    public int Param3
    {
        get { return param3; }
        set { this.param3 = value; }
    }

    /// <summary>
    /// Each column is converted by name, so every key listed here must be present in the row
    /// dictionary.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.Player_id = Convert.ToInt32(data["player_id"]);
        this.Achive_id = Convert.ToInt32(data["achive_id"]);
        this.Status = Convert.ToInt32(data["status"]);
        this.Param1 = Convert.ToInt32(data["param1"]);
        this.Param2 = Convert.ToInt32(data["param2"]);
        this.Param3 = Convert.ToInt32(data["param3"]);

        return this;
    }

    public override string ToString()
    {
        return Player_id + "|" + Achive_id + "|" + Status + "|" + Param1 + "|" + Param2 + "|" + Param3;
    }
}
#endregion 内购OBB专用内部功能性数据类定义
