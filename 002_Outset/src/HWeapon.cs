/*
 * Keeps one unit's gun state: magazine, reserve, reload countdown and fire timing. Init links the
 * owner, weapon manager, effect component and aimer, and InitWeaponData loads the stats; Update
 * does nothing until Init has set an owner. Each frame the reload countdown advances first. Then,
 * while firing, TryToShotTheTarget runs: OnPreFire checks reload, ammo and delay, each ray goes
 * through the aimer and a raycast, OnHit sends it to a unit, a bunker or a miss, and OnPostFire
 * spends the round. Reload, UpdateReload and FastReload move rounds between the reserve and the
 * magazine.
 */
using System;
using Outset;
using Outset.Message;
using UnityEngine;

/// <summary>
/// A gun in a unit's hands: it keeps the magazine and reserve, reloads, and fires rays from its
/// aimer; a ray that meets a unit's hit collider hurts that unit by the body part hit.
/// </summary>
public class HWeapon : MonoBehaviour
{
    public Transform _port;
    /// <summary>
    /// Mask for both raycasts, in OnRayCastHit and GetCurAimed; ~0 sets every bit, so by default
    /// every layer can be hit.
    /// </summary>
    public int _layermask = ~0;
    public float crosshairStroke;

    [NonSerialized]
    public WeaponInfo WeaponInfo;
    [NonSerialized]
    public WeaponData Detail;
    [NonSerialized]
    public WeaponType _type;
    [NonSerialized]
    public int CurrAmmoTotal;
    [NonSerialized]
    public int _ammoPerCharge;
    [NonSerialized]
    public bool _NotReduceAmmo;
    [NonSerialized]
    public bool _ReloadInterrupt;
    [NonSerialized]
    public WeaponBulletType _WeaponBulletType;
    [NonSerialized]
    public float armorburstingradius;
    [NonSerialized]
    public float armorburstingDamge;
    [NonSerialized]
    public float WeaponManagerDamage;
    [NonSerialized]
    public int BulletSkillID;
    [NonSerialized]
    public Vector3 HitPoint;
    [NonSerialized]
    public Vector3 Origin;
    [NonSerialized]
    public Vector3 Direction;
    [NonSerialized]
    public bool CanShowMove;
    [NonSerialized]
    public WeaponEffect _weaponEffect;

    protected Pawn _owner;
    protected PVEWeaponManager _manager;
    protected AttackInfo _attackInfo = new AttackInfo();
    protected Aimer _aimer;
    [NonSerialized]
    public float _fireRate = 1f;
    protected float _fireDelay = 1f;
    [NonSerialized]
    public float _reloadTime = 2f;
    protected float _currReloadTime;
    /// <summary>
    /// Starts far in the past so the first OnPreFire passes the delay check at once.
    /// </summary>
    protected float _lastShootTime = -1000f;
    protected float _BoltTime;
    /// <summary>
    /// Rays per shot; each ray rolls its own crit, but OnPostFire spends one round for the whole
    /// shot.
    /// </summary>
    protected int _bullPerShot = 1;
    protected int _brustNum;
    protected int _currAmmo;
    protected bool _isFiring;
    protected bool _isReloading;
    protected bool _isPlayShellSound;
    /// <summary>
    /// Set by StartFire even when reloading or empty; StopFire(false) keeps it and StopFire()
    /// clears it.
    /// </summary>
    protected bool _isWantFire;
    protected bool isPre;
    protected Pawn finalpawn;
    protected GameObject _targetObject;
    protected Vector3 _botAimPoint;
    /// <summary>
    /// Chance in 0..1 that a shooter without an AIPlayerBase agent gets to raycast at all.
    /// </summary>
    protected float _botHitPercent = 1f;

    public int CurrAmmo
    {
        get { return _currAmmo; }
        set { _currAmmo = value; }
    }

    public float CurrReloadTime
    {
        get { return _currReloadTime; }
    }

    public float FireDelay
    {
        get { return _fireDelay; }
    }

    public bool IsFiring
    {
        get { return _isFiring; }
    }

    public bool IsReloading
    {
        get { return _isReloading; }
    }

    // The player aims while he stands out of cover.
    public bool IsAiming
    {
        get
        {
            // Without an owner, or with an agent that is not an AIPlayerBase, IsAiming is false.
            AIPlayerBase player = _owner != null ? _owner._aiAgent as AIPlayerBase : null;
            return player != null && player.IsStanded();
        }
    }

    /// <summary>
    /// Must run before Update acts, because Update returns while _owner is null.
    /// </summary>
    public virtual void Init(Pawn owner, PVEWeaponManager manager)
    {
        _owner = owner;
        _manager = manager;
        _weaponEffect = GetComponent<WeaponEffect>();
        // Reuses an existing WeaponEffect or adds one, so _weaponEffect is set after Init.
        if (_weaponEffect == null)
        {
            _weaponEffect = gameObject.AddComponent<WeaponEffect>();
        }
        if (_port == null)
        {
            _port = transform;
        }
        // The local player gets a PlayerAimer and everyone else the base Aimer; OnChecktHit and
        // GetCurAimed read rays from it.
        if (owner._aiAgent != null && owner._aiAgent.IsLocalPlayer)
        {
            _aimer = new PlayerAimer(this);
        }
        else
        {
            _aimer = new Aimer(this);
        }
    }

    /// <summary>
    /// Takes the weapon's values at the given upgrade level: damage, magazine, reserve (the
    /// magazine times talclip_factor), reload time and fire rate.
    /// </summary>
    public virtual void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        WeaponInfo = info;
        Detail = data;
        _type = (WeaponType)info.type;
        // Stats grow linearly with level: hurt 10, hurt_growth 2, level 3 gives damage 16.
        _attackInfo.damage = info.hurt + info.hurt_growth * level;
        _attackInfo.crit = info.crit + info.crit_growth * level;
        // For example clip 6, clip_growth 0.5, level 3 gives 7.5, truncated to 7.
        _ammoPerCharge = Mathf.Max(1, (int)(info.clip + info.clip_growth * level));
        _currAmmo = _ammoPerCharge;
        // Reserve is the magazine times a factor of at least 1: 7 × 2.5 = 17.5, truncated to 17.
        CurrAmmoTotal = (int)(_ammoPerCharge * Mathf.Max(1f, info.talclip_factor));
        _reloadTime = Mathf.Max(0.1f, info.reload_time + info.reload_growth * level);
        _fireRate = info.fire_speed + info.fire_speed_growth * level;
        // fire_speed 4 gives a 0.25 s delay; a zero or negative rate falls back to a 1 s delay.
        _fireDelay = _fireRate > 0 ? 1f / _fireRate : 1f;
        _bullPerShot = Mathf.Max(1, info.buts_per_fire);
        WeaponManagerDamage = _attackInfo.damage;
    }

    // A factor above 1 shortens the reload: 1.2 reloads in 1/1.2 of the time.
    public void SetReloadSpeedFactor(float factor)
    {
        // Divides the current value, so repeated calls compound (2 s / 1.2 / 1.2 ≈ 1.39 s) until
        // InitWeaponData resets it.
        _reloadTime /= factor;
    }

    // Called by the weapon manager when the weapon is taken in hand or put away.
    public void EquipWeapon()
    {
        gameObject.SetActive(true);
        enabled = true;
        OnEquipWeapon();
    }

    public void PutdownWeapon()
    {
        // Firing stops before the object is hidden, so the gun does not resume shooting when it is
        // equipped again.
        StopFire();
        OnPutdownWeapon();
        gameObject.SetActive(false);
    }

    protected virtual void OnEquipWeapon()
    {
        if (_weaponEffect != null)
        {
            _weaponEffect.PlayTakeUpSound();
        }
    }

    protected virtual void OnPutdownWeapon()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    void Update()
    {
        if (_owner == null)
        {
            return;
        }
        // The reload advances before the fire step within the same frame.
        UpdateReload();
        OnUpdateWeapon();
    }

    protected virtual void OnUpdateWeapon()
    {
        if (_isFiring && _owner.IsAlived)
        {
            TryToShotTheTarget();
        }
    }

    private void UpdateReload()
    {
        if (!_isReloading)
        {
            return;
        }
        if (_ReloadInterrupt)
        {
            return;
        }
        // Counts down with scaled time, so the reload pauses at time scale 0, while a player's
        // fire delay uses real time.
        _currReloadTime -= Time.deltaTime;
        if (_currReloadTime <= 0f)
        {
            // Magazine 7, current 2, reserve 3: need = min(5, 3) = 3, leaving 5 in the magazine
            // and 0 in reserve.
            int need = Mathf.Min(_ammoPerCharge - _currAmmo, CurrAmmoTotal);
            _currAmmo += need;
            CurrAmmoTotal -= need;
            _currReloadTime = 0f;
            _isReloading = false;
            _owner._aiAgent.OnReloadOver(this);
        }
    }

    public virtual bool Reload()
    {
        // Refused while already reloading, with no reserve, or with a full magazine.
        if (_isReloading || CurrAmmoTotal <= 0 || _currAmmo >= _ammoPerCharge)
        {
            return false;
        }
        // StopFire() also clears the fire intent, so firing does not resume by itself after the
        // reload.
        StopFire();
        _isReloading = true;
        _ReloadInterrupt = false;
        _currReloadTime = _reloadTime;
        _owner._aiAgent.OnReloadStart(this);
        return true;
    }

    // Ends a reload at once with a full magazine.
    public void FastReload()
    {
        // Fills the magazine without taking rounds from CurrAmmoTotal and without calling
        // OnReloadOver.
        _currAmmo = _ammoPerCharge;
        _isReloading = false;
        _ReloadInterrupt = false;
        _currReloadTime = 0f;
        AIPlayerBase player = _owner._aiAgent as AIPlayerBase;
        if (player != null)
        {
            player.OnFireAmmo(_currAmmo, CurrAmmoTotal);
        }
    }

    // Resumes the reloads that a grab interrupted.
    protected void RecoveyReload()
    {
        if (_manager == null)
        {
            return;
        }
        // Only the master and second weapons are resumed; empty slots are skipped.
        HWeapon[] weapons = { _manager.MasterWeapon, _manager.SecondWeapon };
        foreach (HWeapon w in weapons)
        {
            if (w != null && w._ReloadInterrupt)
            {
                w._ReloadInterrupt = false;
            }
        }
    }

    public virtual void StartFire()
    {
        _isWantFire = true;
        if (_isReloading)
        {
            return;
        }
        // An empty magazine starts a reload instead of firing; with no reserve, Reload returns
        // false and nothing happens.
        if (_currAmmo <= 0)
        {
            Reload();
            return;
        }
        _isFiring = true;
    }

    public void StopFire()
    {
        StopFire(true);
    }

    public void StopFire(bool clearWant)
    {
        _isFiring = false;
        if (clearWant)
        {
            _isWantFire = false;
        }
    }

    protected virtual void TryToShotTheTarget()
    {
        if (OnPreFire())
        {
            OnFireStateChange();
            for (int i = 0; i < _bullPerShot; i++)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());
            }
            OnPostFire();
        }
    }

    // A shot may go when the fire delay has passed and a round is in the magazine.
    protected bool OnPreFire()
    {
        if (_isReloading)
        {
            return false;
        }
        if (_currAmmo <= 0)
        {
            // StopFire(false) keeps _isWantFire while the reload is requested.
            StopFire(false);
            Reload();
            return false;
        }
        bool player = _owner._aiAgent is AIPlayer;
        // A shooter with an AIPlayer agent is timed in real time, unaffected by time scale; others
        // use Time.time. With a 0.25 s delay and the last shot at 10.0, the next shot may go at
        // 10.25.
        float now = player ? Time.realtimeSinceStartup : Time.time;
        if (now < _lastShootTime + _fireDelay)
        {
            return false;
        }
        // The stamp moves only when a shot is allowed.
        _lastShootTime = now;
        return true;
    }

    // Spends the round; a bolt-action gun stops after each shot and an empty one reloads.
    protected void OnPostFire()
    {
        if (!_NotReduceAmmo)
        {
            _currAmmo--;
        }
        AIPlayerBase player = _owner._aiAgent as AIPlayerBase;
        if (player != null)
        {
            player.OnFireAmmo(_currAmmo, CurrAmmoTotal);
        }
        // When isbolt is 1, firing stops after every shot, so each shot needs a new StartFire.
        if (WeaponInfo != null && WeaponInfo.isbolt == 1)
        {
            StopFire(false);
        }
        // The last round starts a reload; if the reserve is empty, Reload refuses and the gun
        // stays idle.
        if (_currAmmo <= 0)
        {
            StopFire(false);
            Reload();
        }
    }

    protected void OnFireStateChange()
    {
        AIPlayerBase player = _owner._aiAgent as AIPlayerBase;
        if (player != null)
        {
            player.OnStartFire();
        }
    }

    protected bool IsCritShot()
    {
        float chance = _attackInfo.crit;
        if (_owner.ConfigData != null)
        {
            chance += _owner.ConfigData.criticalPercent;
        }
        // Random.value lies in [0, 1], so weapon crit 0.1 plus owner 0.05 gives about 15%, and a
        // total of 1 or more always crits.
        return UnityEngine.Random.value < chance;
    }

    protected virtual void OnChecktHit(bool isCrit)
    {
        Vector3 origin = Vector3.zero, direction = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref direction);
        // Stored so that OnMiss can place HitPoint from the last origin.
        Origin = origin;
        Direction = direction;
        // A bot misses as often as its hit percent says.
        if (!(_owner._aiAgent is AIPlayerBase) && UnityEngine.Random.value > _botHitPercent)
        {
            // The miss is decided before any raycast, with an empty RaycastHit.
            OnMiss(new RaycastHit(), direction);
            return;
        }
        OnRayCastHit(origin, direction, isCrit);
    }

    protected virtual void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, 1000f, _layermask))
        {
            OnHit(hit, origin, direction, isCrit);
        }
        else
        {
            OnMiss(hit, direction);
        }
    }

    protected virtual void OnHit(RaycastHit hit, Vector3 origin, Vector3 direction, bool isCrit)
    {
        HitPoint = hit.point;
        if (hit.collider == null)
        {
            return;
        }
        // A HitTriggerAgent must be on the collider itself, while a Bunker may be on any parent;
        // any other hit counts as a miss and moves HitPoint 1000 units out.
        if (hit.collider.GetComponent<HitTriggerAgent>() != null)
        {
            OnHitPawn(hit, direction, isCrit);
        }
        else if (hit.collider.GetComponentInParent<Bunker>() != null)
        {
            OnHitBunker(hit, isCrit);
        }
        else
        {
            OnMiss(hit, direction);
        }
    }

    /// <summary>
    /// Hurts the unit behind the hit collider by distance and body part; units of the shooter's
    /// own group are not hurt.
    /// </summary>
    public virtual void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        HitTriggerAgent trigger = hit.collider.GetComponent<HitTriggerAgent>();
        Pawn pawn = trigger != null ? trigger.GetOwnerPawn() : null;
        // Dead units and the shooter are ignored; units of the same group are skipped only when
        // both units have agents.
        if (pawn == null || !pawn.IsAlived || pawn == _owner)
        {
            return;
        }
        if (pawn._aiAgent != null && _owner._aiAgent != null && pawn._aiAgent._groupId == _owner._aiAgent._groupId)
        {
            return;
        }
        float damage = GetHurtInfo(hit.distance, trigger.bodyType, isCrit);
        if (_WeaponBulletType == WeaponBulletType.ArmorBursting && armorburstingDamge > 0)
        {
            damage *= armorburstingDamge;
        }
        // Remembers the last unit this weapon hurt.
        finalpawn = pawn;
        if (_weaponEffect != null)
        {
            _weaponEffect.PlayEffectWhenHit(hit);
        }
        pawn.OnHit(_owner, damage, hit.point, direction, trigger.bodyType, hit.collider.gameObject, isCrit);
    }

    protected void OnHitBunker(RaycastHit hit, bool isCrit)
    {
        if (_weaponEffect != null)
        {
            _weaponEffect.PlayEffectWhenHit(hit);
        }
    }

    protected void OnMiss(RaycastHit hit, Vector3 direction)
    {
        // The direction is normalised, so HitPoint lies exactly 1000 units from the stored Origin.
        HitPoint = Origin + direction.normalized * 1000f;
    }

    public virtual float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        return _attackInfo.GetHurtInfo(distance, bodyType, isCrit);
    }

    /// <summary>
    /// The bullet-cam of the last kill; without a bullet effect the end comes at once.
    /// </summary>
    public virtual void GenerateBulletFlyAnimationEffect(Vector3 targetPos, Action endFuction)
    {
        // When an effect with a bullet animation exists, this base method does not call
        // endFuction.
        if ((_weaponEffect == null || _weaponEffect._BulletEffctAniamtion == null) && endFuction != null)
        {
            endFuction();
        }
    }

    public virtual void StartAttack()
    {
    }

    public virtual void SetLaserRayAimPoint(Vector3 aimPoint)
    {
    }

    // The living unit under the aim, if any.
    public Pawn GetCurAimed()
    {
        // Null until Init has created an aimer.
        if (_aimer == null)
        {
            return null;
        }
        Vector3 origin = Vector3.zero, direction = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref direction);
        RaycastHit hit;
        // Uses the same range and mask as a shot but no group check, so units of the shooter's own
        // group can be returned.
        if (Physics.Raycast(origin, direction, out hit, 1000f, _layermask))
        {
            HitTriggerAgent trigger = hit.collider.GetComponent<HitTriggerAgent>();
            Pawn pawn = trigger != null ? trigger.GetOwnerPawn() : null;
            if (pawn != null && pawn.IsAlived && pawn != _owner)
            {
                return pawn;
            }
        }
        return null;
    }

    public bool IsSnipeGun()
    {
        return _type == WeaponType.Snipe;
    }

    public void SetTarget(GameObject target)
    {
        _targetObject = target;
    }

    public GameObject GetTarget()
    {
        return _targetObject;
    }

    public void SetBotAimPoint(Vector3 point)
    {
        _botAimPoint = point;
    }

    public Vector3 BotAimPoint
    {
        get { return _botAimPoint; }
    }

    // The hit percent of a bot, 0..1 (or 0..100).
    public void SetBotHitPercent(float percent)
    {
        // 75 becomes 0.75 and 0.75 stays; any value of 1 or less is taken as a fraction, so a
        // hitPercent of 1 means 100%.
        _botHitPercent = percent > 1f ? percent / 100f : percent;
    }

    public void SetBotWeaponParam(int damage, int hitPercent)
    {
        // Overrides both damage values that InitWeaponData set.
        WeaponManagerDamage = damage;
        _attackInfo.damage = damage;
        SetBotHitPercent(hitPercent);
    }

    public void ChangeshowMoveState(bool show)
    {
        CanShowMove = show;
    }

    // Shows the weapon's model.
    public void SkmShow()
    {
        // Renderers on inactive child objects are not found, so they stay as they are.
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = true;
        }
    }
}
