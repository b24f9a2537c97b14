using System;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;

/// <summary>
/// Pushes gift packs (promotion rows) at the moments their trigger columns name: login, entering
/// the prop page or the weapon pages, a battle the player is too weak for, leaving a part
/// upgrade short of gold or diamonds. A row pops with the chance istrigger, at most once per
/// triggercd seconds, and one gift at a time; cdtimer counts the open gift's seconds against its
/// countdown. It also keeps the unlimited-energy state (IsMaxEp), the VIP offer cooldown and the
/// network date (_dateTime, 1970-01-01 until received).
/// </summary>
public class PushgitManager : FrameWork.Singleton<PushgitManager>
{
    private const string KeyMaxEp = "PushgitManager_MaxEp";
    private const string KeyCdTimer = "PushgitManager_CdTimer";
    private const string KeyVipCd = "PushgitManager_VipCdEnd";
    private const string KeyLoginDay = "PushgitManager_LoginDay";
    private const string KeyShown = "PushgitManager_Shown_";

    public bool IsMaxEp;
    public bool IsHaveLibao;
    public int LibaoId = -1;
    public float cdtimer;
    public int winTime;
    public DateTime _dateTime = new DateTime(1970, 1, 1);

    public bool IsPopVip
    {
        get { return ToolUtil.getNowUtcSeconds() >= PlayerPrefs.GetInt(KeyVipCd, 0); }
    }

    public IEnumerator Init()
    {
        GameRoot.Instance.onUpdate += Update;
        yield break;
    }

    private void Update()
    {
        if (IsHaveLibao)
        {
            cdtimer += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Asks the network for today's date.
    /// </summary>
    public void InitPushTime()
    {
        NetTimeService.Instance.GetNetTime(time => _dateTime = DateTime.Parse(time));
    }

    /// <summary>
    /// Reads back what Write saved.
    /// </summary>
    public void Refash()
    {
        IsMaxEp = PlayerPrefs.GetInt(KeyMaxEp, 0) == 1;
        cdtimer = PlayerPrefs.GetFloat(KeyCdTimer, 0f);
    }

    /// <summary>
    /// Saves the unlimited-energy state (1 on) and the gift timer.
    /// </summary>
    public void Write(int maxEp, float timer)
    {
        PlayerPrefs.SetInt(KeyMaxEp, maxEp);
        PlayerPrefs.SetFloat(KeyCdTimer, timer);
    }

    public void NoHaveEp()
    {
        PageManager.Instance.PopPage(PageInfos.PopTiliPage);
    }

    /// <summary>
    /// Marks gift id as just shown and restarts the gift timer.
    /// </summary>
    public void SetTime(int id)
    {
        PlayerPrefs.SetInt(KeyShown + id, ToolUtil.getNowUtcSeconds());
        cdtimer = 0f;
    }

    public void CleverCD()
    {
        cdtimer = 0f;
    }

    /// <summary>
    /// No VIP offer pops for the given seconds.
    /// </summary>
    public void SetVipTimeCD(int seconds)
    {
        PlayerPrefs.SetInt(KeyVipCd, ToolUtil.getNowUtcSeconds() + seconds);
    }

    /// <summary>
    /// Reopens the gift that is still counting down.
    /// </summary>
    public void PopCalcLibao()
    {
        if (LibaoId != -1)
        {
            PageManager.Instance.PopPage("PackagePopPage", LibaoId, Vector3.zero, false);
        }
    }

    /// <summary>
    /// The login gift, once a day.
    /// </summary>
    public void FirstLogin()
    {
        int today = DateTime.Now.DayOfYear;
        if (PlayerPrefs.GetInt(KeyLoginDay, 0) != today && Push(pt => pt.login != 0))
        {
            PlayerPrefs.SetInt(KeyLoginDay, today);
        }
    }

    public void EnterPropPage()
    {
        Push(pt => pt.prop != 0);
    }

    public void OnEnterWeaponSystemPage(float weaponPower)
    {
        Push(pt => pt.weapon != 0);
    }

    /// <summary>
    /// A weapon gift for a battle the player is too weak for (powerGap above 0); true when one
    /// popped.
    /// </summary>
    public bool EnterBattle(float powerGap)
    {
        return powerGap > 0 && Push(pt => pt.weapon != 0);
    }

    /// <summary>
    /// A gift with at least the missing gold; true when one popped.
    /// </summary>
    public bool OnQuitpartUpGradeMoney(int needGold)
    {
        return Push(pt => pt.nomoney != 0 && pt.gold >= needGold);
    }

    /// <summary>
    /// A gift with at least the missing diamonds; true when one popped.
    /// </summary>
    public bool OnQuitpartUpGradeDimond(int needDiamond)
    {
        return Push(pt => pt.nomoney != 0 && pt.diamond >= needDiamond);
    }

    private bool Push(Predicate<promotion> trigger)
    {
        if (IsHaveLibao)
        {
            return false;
        }
        List<promotion> list = DAO<promotion>.GetAllInfos("promotion");
        if (list == null)
        {
            return false;
        }
        int now = ToolUtil.getNowUtcSeconds();
        foreach (promotion pt in list)
        {
            if (!trigger(pt) || now - PlayerPrefs.GetInt(KeyShown + pt.id, 0) < pt.triggercd
                || UnityEngine.Random.value >= pt.istrigger)
            {
                continue;
            }
            PageManager.Instance.PopPage("PackagePopPage", pt.id, Vector3.zero, false);
            SetTime(pt.id);
            return true;
        }
        return false;
    }
}
