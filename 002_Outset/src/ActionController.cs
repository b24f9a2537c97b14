using System.Collections.Generic;
using Outset;
using UnityEngine;

/// <summary>
/// A unit in the battle (player or bot): the pawn with its body points, animation and ragdoll
/// agents, skills and outline looks. Hits go on to the unit's AIAgent, which decides what they do.
/// </summary>
public class ActionController : Pawn
{
    public Transform _head;
    public Transform _back;
    public Transform _hand;
    public Transform _leftHand;
    public Transform _spine;
    public Transform Chest;
    public SkinnedMeshRenderer skm;

    [System.NonSerialized]
    public AniAgent _aniAgent;
    [System.NonSerialized]
    public RagdollAgent _ragdollAgent;

    // The unit's skills by skill id, taken from its config data.
    public Dictionary<int, EquipSkill> SkillMap = new Dictionary<int, EquipSkill>();

    [System.NonSerialized]
    public float LastKillTime = -1000f;
    [System.NonSerialized]
    public bool lastisheadshoot;

    // Outline (x-ray) and colour look of the unit, applied to its renderers' materials.
    private int _xray;
    private int _blurColor;

    protected override void Awake()
    {
        base.Awake();
        _aiAgent = GetComponent<AIAgent>();
        if (_aiAgent != null && _aiAgent._acOwner == null)
        {
            _aiAgent._acOwner = this;
        }
        _aniAgent = GetComponentInChildren<AniAgent>();
        if (_aniAgent != null)
        {
            _aniAgent.Init(this);
        }
        _ragdollAgent = GetComponentInChildren<RagdollAgent>();
        _uiAgent = GetComponentInChildren<UIAgent>();
        if (skm == null)
        {
            skm = GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    public override void InitWithData(ActorData data)
    {
        base.InitWithData(data);
        SkillMap.Clear();
        if (data.skills != null)
        {
            for (int i = 0; i < data.skills.Count; i++)
            {
                SkillMap[data.skills[i].skillId] = data.skills[i];
            }
        }
    }

    public override void Spawn()
    {
        base.Spawn();
        if (_aiAgent != null)
        {
            _aiAgent.Born();
        }
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (_aiAgent != null)
        {
            _aiAgent.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        }
        else
        {
            base.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        }
    }

    public override Transform HoldPoints(WeaponHoldType type)
    {
        return type == WeaponHoldType.LeftHand ? _leftHand : _hand;
    }

    /// <summary>
    /// Adds picked-up charges of a skill; a skill the unit did not carry joins its list with no
    /// starting stock.
    /// </summary>
    public void PickedUpSkill(int skillId, int count)
    {
        EquipSkill skill;
        if (!SkillMap.TryGetValue(skillId, out skill))
        {
            skill = new EquipSkill(0, skillId, 0, 0);
            SkillMap.Add(skillId, skill);
            if (ConfigData != null)
            {
                if (ConfigData.skills == null)
                {
                    ConfigData.skills = new List<EquipSkill>();
                }
                ConfigData.skills.Add(skill);
            }
        }
        for (int i = 0; i < count; i++)
        {
            skill.Pick();
        }
        if (_aiAgent != null && _aiAgent.IsLocalPlayer && PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.UpdateItems(skill, ItemOpType.Pickup);
        }
    }

    // Loads material <path><number> from Resources onto every skinned renderer.
    public void SetMaterial(string path, int number)
    {
        Material mat = Resources.Load(path + number) as Material;
        if (mat == null)
        {
            return;
        }
        foreach (SkinnedMeshRenderer r in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            r.material = mat;
        }
    }

    // Picks one of the materials <path>1 .. <path><number> at random.
    public void RandomMaterial(string path, int number)
    {
        if (number <= 0)
        {
            return;
        }
        SetMaterial(path, Random.Range(1, number + 1));
    }

    public void SelfXray(int on)
    {
        _xray = on;
        SetLook();
    }

    public void SelfBlurEffect(int color)
    {
        _blurColor = color;
        SetLook();
    }

    // The second step of the colour look, started some seconds after the spawn.
    public void WaitScendLater(int color)
    {
        if (IsAlived)
        {
            _blurColor = color;
            SetLook();
        }
    }

    public void DeadCancleOutline()
    {
        _xray = 0;
        _blurColor = 0;
        SetLook();
    }

    private void SetLook()
    {
        foreach (SkinnedMeshRenderer r in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            r.material.SetFloat("_Xray", _xray);
            r.material.SetFloat("_OutlineColor", _blurColor);
        }
    }
}
