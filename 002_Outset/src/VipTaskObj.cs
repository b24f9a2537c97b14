/*
 * Shows a progress pop-up that fills as stages of chapter 1 are unlocked and, through Buy, either
 * grants a test VIP subscription or shows a notice. ReafashUI runs each time the object is
 * enabled, so the slider, the claim button state, the weapon's fire value and its price are
 * re-read from the stage data and tables whenever the page is shown. Buy hides the page and tells
 * the weapon display page to close before branching on the player's VIP state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Outset;
using FrameWork.Commercialization;
using FrameWork;
using SDK;

public class VipTaskObj : PopPageBase
{
    public Image _WeaponIcon;
    public Slider ProValue;
    public Button OverBtn;
    public Text SliderValueText;
    public Material borw; 

    /// <summary>
    /// Fixed id used to look up both the WeaponInfo and the PurchaseItem shown on this page.
    /// </summary>
    int weapondata = 101023;

    public GameObject Viptaskbtn;
    public Text PowerValue;
    public Text Yuanjia;

    void OnEnable()
    {
        ReafashUI();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ReafashUI()
    {        
        WeaponInfo weaponinfo = DAO<WeaponInfo>.GetById(weapondata);

        // Counts the stages before the last unlocked one in chapter 1 (Normal). For example,
        // stage_no 13 gives 12, which the clamps below cut to 10, and stage_no 0 gives -1, which
        // becomes 0.
        int chapter = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(1, ChapterType.Normal).stage_no - 1;

        chapter = chapter>0 ?chapter: 0;

        chapter = chapter <= 10 ? chapter : 10;

        int maxCont = 10;
        ProValue.maxValue = maxCont;
        ProValue.value = chapter;

        // The button is greyed with the borw material and made non-interactable until the count
        // reaches 10. Clearing the material restores the default look.
        if (chapter < maxCont)
        {
            OverBtn.GetComponent<Image>().material = borw;
            OverBtn.interactable = false;
        }
        else
        {
            OverBtn.GetComponent<Image>().material = null;
            OverBtn.interactable = true;
        }
        SliderValueText.text = chapter + " / " + maxCont;

        PowerValue.text = weaponinfo.fire.ToString();

        // The price is read from PurchaseItem using the weapon's id, so both tables must share
        // that id.
        Yuanjia.text = DAO<PurchaseItem>.GetById(weaponinfo.id).price.ToString();
    }

    public void CloseClick()
    {
        Close();
    }

    public void Buy()
    {
        this.gameObject.SetActive(false);

        EventDispatcher.SendEvent("WeaponDisplayPage_CloseFreeVipWeapon");

        if (VipController.Instance.isVip)
        {
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText("promname24");
            options.tipMBtn = Localization.Instance.GetText("Equip014");
            options.actionMBtn = () => { };
            HudManager.Instance.PopSimplePopView(options);
        }
        else
        {
            // A non-VIP player without a test subscription is subscribed, logged with the
            // analytics manager and sent the ShowLevelEP event. Otherwise only a notice is shown.
            if (VipController.Instance.hasSubTestVip == false)
            {
                VipController.Instance.Subscribe(VipType.Test);
                SniperSDKMgr.GetInstance().gaManager.VipGiftClick();

                EventDispatcher.SendEvent("ShowLevelEP");
            }
            else
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.title = string.Empty;
                options.content = Localization.Instance.GetText("promname24");
                options.tipMBtn = Localization.Instance.GetText("Equip014");
                options.actionMBtn = () => { };
                Viptaskbtn.SetActive(false);
                // Hides the task button and stores 10 under "IsBuyStageLevel10" before showing the
                // notice.
                PlayerPrefs.SetFloat("IsBuyStageLevel10", 10);
                HudManager.Instance.PopSimplePopView(options);
            }


        }

    }
}
