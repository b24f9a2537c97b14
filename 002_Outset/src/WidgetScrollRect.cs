/*
 * Builds the scrollable grid of the player's weapons from the player_weapon table, one WeponInBag
 * cell per row, and keeps one cell marked as selected. Init removes the old cells, reloads the
 * rows and rebuilds. The id-keyed dictionary lets the selection event find the newly chosen cell
 * so that the previous one can be unmarked.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WidgetScrollRect : WidgetBase {

	[SerializeField] private WeponInBag _wib;      
 
    public RectTransform ContentTrans;
    public GridLayoutGroup ContentGrid;

    private WeaponData _weaponData;

    private int cellNUm;
	private List<int> _stageLevelList;

	private int _weaponID;
	private int _id;
	private List<Dictionary<string, object>> weapon = new List<Dictionary<string, object>> ();
	private Dictionary<int, WeponInBag> weaponWidgetDict = new Dictionary<int, WeponInBag>();
	#region UnityEvent
	public GameObject Conten;
	void OnEnable()
	{
		AttachEvent ();
	}

	void OnDisable()
	{
		DetachEvent ();
	}

	void OnDestroy()
	{
		DetachEvent ();
	}

	void AttachEvent()
	{
		EventDispatcher.RegEvent (UIEventKeyDef.UI_CWE_WeaponSelected,Cancl);
	}
	void DetachEvent()
	{
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_CWE_WeaponSelected,Cancl);
	}
	#endregion

	public override void Init (params object[] options)
	{
		DestroyWeapon ();
		RefreData ();
		RefreshUI ();
	}

	void RefreData ()
	{
		weapon = DataStore.Instance.Query("select * from player_weapon as pw");
		cellNUm = weapon.Count;
	}
    private List<GameObject> _weaponClone = new List<GameObject>();
	void RefreshUI()
	{
        // The dictionary is cleared and rebuilt on each pass, while the cell GameObjects are only
        // removed by DestroyWeapon, which Init calls first.
        weaponWidgetDict.Clear();
		for (int i = 0; i < weapon.Count; i++) {
			GameObject _conten = Instantiate (ResManager.GetInstance ().Load ("prefabs/UI/NewWidget/Weapon", false))as GameObject;
			RectTransform _contentT = _conten.GetComponent<RectTransform> ();
			_contentT.SetParent (ContentTrans, false);
			_conten.SetActive (true);

			WeaponSrvData _weaponItemData = new WeaponSrvData ();
			_weaponItemData.InitWithDB (weapon [i]);
			StorageManager.Instance.weaponDict.TryGetValue (_weaponItemData.id,out _weaponData);
			WeponInBag _weaponBag = _contentT.GetComponent<WeponInBag> ();
			_conten.name = _conten.name + "_" + _weaponData.weaponInfo.id;

            // The row whose id equals the role's primary weapon starts selected and becomes _wib;
            // ids must be unique, since Add throws on a duplicate.
            if(((int)weapon[i]["id"]) == UserRoleManager.Instance.userRoleInfo.srvData.primary)
            {
                _conten.name += "_selected";
				_weaponBag.Init (_weaponData, weapon [i],true);
				_wib = _weaponBag;
            }
            else
            {
                _weaponBag.Init(_weaponData, weapon[i], false);
            }
            weaponWidgetDict.Add(((int)weapon[i]["id"]), _weaponBag);

            _weaponClone.Add(_conten);
        }

		float scollWidth = 0;
		// Width grows only past four cells, one step per two cells plus one: 7 weapons with cell
		// 200 and spacing 20 give 220 × (3 + 1) = 880. The content is then shifted by that same
		// width.
		if (cellNUm > 4) {
			scollWidth = (ContentGrid.cellSize.x + ContentGrid.spacing.x) * (cellNUm / 2+1);
		}
		float trans = scollWidth;
		ContentTrans.sizeDelta = new Vector2 (scollWidth, 0);
		ContentTrans.anchoredPosition = new Vector2 (trans, ContentTrans.anchoredPosition.y);
	}

	public void OnReplace()
	{
		EventDispatcher.SendEvent (UIEventKeyDef.UI_WIS_ItemSelected);
	}

	public void DestroyWeapon()
    {
        if (_weaponClone.Count != 0)
        {
            for (int i = 0; i < _weaponClone.Count; i++)
            {
                Destroy(_weaponClone[i].gameObject);
            }
            _weaponClone.Clear();
        }

	}

	/// <summary>
	/// Unmarks the previously selected cell and records the new one by the row id in the event; the
	/// id must be in weaponWidgetDict from the last build, or the lookup throws.
	/// </summary>
	object[] Cancl(bool hasCallback, object[] options)
	{
		Dictionary<string,object> _weaponLastDic = (Dictionary<string,object>)options [0];
		if (_wib != null)
			_wib.CancleSelected ();
		_wib = weaponWidgetDict [(int)_weaponLastDic ["id"]];
		return null;
	}
}
