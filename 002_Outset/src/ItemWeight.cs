/*
 * Drives one purchasable item cell: it loads the PurchaseItem for its goods id, shows the icon and
 * the equipped state of the matching consumable, and highlights itself when a UI_RefreshProp event
 * names its goods id. Init must run first with the goods id and the item id, while InitId
 * separately supplies the index given to the click callback. A click reports that index to the
 * callback, broadcasts both ids and plays the click sound.
 */
using UnityEngine;
using Outset;
using DG.Tweening;
using UnityEngine.UI;
using Outset.Model;

/// <summary>
/// 单个道具载体
/// </summary>
public class ItemWeight : WidgetBase
{
    /// <summary>
    /// Goods id used both to look up the PurchaseItem and to match the selected id carried by
    /// refresh events.
    /// </summary>
    private int _goodsId;
    ///装备id
    private int id;

    private PurchaseItem _purchaseItem;

    private Label itemName;

    public ItemWeightClick _delegate;

    #region ItemWeight0,ItemWeight1,ItemWeight2
    private int _idx;
    public Image PropIcon;
    #endregion
    #region ShowItemWeight
    public Image Select;
    public GameObject IsEquipText;
    public Text EquipTextNum;
    #endregion
    #region TogItemWeight
    private int selectID;
    #endregion
    public override void Init(params object[] options)
    {

        itemName = GetComponent<Label>();
        _goodsId = (int)options[0];
        id = (int)options[1];
        RefreshData();
        RefreshSelect();
        // Init always ends with the highlight hidden, whatever RefreshSelect set, so a cell is
        // highlighted only after a later refresh event.
        Select.gameObject.SetActive(false);

        // Registered here and removed in OnDestroy, so a destroyed cell stops receiving refresh
        // events.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_RefreshProp, RefreshUI);
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_RefreshProp, RefreshUI);
    }

    private object[] RefreshUI(bool hasCallback, object[] options)
    {
        if (options != null && options.Length > 0)
        {
            selectID = (int)options[0];
        }
        else
        {
            // With no options the selection becomes 0, which unhighlights every cell whose goods
            // id is not 0.
            selectID = 0;
        }
        RefreshData();
        RefreshSelect();

        return null;
    }

    private void RefreshSelect()
    {

        if (Select != null)
        {
            if (selectID == _goodsId)
            {
                Select.gameObject.SetActive(true);
            }
            else
            {
                Select.gameObject.SetActive(false);
            }
        }

    }

    private void RefreshData()
    {
        // Reloaded on each refresh so the icon and counts follow the current data.
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);

        if (PropIcon != null)
        {
            PropIcon.overrideSprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
        }

        // Only purchase items whose item1_id is a known consumable update the equipped texts;
        // otherwise they keep their previous state.
        if (PropInfoModel.Instance.ConsumableDict.ContainsKey(_purchaseItem.item1_id))
        {
            PropInfo prop = PropInfoModel.Instance.ConsumableDict[_purchaseItem.item1_id];
            if (IsEquipText != null)
            {
                if (prop.equipedCount > 0)
                {
                    IsEquipText.SetActive(true);
                }
                else
                {
                    IsEquipText.SetActive(false);
                }
            }


            if (EquipTextNum != null)
            {
                if (prop.equipedCount > 0)
                {
                    // When equipped, the text shows the consumable's count field, not
                    // equipedCount.
                    EquipTextNum.text = prop.count.ToString();
                }
                else
                {
                    EquipTextNum.text = "";
                }
            }

        }
    }
    //技能控件使用，最后一个参数传的是武器 key:SelectCellWeapon0,SelectCellWeapon1,SelectCellWeapon2
    public void InitId(int idx, ItemWeightClick clickCallback, params object[] attach)
    {
        // Index later passed to clickCallback by ThisClick.
        _idx = idx;
        _delegate = clickCallback;
    }



    public void ThisClick()
    {
        if (_delegate != null)
        {
            _delegate(_idx);
        }

        // Sent whether or not a callback was set.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Item_Click, new object[] { _goodsId, id });
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }


}
