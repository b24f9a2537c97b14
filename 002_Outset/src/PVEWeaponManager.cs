using System;
using System.Collections.Generic;
using ACT;
using Outset;
using UnityEngine;

/// <summary>
/// The weapons and skills of a unit: the master and second gun in hand (WeaponChangeState 1 is
/// the master), the grab weapon, and the skill routines cast by id or by type.
/// </summary>
public class PVEWeaponManager : MonoBehaviour
{
    public enum SkillPhase
    {
        Pre_Launch,
        Launching,
        Post_Launch,
    }

    public HWeapon MasterWeapon;
    public HWeapon SecondWeapon;
    public HWeapon ThirdWeapon;
    public int WeaponChangeState = 1;
    public SkillPhase Phase = SkillPhase.Pre_Launch;
    public List<HSkillRoutine> SkillList = new List<HSkillRoutine>();
    public List<HSkillRoutine> WeaponSkills = new List<HSkillRoutine>();

    private ActionController _owner;
    private Transform _hand;
    private Transform _secondHand;
    private Transform _back;

    // The mount points: the gun hand, then (player) the other hand and the back.
    public void Init(ActionController owner, Transform hand, Transform secondHand = null, Transform back = null)
    {
        _owner = owner;
        _hand = hand;
        _secondHand = secondHand;
        _back = back != null ? back : secondHand;
    }

    public HWeapon CurrentWeapon()
    {
        return WeaponChangeState == 1 ? MasterWeapon : SecondWeapon;
    }

    public void EnableMaster()
    {
        WeaponChangeState = 1;
        if (SecondWeapon != null)
        {
            SecondWeapon.PutdownWeapon();
        }
        if (MasterWeapon != null)
        {
            MasterWeapon.EquipWeapon();
        }
    }

    // The weapon goes to the gun hand, or to the other hand when asked.
    public void SwitchHand(bool rightHand)
    {
        Transform mount = rightHand || _secondHand == null ? _hand : _secondHand;
        if (MasterWeapon != null && mount != null)
        {
            MasterWeapon.transform.SetParent(mount, false);
        }
    }

    /// <summary>
    /// Makes the master weapon of a bot from its weapon row.
    /// </summary>
    public HWeapon CreateWeapon(int id)
    {
        WeaponInfo info = DAO<WeaponInfo>.GetById(id);
        if (info == null)
        {
            return null;
        }
        MasterWeapon = MakeWeapon(info, 0, null, _hand);
        return MasterWeapon;
    }

    /// <summary>
    /// Makes the player's master weapon from his weapon data and hands it to the callback.
    /// </summary>
    public void CreateWeaponByDetail(WeaponData data, Action<HWeapon> callback)
    {
        MasterWeapon = MakeWeapon(data.weaponInfo, 0, data, _hand);
        if (callback != null)
        {
            callback(MasterWeapon);
        }
    }

    // Loads the weapon's fight prefab; without one, a gun of the weapon's kind is built.
    private HWeapon MakeWeapon(WeaponInfo info, int level, WeaponData data, Transform mount)
    {
        UnityEngine.Object prefab = ResManager.GetInstance().Load(Constant.Path_Weapon + info.prefab_name);
        GameObject go = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject(info.prefab_name);
        HWeapon weapon = go.GetComponentInChildren<HWeapon>();
        if (weapon == null)
        {
            switch ((WeaponType)info.type)
            {
                case WeaponType.Shotgun:
                    weapon = go.AddComponent<HWeapon_ShotGun>();
                    break;
                // Rifles and machine guns aim as the sniper rifle does: the view sways and follows drags.
                default:
                    weapon = go.AddComponent<Weapon_Snipe>();
                    break;
            }
            // What the prefab would have brought: the recoil settings and the weapon's animator.
            HWeaponBase wb = (HWeaponBase)weapon;
            wb._crossAndKickInfo = new CrossAndKickInfo();
            wb._WeaponAniator = go.AddComponent<Animator>();
        }
        if (mount != null)
        {
            go.transform.SetParent(mount, false);
        }
        weapon.Init(_owner, this);
        weapon.InitWeaponData(info, level, data);
        return weapon;
    }

    // A faster reload for a higher factor: 1.2 reloads in 1/1.2 of the time.
    public void SetPlayerAndLansWeaponParam(float reloadSpeedFactor)
    {
        if (MasterWeapon != null && reloadSpeedFactor > 0)
        {
            MasterWeapon.SetReloadSpeedFactor(reloadSpeedFactor);
        }
    }

    /// <summary>
    /// Makes the player's skill routines; a skill bound to a weapon also makes the grab weapon.
    /// </summary>
    public void InitPlayerSkill(List<SkillBase> skills, float power, float cdFactor)
    {
        SkillList.Clear();
        WeaponSkills.Clear();
        foreach (SkillBase sk in skills)
        {
            if (sk == null)
            {
                continue;
            }
            HSkillRoutine routine = MakeSkill(sk, power, cdFactor);
            SkillList.Add(routine);
            if (sk.weaponId != 0)
            {
                WeaponSkills.Add(routine);
                WeaponInfo info = DAO<WeaponInfo>.GetById(sk.weaponId);
                if (info != null && ThirdWeapon == null)
                {
                    ThirdWeapon = MakeWeapon(info, 0, null, _secondHand != null ? _secondHand : _hand);
                    ThirdWeapon.gameObject.SetActive(false);
                }
            }
        }
    }

    public void InitBotSkill(List<EquipSkill> skills, float power)
    {
        SkillList.Clear();
        foreach (EquipSkill es in skills)
        {
            SkillBase sk = DAO<SkillBase>.GetById(es.skillId);
            if (sk != null)
            {
                SkillList.Add(MakeSkill(sk, power, 0f));
            }
        }
    }

    private HSkillRoutine MakeSkill(SkillBase sk, float power, float cdFactor)
    {
        UnityEngine.Object prefab = string.IsNullOrEmpty(sk.szPrefab) ? null : ResManager.GetInstance().Load(sk.szPrefab);
        GameObject go = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject("Skill_" + sk.id);
        go.transform.SetParent(transform, false);
        HSkillRoutine routine = go.GetComponent<HSkillRoutine>();
        if (routine == null)
        {
            routine = go.AddComponent<HSkillRoutine>();
        }
        routine.Init(_owner._aiAgent, sk, power, cdFactor);
        return routine;
    }

    private HSkillRoutine FindSkill(Predicate<HSkillRoutine> match)
    {
        return SkillList.Find(match);
    }

    public bool CanUseSkillById(int id)
    {
        HSkillRoutine skill = FindSkill(s => s._id == id);
        return skill != null && skill.CanUse();
    }

    public bool CanUseSkillByType(int type)
    {
        HSkillRoutine skill = FindSkill(s => s._skillType == type);
        return skill != null && skill.CanUse();
    }

    /// <summary>
    /// Casts the skill and, for the player, shows its cool-down.
    /// </summary>
    public void UseSkillById(int id, GameObject target)
    {
        HSkillRoutine skill = FindSkill(s => s._id == id);
        if (skill != null && skill.CanUse())
        {
            Cast(skill, target);
        }
    }

    // Casts the first usable skill of the type; returns how long it lasts, 0 when none was cast.
    public float UseSkillByType(int type, GameObject target)
    {
        HSkillRoutine skill = FindSkill(s => s._skillType == type && s.CanUse());
        if (skill == null)
        {
            return 0f;
        }
        Cast(skill, target);
        return skill.Duration;
    }

    private void Cast(HSkillRoutine skill, GameObject target)
    {
        skill.Cast(target);
        if (_owner._aiAgent != null && _owner._aiAgent.IsLocalPlayer && PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.ShowCoolDown(skill._id, skill.CoolDown);
        }
    }
}
