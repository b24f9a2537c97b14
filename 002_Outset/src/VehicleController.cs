using Outset;
using UnityEngine;

/// <summary>
/// A vehicle as a unit that can be shot: hit points from its vehicle row and level, a crash
/// look and sound when destroyed, and the kill reported to the level goals.
/// </summary>
public class VehicleController : Pawn
{
    public GameObject normalMesh;
    public GameObject crashMesh;
    public GameObject crashEffect;
    public GameObject BombEffect;
    public AudioClip crashAudio;

    [System.NonSerialized]
    public Vehicle vehicle;
    protected VehicleMoveAgent _moveAgent;
    protected VehicleInfo _info;

    protected override void Awake()
    {
        base.Awake();
        _aiAgent = GetComponent<AIAgent>();
        vehicle = GetComponent<Vehicle>();
        _moveAgent = GetComponent<VehicleMoveAgent>();
        _uiAgent = GetComponentInChildren<UIAgent>();
    }

    /// <summary>
    /// Hit points are those of the vehicle's attribute row at its level times its health factor.
    /// </summary>
    public void InitWithData(ActorData data, VehicleInfo info, int level)
    {
        _info = info;
        VehicleBase vb = DAO<VehicleBase>.GetById(info.iAttrType);
        if (vb != null)
        {
            data.hp = Mathf.Max(1, (int)((vb.iBaseHP + vb.iGrowHP * (level - 1)) * (info.fHealthFactor > 0 ? info.fHealthFactor : 1f)));
            data.armor = vb.iBaseArmor + vb.iGrowArmor * level;
            data.speed = vb.fBaseSpeed + vb.fGrowSpeed * level;
        }
        data.dbid = info.id;
        data.name = info.szDisplayName;
        data.level = level;
        data.tag = info.iTag;
        data.rewardScoreFactor = info.fRewardScoreFactor;
        InitWithData(data);
    }

    // Its hit-point panel goes on the battle UI, as a bot's does.
    public override void Spawn()
    {
        base.Spawn();
        _uiAgent.CanvasTransfrom = PVEUIManager.Instance.GetComponent<RectTransform>();
        _uiAgent.Init(this);
        if (vehicle != null)
        {
            vehicle.Born();
        }
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (!IsAlived)
        {
            return;
        }
        ShowHPBar();
        base.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        if (!IsAlived)
        {
            Despawn();
            TaskEventData data = new TaskEventData();
            data.victim = this;
            FrameWork.Singleton<TaskManager>.Instance.OnKill(data);
        }
    }

    // The plain wreck: passengers get off, the crash look and sound play, then it goes away.
    public override void OnDead()
    {
        if (_moveAgent != null)
        {
            _moveAgent.Disable();
        }
        if (vehicle != null)
        {
            vehicle.LeaveAllPassengers();
        }
        if (normalMesh != null && crashMesh != null)
        {
            normalMesh.SetActive(false);
            crashMesh.SetActive(true);
        }
        if (crashEffect != null)
        {
            crashEffect.SetActive(true);
        }
        PlayCrashAudio();
        HideHPBar();
        Invoke("Disapear", 4f);
    }

    public void PlayCrashAudio()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && crashAudio != null)
        {
            source.PlayOneShot(crashAudio);
        }
    }

    // Keeps the hit-point bar with the vehicle.
    protected virtual void LateUpdate()
    {
    }

    protected void Disapear()
    {
        gameObject.SetActive(false);
    }
}
