/*
 * Shows a timed promotion pop-up for the promotion whose id comes first in Init's options. Init
 * filters WeaponInfo rows according to the promotion's weapon field, sorts them by fire and takes
 * the strongest. It then either closes at once because the player already owns that weapon or
 * activates one variant panel with the promotion id and weapon. Two coroutines drive the countdown
 * text and fill image from CloseTime and PushgitManager's cdtimer, and Close stops both and clears
 * PushgitManager's gift flags. CloseBtn collapses the panel into an icon state tracked by IsClose,
 * which ClickInfo or the OpenInfo event reverses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Outset;
using SDK;


public class PackagePopPage : PopPageBase
{
    public GameObject InfoObj;
    public Text time;
    public GameObject BigBg;
    /// <summary>
    /// True while the panel is collapsed: CloseBtn sets it, ClickInfo clears it, and a CloseBtn
    /// call while it is already true closes the page.
    /// </summary>
    bool IsClose = false;
    /// <summary>
    /// When true, OnCancleClick shows the confirmation tip instead of collapsing; Init overwrites
    /// it only when given exactly three options.
    /// </summary>
    bool TwiceSure= true; 
    promotion pt;
    WeaponInfo wi;
    /// <summary>
    /// Seconds taken from pt.countdown; when it is zero no countdown coroutine runs and collapsing
    /// via CloseBtn closes the page outright.
    /// </summary>
    private float CloseTime;
    public GameObject tubiao;
    public GameObject five;//五倍gold
    public GameObject One;//一倍gold
    public GameObject two_4;//两倍钻石两倍钻石
    public GameObject Six;//怒气
    public GameObject Seven;//无尽末日
    private float Opentime = 0.25f;
    public float MoveSpeed = 0.5f;

    public GameObject VipTaskObj;
    public GameObject DeleteVideo;
    public Image timeicon;
    public Text time2;
    public GameObject twicetip;//警告
    public GameObject GiftPop;

    private Vector3 V3 = new Vector3(-626, 480,0);//商人坐标
    public float MinScale = 0.25f;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Both handlers receive dispatches only between OnEnable and OnDisable; SetAsLastSibling
        // moves the page to the end of its parent's children.
        EventDispatcher.RegEvent("PackagePopPage_OpenInfo", new EventDispatcher.OnEvent(OpenInfo));
        EventDispatcher.RegEvent("PackagePopPage_ClosePageFunction", new EventDispatcher.OnEvent(ClosePageFunction));
        transform.SetAsLastSibling();
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("PackagePopPage_OpenInfo", new EventDispatcher.OnEvent(OpenInfo));
        EventDispatcher.UnRegEvent("PackagePopPage_ClosePageFunction", new EventDispatcher.OnEvent(ClosePageFunction));
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Dispatcher handler; ignores its arguments and returns null.
    /// </summary>
    object[] ClosePageFunction(bool hasCallback, object[] options)
    {
        Close();
        return null;
    }
    public override void Init(params object[] options)
    {
        // Options: [0] is the promotion id as an int, and [2] is a bool for TwiceSure; an empty
        // array skips all promotion setup.
        if (options.Length > 0)
        {
            int id = (int)options[0];
            pt = DAO<promotion>.GetById(id);
            CloseTime = (float)(pt.countdown);
            int GetWeapon = 0;
            List<WeaponInfo> infos = new List<WeaponInfo>();
            infos = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));
            List<PurchaseItem> purs = new List<PurchaseItem>();
            purs = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
            purs.RemoveAll(p => p.shop_type != 1);
            // Keeps only the first purs.Count weapons, where purs counts PurchaseItem rows with
            // shop_type 1; with 30 weapons and 12 such items, the first 12 remain. RemoveRange
            // needs purs.Count <= infos.Count.
            infos.RemoveRange(purs.Count, infos.Count - purs.Count);
            if (pt.weapon == 1)//岛主，开启岛屿可购买的武器
            {
                int chapterId = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
                infos.RemoveAll(p => { return DAO<PurchaseItem>.GetById(p.id).price_type == (int)PurchaseItemPriceType.RMB; });
                // id % 10000 / 1000 takes the thousands digit: 102522 % 10000 = 2522, / 1000 = 2,
                // so that item stays only when chapter 2 is the newest unlocked chapter.
                infos.RemoveAll(p => { return DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != chapterId; });
                infos.RemoveAll(p => { return p.s_type == 3 || p.s_type == 4; });
                infos.RemoveAll(p => p.id == 102522);//删除“蓝晶碎片礼包”
                infos.RemoveAll(p => p.id == 103024);//删除“随机宠物头饰随机”
            }
            else if (pt.weapon == 2)//今日推荐，隐藏已经获得的
            {
                // Drops weapons that IsLockPurchase reports as not locked while having an unlock
                // type other than NoType.
                infos.RemoveAll(p => { return !FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).islock && FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType; });
                infos.RemoveAll(p => p.id == 102322);//删除“幸运伯克炸弹”
                infos.RemoveAll(p => p.id == 103024);//删除“随机宠物头饰随机”
            }
            else if (pt.weapon != 0)
            {
                // Any other nonzero weapon value is itself a WeaponInfo id, so the list holds just
                // that one row.
                infos.Clear();
                infos.Add(DAO<WeaponInfo>.GetById(pt.weapon));
            }
            //火力排序
            for (int j = 0; j < infos.Count; j++)
            {
                // Bubble sort ascending by fire, so the highest-fire weapon ends up last and is
                // picked below; because of >= equal fire values are swapped too.
                for (int i = 0; i < infos.Count - j - 1; i++)
                {
                    if (infos[i].fire >= infos[i + 1].fire)
                    {
                        WeaponInfo temp = infos[i + 1];
                        infos[i + 1] = infos[i];
                        infos[i] = temp;
                    }
                }
            }
            // Promotion id 9 discards all the filtering above and always offers weapon 102322.
            if (id == 9)
            {
                infos.Clear();
                infos.Add(DAO<WeaponInfo>.GetById(102322));
            }

            if (infos.Count != 0)
            {
                // An empty list yields 0, which also makes wi a lookup of id 0.
                GetWeapon = infos[infos.Count - 1].id;
            }
            else
            {
                GetWeapon = 0;
            }

            bool closedOnInit = false;
            // Both branches apply the same rule: weapon 0 always shows the page, otherwise it
            // shows only if StorageManager has no WeaponData for the chosen weapon.
            if (options.Length > 1)
            {
                if (pt.weapon == 0)
                {
                    GetWeapon = 0;
                    gameObject.SetActive(true);
                }
                else
                {
                    WeaponData wd = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(GetWeapon);
                    if (wd != null)
                    {
                        closedOnInit = true;
                        // base.Close bypasses this class's Close, so the countdown coroutines and
                        // PushgitManager flags are left untouched; closedOnInit keeps the flags
                        // from being set below.
                        base.Close();
                    }
                    else
                        gameObject.SetActive(true);
                }
            }
            else
            {
                if (pt.weapon == 0)
                {
                    GetWeapon = 0;
                    gameObject.SetActive(true);
                }
                else
                {
                    WeaponData wd = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(GetWeapon);
                    if (wd != null)
                    {
                        closedOnInit = true;
                        base.Close();
                    }
                    else
                        gameObject.SetActive(true);
                }
            }
            // Runs whenever the page stayed inactive, including after the base.Close path above.
            if (!gameObject.activeSelf)
                FrameWork.Singleton<PushgitManager>.Instance.CleverCD();
            wi = DAO<WeaponInfo>.GetById(GetWeapon);
            #region 礼包新界面
            // Promotion ids 1, 5, 6 and 8 each show their own panel and every other id falls to
            // two_4; Six is null-checked, while One, five, two_4 and Seven must be assigned.
            if (id == 1)//大岛主礼包
            {
                if (Six != null)
                {
                    Six.SetActive(false);
                }
                One.SetActive(true);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(false);
                One.GetComponent<Packagelweight>().Init(new object[] { id, GetWeapon});
            }
            else if (id == 5)//武器商人礼包
            {
                if (Six != null)
                {
                    Six.SetActive(false);
                }
                One.SetActive(false);
                five.SetActive(true);
                two_4.SetActive(false);
                Seven.SetActive(false);
                five.GetComponent<Packagelweight>().Init(new object[] { id, GetWeapon});
            }
            else if (id == 6)//主角怒气
            {
                if (Six != null)
                {
                    Six.SetActive(true);
                    Six.GetComponent<Packagelweight>().Init(new object[] { id, GetWeapon });
                }

                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(false);
            }
            else if (id == 8)//无尽末日
            {
                if (Six != null)
                {
                    Six.SetActive(false);
                }

                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(true);
                Seven.GetComponent<Packagelweight>().Init(new object[] { id, GetWeapon });
            }
            else//两倍钻石 两倍金币
            {
                if (Six != null)
                {
                    Six.SetActive(false);
                }

                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(true);
                Seven.SetActive(false);
                two_4.GetComponent<Packagelweight>().Init(new object[] { id, GetWeapon });
            }

            #endregion
            // Marks a gift as showing only for countdown promotions that stayed open; Close resets
            // these to false and -1.
            if (pt.countdown != 0 && !closedOnInit)
            {
                FrameWork.Singleton<PushgitManager>.Instance.IsHaveLibao = true;
                FrameWork.Singleton<PushgitManager>.Instance.LibaoId = id;
            }
        }
        // Started by name so that Close can stop them with StopCoroutine by the same string.
        if (CloseTime > 0)
        {
            StartCoroutine("ChangeTime");
            StartCoroutine("ChangePro");
        }
        if (options.Length == 3)
        {
            TwiceSure = (bool)options[2];
        }
        // Reports the promotion name through the SDK's gaManager; this reads pt even when no
        // options were passed.
        SniperSDKMgr.GetInstance().gaManager.GiftShow(pt.name);
    }

    public void RefreshUI()
    {

        // Returns early when the promotion grants nothing; otherwise it only reads the current
        // localization value.
        if (pt.gold == 0 && pt.diamond == 0 && pt.weapon == 0 && pt.prop == 0)
        {
            return;
        }
        var lan = Outset.Localization.Instance._curl;
    }

    /// <summary>
    /// 点击任意处关闭界面
    /// </summary>
    public void CloseBtn()
    {
        if (!IsClose)
        {
            // The Animator is removed on first collapse and ClickInfo never re-adds it, so later
            // transitions rely on the DOTween tweens alone.
            Destroy(InfoObj.GetComponent<Animator>());
            IsClose = true;
            BigBg.SetActive(false);
            twicetip.gameObject.SetActive(false);
            GiftPop.gameObject.SetActive(true);
            // A zero-duration scale still fires OnComplete, which closes the page when there is no
            // countdown and shows tubiao.
            InfoObj.transform.DOScale(0, 0).OnComplete(() =>
            {
                if (CloseTime == 0)
                {
                    Close();
                }
                tubiao.SetActive(true);

            });
            // Moves InfoObj to the page's own position with zero duration, so ClickInfo's local
            // move back to zero restores it.
            InfoObj.transform.DOMove(transform.position, 0, false);
        }
        else
        {
            Close();
        }

    }

    IEnumerator ChangeTime()
    {
        // The loop runs CloseTime + 1 times (CloseTime 10 gives 11 iterations), waiting 1 second
        // while time remains and 0.1 seconds once it reaches zero, then closes.
        float i = CloseTime + 1;
        time.gameObject.SetActive(true);
        int j = 0;
        float k = i;
        for (j = 0; j < k; j++)
        {
            // The remaining time comes from PushgitManager's shared cdtimer, not from the loop
            // counter, so the text follows that timer.
            i = CloseTime - FrameWork.Singleton<PushgitManager>.Instance.cdtimer;
            time.text = i.ToString() + "s";
            time2.text = i.ToString() + "s";
            if (i <= 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
                yield return new WaitForSeconds(1);
        }
        Close();
        yield return null;
    }

    IEnumerator ChangePro()
    {
        float i = CloseTime;
        var maxtime = i;
        while (true)
        {
            // fillAmount falls from 1 by Time.deltaTime each frame; the loop never ends on its own
            // and is stopped only by Close. Init starts it only when CloseTime > 0, so there is no
            // division by zero.
            timeicon.fillAmount = i / maxtime;
            i = i - Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
    }

    public override void Close()
    {
        // Stops both countdowns and clears the gift flags before the base close, unlike the
        // base.Close calls in Init.
        StopCoroutine("ChangeTime");
        StopCoroutine("ChangePro");
        FrameWork.Singleton<PushgitManager>.Instance.IsHaveLibao = false;
        FrameWork.Singleton<PushgitManager>.Instance.LibaoId = -1;
        base.Close();
    }

    public void ClickInfo()
    {
        // Only acts when collapsed; it scales InfoObj back to 1 and moves it to local zero over
        // MoveSpeed seconds.
        if (IsClose)
        {
            BigBg.SetActive(true);
            tubiao.SetActive(false);
            time.gameObject.SetActive(true);
            IsClose = false;
            InfoObj.transform.DOScale(1, MoveSpeed);
            InfoObj.transform.DOLocalMove(Vector3.zero, MoveSpeed, false);
        }
    }

    /// <summary>
    /// 点击X号
    /// </summary>
    public void OnCancleClick()
    {
        // With TwiceSure, the X button swaps GiftPop for the confirmation tip; NotSure swaps them
        // back.
        if (TwiceSure)
        {
            GiftPop.gameObject.SetActive(false);
            twicetip.gameObject.SetActive(true);
        }
        else
            CloseBtn();

    }

    /// <summary>
    /// Dispatcher handler that forwards to ClickInfo and returns null.
    /// </summary>
    object[] OpenInfo(bool hasCallback, object[] options)
    {
        ClickInfo();
        return null;
    }
    /// <summary>
    /// 确定
    /// </summary>
    public void NotSure()
    {
        Debug.Log("NotSure");
        // Hides the tip and restores GiftPop without closing or collapsing the page.
        twicetip.gameObject.SetActive(false);
        GiftPop.gameObject.SetActive(true);
    }
}
