/*
 * Fills a promotion popup from the promotion row chosen by options[0] and runs its purchase flows.
 * Depending on that index, Init shows gold and diamond amounts, a weapon, loot props, prices and a
 * discount. Init has to run first, because it sets pt and weaponid, which the buy methods read.
 * BuyLibao and BuyPropLibao start a store payment, then register a callback that posts the reward
 * to PromotionService and raises refresh events and a reward page. EpMaxLibao instead spends
 * diamonds directly. The buy methods report the gift name through CalcBuy, except when EpMaxLibao
 * finds too few diamonds.
 */
using UnityEngine;
using SDK;
using Outset;
using System.Collections.Generic;

public class Packagelweight : WidgetBase
{
	public UnityEngine.UI.Text CoinText;
	public UnityEngine.UI.Text JewelText;
	public UnityEngine.UI.Text Discount;
	public UnityEngine.UI.Text Yuanjia;
	public UnityEngine.UI.Text Xianjia;
	public GameObject MoneyBg;
	public UnityEngine.UI.Image WeaponIcon;
	public UnityEngine.UI.Text WeaponName;

	public UnityEngine.UI.Image bg;
	public List<GameObject> PropList = new List<GameObject>();

	public GameObject timeobj;
	public GameObject discountobj;

	public UnityEngine.UI.Image coinfuhao;
	public UnityEngine.UI.Image jewelfuhao;


	//  赠送礼包
	/// <summary>
	/// 倒计时
	/// </summary>
	public UnityEngine.UI.Text _TimeText;
	public UnityEngine.UI.Text _Name;
	/// <summary>
	/// Promotion row loaded in Init; every buy method reads it, so none may run before Init.
	/// </summary>
	private promotion pt;
	private int weaponid;

	// 道具礼包
	public GameObject Propicon;
	
	public Transform IConPos;

	public UnityEngine.UI.Text _CoinNumber;
	public UnityEngine.UI.Text _JewelNumber;
	public UnityEngine.UI.Image _WeaponImage;

	/// <summary>
	/// options[0] is the promotion id and options[1] the weapon id, both cast straight to int, so
	/// they must be boxed ints.
	/// </summary>
	public override void Init (params object[] options)
	{

		int index=(int)options[0];
		weaponid=(int)options[1];

		pt = DAO<promotion>.GetById (index);
		if (_Name!=null){
			_Name.text = Localization.Instance.GetText (pt.name);
		}

		// Index 8 only writes its gem price and returns before prices, discount, weapon and
		// countdown widgets are touched; EpMaxLibao charges that same pt.gem.
		if (index == 8) {
			Xianjia.text = pt.gem.ToString ();
			return;
		} else {
			CoinText.text = "X" + pt.gold.ToString ();
			JewelText.text = "X" + pt.diamond.ToString ();
		}

		string curgold = StaticVoidCtrl.MaxChapterAward (pt.gold);
		string curdiamond = pt.diamond.ToString ();

		CurlanguageS language = Localization.Instance._curl;

		float curDiscount = 0f;//real price
		float tmpInitPrice = 0f;
		float tmpCurPricee = 0f;

		// Simplified Chinese uses CNY and initialprice with the ¥ sign; the listed other languages
		// use USD and Initial with a dollar sign.
		switch (language) {
		case CurlanguageS.ch_s:


			string ss = pt.CNY.ToString ();
			Xianjia.  text = "¥";
			string aa = pt.initialprice.ToString ();
			Yuanjia.text = "¥";
			curDiscount = pt.CNY;
			Yuanjia.text += pt.initialprice;
			tmpInitPrice = pt.initialprice;
			tmpCurPricee = pt.CNY;
			break;
		case CurlanguageS.ch_t:
		case CurlanguageS.fr:
		case CurlanguageS.en:
		case CurlanguageS.de:
		case CurlanguageS.jp:
		case CurlanguageS.es:
		case CurlanguageS.pt:
		case CurlanguageS.be:
			string ss1 = pt.CNY.ToString ();
			Xianjia.text = "$";
			string aa1 = pt.initialprice.ToString ();
			Yuanjia.text = "$";
			curDiscount = pt.USD;
			Yuanjia.text += pt.Initial;
			tmpInitPrice = pt.Initial;
			tmpCurPricee = pt.USD;
			break;
		// Other languages only append Initial, leaving the prices at zero, so Xianjia ends with 0.
		default:
			Yuanjia.text += pt.Initial;
			break;
		}

		if (pt.discount > 0f) {
			Discount.transform.parent.gameObject.SetActive (true);
			// The percentage comes from the shown prices, not from pt.discount itself: current 6
			// and initial 10 give 0.6, so anum = 100 - 60 = 40 and the label shows 40%.
			float tmpDiscount = (tmpCurPricee / tmpInitPrice);
			int anum = 100 - ((int)(tmpDiscount * 100));
			Discount.text = string.Format (Localization.Instance.GetText("Equip024"), anum + "%");
		} else {
			Discount.transform.parent.gameObject.SetActive(false);

		}
		// curDiscount holds the current price in the chosen currency, appended after the sign set
		// above.
		Xianjia.text += curDiscount;

		// Index 5 shows the weapon name in red and the icon of the PurchaseItem that shares the
		// weapon id.
		if (index == 5) {
			
			WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById (weaponid);
			
			WeaponName.text = "<color=#FF0000FF>" + Localization.Instance.GetText(weaponInfo.name) + "</color>" + " X 1";

			PurchaseItem pc = DAO<PurchaseItem>.GetById (weaponInfo.id);


			WeaponIcon.sprite = Outset.ResUtil.GetPropIconByIconName (pc.icon + "UINew",true,true);

		}



		// Indices 2, 3, 4 and 9 also show the weapon; 3 and 9 move the icon to IConPos and hide
		// MoneyBg and Propicon, while 2 and 4 show them.
		if (index == 2 || index == 3 || index == 4 || index == 9) {

			WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById (weaponid);
			WeaponName.text = "<color=#FF0000FF>" + Localization.Instance.GetText (weaponInfo.name) + "</color>" + " X 1";
			PurchaseItem pc = DAO<PurchaseItem>.GetById (weaponInfo.id);
			WeaponIcon.sprite = Outset.ResUtil.GetPropIconByIconName (pc.icon + "UINew",true,true);




			if (index == 3 || index == 9) {
				WeaponIcon.transform.localPosition = IConPos.localPosition;
				WeaponIcon.transform.localScale = IConPos.localScale;
				MoneyBg.SetActive(false);
			} else {
				MoneyBg.SetActive(true);
			}

			string color = weaponInfo.colour;
			string[] str=color.Split(',');
			if (str.Length>1){
			}
	 
			float attack = 0;
			attack=attack+weaponInfo.fire;
			string fireadd=attack.ToString();

			if (Propicon!=null){
				if (index == 3 || index == 9) {
					Propicon.SetActive (false);
				} else {
					Propicon.SetActive (true);
				}
			}


		}

		// A zero countdown hides the timer object.
		if (pt.countdown == 0) {
			timeobj.SetActive (false);
			
		} else {
			timeobj.SetActive (true);
		}
		// Index 6 first hides every prop slot, then enables the slot named after each item_id in
		// loot package pt.prop.
		if (index == 6) {

			for (int i = 0; i < PropList.Count; i++) {

				PropList [i].SetActive (false);
			}
			if (pt.prop > 0) {
				List<LootItem> li = DAO<LootItem>.GetAllInfos ("LootItem");

				li.RemoveAll (p=>p.pkg_id!=pt.prop);

				for (int i = 0; i < li.Count; i++) {

					// PropList needs a slot whose name is each item_id of the package, since the
					// found object is used directly.
					GameObject tmp = PropList.Find (p=>p.transform.name==li[i].item_id.ToString());

					tmp.SetActive (true);

					int min = li [i].min;
					int max = li [i].max;
					// Integer Random.Range excludes max, so min 1 and max 3 shows x1 or x2; this
					// count is only displayed and is not sent with the purchase.
					int ram = Random.Range (min,max);

					tmp.transform.GetChild (0).GetComponent <UnityEngine.UI.Text>().text = "x" + ram.ToString ();
				}
			}
		}

		// Index 4 also fills separate coin, jewel and weapon-image widgets; amounts of 10000 or
		// more are formatted through TopMenu.ConvertInt and ConverInfo, and smaller ones print as
		// is.
		if (index==4){
			if (_CoinNumber!=null){
				float mc = StaticVoidCtrl.MaxChapterAwardInt (pt.gold);
				if (mc >= 10000)
				{
					string MaxChapteri = TopMenu.ConvertInt((long)mc);
					_CoinNumber.text = TopMenu.ConverInfo(MaxChapteri);
				}
				else
				{
					_CoinNumber.text = mc.ToString();
				}
			}
			if (_JewelNumber!=null){
				float MaxChapterj = pt.diamond;
				if (MaxChapterj >= 10000)
				{
					string cDiamond = TopMenu.ConvertInt((long)MaxChapterj);
					_JewelNumber.text = TopMenu.ConverInfo(cDiamond);
				}
				else
				{
					_JewelNumber.text = MaxChapterj.ToString();
				}
			}
			if (_WeaponImage!=null){
				Sprite spe = ResUtil.GetPropIconByIconName (DAO<PurchaseItem>.GetById (weaponid).icon + "UINew",true,false);
				_WeaponImage.sprite=spe;
			}
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Refreshes the countdown label every frame from the shared PushgitManager cdtimer.
	/// </summary>
	void Update()
	{
		if (_TimeText != null) {
			_TimeText.text = "CD:" + FrameWork.Singleton<PushgitManager>.Instance.cdtimer;
		}
	}


	/// <summary>
	/// Starts a store payment for pt.google_play and then registers its callback; the callback
	/// sends the player id, diamonds, gold and weapon to the server. On reply it hides the wait
	/// view, closes the popup, refreshes weapon views and pops the reward page with those amounts.
	/// </summary>
	public void BuyLibao()
	{
		
		Debug.Log ("Packagelweight(BuyLibao) " + pt.google_play);
		Adunion4Unity.Instance.Pay (0,pt.google_play);
		AdPayCallback.Instance.SetCallback(delegate(string str) {
			Dictionary<string, string> BuyPara = new Dictionary<string, string>();
			BuyPara.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
			BuyPara.Add("diamond",pt.diamond.ToString());
			BuyPara.Add("gold", pt.gold.ToString());
			BuyPara.Add("weapon", weaponid.ToString());
			PromotionService.Instance.PromotionPurchase(BuyPara, delegate(LitJson.JsonData data) {
				FrameWork.Singleton<HudManager>.Instance.HideWaitView();
				EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
				EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
				EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
				FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[]{
					true,
					pt.diamond,
					pt.gold,
					weaponid
				});
				EventDispatcher.SendEvent("OnRefreshAchievementRed");
			}, null, null);
		});
		// CalcBuy runs as soon as the payment has started, before any callback.
		CalcBuy();
	}

	/// <summary>
	/// Works like BuyLibao but also sends pt.prop; with no prop package the reward page gets
	/// diamonds, gold and weapon, otherwise it gets false and fixed values.
	/// </summary>
	public void BuyPropLibao()
	{
		Debug.Log ("Packagelweight(BuyPropLibao)");
		Adunion4Unity.Instance.Pay (0,pt.google_play);
		AdPayCallback.Instance.SetCallback(delegate(string str) {
			Dictionary<string, string> BuyPara = new Dictionary<string, string>();
			BuyPara.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
			BuyPara.Add("diamond", pt.diamond.ToString());
			BuyPara.Add("gold", pt.gold.ToString());
			BuyPara.Add("weapon", weaponid.ToString());
			BuyPara.Add("prop",pt.prop.ToString());
			PromotionService.Instance.PromotionPurchase(BuyPara, delegate(LitJson.JsonData data) {

				EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
				// Promotion 5 sets a PlayerPrefs key after purchase.
				if(pt.id == 5)
				{
					PlayerPrefs.SetString ("pt.id==5","value");
				}
				if(pt.prop == 0)
				{
					EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
					EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
					FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[]{
						true,
						pt.diamond,
						pt.gold,
						weaponid
					});

				}else
				{
					EventDispatcher.SendEvent("BuyItemChangeInfo");
					FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[]{
						false,
						1,
						2,
						5,
						5
						
					});
				}
			}, null, null);
		});
		CalcBuy();
	}


	/// <summary>
	/// Checks pt.gem against the player's diamond count held client-side, then sends the cost as a
	/// negative diamond change.
	/// </summary>
	public void EpMaxLibao()
	{
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond>=pt.gem){
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
			dic.Add("diamond", (-pt.gem).ToString());
			
			PromotionService.Instance.PromotionPurchase(dic, delegate(LitJson.JsonData data) {

				// On success, marks IsMaxEp, stores it through Write with the current cdtimer and
				// sets IsMaxEpShow. It then calls AddEpCallBack and shows the level EP again when
				// that replies.
				FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp=true;
				FrameWork.Singleton<PushgitManager>.Instance.Write(1,FrameWork.Singleton<PushgitManager>.Instance.cdtimer);

				
				PlayerPrefs.SetInt("IsMaxEpShow", 1);

				EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");
				EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
				EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
				EventDispatcher.SendEvent("ShowLevelEP");

				Dictionary<string, string> dic1 = new Dictionary<string, string>();

				dic1 ["pid"] = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
				// cdtimer is cleared only after Write has stored its current value.
				FrameWork.Singleton<PushgitManager>.Instance.cdtimer = 0f;
				AddAndSubEpService.Instance.AddEpCallBack (dic1, delegate(LitJson.JsonData da) {
					EventDispatcher.SendEvent ("ShowLevelEP");
				}, null, null);
			}, null, null);
		}else
		{
			// With too few diamonds, shows a one-button notice whose button opens StorePageLS with
			// option 1, then returns without calling CalcBuy.
			SimplePopPage.Options completeOp = new SimplePopPage.Options ();
			completeOp.style = SimplePopPage.Style.OneBtn;
				completeOp.title = string.Empty;
			completeOp.content = Outset.Localization.Instance.GetText ("Equip010");
			completeOp.tipMBtn = Outset.Localization.Instance.GetText ("Equip008");
			completeOp.actionMBtn = () => {
				FrameWork.Singleton<PageManager>.Instance.GoPage("StorePageLS",new object[]{1});
			};
			FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(completeOp);
			return;
		}

		CalcBuy();
	}

	/// <summary>
	/// Reports a gift click with the promotion name to the analytics manager.
	/// </summary>
	public void CalcBuy(){
		SDK.SniperSDKMgr.GetInstance().gaManager.GiftClick (pt.name);
	}
}
