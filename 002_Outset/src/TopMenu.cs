/*
 * Drives the top bar of the main UI: the two stamina widgets, player level and experience bar,
 * gold and diamond counts, the ATM level and value, and the online-reward button. Init must run
 * once to wire the buttons and subscribe to player-data, money and module-status events and the
 * online-time UI event. OnDestroy removes those same subscriptions. Money and status changes call
 * Refresh, which re-reads everything from the user role data and the managers, while player-data
 * changes update only level, progress and stamina. Large currency amounts are grouped by
 * ConvertInt and then shortened by ConverInfo.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using DG.Tweening;
using FrameWork.Commercialization;
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class TopMenu : MonoBehaviour
{
    public TiliMag tiliMgr;//剩余体力管理
    public TiliMag vipTiliMgr;//无限体力管理
    public Button config;
    public Button back;
    public Button diamondAdd;
    public Button goldPig;
    public Button OnlineTimeBtn;
    public Image ATMLevelImage;
    public Text level;
    public ProgressBar levelProgress; 
    public Text  gold;
    public Text diamond;
    public Label ATMValue;
    public Label OnlineTimeText;
    public Image OnlineTimeImage;
    public Button goldBtn;
    public Button diamondBtn;
    private Transform _upTransform;
    /// <summary>
    /// Found by scene path on first access and cached; if nothing exists at that path, Find returns
    /// null and reading transform throws.
    /// </summary>
    public Transform upTransform
    {
        get
        {
            if(_upTransform == null)
            {
                _upTransform = GameObject.Find("MainUIRoot/TopMenu/Up").transform;
            }
            return _upTransform;
        }
    }
    private Transform _downTransform;
    public Transform downTransform
    {
        get
        {
            if(_downTransform == null)
            {
                _downTransform = GameObject.Find("MainUIRoot/TopMenu/Down").transform;
            }
            return _downTransform;
        }
    }

    public void Init()
    {
        config.onClick.AddListener(OnConfig);
        back.onClick.AddListener(OnBack);
        diamondAdd.onClick.AddListener(OnAddDiamond);
        // When the PVE UI manager exists, the gold pig button is hidden and gets no click handler.
        if (PVEUIManager.Instance != null)
        {
            goldPig.gameObject.SetActive(false);
        }
        else
        {
            goldPig.onClick.AddListener(OnClickGoldPig);
        }
        // Removing each handler before adding it keeps a repeated Init from subscribing the same
        // handler twice.
        UserRoleManager.Instance.OnPlayerDataChanged -= OnPlayerDateChanged;
        UserRoleManager.Instance.OnPlayerDataChanged += OnPlayerDateChanged;
        UserRoleManager.Instance.onMoneyChanged -= OnMoneyChanged;
        UserRoleManager.Instance.onMoneyChanged += OnMoneyChanged;
        UserRoleManager.Instance.OnPlayerModuleStatus -= OnPlayerModuleStatusChange;
        UserRoleManager.Instance.OnPlayerModuleStatus += OnPlayerModuleStatusChange;
        OnlineTimeBtn.onClick.AddListener(OnClickOnline);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Online_Time, OnlineTime);
        goldBtn.onClick.AddListener(GoldBtnClick);
        diamondBtn.onClick.AddListener(DiamondBtnClick);
    }

    private void GoldBtnClick()
    {
        // Opens the same store page as DiamondBtnClick, with an extra argument of 0 passed through
        // to GoPage.
        PageManager.Instance.GoPage("StorePageLS",0);
    }

    private void DiamondBtnClick()
    {
        PageManager.Instance.GoPage("StorePageLS");
    }
    /// <summary>
    /// Any money change re-reads the whole bar through Refresh.
    /// </summary>
    private void OnMoneyChanged(int arg1, int arg2)
    {
        Refresh();
    }

    private void OnPlayerModuleStatusChange(PlayerModuleStatus _playerModuleStatus)
    {
        Refresh();
    }
    //狩猎等级
    private void OnPlayerDateChanged(UserRoleSrvData obj)
    {
        level.text =string.Format("LV.{0}",obj.lv);
        // Progress is the current exp over the exp needed for the next level, so 150 of 600 gives
        // 0.25; the float cast keeps this from being integer division.
        int toPhyVal = UserRoleInfo.GetNeedExpByLv(obj.lv+1);
        levelProgress.SetProgress(obj.exp/(float)toPhyVal);
        // Both stamina widgets receive the same value, whichever one is currently visible.
        tiliMgr.ChangeTili(obj.ep);
        vipTiliMgr.ChangeTili(obj.ep);
    }

    private void OnConfig()
    {
        PageManager.Instance.PopPage(@"SettingPage");
    }

    private void OnBack()
    {
        PageManager.Instance.Back();
    }
    //添加钻石
    private void OnAddDiamond()
    {
        PageManager.Instance.GoPage(@"StorePageLS");
    }

    private void OnClickGoldPig()
    {
        PageManager.Instance.PopPage(@"AtmPage"); 
    }

    private void OnClickOnline()
    {
        // The wait view is shown on every click, but the reward request is sent only while the
        // button is enabled. Disabling it first blocks repeated requests until OnlineTime or
        // Refresh enables it again.
        HudManager.Instance.PopWaitView();
        if (OnlineTimeBtn.enabled)
        {
            OnlineTimeBtn.enabled = false;
            OnlineRewardManager.Instance.GetReward();
        }
    }

    public void Refresh()
    {
        Debug.Log("TopMenu______________");
        // Exactly one of the two stamina widgets is active, chosen by VIP status.
        tiliMgr.gameObject.SetActive(!VipController.Instance.isVip);
        vipTiliMgr.gameObject.SetActive(VipController.Instance.isVip);
        tiliMgr.Refresh();
        vipTiliMgr.Refresh();

        // The settings button replaces the back button on the main page and in PVE, and it is
        // hidden again while a PVE battle is running.
        var isMainPage = PageManager.Instance.GetCurPageName() == "GameMainPage" || PVEUIManager.Instance != null;
        config.gameObject.SetActive(isMainPage);
        back.gameObject.SetActive(!isMainPage);

        if (PVEUIManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing)
        {
            config.gameObject.SetActive(false);
        }

        CanvasGroup cg = GetComponent<CanvasGroup>();
        if (PVEUIManager.Instance != null)
        {
            // In PVE the bar fades in from transparent over 0.8 s after a 0.5 s delay;
            // SetUpdate(true) runs the tween on unscaled time, so it plays even when timeScale is
            // 0.
            cg.alpha = 0;
            cg.DOFade(1, 0.8f).SetUpdate(true).SetDelay(0.5f);
        }
        else
        {
            cg.alpha = 1;
        }
        
        OnPlayerDateChanged(UserRoleManager.Instance.userRoleInfo.srvData);

        // From 10000 upward the amount is comma-grouped and then possibly abbreviated; below that
        // the plain number is shown.
        if (UserRoleManager.Instance.userRoleInfo.srvData.gold >= 10000)
        {
            string str1 =ConvertInt(UserRoleManager.Instance.userRoleInfo.srvData.gold);
            gold.text = ConverInfo(str1);
        }
        else
        {
            gold.text = UserRoleManager.Instance.userRoleInfo.srvData.gold.ToString();
        }
        
        if (UserRoleManager.Instance.userRoleInfo.srvData.diamond >= 10000)
        {
            string str2 =ConvertInt(UserRoleManager.Instance.userRoleInfo.srvData.diamond);
            diamond.text = ConverInfo(str2);
        }
        else
        {
            diamond.text = UserRoleManager.Instance.userRoleInfo.srvData.diamond.ToString();
        }
        // The ATM sprite and gem value are read from ATMManager on every Refresh.
        ATMLevelImage.overrideSprite = ATMManager.Instance.GetATMLevelSprite(ATMManager.Instance._AtmType);
        ATMValue.Text = ATMManager.Instance.ATM.gem.ToString();

        if (PVEUIManager.Instance != null)
        {
            OnlineTimeBtn.gameObject.SetActive(false);
        }
        else
        {
            OnlineTimeBtn.gameObject.SetActive(true);
            OnlineTimeImage.overrideSprite = OnlineRewardManager.Instance.GetOnlineImage();
        }

        // This only switches the button on; when no reward is ready, the enabled state stays as
        // OnlineTime or OnClickOnline last set it.
        if (OnlineRewardManager.Instance.ISReward())
        {
            OnlineTimeBtn.enabled = true;
            OnlineTimeText.Key = "everyday2";
        }  
    }

    public void Down(){
        // Down snaps the bar to the up anchor and tweens it to the down anchor in 0.2 s on
        // unscaled time; Up does the reverse.
        transform.position = upTransform.position;
        transform.DOMove(downTransform.transform.position, 0.2f).SetUpdate(true);
    }

    public void Up(){
        transform.position = downTransform.position;
        transform.DOMove(upTransform.transform.position, 0.2f).SetUpdate(true);
    }

    void OnDestroy()
    {
        // These removals match the subscriptions made in Init, so the dispatcher and
        // UserRoleManager keep no handler for a destroyed menu.
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Online_Time, OnlineTime);
        UserRoleManager.Instance.OnPlayerDataChanged -= OnPlayerDateChanged;
        UserRoleManager.Instance.onMoneyChanged -= OnMoneyChanged;
        UserRoleManager.Instance.OnPlayerModuleStatus -= OnPlayerModuleStatusChange;
    }

    /// <summary>
    /// A later Refresh sets the config button and stamina widget visibility again by its own rules,
    /// but it does not show diamondAdd.
    /// </summary>
    public void BattleHide()
    {
        config.gameObject.SetActive(false);
        tiliMgr.BattleHide(false);
        vipTiliMgr.BattleHide(false);
        diamondAdd.gameObject.SetActive(false);
    }

    /// <summary>
    /// The option array must hold two ints and an UpdateTime, in that order, or the casts throw.
    /// Only the online reward timer is handled: while it is updating, the countdown text is shown
    /// and the button disabled, and any other state enables the button.
    /// </summary>
    object[] OnlineTime(bool hasCallBack, params object[] option)
    {
        int remainTime = (int)option[0];
        int remainTimeDown = (int) option[1];
        UpdateTime updateData = (UpdateTime)option[2];
        if (updateData.TimeID == Constant.OnlineRewardTimeID)
        {
            if (updateData.timeState != TimeState.Update)
            {
                OnlineTimeBtn.enabled = true;
            }
            else
            {
                OnlineTimeText.Text = StaticVoidCtrl.ConvertTimeNotH(remainTimeDown);
                OnlineTimeBtn.enabled = false;
            }
        }

        return null;
    }


    /// <summary>
    /// Takes a comma-grouped string from ConvertInt. When the digits alone are longer than 7
    /// characters, the suffix is chosen by group count; with 3 or 4 groups the last comma and three
    /// digits are removed. So 12,345,678 becomes 12,345K and 123,456,789,012 becomes 123,456,789M,
    /// while 1,234,567 is returned unchanged.
    /// </summary>
    public static string ConverInfo(string  money)
    {
        string rtnStr = string.Empty;
        string [] strNum = money.Split(',');
        string test = string.Empty;

        for (int i = 0; i < strNum.Length; i++)
        {
            test += strNum[i];
        }
        
        if (test.Length > 7)
        {
            string waveSignal = string.Empty;
            string removeMoney = string.Empty;
            switch (strNum.Length)
            {
                case 3:
                    waveSignal = "K";
                    removeMoney = money.Remove(money.Length-4,4);
                    break;
                case 4:
                    waveSignal = "M";
                    removeMoney = money.Remove(money.Length-4,4);
                    break;
                case 5:
                    waveSignal = "G";
                    break;
            }
            return removeMoney + waveSignal;
        }
        return money;
        
    }
    
    /// <summary>
    /// Builds the grouped string recursively: the last three characters form the rightmost group
    /// and src / 1000 supplies the rest. So 1234567 becomes ConvertInt(1234) + ",567" =
    /// "1,234,567". Inner groups keep their leading zeros because they are taken as characters, so
    /// 1000005 gives "1,000,005".
    /// </summary>
    public static string ConvertInt(long src)
    {
        string result = String.Empty;
        if (Math.Abs(src) < 1000)
        {
            result = src.ToString();
        }
        else
        {
            result = src.ToString().Substring(src.ToString().Length-3,3);
        }
        long nextParam = src / 1000;
        if (Math.Abs(nextParam) > 0)
        {
            result = ConvertInt(nextParam) + "," + result;
        }
        return result;
    }
}
