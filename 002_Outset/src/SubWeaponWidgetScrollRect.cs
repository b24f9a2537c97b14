/*
 * Builds the scrolling grid of secondary weapons. Init destroys earlier cells, takes the weapon
 * dictionary from the storage manager and creates one SubWeapon prefab cell per entry. The entry
 * whose key equals the role's equipped secondary is initialised as selected. While enabled, the
 * list listens for the sub-weapon-selected event and keeps _swib pointing at the selected cell,
 * clearing the previous cell's mark each time.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using DG.Tweening;
using UnityEngine.UI;


public class SubWeaponWidgetScrollRect : WidgetBase
{
    /// <summary>
    /// Holds the currently selected cell; SubCancl deselects it when another cell is picked.
    /// </summary>
    [SerializeField]
    private SubWeaponInBag _swib;

    public RectTransform ContentTrans;

    public GridLayoutGroup ContentGrid;
    private WeaponSkillData _weaponskilldata;
    int cellNum;
    List<int> _stageLevelList;

    int _subweaponId;
    public GameObject Content;
    int _id;
    List<GameObject> _sub_weaponClone = new List<GameObject>();
    Dictionary<int, WeaponSkillData> subweapon = new Dictionary<int, WeaponSkillData>();

    List<int> subweaponkey = new List<int>();

    private void OnEnable()
    {
        AttachEvent();
    }
    private void OnDisable()
    {
        DetachEvent();
    }
    private void OnDestroy()
    {
        DetachEvent();
    }
    void AttachEvent()
    {
        //注册点击事件
        EventDispatcher.RegEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected, SubCancl);
    }
    void DetachEvent()
    {
        //取消注册
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected, SubCancl);
    }

    public override void Init(params object[] options)
    {
        DestroyWeapon();
        RefreshData();
        RefreshUI();
    }


    void RefreshData()
    {
        subweapon = FrameWork.Singleton<StorageManager>.Instance.weaponSkillDict;
        cellNum = subweapon.Count;
        foreach (var item in subweapon.Keys)
        {
            subweaponkey.Add(item);
        }

    }

    void RefreshUI()
    {
        foreach (var item in subweapon.Keys)
        {
            GameObject han = Instantiate(ResManager.GetInstance().Load("prefabs/UI/NewWidget/SubWeapon", false)) as GameObject;

            RectTransform chapterWidgetRectTran = han.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout under the content instead of its world
            // position.
            chapterWidgetRectTran.SetParent(ContentTrans, false);
            han.SetActive(true);

            SkillSrvData weaponsrvdata = new SkillSrvData();
            FrameWork.Singleton<StorageManager>.Instance.weaponSkillDict.TryGetValue(item, out _weaponskilldata);

            SubWeaponInBag swib = chapterWidgetRectTran.GetComponent<SubWeaponInBag>();
            han.name = han.name + "_" + _weaponskilldata.weaponInfo.id;
            if (item == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondary)
            {
                han.name += "_selected";
                swib.Init(_weaponskilldata,true);
                _swib = swib;
            }
            else
            {
                swib.Init(_weaponskilldata, false);
            }

            _sub_weaponClone.Add(han);

            // Width stays 0 for four or fewer cells. Otherwise it covers cellNum / 2 + 1 columns
            // with integer division: 7 cells, 100 wide with 10 spacing, give 110 * 4 = 440.
            float w = 0;
            if (cellNum > 4)
            {
                w = (ContentGrid.cellSize.x + ContentGrid.spacing.x) * (cellNum / 2 + 1);
            }

            float offsetX = w;

            ContentTrans.sizeDelta = new Vector2(w, 0);
            ContentTrans.anchoredPosition = new Vector2(offsetX, ContentTrans.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Destroys every cell RefreshUI created and empties the list so Init rebuilds from nothing.
    /// </summary>
    public void DestroyWeapon()
    {
        if (_sub_weaponClone.Count != 0)
        {
            for (int i = 0; i < _sub_weaponClone.Count; i++)
            {
                Destroy(_sub_weaponClone[i].gameObject);

            }
            _sub_weaponClone.Clear();
        }
    }

    /// <summary>
    /// options[0] is the newly selected cell. The stored one is deselected first and then replaced,
    /// and null is returned as no reply.
    /// </summary>
    object[] SubCancl(bool hasCallback, object[] options)
    {
        SubWeaponInBag swi = (SubWeaponInBag)options[0];
        if (_swib != null)
        {
            _swib.subCancleSelected();
        }
        _swib = swi; 
        

        return null;
    }

}
