/*
 * Shows one purchasable item's icon, the number of its consumable the player owns, and highlight
 * and equipped overlays. init takes the goods id in obj[0], RefreshUi loads the PurchaseItem and
 * the stock count, and flush applies IsLight and IsEquip. click sends the item, its sibling index
 * and the stock through the PropItem event.
 */
using LitJson;
using Outset;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

public class Propshow : MonoBehaviour
{
    public Image propimage;
    public Image Hightimage;
    public Text numbertext;
    public PurchaseItem _purchaseItem;
    int _goodsId;
    Color textcolor;
    public bool IsLight;
    public bool IsEquip;
    public Text equiptext;
    public Image Gray;
    public PropInfo propnum;
    public Image BG;
    public Sprite bg;
    public Image HightLightImage;
    public Sprite hightlightimage;
    void Start()
    {
        textcolor = numbertext.color;
        textcolor.a = 255;
    }
    void Update()
    {
    }
    /// <summary>
    /// Counts RefreshImage calls, so the background sprites are assigned only on the first init.
    /// </summary>
    int a = 0;
    public void init(params object[] obj)
    {
        if (a == 0)
        {
            RefreshImage();
        }
        _goodsId = (int)obj[0];
        RefreshUi();
    }
    private void RefreshImage()
    {
        a++;
        BG.sprite = bg;
        HightLightImage.sprite = hightlightimage;
    }
    public void RefreshUi()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        propimage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
        PropInfo propc = new PropInfo();
        // Items missing from consumableDict show a red 0 and leave propnum as a freshly created
        // PropInfo.
        if (Singleton<StorageManager>.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
        {

            Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out propc);
            numbertext.text = "" + propc.count;
            numbertext.color = Color.white;
        }
        else
        {
            numbertext.text = "0";
            numbertext.color = Color.red;
        }
        propnum = propc;
        flush();
	}
    public void flush()
    {
        if (IsLight)
        {
            Hightimage.enabled = true;
        }
        else
        {
            Hightimage.enabled = false;
        }
        // An equipped item gets the gray overlay and the equip label, and its icon button is
        // disabled.
        if (IsEquip)
        {
            equiptext.gameObject.SetActive(true);
            Gray.enabled = true;
            propimage.transform.GetComponent<Button>().interactable = false;
        }
        else
        {
            equiptext.gameObject.SetActive(false);
            Gray.enabled = false;
            propimage.transform.GetComponent<Button>().interactable = true;
        }
    }
    public void click()
    {
        // The sibling index gives this entry's position among its parent's children.
        EventDispatcher.SendEvent("PropItem", _purchaseItem, transform.GetSiblingIndex(), propnum);
    }
}
