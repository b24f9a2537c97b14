/*
 * Runs the weapon selection screen. It builds a horizontally scrolling row of weapon cells from
 * the mall list, and each cell press arrives as an event that refills the stat panels, the
 * equipped/owned/buy/locked state panel and the 3D preview. The preview either loads the weapon
 * model at once or first downloads it, showing progress until the matching completion callback
 * arrives while the page is enabled. Selection state lives in fields shared between handlers,
 * including the static _WeaponID/_WeaponPos pair, which the CalcWeaponinfo event sets and each
 * cell click resets to (0, -1). Init's own click events reach OnWeaponBtnClick only if OnEnable
 * has already registered it, and buying, equipping and navigation go through manager calls whose
 * callbacks refresh the same panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Outset;

/// <summary>
/// Page driven by the page manager: Init receives the entry options, and serialized references are
/// declared throughout the class, many beside the methods that use them.
/// </summary>
public class WeaponSystemPage : PageBase
{
    private int goodsid;

    private float con01H;

    private float con02H;

    private float t01h;

    public Image LeftBtn;

    public Image RightBtn;

    //武器商店
    [Header("Handle Weapon Store ")]

    public GameObject weaponItemPrefabs;

    public GameObject vipWeaponItemPrefabs;

    public GameObject weaponConten;

    public GameObject ShotgunContent;

    [Header("Handle Weapon details information control ")]
	private bool isUpopen = true;
    private bool isDoopen = true;

    /// <summary>
    /// Stat panels; every selection change calls init on each one with a weapon id and either
    /// storage data, a default build or null.
    /// </summary>
    public WeaponSystemPro[] WeaponPro;

    /// <summary>
    /// Taken from options[2] of each click event and read by buying, the purchase callback and
    /// AddItems when an index is requested.
    /// </summary>
    private PurchaseItem _purchaseItem;//购买数据

    private int _goodsId;//购买ID

    private WeaponInfo _weaponInfo;

    private Props _props;

    //商品列表
    public List<WeaponCell> weaponCells = new List<WeaponCell>();

    [Header("Under sv Cell count")]
    public ScrollRect sc;

    public GridLayoutGroup glp;

    /// <summary>
    /// Divisor for Celln in Init.
    /// </summary>
    public int CellCount = 4;

    /// <summary>
    /// Stays -1 unless Init receives three options; backbtn hands it to StageWeaponPage.pos.
    /// </summary>
    private int BackPos = -1;

    /// <summary>
    /// Held-button flags; Update scrolls the row 0.01 per frame while one is set.
    /// </summary>
    private bool MoveLeft;

    private bool MoveRight;

    /// <summary>
    /// Normal price text color, restored when the player can afford the item; OnEnable sets it to
    /// white.
    /// </summary>
    private Color textcolor   ;

    private float Celln;

    /// <summary>
    /// Item count plus one once AddItems has run, 0 before that; Move divides by it.
    /// </summary>
    private int Count;

    /// <summary>
    /// Buttons re-enabled by OnComplete; every cell click empties the list.
    /// </summary>
    private List<GameObject> jilubtn = new List<GameObject>();

    //需要展示的武器
    public int ShowWeaponId;

    public Player3DShow playershow;

    public RawImage _3Dshow;

    public RenderTexture _3DTexture;

    //装备中
    public GameObject Equipped;

    //未装备
    public GameObject Unfitted;

    //未购买
    public GameObject NoBuy;

    //未解锁
    public GameObject NoUnLock;

    //金钱
    public Image MoneyImage;

    public Text MoneyText;

    public Text Locktext;

    public Image UnfittedImage;

    public Image NoBuyImage;

    public Image NoUnLockImage;

    public int ClickWDID;

    public Button[] btn;

    public GameObject[] obj;

    public Color CoinColor;

    public Color JewelColor;

    public Image Vip_BG;

    public GameObject _VIPBTN;

    public Text HaveLeveup;

    private bool first = true;
    /// <summary>
    /// Sorted cell index to jump to when the page opens; -1 means none. Init and RefreshUi reset it
    /// to -1 after use, so a request applies once.
    /// </summary>
    public int ShowWeaponNum = -1;

    /// <summary>
    /// Storage key (props.id) of the weapon passed to Init with two or three options; RefreshUi
    /// loads that data while ShowWeaponNum is set.
    /// </summary>
    public int showid = -1;

    public Toggle[] toggles;
    public GameObject[] signs;
    public Toggle DuDanTou;
    public Toggle MiDan;
    public Text MaxNum;
    public GameObject BtnsParent;

    /// <summary>
    /// Local data of the weapon in the preview; ShowWeapon removes its download callbacks before
    /// another weapon replaces it.
    /// </summary>
    private WeaponData CurrentWeaponData;
    public GameObject weaponDown;
    public Slider weaponDownSlider;
    public Text weaponDownText;
    public GameObject NetworkAnomaly;
    public GameObject TextInfo;
    /// <summary>
    /// True only between OnEnable and OnDisable; download completion is ignored while it is false.
    /// </summary>
    private bool flag;

    public Text LeveupText;

    public GameObject ShotgunView;

    public GameObject SniperView;
    public Scrollbar scrollbar;


    /// <summary>
    /// Pairs with OnDisable, which removes the same handlers, so each show/hide cycle registers and
    /// unregisters once.
    /// </summary>
    private void OnEnable()
	{
        Adunion4Unity.Instance.ShowFullScreenAd("13");
        textcolor = Color.white;
        AttachEvent();
        flag = true;
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponSystem_Back,ShowBackWeaponTopMenu);
	}


    /// <summary>
    /// Handler for the back event raised elsewhere: leaves model viewing mode; it returns null
    /// because no result is sent back.
    /// </summary>
    private object[] ShowBackWeaponTopMenu(bool hasCallBack,object[] options)
    {
        ExitWeaponmodel();
        return null;
    }

	/// <summary>
	/// Undoes model viewing mode without tweens: the panels snap back to the rest positions
	/// captured by CalcPos, the caption is hidden with zero alpha, and the static selection returns
	/// to (0, -1) so the next visit starts from the equipped weapon.
	/// </summary>
	private void OnDisable()
	{
        _Right.transform.localPosition = _RightV3;
        _Left.transform.localPosition  = _LeftV3;
        _WeaponShow.transform.localPosition = _WeaponShowV3;
        EnterModebtn.gameObject.SetActive(true);
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        IsClick = false;
        playershow.IsRotate = false;
        ModelTs.enabled = false;
        Color color = Color.white;
        color.a = 0;
        ModelTs.color = color;
        DetachEvent();
        _WeaponID = 0;
        _WeaponPos = -1;
        flag = false;
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponSystem_Back, ShowBackWeaponTopMenu);

    }

	/// <summary>
	/// Detaches again for the case where the page is destroyed while still enabled; the back event
	/// is removed only in OnDisable.
	/// </summary>
	private void OnDestroy()
	{
        DetachEvent();
	}

	private void AttachEvent()
    {
        EventDispatcher.RegEvent("WeaponSystem_CalcWeaponinfo", CalcWeaponinfo);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
        EventDispatcher.RegEvent("WeaponSystem_RefreshRed", RefreshRed);
        EventDispatcher.RegEvent("WeaponSystem_ShowWeapon", _ShowWeapon);
    }

    /// <summary>
    /// Event-style handler that copies options[0] into ShowWeaponNum.
    /// </summary>
    private object[] changevalue(bool hasCallback,object[] options)
    {
        ShowWeaponNum = (int)options[0];
        return null;
        
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
        EventDispatcher.UnRegEvent("WeaponSystem_RefreshRed", RefreshRed);
        EventDispatcher.UnRegEvent("WeaponSystem_ShowWeapon", _ShowWeapon);
        EventDispatcher.UnRegEvent("WeaponSystem_CalcWeaponinfo", CalcWeaponinfo);
    }

    /// <summary>
    /// The options choose the route. None (or more than three) shows the equipped weapon, or the
    /// weapon of the static _WeaponID if another page set it. One sets only the cell index to jump
    /// to. Two adds the WeaponData to preview, and three also adds the back position for
    /// StageWeaponPage.
    /// </summary>
    public override void Init(params object[] options)
    {
        toggles[0].onValueChanged.AddListener((bool value) =>
        {
            ToggleValueChange(value);
           
        });

        // The model-view button stays hidden until CalcPos, invoked half a second later, records
        // the panel rest positions that model view and OnDisable rely on.
        EnterModebtn.gameObject.SetActive(false);
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        Invoke("CalcPos",0.5f);
        playershow.IsRotate = false;
        _Right.gameObject.SetActive(true);
        Rotate();
        PlayerPrefs.SetInt("ShowRed",1);
    	base.Init(options);
        // Equipped primary weapon; null when nothing is equipped, which also forces the sniper
        // toggle on at the end of Init.
        WeaponData NowData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (NowData != null)
        {
            EnterWeaponSysTemPage(NowData);

            ClickWDID = NowData.weaponInfo.id;
        }
        if (options == null || options.Length > 3 || options.Length == 0)
        {
            if (_WeaponID != 0)
            {
                for (int i = 0; i < WeaponPro.Length; i++)
                {
                    WeaponPro[i].init(StorageManager.Instance.GetWeaponData(_WeaponID).weaponInfo.id, StorageManager.Instance.GetWeaponData(_WeaponID));
                }

            }
            else
            {
                for (int i = 0; i < WeaponPro.Length; i++)
                {
                    WeaponPro[i].init(UserRoleManager.Instance.userRoleInfo.srvData.primary, null);
                }
            }

            if (NowData != null)
            {
                ShowWeapon(NowData.weaponInfo.id);
            }
        }
        else if (options.Length == 1)
        {
            ShowWeaponNum = (int)options[0];
            

        }
        else if (options.Length == 2)      //从强化界面进入 直接展示其他武器
        {
            ShowWeaponNum = (int)options[0];
            showid = ((WeaponData)options[1]).props.id;

            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(((WeaponData)options[1]).weaponInfo.id, (WeaponData)options[1]);
            }
            ShowWeapon(((WeaponData)options[1]).weaponInfo.id);

        }
        else if (options.Length == 3)//从关卡准备界面进入
        {
            ShowWeaponNum = (int)options[0];
            showid = ((WeaponData)options[1]).props.id;

            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(((WeaponData)options[1]).weaponInfo.id, (WeaponData)options[1]);
            }
            ShowWeapon(((WeaponData)options[1]).weaponInfo.id);

            BackPos = (int)options[2];

        }
        Xuetransform.position = xueenterpos.position;
        // Example: padding.left 20, spacing.x 10 and CellCount 4 give (1 + 0.15 + 0.075) / 4 =
        // 0.30625.
        Celln = (1 + (glp.padding.left * 0.0075f) + (glp.spacing.x * 0.0075f)) / CellCount;
        // Primary 0 means no weapon is equipped: equip-related objects are hidden and a click
        // event for a fixed store id at cell index 0 is sent.
        if (UserRoleManager.Instance.userRoleInfo.srvData.primary == 0)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i].SetActive(false);
            }
            RefreshWeaponBottomData();

            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, 101021, 0, DAO<PurchaseItem>.GetById(101021));
        }
        else
        {
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i].SetActive(true);
            }
            RefreshWeaponBottomData();
            // Scrolls to the equipped weapon's cell; store order is 1-based and cell indices
            // 0-based, hence order - 1. This branch expects NowData to exist because primary is
            // nonzero.
            Move(DAO<PurchaseItem>.GetById(NowData.weaponInfo.id).order - 1);
            if (ShowWeaponNum != -1 )
            {
                // Finds the weapon-shop entry (shop_type 1) whose order is ShowWeaponNum + 1,
                // which is the cell at index ShowWeaponNum, and sends a click for it;
                // purchaseItems[0] requires such an entry to exist.
                List<PurchaseItem> purchaseItems = new List<PurchaseItem>();
                purchaseItems = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
                purchaseItems.RemoveAll(p => p.shop_type != 1);
                purchaseItems.RemoveAll(p => p.order != ( ShowWeaponNum + 1));
                EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, purchaseItems[0].id, purchaseItems[0].order - 1, purchaseItems[0]);
                ShowWeaponNum = -1;
            }
            else
            {
                RefreshData();
                RefreshUi();
                FlushPartRed();
            }
            
        }

        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        if (NowData == null)
        {
            toggles[0].isOn = true;
        }
    }

    private void MiDanOnClick()
    {
    }

    private void DuDanTouOnClick()
    {
    }

    /// <summary>
    /// Restores the bullet switch from PlayerPrefs: a stored 1 or 2 maps to scrollbar 0 or 1 (index
    /// - 1), while 0 means unset, which shows 1 and stores 2. The sniper toggle is turned on when
    /// the equipped weapon has a store entry.
    /// </summary>
    public void RefashWeaponType()
    {
        PurchaseItem Pi = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (Pi!=null)
        {
            toggles[0].isOn = true;
        }
        int index = PlayerPrefs.GetInt("SetBulletType", 0);
        if (index != 0)
        {
            scrollbar.value = index - 1;
        }
        else
        {
            scrollbar.value = 1;
            PlayerPrefs.SetInt("SetBulletType", 2);
        }

    }

    /// <summary>
    /// Flips the two-state bullet switch with a 0.1 s tween and stores value + 1, so scrollbar 1 is
    /// saved as 2 and 0 as 1. Only the exact values 0 and 1 are acted on.
    /// </summary>
    public void ChangeShotgunDanLisen()
    {
       
        if ( scrollbar.value == 0)
        {
            DOTween.To(() => scrollbar.value, (value) => scrollbar.value = value, 1, 0.1f);
            PlayerPrefs.SetInt("SetBulletType", 2);
        }
        if (scrollbar.value == 1)
        {
            DOTween.To(() => scrollbar.value, (value) => scrollbar.value = value, 0, 0.1f);
            PlayerPrefs.SetInt("SetBulletType", 1);
        }
    }

    /// <summary>
    /// On true, shows the sniper list, selects a fixed store item and scrolls to it. On false,
    /// shows the shotgun list and selects the shotgun id from storage without scrolling. Both go
    /// through the same click event a cell press sends.
    /// </summary>
    public void ToggleValueChange(bool value)
    {

        if (value)
        {
            SniperView.SetActive(true);
            ShotgunView.SetActive(false);
            signs[0].SetActive(true);
            signs[1].SetActive(false);
            PurchaseItem itempi = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primary);
            itempi = DAO<PurchaseItem>.GetById(101021);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, itempi.id, itempi.order - 1, itempi);
            Move(itempi.order - 1);
        }
        else
        {
            SniperView.SetActive(false);
            ShotgunView.SetActive(true);
            signs[0].SetActive(false);
            signs[1].SetActive(true);
            PurchaseItem itempi = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primary);
            int Shotgun = StorageManager.Instance.GetShotgun();
            itempi = DAO<PurchaseItem>.GetById(Shotgun);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, itempi.id, itempi.order - 1, itempi);
          
        }
    }

    /// <summary>
    /// Captures the rest positions OnDisable uses to undo model-view tweens, then enables the
    /// model-view button.
    /// </summary>
    public void CalcPos()
    {
        
        EnterModebtn.gameObject.SetActive(true);
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        _RightV3 = _Right.transform.localPosition;
        _LeftV3 = _Left.transform.localPosition;
        _WeaponShowV3 = _WeaponShow.transform.localPosition;
    }

    /// <summary>
    /// Index 0 sets isUpopen and index 1 sets isDoopen; any other index changes nothing. CloseBtn
    /// below clears them the same way.
    /// </summary>
    public void OpenBtn(int index)
	{
		if (index == 0)
		{
			isUpopen = true;
		}
		if (index == 1)
		{
			isDoopen = true;
		}
	}

	public void CloseBtn(int index)
	{
		if (index == 0)
		{
			isUpopen = false;
		}
		if (index == 1)
		{
			isDoopen = false;
		}
	}

	private bool IsFirstEnter = true;

    public float MoveTime = 0.5f;

    public float MoveInfoTime = 0.5f;

    private bool isShowWeapon = true;

	/// <summary>
	/// Requests the mall's weapon list only once per page instance, so cells built by AddItems
	/// persist across later Init calls. The error callback is empty, so a failed request leaves the
	/// row empty and is not retried here.
	/// </summary>
	private void RefreshWeaponBottomData()
	{
		if (IsFirstEnter)
		{
			FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, delegate(List<int[]> goodsList)
			{
				AddItems(goodsList);
			}, delegate
			{
			});
			IsFirstEnter = false;
		}
	}

	
	int type;

	/// <summary>
	/// Builds the cell row. It keeps store entries with a nonzero limit, sorts them by ascending
	/// order and creates one cell per entry, using the VIP prefab when the weapon's s_type is 3.
	/// Each cell gets its sorted index, the same index later carried by click events.
	/// </summary>
	private void AddItems(List<int[]> goodsList)
	{


        float weaponconten01x = 0;
        List<PurchaseItem> purchaseItems = new List<PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            PurchaseItem pi = DAO<PurchaseItem>.GetById(goodsList[i][0]);
            if (pi.limit != 0)
            {
                purchaseItems.Add(pi);
            }
        }
        // Bubble sort by order; the >= comparison also swaps equal orders, so ties do not keep
        // their input order.
        for (int i = 0; i < purchaseItems.Count; i++)
        {
            for (int j = 0; j < purchaseItems.Count - 1 - i; j++)
            {
                if (purchaseItems[j ].order >= purchaseItems[j + 1].order)
                {
                    PurchaseItem t = purchaseItems[j + 1];
                    purchaseItems[j + 1] = purchaseItems[j];
                    purchaseItems[j] = t;
                }
            }
        }

        int weaponnum = 0;
        
        for (int i = 0; i < purchaseItems.Count; i++)
        {
            
            PurchaseItem weaponId = purchaseItems[i];
            WeaponInfo info = DAO<WeaponInfo>.GetById(weaponId.id);
            if (info.s_type != 3)
            {
                GameObject go = Instantiate(weaponItemPrefabs) as GameObject;
                go.transform.SetParent(weaponConten.transform, false);
                go.GetComponent<WeaponCell>().Init(weaponId, i);
                go.transform.localScale = Vector3.one;
                weaponCells.Add(go.GetComponent<WeaponCell>());
                weaponnum++;
            }
            if (info.s_type == 3)
            {
                GameObject go = Instantiate(vipWeaponItemPrefabs) as GameObject;
                go.transform.SetParent(weaponConten.transform, false);
                go.GetComponent<WeaponCell>().Init(weaponId, i);
                weaponconten01x += 1;

                go.transform.localScale = Vector3.one;
                weaponCells.Add(go.GetComponent<WeaponCell>());
            }

        }

        // ShowWeaponNum is a sorted index here, so it must be below the item count.
        if (ShowWeaponNum >= 0)
        {
            _purchaseItem = purchaseItems[ShowWeaponNum];
        }


        GridLayoutGroup grid = weaponConten.GetComponent<GridLayoutGroup>();
        float cellwidth = weaponItemPrefabs.GetComponent<RectTransform>().rect.width;
        float x = grid.cellSize.x * (purchaseItems.Count) - (grid.padding.left + (purchaseItems.Count) * grid.spacing.x) - 920;

        weaponConten.GetComponent<RectTransform>().sizeDelta = new Vector2(x, 0);

        // One more than the item count; it is the divisor in Move.
        Count = purchaseItems.Count + 1;
        // Final width is 250 units per cell of either kind and replaces the size set above; for
        // example, 6 normal and 2 VIP cells give 2000.
        weaponConten.GetComponent<RectTransform>().sizeDelta = new Vector2(250 * (weaponconten01x + weaponnum), 0);
    }

    public void ChangedScrollbar()
	{
		
	}

	private object[] OnPartUpGrade(bool hasCallback, object[] options)
	{
		RefreshUi();
		return null;
	}


	/// <summary>
	/// Store entry of the last unowned, unlocked weapon shown by flushequip; RefreshRed recolors
	/// its price.
	/// </summary>
	PurchaseItem PI;
	/// <summary>
	/// Price type 1 compares gold and type 2 compares diamonds with the price: red when short,
	/// textcolor otherwise. Other types keep the current color, and nothing happens until
	/// flushequip has set PI.
	/// </summary>
	private object[] RefreshRed(bool hasCallback, object[] options)
	{
        if (PI == null)
        {
            return null;
        }
        if (MoneyText == null)
        {
            return null;
        }
		if (PI.price_type == 1)
		{
			if (UserRoleManager.Instance.userRoleInfo.srvData.gold < PI.price)
			{
				MoneyText.color = Color.red;
			}
			else
			{
				MoneyText.color = textcolor;
			}
		}
		else if (PI.price_type == 2)
		{
			if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < PI.price)
			{
				MoneyText.color = Color.red;
			}
			else
			{
				MoneyText.color = textcolor;
			}
		}
		return null;
	}

    /// <summary>
    /// Storage key (props.id) of the owned copy of the shown weapon, found by flushequip; it keeps
    /// its previous value when the shown weapon is not owned. Part upgrade and equip requests use
    /// it.
    /// </summary>
    int clicknumber;

   

	/// <summary>
	/// Options are the weapon id, the cell index and the PurchaseItem. The handler refreshes stats,
	/// the state panel and the preview, highlights only the clicked cell and stores its index in
	/// weaponpos. It then sends CalcWeaponinfo with (0, -1), clearing the static selection so Move
	/// and RefreshUi fall back to their normal paths.
	/// </summary>
	private object[] OnWeaponBtnClick(bool hasCallback, object[] options)
	{
        jilubtn.Clear();
        ShowWeaponId = (int)options[0];
        int i = (int)options[1];

     
        _purchaseItem = (PurchaseItem)options[2];
        int count = weaponCells.Count;
        ClickWDID = _purchaseItem.id;


        FlushInfo();
        flushequip(ShowWeaponId);
        RefreshselectUi();
        ShowWeapon(ShowWeaponId);
        for (int index = 0; index < count; index++)
        {
            if (index == i)
            {
                GetWeaponCellByIndex(index).isSelect = true;
                GetWeaponCellByIndex(index).RefreshSelect();
                weaponpos = index;

            }
            else
            {
                GetWeaponCellByIndex(index).isSelect = false;
                GetWeaponCellByIndex(index).RefreshSelect();
            }
        }
        EventDispatcher.SendEvent("WeaponSystem_CalcWeaponinfo",0,-1);
        flushnew();
        return null;
	}

    /// <summary>
    /// Reloads the preview for the last id passed to ShowWeapon.
    /// </summary>
    private object[] _ShowWeapon(bool hasCallback, object[] options)
    {
        ShowWeapon(_RecordID);
        return null;
    }

	private WeaponCell GetWeaponCellByIndex(int index)
	{
		return weaponCells[index];
	}

	/// <summary>
	/// Static, so a value set through CalcWeaponinfo outlives this page instance; -1 means none.
	/// OnDisable and every cell click reset it.
	/// </summary>
	private static int _WeaponPos = -1;

	/// <summary>
	/// Storage key paired with _WeaponPos; 0 means none.
	/// </summary>
	private static int _WeaponID;

	private object[] CalcWeaponinfo(bool b, params object[] obj)
	{
		_WeaponID = (int)obj[0];
		_WeaponPos = (int)obj[1];
		return null;
	}

    private float ScVn;

	/// <summary>
	/// Sets the row's normalized position to one step Vn per cell, clamped at 1. The index comes
	/// from ShowWeaponNum first, then the static _WeaponPos, and the argument only when both are
	/// -1. Example: padding 20, spacing 10 and Count 9 give Vn = 1.3 / 9 ≈ 0.144, so index 3 gives
	/// 0.433 and index 7 gives 1.01, clamped to 1.
	/// </summary>
	private void Move(float clicknumint)
	{
        if (ShowWeaponNum != -1)
        {
            float Vn = (1 + (glp.padding.left * 0.01f) + (glp.spacing.x * 0.01f)) / Count;
            sc.horizontalNormalizedPosition = (Vn * ShowWeaponNum) > 1 ? 1 : (Vn * ShowWeaponNum);
        }
        else if (_WeaponPos != -1)
        {
            float Vn = (1 + (glp.padding.left * 0.01f) + (glp.spacing.x * 0.01f)) / Count;
            sc.horizontalNormalizedPosition = (Vn * _WeaponPos) > 1 ? 1 : (Vn * _WeaponPos);
        }
        else
        {
            // The argument path uses 0.0105 per spacing unit; with spacing 10 the numerator
            // becomes 1 + 0.2 + 0.105 = 1.305.
            float Vn = (1 + (glp.padding.left * 0.01f) + (glp.spacing.x * 0.0105f)) / Count;
            sc.horizontalNormalizedPosition = (Vn * clicknumint) > 1 ? 1 : (Vn * clicknumint);
        }
    }

	/// <summary>
	/// Calls flush on each cell, counting weaponConten's children, so that count must not exceed
	/// weaponCells.
	/// </summary>
	private void flushnew()
	{
		int Con = weaponConten.transform.childCount;
		for (int i = 0; i < Con; i++)
		{
			GetWeaponCellByIndex(i).flush();
		}
	}

	private int weaponpos;
    /// <summary>
    /// Last id passed to ShowWeapon; the ShowWeapon event replays it.
    /// </summary>
    private int _RecordID;
	/// <summary>
	/// A transparent black mask goes up, and BlackList hides it after 0.2 s of real time with alpha
	/// restored to 1. Callbacks on the previous weapon's data are removed first, so an earlier
	/// download no longer updates this page. If the model is not downloaded yet, the download view
	/// replaces the buttons and model and a download starts unless one is already running;
	/// otherwise the model loads at once.
	/// </summary>
	public void ShowWeapon(int id)
	{
        Image blackmask = FrameWork.Singleton<PageManager>.Instance.blackMask.GetComponent<Image>();
        blackmask.color = new Color(0, 0, 0, 0);
        blackmask.gameObject.SetActive(true);
        StartCoroutine(BlackList(blackmask));

		currentClickWeaponID = id;
        _RecordID = id;
        WeaponInfo info = DAO<WeaponInfo>.GetById(id);
        string _WEAPON_DOWN_URL = info.prefab_name;
        if (CurrentWeaponData != null)
        {
            CurrentWeaponData.UnRegistrationDownLoad((string loading) => { AddlistenWeaponDownLoading(loading); });
            CurrentWeaponData.UnRegistrationDownLoadComplete((string com) => { AddlistenWeaponDownComplete(com); });
            CurrentWeaponData.UnRegistrationDownloadNetFail(NetFail);
            CurrentWeaponData.UnRegistrationDownloadNetNormal(NetNormal);
        }
        
        CurrentWeaponData = StorageManager.Instance.GetLocalWeaponData(id);
        if (!CurrentWeaponData.IsWeaponDownloaded())
        {
            CurrentWeaponData.RegistrationDownLoadComplete((string com) => { AddlistenWeaponDownComplete(com); });
            CurrentWeaponData.RegistrationDownLoad((string loading) => { AddlistenWeaponDownLoading(loading); });
            CurrentWeaponData.RegistrationDownloadNetFail(NetFail);
            CurrentWeaponData.RegistrationDownloadNetNormal(NetNormal);

            weaponDown.SetActive(true);
            if (!CurrentWeaponData.IsDownloading())
            {
                CurrentWeaponData.StartWeaponDown();
            }
            weaponDownText.gameObject.SetActive(true);
            BtnsParent.SetActive(false);
            playershow.gameObject.SetActive(false);
            Debug.Log(CurrentWeaponData.weaponInfo.id);
            EnterModebtn.gameObject.SetActive(false);
        }
        else
        {

            Debug.Log("加载："+ CurrentWeaponData.weaponInfo.prefab_name);
            weaponDown.SetActive(false);
            EnterModebtn.gameObject.SetActive(true);
            playershow.gameObject.SetActive(true);
            WaitInitModel(CurrentWeaponData.weaponInfo.id);
            BtnsParent.SetActive(true);

        }
        playershow._weaponParent.SetActive(true);
    }

    /// <summary>
    /// Reconnect callback: hides the network warning and shows the progress bar and text again.
    /// </summary>
    private void NetNormal(string obj) //重连
    {

        NetworkAnomaly.SetActive(false);
        weaponDownSlider.gameObject.SetActive(true);
        weaponDownText.gameObject.SetActive(true);
        Debug.Log("weaponDownText       ------------2");
    }

    /// <summary>
    /// Network failure callback: shows the warning and hides progress until NetNormal runs.
    /// </summary>
    private void NetFail(string obj) //网络异常
    {
        NetworkAnomaly.SetActive(true);
        weaponDownSlider.gameObject.SetActive(false);
        weaponDownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// TotalProgress runs from 0 to 1; for example, 0.456 shows "46%". The string argument is not
    /// read.
    /// </summary>
    private void AddlistenWeaponDownLoading(string progress)
    {
        weaponDownText.gameObject.SetActive(true);
        weaponDownSlider.value = CurrentWeaponData.GetWeaponMultiDownloader().TotalProgress;
        weaponDownText.text = string.Format("{0}%", (CurrentWeaponData.GetWeaponMultiDownloader().TotalProgress * 100f).ToString("F0"));
    }

    /// <summary>
    /// Acts only when the finished file is the current weapon's prefab and the page is enabled.
    /// Completions for earlier selections or while the page is hidden are ignored, and the next
    /// ShowWeapon decides again.
    /// </summary>
    private void AddlistenWeaponDownComplete(string name)
    {
        if (CurrentWeaponData.weaponInfo.prefab_name == name && flag)
        {
            weaponDown.SetActive(false);
            EnterModebtn.gameObject.SetActive(true);
            playershow.gameObject.SetActive(true);
            WaitInitModel(CurrentWeaponData.weaponInfo.id);
            BtnsParent.SetActive(true);
        }
    }

    /// <summary>
    /// Realtime wait, so the mask lifts even when the time scale is 0.
    /// </summary>
    IEnumerator BlackList(Image bm)
    {
        yield return new WaitForSecondsRealtime(0.2f);
        bm.gameObject.SetActive(false);
        bm.color = new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Places the preview with _Postation and _Rotate, then loads the model. The load callback
    /// attaches the render texture and enables the VIP background and VIP rotation for two specific
    /// ids. It also plays the part-show animation and switches on each of the two effect objects
    /// for one specific id.
    /// </summary>
    private void WaitInitModel(int id)
	{
        playershow.gameObject.SetActive(true);
        playershow.RefeshWeaponModel(_Postation, _Rotate);
        UnityEngine.Debug.Log("展示武器:==========" + id+"的武器显示出来了!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		playershow.RefreshWeapon(id, delegate
		{

            _3Dshow.texture = _3DTexture;
            bool vipdQG = false;
            if (id == 102522 || id == 103522)
            {
                vipdQG = true;
                Vip_BG.enabled = true;

            }
            else
            {
                
                Vip_BG.enabled = false;
            }
            playershow.startRote(vipdQG);
			// Found by scene path, so a Player3D object whose WeaponModel/RotateRoot holds at
			// least one child must exist.
			Animator animator = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0).GetComponentInChildren<Animator>();
            animator.CrossFadeInFixedTime("WeaponPartShow", 0);
            if (Xue != null)
            {
                if (id == 102322)
                {
                    Xue.SetActive(true);
                }
                else
                {
                    Xue.SetActive(false);
                }
            }
            if (yanhuo != null)
            {
                if (id == 103024)
                {
                    yanhuo.SetActive(true);
                }
                else
                {
                    yanhuo.SetActive(false);
                }
            }

        }, 0);
	}

    public GameObject gantanhao;
    public GameObject Xue;
    public GameObject yanhuo;

     public Text EquippedText;

    public Text UnfittedText;

    public Vector3 LockV3;
    public Vector3 UnLockV3;
    /// <summary>
    /// Sets the bolt icons and a state panel for a weapon: equipped, owned but unequipped, not
    /// bought (with price) or locked (with its unlock condition). Along the way it records
    /// clicknumber and ID for the owned copy and sets IsLock, which FlushPartRed reads.
    /// </summary>
    private void flushequip(int id)
    {
        
        WeaponInfo info = DAO<WeaponInfo>.GetById(id);
        // isbolt 1 shows the first bolt icon in white and tints the rest with _BoltColor; any
        // other value does the reverse.
        if (info.isbolt == 1)
        {
            for (int i = 0; i < _Bolt.Length; i++)
            {
                if (i ==0)
                {
                    _Bolt[i].color = Color.white;

                }
                else
                {
                    _Bolt[i].color = _BoltColor;
                }
            }
        }
        else
        {
            for (int i = 0; i < _Bolt.Length; i++)
            {
                if ( i != 0)
                {
                    _Bolt[i].color = Color.white;
                }
                else
                {
                    _Bolt[i].color = _BoltColor;
                }
            }
        }
        bool flag = false;
        // If several storage entries share the weapon id, the last one found wins.
        foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
        {
            if (kvp.Value.weaponInfo.id == id)
            {
                flag = true;
                clicknumber = kvp.Value.props.id;
                ID = kvp.Key;
                
            }

        }

        PurchaseLock NowPurchaseLock = StoreManager.Instance.IsLockPurchase(id);


        // Available when not locked, or when the lock type is None.
        if (NowPurchaseLock.islock == false || NowPurchaseLock.UnlockType == UnLockType.LockType_None)
        {
            _VIPBTN.SetActive(false);
            if (flag)
            {
                WeaponData nowUseWeapon = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
                // An empty dummy when nothing is equipped, so the id comparison below simply
                // fails.
                if (nowUseWeapon == null)
                {
                    nowUseWeapon = new WeaponData();
                    nowUseWeapon.weaponInfo = new WeaponInfo();
                }


                if (id == nowUseWeapon.weaponInfo.id)
                {
                    IsLock = false;
                    Equipped.SetActive(true);
                    EquippedText.text = Localization.Instance.GetText("Equip005");
                    Unfitted.SetActive(false);
                    NoBuy.SetActive(false);
                    NoUnLock.SetActive(false);
                    // Action buttons appear only for the equipped weapon; the unequipped branch
                    // leaves them as they were.
                    for (int i = 0; i < btn.Length; i++)
                    {
                        btn[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    IsLock = false;
                    Equipped.SetActive(false);
                    Unfitted.SetActive(true);

                    UnfittedText.text = Localization.Instance.GetText("Equip004");
                    NoBuy.SetActive(false);
                    NoUnLock.SetActive(false);

                }
            }
            else
            {
                IsLock = true;
                Equipped.SetActive(false);
                Unfitted.SetActive(false);
                NoBuy.SetActive(true);
                NoUnLock.SetActive(false);

                PI = DAO<PurchaseItem>.GetById(id);
                MoneyText.color = textcolor;
                // Icon and color follow the currency, and the price turns red when the balance is
                // below it. Other price types keep the previous icon.
                switch (PI.price_type)
                {
                    case 1:
                        MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gold");
                        MoneyImage.color = CoinColor;
                        if (UserRoleManager.Instance.userRoleInfo.srvData.gold < PI.price)
                        {
                            MoneyText.color = Color.red;
                        }
                        break;

                    case 2:
                        MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gem");
                        MoneyImage.color = JewelColor;
                        if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < PI.price)
                        {
                            MoneyText.color = Color.red;
                        }
                        break;


                }
                MoneyText.text = PI.price.ToString();
                for (int i = 0; i < btn.Length; i++)
                {
                    btn[i].gameObject.SetActive(false);
                }
            }


        }
        else
        {

            IsLock = true;
            Equipped.SetActive(false);
            Unfitted.SetActive(false);
            NoBuy.SetActive(false);
            NoUnLock.SetActive(true);

            NoUnLockImage.sprite = ResUtil.GetEquipIcon("4");
            WeaponName.Text = Localization.Instance.GetText(DAO<WeaponInfo>.GetById(id).name);

            switch (NowPurchaseLock.UnlockType)
            {
                case UnLockType.LockType_Achievement:
                    Achivement achivement = DAO<Achivement>.GetById(NowPurchaseLock.num);

                    Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), Localization.Instance.GetText(achivement.title));
                    _VIPBTN.SetActive(false);
                    break;
                case UnLockType.LockType_Stage:
                    StageLevel Nowstage = DAO<StageLevel>.GetById(NowPurchaseLock.num);
                    int NowPass, PassTimes;
                    if (Nowstage != null)
                    {
                        if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelLocked(Nowstage.id, out NowPass, out PassTimes))
                        {

                            // GetChild(0).parent is NoUnLock itself, so this is NoUnLock's Button;
                            // child 0's Image shows only while the unlock stage is still locked.
                            NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                            NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = true;
                            StageLevel NowStagedp = FrameWork.Singleton<StageManager>.Instance.NextLevelID(Nowstage.id);
                            Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), NowStagedp.chapter_id);
                        }
                        else
                        {
                            NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                            NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                            StageLevel NowStagedp = FrameWork.Singleton<StageManager>.Instance.NextLevelID(Nowstage.id);
                            Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), NowStagedp.chapter_id);
                        }
                    }
                    else
                    {
                        // "??" stands in for the chapter when the unlock stage has no table entry.
                        Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), "??");
                    }

                    _VIPBTN.SetActive(false);
                    break;

                // Task locks hide the weapon name as "???" and disable the lock button.
                case UnLockType.LockType_Task:
                    Locktext.text = Localization.Instance.GetText("mp30");
                    NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = false;
                    NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    WeaponName.Text = "???";
                    _VIPBTN.SetActive(false);
                    break;

                case UnLockType.LockType_VIP:
                    NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                    NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    Locktext.text = string.Format(Localization.Instance.GetText("Member23"),"");
                    // The VIP button appears only to players without VIP.
                    if (FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
                    {
                        _VIPBTN.SetActive(false);
                    }
                    else
                    {
                        _VIPBTN.SetActive(true);
                    }
                  
                    break;
                    
             }
             for (int i = 0; i < btn.Length; i++)
             {
                 btn[i].gameObject.SetActive(false);
             }

        }

    }




    /// <summary>
    /// Part slots are 1-based in PartRed and 0-based in partred, hence i - 1. While IsLock is set
    /// all markers are off; otherwise each follows PartRed for the storage key ID set by
    /// flushequip.
    /// </summary>
    public void FlushPartRed()
	{
		for (int i = 1; i <= partred.Length; i++)
		{
			if (IsLock)
			{
				partred[i - 1].enabled = false;
			}
			else
			{
				bool r = StorageManager.Instance.PartRed(ID, i);
				if (r)
				{
					partred[i - 1].enabled = true;
				}
				else
				{
					partred[i - 1].enabled = false;
				}

			}

		}

	}

	/// <summary>
	/// Storage dictionary key of the owned copy found by flushequip; also used as a PlayerPrefs key
	/// after a purchase.
	/// </summary>
	private int ID;
	public Image[] partred;

	/// <summary>
	/// True when the shown weapon is locked or not bought; set only by flushequip.
	/// </summary>
	bool IsLock;

    public Image[] _Bolt;

    public Color _BoltColor;
    public GameObject[] BtnList;

    public Label WeaponName;

    public void Unlockbtn()
    {
        PurchaseLock NowPurchaseLock = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        switch (NowPurchaseLock.UnlockType)
        {
            case UnLockType.LockType_Achievement:
                Achivement achivement = DAO<Achivement>.GetById(NowPurchaseLock.num);

                break;
        }
    }

    public void GoVip()
    {

    }

	private void RefreshData()
	{
	}

	/// <summary>
	/// Raised to 1 before the first purchase request and not changed after that, so each request
	/// buys one.
	/// </summary>
	int _buyingCount;

    /// <summary>
    /// True while in model viewing mode; IsDoubleClick is set by a model click and cleared by
    /// Update after 0.25 s.
    /// </summary>
    bool IsClick;
    bool IsDoubleClick;
    /// <summary>
    /// Refreshes the state panel, part markers and cells for the new ownership, then writes a
    /// PlayerPrefs flag under ID, which flushequip has just set to the owned copy's key, and
    /// deletes ShowRed. The currency effect plays through AnimatorUP. IsSend false stops backbtn
    /// from sending IssHOWRed false after a purchase.
    /// </summary>
    private void OnPurchaseSuccess(List<AwardData> awards)
    {
        SDK.SniperSDKMgr.GetInstance().gaManager.WeaponBuy(_purchaseItem.id);
        flushequip(ShowWeaponId);
        FlushPartRed();
        EventDispatcher.SendEvent("IssHOWRed", true);
        IsSend = false;
        flushnew();
        PlayerPrefs.SetInt(ID.ToString(), 1);
        PlayerPrefs.DeleteKey("ShowRed");


        type = _purchaseItem.price_type;
        // Stopping by name before starting keeps a single AnimatorUP running if purchases complete
        // close together.
        StopCoroutine("AnimatorUP");
        StartCoroutine("AnimatorUP");
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, _purchaseItem);
    }

    /// <summary>
    /// Type 1 plays the gold particles, any other type the jewel particles.
    /// </summary>
    IEnumerator AnimatorUP()
    {
        yield return new WaitForSeconds(0.01f);

        if (type == 1) //金币
        {
            Gold.gameObject.SetActive(true);
            Gold.Play();
        }
        else
        {
            Jewel.gameObject.SetActive(true);
            Jewel.Play();
        }

    }



    public GameObject GunUpAni;

    public ParticleSystem Gold;
    public ParticleSystem Jewel;

    /// <summary>
    /// Sends the purchase request only when PopNotEnoughMoneyView returns true for the selected
    /// item; the failure callback is empty, so the UI stays as it was on error.
    /// </summary>
    public void OnBuyBtnClick()
	{
        if (StoreManager.Instance.PopNotEnoughMoneyView(this._purchaseItem))
        {

            if (_buyingCount == 0)
            {
                _buyingCount++;
            }
            FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, OnPurchaseSuccess,
            delegate (int ec, string em)
            {
                
            }
            );
            
        }

    }

 
    private bool IsLimitBuyCount()
	{
		return _purchaseItem.limit != 0;
	}

	/// <summary>
	/// Syncs cells and preview with storage. The equipped weapon's cell is marked equipped, then
	/// the selection moves to ShowWeaponNum (once, with showid's data or a default build) or to the
	/// static _WeaponPos with _WeaponID's data; otherwise it stays on the equipped cell. Finally
	/// the name and the state panel follow NowData.
	/// </summary>
	private void RefreshUi()
    {
        WeaponData NowData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        
        // RefashWeaponType resets the sniper toggle and the bullet switch, so it runs only when no
        // specific selection was requested.
        if (ShowWeaponNum == -1 && _WeaponPos == -1)
        {
            RefashWeaponType();
        }

        
           
        for (int i = 0; i < weaponConten.transform.childCount; i++)
        {

            // Requires equipped data: NowData is read for every cell.
            if (NowData.props.weapon_id == GetWeaponCellByIndex(i).WeaponId)
            {
                GetWeaponCellByIndex(i).isSelect = true;
                GetWeaponCellByIndex(i).IsEquip = true;
                GetWeaponCellByIndex(i).RefreshSelect();
                // weaponpos takes the equipped index only on this instance's first refresh; later
                // refreshes keep the last clicked index.
                if (first)
                {
                    weaponpos = i;
                    first = false;
                }

                int OldShow = -1;

                if (ShowWeaponNum != -1)
                {
                    GetWeaponCellByIndex(i).isSelect = false;
                    GetWeaponCellByIndex(i).IsEquip = true;
                    GetWeaponCellByIndex(i).RefreshSelect();
                    GetWeaponCellByIndex(ShowWeaponNum).isSelect = true;
                    GetWeaponCellByIndex(ShowWeaponNum).RefreshSelect();
                    NowData = StorageManager.Instance.GetWeaponData(showid);
                    if (NowData == null)
                    {
                        // Default level 1, star 1 build with every part slot at 1, used when the
                        // passed weapon is not owned; FlushInfo and RefreshselectUi build the same
                        // default.
                        WeaponSrvData ws = new WeaponSrvData();
                        ws.id = 0;
                        ws.weapon_id = GetWeaponCellByIndex(ShowWeaponNum).WeaponId;
                        ws.lv = 1;
                        ws.star = 1;
                        ws.rev_id = 1101;
                        ws.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
                        NowData = new WeaponData();
                        NowData.Init(ws);
                        for (int l = 0; l < WeaponPro.Length; l++)
                        {
                            WeaponPro[l].init(NowData.weaponInfo.id, NowData);
                        }
                    }
                    OldShow = ShowWeaponNum;
                    ShowWeapon(NowData.weaponInfo.id);
                    
                    ShowWeaponNum = -1;
                }
                else if (_WeaponPos != -1)
                {
                    GetWeaponCellByIndex(i).isSelect = false;
                    GetWeaponCellByIndex(i).IsEquip = true;
                    GetWeaponCellByIndex(i).RefreshSelect();
                    if (OldShow != -1)
                    {
                        GetWeaponCellByIndex(OldShow).isSelect = false;
                        GetWeaponCellByIndex(OldShow).RefreshSelect();
                    }

                    // The cell is reached through both weaponConten's child and weaponCells, which
                    // refer to the same object while the two stay aligned.
                    weaponConten.transform.GetChild(_WeaponPos).GetComponent<WeaponCell>().isSelect = true;
                    weaponConten.transform.GetChild(_WeaponPos).GetComponent<WeaponCell>().RefreshSelect();

                    GetWeaponCellByIndex(_WeaponPos).isSelect = true;
                    GetWeaponCellByIndex(_WeaponPos).RefreshSelect();
                    NowData = StorageManager.Instance.GetWeaponData(_WeaponID);
                    ShowWeapon(NowData.weaponInfo.id);
                    weaponpos = _WeaponPos;
                }

            }
            else
            {
                GetWeaponCellByIndex(i).isSelect = false;
                GetWeaponCellByIndex(i).IsEquip = false;
                GetWeaponCellByIndex(i).RefreshSelect();
            }
            GetWeaponCellByIndex(i).flush();
            

        }

        WeaponData displayData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);

        if (displayData == null)
        {
            displayData = new WeaponData();
            displayData.weaponInfo = new WeaponInfo();
        }
        if (NowData != null)
        {
            displayData = NowData;
        }

       
        WeaponName.Text = Localization.Instance.GetText(displayData.weaponInfo.name);
        // ShowWeaponId 0 means no click yet: it falls back to ClickWDID, or to the weapon of the
        // static _WeaponID when one is set.
        if (ShowWeaponId == 0)
        {
            ShowWeaponId = ClickWDID;
            if (_WeaponID != 0) {
                ShowWeaponId = StorageManager.Instance.GetWeaponData(_WeaponID).weaponInfo.id;
            }
        }

        PurchaseLock NowPurchaseLock = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        bool flag = false;

        if (NowPurchaseLock.islock == false && (NowPurchaseLock.UnlockType == UnLockType.LockType_None))
        {
            foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
            {
                if (kvp.Value.weaponInfo.id == ShowWeaponId)
                {
                    displayData = StorageManager.Instance.GetWeaponData(kvp.Key);

                }

            }

        }

        foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
        {
            if (kvp.Value.weaponInfo.id == ShowWeaponId)
            {
                flag = true;
                displayData = StorageManager.Instance.GetWeaponData(kvp.Key);
                
            }

        }

        

        // The state panel follows NowData, which is the equipped weapon unless a ShowWeaponNum or
        // _WeaponPos selection replaced it.
        flushequip(NowData.weaponInfo.id);
	}

	/// <summary>
	/// Builds a default build of ShowWeaponId and adds up part stats over slots 1 to 5, skipping
	/// slot 0. It then shows the weapon name unless the item's unlock_type is 3, which keeps the
	/// name flushequip set.
	/// </summary>
	private void RefreshselectUi()
    {
        WeaponSrvData ws = new WeaponSrvData();
        ws.id = 0;
        ws.weapon_id = ShowWeaponId;
        ws.lv = 1;
        ws.star = 1;
        ws.rev_id = 1101;
        ws.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        WeaponData data = new WeaponData();
        data.Init(ws);
        float len = 0f;
        float barrelLen = 0f;
        float weight = 0f;
        float caliber = 0f;
        float ran = 0f;
        float speed = 0f;
        for (int i = 1; i < 6; i++)
        {
            for (int j = 1; j <= data.props.widgets[i]; j++)
            {
                // Part id = weapon id * 100 + slot * 10 + level; for example, weapon 5000, slot 2,
                // level 1 gives 500021. Caliber is overwritten rather than summed, so the last
                // part's value remains.
                int partId = (data.weaponInfo.id * 100) + (i * 10) + (j);
                WeaponPartInfo info = DAO<WeaponPartInfo>.GetById(partId);
                len += info.gun_length;
                barrelLen += info.gunbarrel_length;
                weight += info.gun_weight;
                caliber = info.gunbarrel_caliber;
                ran += info.effective_range;
                speed += info.muzzle_velocity;
            }
        }
        if (DAO<PurchaseItem>.GetById(data.weaponInfo.id).unlock_type != 3)
        {
            WeaponName.Text = Localization.Instance.GetText(data.weaponInfo.name);
        }

        WeaponData nowUseWeapon = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);

        if (nowUseWeapon == null)
        {
            nowUseWeapon = new WeaponData();
            nowUseWeapon.weaponInfo = new WeaponInfo();
        }

        PurchaseLock NowPurchaseLock = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        bool flag = false;

        if (NowPurchaseLock.islock == false && (NowPurchaseLock.UnlockType == UnLockType.LockType_None))
        {
            foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
            {
                if (kvp.Value.weaponInfo.id == ShowWeaponId)
                {
                    nowUseWeapon = StorageManager.Instance.GetWeaponData(kvp.Key);
                }

            }
        }

        foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
        {
            if (kvp.Value.weaponInfo.id == ShowWeaponId)
            {
                flag = true;
                nowUseWeapon = StorageManager.Instance.GetWeaponData(kvp.Key);
                
            }


        }


    }

    /// <summary>
    /// Gives every stat panel the owned data of ShowWeaponId, or a default level 1 build when the
    /// weapon is not owned.
    /// </summary>
    public void FlushInfo()
	{
        WeaponSrvData ws = new WeaponSrvData();
        ws.id = 0;
        ws.weapon_id = ShowWeaponId;
        ws.lv = 1;
        ws.star = 1;
        ws.rev_id = 1101;
        ws.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        WeaponData data = null;
        foreach (KeyValuePair<int, WeaponData> kvp in StorageManager.Instance.weaponDict)
        {
            if (kvp.Value.weaponInfo.id == ShowWeaponId)
            {
                data = StorageManager.Instance.GetWeaponData(kvp.Key);
            }
        }


        if (data == null)
        {
            data = new WeaponData();
            data.Init(ws);
        }

        for (int i = 0; i < WeaponPro.Length; i++)
            {
            WeaponPro[i].init(ShowWeaponId, data);
        }
    }

    /// <summary>
    /// Preview pose for RefeshWeaponModel; ExitWeaponmodel also rotates the model back to _Rotate.
    /// </summary>
    public Vector3 _Rotate = new Vector3(340, 8.4f, 19.6f);
    public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);

    /// <summary>
    /// Offset the model moves forward on entering model view and back on leaving it.
    /// </summary>
    public Vector3 WeaponshowVecto = new Vector3(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Cleared by a purchase so backbtn skips its IssHOWRed false event.
    /// </summary>
    bool IsSend = true;
    /// <summary>
    /// Deletes the preview model, tells StageWeaponPage to change weapon at BackPos (-1 unless Init
    /// got three options), then returns to the previous page.
    /// </summary>
    public void backbtn()
	{
        playershow.Deletemodel();
        if (IsSend)
        {
            EventDispatcher.SendEvent("IssHOWRed", false);
        }
        StageWeaponPage.IsChangeWeapon = true;
        StageWeaponPage.pos = BackPos;

        FrameWork.Singleton<PageManager>.Instance.Back();
    }

    /// <summary>
    /// Opens the description popup with the clicked weapon id and its cell index.
    /// </summary>
    public void WeaponInfoBtn()
	{
		FrameWork.Singleton<PageManager>.Instance.PopPage("WeaponDescPopPage", ClickWDID,weaponpos);
	}

    /// <summary>
    /// Releasing a scroll button clears its held flag; the press handlers below set it.
    /// </summary>
    public void OnLeftBtnClick()
    {
        MoveLeft = false;
    }

    public void OnRightBtnClick()
    {
        MoveRight = false;
    }

    public void OnLeftPress()
    {
        MoveLeft = true;
    }

    public void OnRightPress()
    {
        MoveRight = true;
    }


    /// <summary>
    /// Opens the store popup on tab 0; ShopJewelPage opens tab 1.
    /// </summary>
    public  void ShopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 0);
    }

    public void ShopJewelPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StorePageLS", 1);
    }

    /// <summary>
    /// Reports the weapon's maximum power to PushgitManager when any of these holds: a fixed stage
    /// is not won, IsPopVip is false, or the player has the test or regular VIP.
    /// </summary>
    public void EnterWeaponSysTemPage(WeaponData info)
    {
        if(!FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(100104) || !FrameWork.Singleton<PushgitManager>.Instance.IsPopVip || FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.hasSubTestVip || FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
        {
            if (info != null)
            {
                FrameWork.Singleton<PushgitManager>.Instance.OnEnterWeaponSystemPage(info.CalcWeaponMaxPower(info.weaponInfo));
            }
        }
        
    }

    /// <summary>
    /// A second click within 0.25 s counts as a double click. The first double click sets IsClick
    /// and the next one exits. EnterWeaponModel already sets IsClick, so in model view a single
    /// double click exits.
    /// </summary>
    public void ClickWeaponModel()
    {
        if (IsDoubleClick)
        {
            if (!IsClick)
            {

            IsClick = true;
            }
            else
            {
                ExitWeaponmodel();


            }
            
        }
        

        IsDoubleClick = true;
    }

    /// <summary>
    /// Reverses EnterWeaponModel: running tweens are killed, the side panels return, the top menu
    /// drops and the bottom panel rises. When that finishes, the model-view button, the blood
    /// effect anchor and the toggles come back.
    /// </summary>
    private void ExitWeaponmodel()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click);
        Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0);
        DOTween.Kill(tf);
        DOTween.Kill(_Right);
        DOTween.Kill(_Left);
        DOTween.Kill(_WeaponShow);
        DOTween.Kill(Xuetransform);
        DOTween.Kill(transform);
        DOTween.Kill(tf.parent);
        tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay((float)1f);
        // Mirrors EnterWeaponModel: _Right returns to _LeftPoint and _Left to _RightPoint.
        _Right.transform.DOMove(_LeftPoint.position, 0.5f);
        _Left.transform.DOMove(_RightPoint.position, 0.5f);
        FrameWork.Singleton<PageManager>.Instance.topMenu.Down();
        _WeaponShow.transform.DOLocalMoveY((float)_DownPoint.localPosition.y, 0.5f).OnComplete(delegate
        {
            EnterModebtn.gameObject.SetActive(true);
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            Xuetransform.DOMove(xueenterpos.position, 0.25f);
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].gameObject.SetActive(true);
            }
        });
        // Restores the lock panel that EnterWeaponModel hid.
        if (IsShowNoUnlock)
        {
            NoUnLock.SetActive(true);
            IsShowNoUnlock = false;
        }
        // A zero-distance 2 s tween acts as a timer that turns auto rotation back on; its id lets
        // it be killed by name.
        transform.DOMove(transform.position, 2).OnComplete(delegate
        {
            tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;
        }).SetId("WeaponSystemPageWeaponRotate");
        if (tf != null)
        {

            playershow.KillDo();
            tf.DOLocalRotate(_Rotate, 0.25f).OnComplete(delegate
            {
                tf.DOKill();
            });
            float zposition = tf.parent.transform.localPosition.z;
            // The forward offset is undone only if model view was entered, so repeated exits do
            // not move the model back twice.
            if (IsClick)
            {
                tf.parent.DOLocalMove(tf.parent.transform.localPosition - WeaponshowVecto, 0.1f);
            }


        }
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        IsClick = false;
        playershow.IsRotate = false;
        ModelTs.enabled = false;
        Color color = Color.white;
        color.a = 0;
        ModelTs.color = color;


    }
  
    /// <summary>
    /// Runs only outside model view. Tweens are killed first so they don't fight, the model moves
    /// forward by WeaponshowVecto with its rotation reset, the side panels slide 2000 units out and
    /// the bottom panel drops 300 below _DownPoint. The model becomes clickable only after the
    /// caption fade ends, so a double click cannot exit mid-transition.
    /// </summary>
    public void EnterWeaponModel()
    {
        if (IsClick == false)
        {
            Xuetransform.position = xueexitpos.position;
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay((float)1f);
            Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot");
            DOTween.Kill(tf);
            DOTween.Kill(_Right);
            DOTween.Kill(_Left);
            DOTween.Kill(_WeaponShow);
            DOTween.Kill(Xuetransform);
            DOTween.Kill(transform);
            
            tf.DOLocalMove(tf.transform.localPosition + WeaponshowVecto, 0.75f);
            tf.GetChild(0).DOLocalRotate(Vector3.zero, 1f);
            tf.GetComponent<ItemAutoRotate>()._beRotate = true;
            _Right.transform.DOLocalMoveX(_LeftPoint.localPosition.x - 2000f, 0.5f);
            _Left.transform.DOLocalMoveX(_RightPoint.localPosition.x + 2000f, 0.5f);
            // Remembers a visible lock panel so ExitWeaponmodel can show it again.
            if (NoUnLock.gameObject.activeSelf)
            {
                NoUnLock.SetActive(false);
                IsShowNoUnlock = true;
            }
            FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click);
            FrameWork.Singleton<PageManager>.Instance.topMenu.Up();
            _WeaponShow.transform.DOLocalMoveY(_DownPoint.localPosition.y - 300f, 0.5f).OnComplete(delegate
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                ModelTs.enabled = true;
                ModelTs.DOColor(Color.white, 0.5f).OnComplete(delegate
                {
                    _3Dshow.transform.GetComponent<Button>().interactable = true;
                });
            });
            playershow.IsRotate = true;
            IsClick = true;
            EnterModebtn.gameObject.SetActive(false);
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].gameObject.SetActive(false);
            }

        } 
        
    }

    /// <summary>
    /// Per frame: updates download progress for the previewed weapon, runs the double-click window
    /// and scrolls the row while a scroll button is held.
    /// </summary>
    private void Update()
    {
        if (CurrentWeaponData != null && CurrentWeaponData.downloader != null && !CurrentWeaponData.downloader.isAllDownloadComplete)
        {
            weaponDownSlider.value = CurrentWeaponData.downloader.TotalProgress;
            if (CurrentWeaponData.downloader.CurrentSize == 0)
            {
                weaponDownText.gameObject.SetActive(false);
            }
            else
            {
                if (NetworkAnomaly.activeSelf)
                {
                    weaponDownText.gameObject.SetActive(false);
                }
                else
                {
                    weaponDownText.gameObject.SetActive(true);
                }

                // Bytes to MB with two decimals; for example, 5242880 of 10485760 gives
                // "5.00/10.00mb".
                weaponDownText.text = (CurrentWeaponData.downloader.CurrentSize / 1024.0f / 1024).ToString("F2") + "/" + (CurrentWeaponData.downloader.TotalSize / 1024.0f / 1024.0f).ToString("F2") + "mb";
            }
        }

        

        // The double-click window closes 0.25 s after the first click, and the timer is rearmed.
        if (IsDoubleClick)
        {
            doubletime -= Time.deltaTime;
            if (doubletime <= 0)
            {
                doubletime = 0.25f;
                IsDoubleClick = false;
            }
            
        }
        else
        {
            doubletime = ( 0.25f );
        }
        // Held scrolling moves 0.01 of normalized position per frame, clamped to 0..1, so its
        // speed depends on frame rate.
        if (MoveLeft)
        {
            sc.horizontalNormalizedPosition -= 0.01f;
            if (sc.horizontalNormalizedPosition <= 0)
            {
                sc.horizontalNormalizedPosition = 0f;
            }
        }

        if (MoveRight)
        {
            sc.horizontalNormalizedPosition += 0.01f;
            if (sc.horizontalNormalizedPosition >= 1)
            {
                sc.horizontalNormalizedPosition = 1f;
            }
        }
    }

    /// <summary>
    /// Completion handler matched against curDownloadWeaponName in lower case; it makes the model
    /// clickable, re-enables the buttons kept in jilubtn and empties that list.
    /// </summary>
    private void OnComplete(string fileName)
    {
        if (fileName != curDownloadWeaponName.ToLower())
        {
            return;
        }
        _3Dshow.transform.GetComponent<Button>().interactable = true;
        playershow._weaponParent.SetActive(true);
        for (int i = 0; i < jilubtn.Count; i++)
        {
            jilubtn[i].SetActive(true);
        }
        jilubtn.Clear();
    }

    public Text ModelTs;
    public Transform _LeftPoint;
    public Transform _DownPoint;
    public Transform _RightPoint;

    private bool IsShowNoUnlock;
    public Transform Xuetransform;
    public Transform xueenterpos;
    public Transform xueexitpos;
    public Transform _Left;

    public Transform[] _rotate;

    private float angles = 720f;
    private float time = 1f;
    private float WaiteTime = 1f;

    public void Rotate()
    {

    }

    string curDownloadWeaponName;
    int currentClickWeaponID = 0;
    int a = 0;

    public void Mask()
    {

        FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay((float)0.5f);
    }
    





	/// <summary>
	/// During the part-upgrade tutorial the part is forced to 3. The preview model is deleted
	/// before switching pages, and the part page receives the part, clicknumber (the owned copy's
	/// key) and the cell index.
	/// </summary>
	public void partbtn(int partid)
	{
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialUpgradeWeaponPart)
        {
            partid = 3;
        }

        playershow.Deletemodel();
        FrameWork.Singleton<PageManager>.Instance.GoPage("Weaponpartinfopage",partid,clicknumber,weaponpos);
	}

	/// <summary>
	/// Equips the shown weapon as primary. If its unlock stage is not won, only a one-button popup
	/// naming the stage's chapter appears. On success the model shakes, cells and panels refresh
	/// and the stat panels show the new primary; the failure callback is empty.
	/// </summary>
	public void ReplaceBtnClicked()
	{
		// clicknumber serves as the purchase table id here.
		PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(clicknumber);
        if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(purchaseItem.unlock_num))
		{
			StageLevel stage = DAO<StageLevel>.GetById(purchaseItem.unlock_num);

			SimplePopPage.Options stageopt = new SimplePopPage.Options();
			stageopt.style = SimplePopPage.Style.OneBtn;
			stageopt.title = string.Empty;
			stageopt.content = string.Format(Localization.Instance.GetText("Weapon040"), stage.chapter_id);
			stageopt.tipMBtn = Localization.Instance.GetText("Equip014");
			stageopt.actionMBtn = delegate
			{

			};
			FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(stageopt);
		}
		else
		{
            FrameWork.Singleton<StorageManager>.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, clicknumber, delegate
		    {
             playershow.ModelDoudong();
             RefreshUi();
             for (int i = 0; i < WeaponPro.Length; i++)
             {
                 WeaponPro[i].init(UserRoleManager.Instance.userRoleInfo.srvData.primary, null);
             }
             FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip);

            }, delegate (int ec, string em)
			{
		});
        }
	}

    float doubletime = 0.25f;

    public Transform _Right;

    public Transform _WeaponShow;

    /// <summary>
    /// Rest positions captured by CalcPos and restored by OnDisable.
    /// </summary>
    private Vector3 _RightV3;
    private Vector3 _LeftV3;
    private Vector3 _WeaponShowV3;
	 public Button EnterModebtn;
}
