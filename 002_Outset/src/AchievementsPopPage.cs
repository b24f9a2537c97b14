/*
 * Turns the loose Init options into gold, gem, weapon and prop counts and then shows only the rows
 * whose value is above zero. The type of the first option decides how the rest are read. An event
 * registered in OnAwake and removed in OnDestroy can add the "no more ads" row after Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Reward pop-up (prefabs "AchievementsPopPage" and "NewAchievementsPopPage"): shows what was just
/// received. Init takes one of
/// (int gem); (int gold, int gem); (Recharge, bool); (true, int gem, int gold, int weaponId);
/// (false, n1, n2, n3, n4) for the counts of items 200001..200004.
/// </summary>
public class AchievementsPopPage : PopPageBase
{
    public GameObject goldObj;
    public Text goldText;
    public GameObject gemObj;
    public Text gemText;
    public GameObject weaponObj;
    public Image weaponIcon;
    public GameObject[] propObjs;
    public Text[] propTexts;
    public GameObject deleteVideoObj;

    public override void OnAwake()
    {
        base.OnAwake();
        // Must stay paired with the UnRegEvent in OnDestroy so the dispatcher does not keep a
        // handler for a destroyed page.
        EventDispatcher.RegEvent("AchievementsPopPage_ShowDeleteVideoAward", ShowDeleteVideoAward);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventDispatcher.UnRegEvent("AchievementsPopPage_ShowDeleteVideoAward", ShowDeleteVideoAward);
    }

    public override void Init(params object[] options)
    {
        base.Init(options);
        int gold = 0;
        int gem = 0;
        int weaponId = 0;
        // An empty array means every prop row is hidden when no props are passed.
        int[] props = new int[0];
        // The order of these checks matters. A true bool has to be tested before the general bool
        // case, and plain ints come last. Example: (50, 10) gives 50 gold and 10 gems, while (10)
        // alone gives 10 gems.
        if (options[0] is Recharge)
        {
            Recharge re = (Recharge)options[0];
            gold = re.gold;
            gem = re.diamond;
        }
        else if (options[0] is bool && (bool)options[0])
        {
            gem = Convert.ToInt32(options[1]);
            gold = Convert.ToInt32(options[2]);
            weaponId = Convert.ToInt32(options[3]);
        }
        else if (options[0] is bool)
        {
            // Example: (false, 2, 0, 1, 3) gives props [2, 0, 1, 3], so the second prop row stays
            // hidden.
            props = new int[options.Length - 1];
            for (int i = 0; i < props.Length; i++)
            {
                props[i] = Convert.ToInt32(options[i + 1]);
            }
        }
        else if (options.Length >= 2)
        {
            gold = Convert.ToInt32(options[0]);
            gem = Convert.ToInt32(options[1]);
        }
        else
        {
            gem = Convert.ToInt32(options[0]);
        }

        goldObj.SetActive(gold > 0);
        goldText.text = gold.ToString();
        gemObj.SetActive(gem > 0);
        gemText.text = gem.ToString();
        weaponObj.SetActive(weaponId > 0);
        if (weaponId > 0)
        {
            weaponIcon.sprite = ResUtil.GetWeaponSmallIconById(weaponId);
        }
        for (int i = 0; i < propObjs.Length; i++)
        {
            // Rows beyond the props passed are hidden, and props beyond the number of rows are
            // never shown.
            bool has = i < props.Length && props[i] > 0;
            propObjs[i].SetActive(has);
            if (has)
            {
                propTexts[i].text = props[i].ToString();
            }
        }
        // Hidden on every Init; only the ShowDeleteVideoAward event turns it on.
        deleteVideoObj.SetActive(false);
    }

    /// <summary>
    /// Adds "no more ads" to the rewards shown.
    /// </summary>
    object[] ShowDeleteVideoAward(bool hasCallback, object[] options)
    {
        // The arguments are ignored and null is returned to the dispatcher.
        deleteVideoObj.SetActive(true);
        return null;
    }

    public void OnClickClose()
    {
        Close();
    }
}
