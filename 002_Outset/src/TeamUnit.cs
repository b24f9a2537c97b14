/*
 * Displays one teammate's entry in a team battle. Kill shows the weapon and dead icons, and Update
 * hides them again two seconds after the latest kill. OnKill switches the entry to its killed look
 * by hiding the skill and HP bar. SetHpPercent and CaskSkill pass values to the slider and the
 * cooldown controller.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 团队战中代表每个队友的单元
/// </summary>
public class TeamUnit : MonoBehaviour
{
    //队伍标记
    public Image teamIcon;
    //技能图标
    public Image skillIcon;
    //武器图标
    public Image weapon;
    //死亡角色图标
    public Image deadIcon;
    //角色血量比例
    public Slider progress;

    //团队战界面技能CD
    public CoolDownController cooldownController;

    public GameObject _skill;

    public Image _beKilled;
    float lastKillTime;
    Image deadUnitIcon;
    bool needShow;

    public void Init(int id, WeaponType type)
    {
        // Loads the same rifle icon whatever id and type are passed.
        string path = string.Format("Textures/Common/WeaponSign/icon_rifle");
        weapon.sprite = Resources.Load<Sprite>(path);

        _beKilled.gameObject.SetActive(false);
    }

    public void Awake()
    {
        // GetComponentInChildren also searches deadIcon itself, so this returns deadIcon's own
        // Image when it has one.
        deadUnitIcon = deadIcon.GetComponentInChildren<Image>();

        weapon.gameObject.SetActive(false);
        deadIcon.gameObject.SetActive(false);
    }
    /// <summary>
    /// 杀死怪物图标
    /// </summary>
    public void Kill(string tag)
    {
        // Kills tagged as unit_target show nothing.
        if (tag == Tags.unit_target)
            return;
        lastKillTime = Time.time;
        needShow = true;

        weapon.gameObject.SetActive(true);
        deadIcon.gameObject.SetActive(true);
    }
    /// <summary>
    /// 击杀玩法
    /// </summary>
    public void OnKill()
    {
        _skill.SetActive(false);
        progress.gameObject.SetActive(false);
        _beKilled.gameObject.SetActive(true);
    }


    public void CaskSkill(float cd)
    {
        cooldownController.ShowCoolDown(cd);
    }

    public void SetHpPercent(float value)
    {
        progress.value = value;
    }

    public void Dead()
    {
        deadUnitIcon.sprite = null;
    }

    public void Update()
    {
        if (needShow)
        {
            // Each new kill moves lastKillTime, so the two-second window restarts from the latest
            // kill.
            if (Time.time - lastKillTime > 2.0f)
            {
                weapon.gameObject.SetActive(false);
                deadIcon.gameObject.SetActive(false);
                needShow = false;
            }
        }
    }
}
