/*
 * A popup that shows the result of a fine-weapon card draw. Init receives the card type, the buy
 * type (one or ten) and the awards. It resolves the matching purchase item from StoreManager for
 * the price line and the title. A single weapon award is shown inline with its icon, type, name
 * color and stars. Any other award set becomes a row of AwardWidgets. When there is more than one
 * award, the weapons among them are passed to StorageManager to show. The buy button raises an
 * event to draw again with the same card and buy type.
 */
using Outset;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreGetAwardPopPage : PopPageBase {

    public Button confirmButton;

    [Header("----- Common Info -----")]
    public Label title;

    public Label buyTip;

    public Label price;

    public Image priceIcon;

    public Sprite goldSprite;

    public Sprite diamondSprite;

    [Header("----- Normal Award Info -----")]
    public GameObject normalAwardObj;

    public GameObject awardWidgetPrefab;


    [Header("----- Weapon Award Info -----")]
    public GameObject weaponAwardObj;

    public Image weaponIcon;

    public Label weaponType;

    public Label weaponName;

    public StarLvWidget starLvWidget;

    private CardType _cardType;

    private BuyType _buyType;

    private List<AwardData> _awardList;

    private PurchaseItem _purchaseItem;

    private Props _awardInfo;

    private bool _isWeapon;

    private PropsRev _awardRev;

    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

    #region Monobehaviour Impl
    void Start() {
        // Start reads _awardList and _isWeapon, so Init must have run before this object's first
        // Start.
        PlayGotAwardMusic();
    }
    #endregion


    #region IUIPage Impl
    public override void Init(params object[] options) {
        base.Init(options);
        // Options are positional: [0] is the CardType, [1] is the BuyType and [2] is the award
        // list.
        _cardType = (CardType)options[0];
        _buyType = (BuyType)options[1];
        _awardList = (List<AwardData>)options[2];
        RefreshData();
        RefreshUI();
        // Runs after RefreshUI, so the multi-award weapon display comes after the popup's own
        // content is filled in.
        ShowSpecialWeapons();
    }
    /// <summary>
    /// Close is overridden with an empty body. The buttons close the popup through base.Close.
    /// </summary>
    public override void Close() {

    }
    #endregion

    #region Sender
    public void BuyBtnClicked() {
        // Both buttons switch the background music back to the game track before closing.
        FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game,1.0f,true);
        // The draw-again event carries the same card and buy type this popup was opened with.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, new object[] { _cardType, _buyType });
        base.Close();
    }
    public void OkBtnClicked() {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1.0f, true);
        base.Close();
    }
    #endregion

    #region Other Method
    private void RefreshData() {
        _purchaseItem = GetPurchaseItemByCardAndBuyType(_cardType, _buyType);
        _isWeapon = IsWeaponAward(_awardList);
        // The weapon path loads the prop and its variant record from the first award only. The
        // normal path rebuilds the award widgets, destroying any earlier ones first.
        if (_isWeapon) {
            _awardInfo = FrameWork.Singleton<StorageManager>.Instance.GetProps(_awardList[0].id);
            _awardRev = DAO<PropsRev>.GetById(_awardList[0].rev);
        }
        else {
            for (int i = 0; i < _awardWidgets.Count; ++i) {
                Destroy(_awardWidgets[i].gameObject);
            }
            _awardWidgets.Clear();
            for (int i = 0; i < _awardList.Count; ++i) {
                GameObject obj = Instantiate(awardWidgetPrefab);
                obj.transform.SetParent(normalAwardObj.transform, false);
                AwardWidget item = obj.GetComponent<AwardWidget>();
                item.Init(_awardList[i]);
                _awardWidgets.Add(item);
            }
        }
    }
    private void RefreshUI() {
        title.Text = GetTitle(_cardType, _buyType);
        buyTip.Key = _buyType == BuyType.One ? "button060" : "button061";
        price.Text = _purchaseItem.price + string.Empty;
        // A price type of 1 selects the gold sprite. Any other value selects the diamond sprite.
        priceIcon.overrideSprite = _purchaseItem.price_type == 1 ? goldSprite : diamondSprite;
        if (_isWeapon) {
            normalAwardObj.SetActive(false);
            weaponAwardObj.SetActive(true);
            weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_awardInfo.icon, true, false);
            weaponType.Key = _awardInfo.stname;
            weaponName.Key = _awardInfo.name;
            // The weapon name's color comes from the variant's appraise value, through
            // WeaponData.GetWeaponColorWithStarLv.
            weaponName.OriginalText.color = ResUtil.GetColorByPropColor(WeaponData.GetWeaponColorWithStarLv(_awardRev.appraise));
            starLvWidget.SetShowLv(_awardRev.star);
        }
        else {
            normalAwardObj.SetActive(true);
            weaponAwardObj.SetActive(false);
        }
    }
    private PurchaseItem GetPurchaseItemByCardAndBuyType(CardType cardType, BuyType buyType) {
        PurchaseItem item = null;
        if (cardType == CardType.Small) {
            // Small cards map to the gold purchases and every other card type maps to the diamond
            // purchases. BuyType.One picks the single purchase; any other buy type picks the
            // ten-purchase.
            if (buyType == BuyType.One) item = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyOne();
            else item = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyTen();
        }
        else {
            if (buyType == BuyType.One) item = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyOne();
            else item = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyTen();
        }
        return item;
    }
    private bool IsWeaponAward(List<AwardData> awards) {
        bool isWeapon = false;
        // Only a list with exactly one award can count as a weapon award. A single weapon among
        // several awards leaves this false.
        if (awards.Count == 1) {
            Props tmpAwardInfo = FrameWork.Singleton<StorageManager>.Instance.GetProps(awards[0].id);
            if (tmpAwardInfo.type == (int)PropType.Weapon) {
                isWeapon = true;
            }
        }
        return isWeapon;
    }
    private string GetTitle(CardType cardType, BuyType buyType) {
        string buyCountTxt = string.Empty;
        if (cardType == CardType.Small) {
            // The localized card label gets "X1" or "X10" appended, and the result is formatted
            // into the shop014 template.
            if (buyType == BuyType.One) buyCountTxt = Localization.Instance.GetText("shop039") + "X1";
            else buyCountTxt = Localization.Instance.GetText("shop039") + "X10";
        }
        else {
            if (buyType == BuyType.One) buyCountTxt = Localization.Instance.GetText("shop040") + "X1";
            else buyCountTxt = Localization.Instance.GetText("shop040") + "X10";
        }
        return string.Format(Localization.Instance.GetText("shop014"), buyCountTxt);
    }

    private void ShowSpecialWeapons() {
        // Only lists with more than one award are scanned. Props that are null or not weapons are
        // skipped, and nothing is shown if no weapon is found.
        if(_awardList.Count>1) {
            List<KeyValuePair<int,int>> itemList = new List<KeyValuePair<int, int>>(); 
            for(int i=0;i< _awardList.Count;++i) {
                Props tmp = FrameWork.Singleton<StorageManager>.Instance.GetProps(_awardList[i].id);
                if(tmp!=null && tmp.type==(int)PropType.Weapon) {
                    itemList.Add(new KeyValuePair<int, int>(_awardList[i].id, _awardList[i].rev));
                }
            }
            if (itemList.Count>0) {
                FrameWork.Singleton<StorageManager>.Instance.ShowAllGotWeapons(itemList);
            }
        }
    }

    private void PlayGotAwardMusic() {
        // The sound plays only for a single award: the gun effect for a weapon and the item effect
        // otherwise. Multi-award draws play no sound here.
        if(_awardList.Count==1) {
            if (_isWeapon) {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Obtain_Gun,1.0f,false);
            }
            else {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Got_DaoJu, 1.0f, false);
            }
        }
    }
    #endregion
}
