/*
 * Drives a firearm's per-shot hit detection, crosshair spread and camera recoil, using tuning
 * values loaded from a WeaponBulletInfo row into a CrossAndKickInfo. Each shot runs the hit check
 * once per bullet, and each ray check ends in KickBack, which pushes the camera's
 * WeaponPunchAngle. The same shot raises _shotsFired, which also feeds the spread logic in
 * subclasses. The per-frame update runs only for the local player. It shrinks _inAccuracy, redraws
 * the crosshair when that value changes, and winds _shotsFired back down after firing stops. For
 * bolt-action weapons it also runs a start/end bolt cycle timed off the fire delay. HWeaponBase_Ex
 * swaps in a recoil that grows with the square root of the shot count and a crosshair shrink rate
 * taken from the config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using FrameWork;

/// <summary>
/// 后座力和准星
/// </summary>
[System.Serializable]
public class CrossAndKickInfo 
{
    /// <summary>
    /// 准星收缩速率(走配置)
    /// </summary>
    public float crosshair_shrink_speed;
    /// <summary>
    /// 准星复位时间(走配置)
    /// </summary>
    public float crosshair_rest_time;
    /// <summary>
    /// Gets or sets the 除数
    /// </summary>
    /// <value>The accu_ divisor.</value>
    [Tooltip("准星散射除数(以米为单位)")]
    public int accu_divisor = 200;
    /// <summary>
    /// Gets or sets the 命中偏移
    /// </summary>
    /// <value>The accu_ offset.</value>
    [Tooltip("准星散射命中偏移")]
    public float accu_offset = 0.09f;
    /// <summary>
    /// Gets or sets the 准星散射最大角度
    /// </summary>
    /// <value>The accu_max.</value>
    [Tooltip("准星散射最大角度")]
    public float accu_max = 1.25f;
    /// <summary>
    /// Gets or sets the 上基
    /// </summary>
    /// <value>The up_base.</value>
    [Tooltip("上基")]
    public float up_base = 0.5f;
    /// <summary>
    /// Gets or sets the 上改进
    /// </summary>
    /// <value>The up_modifier.</value>
    [Tooltip("上改进")]
    public float up_modifier = 0.175f;
    /// <summary>
    /// Gets or sets the 最大高度
    /// </summary>
    /// <value>The up_max.</value>
    [Tooltip("最大高度")]
    public float up_max = 6.0f;
    /// <summary>
    /// Gets or sets the 侧面基地
    /// </summary>
    /// <value>The lateral_base.</value>
    [Tooltip("侧面基地")]
    public float lateral_base = 0.1f;
    /// <summary>
    /// Gets or sets the 横向修改器
    /// </summary>
    /// <value>The lateral_modifier.</value>
    [Tooltip("横向修改器")]
    public float lateral_modifier = 0.0375f;
    /// <summary>
    /// Gets or sets the 横向最大值
    /// </summary>
    /// <value>The lateral_max.</value>
    [Tooltip("横向最大值")]
    public float lateral_max = 2.1f;
    /// <summary>
    /// Gets or sets the 方向改变
    /// </summary>
    /// <value>The direction_change.</value>
    [Tooltip("方向改变")]
    public float direction_change = 8;
    /// <summary>
    /// Gets or sets the 上方向改变
    /// </summary>
    /// <value>The up direction_change.</value>
    [Tooltip("上方向改变")]
    public float upDirection_change = 2;

    /// <summary>
    /// The Weaponpunchangledamping
    /// </summary>
    public float PUNCH_DAMPING = 4.5f; //摄像头恢复阻尼

    /// <summary>
    /// The PUNCH_SPRING_CONSTANT
    /// </summary>
    public float PUNCH_SPRING_CONSTANT = 15f; //摄像头恢复强度

    /// <summary>
    /// 镜头后座力震动系数
    /// </summary>
    public float cameraShakeFactor = 1f;

    public CrossAndKickInfo() { }
    /// <summary>
    /// Copies the tuning values from a bullet-config row; crosshair_rest_time is not assigned here
    /// and keeps whatever value it already had.
    /// </summary>
    public void Init(WeaponBulletInfo info)
    {
        accu_divisor = info.accu_divisor;
        accu_offset = info.accu_offset;
        accu_max = info.accu_max;
        up_base = info.up_base;
        up_modifier = info.up_modifier;
        up_max = info.up_max;
        lateral_base = info.lateral_base;
        lateral_modifier = info.lateral_modifier;
        lateral_max = info.lateral_max;
        direction_change = info.dir_change;
        upDirection_change = info.up_dirchange;
        crosshair_shrink_speed = info.crosshair_shrink_speed;
        PUNCH_DAMPING = info.fpunch_damping;
        PUNCH_SPRING_CONSTANT = info.fpunch_spring_constant;
        cameraShakeFactor = info.camera_shake_factor;
    }
}
/// <summary>
/// H武器库基类资源
/// </summary>
public class HWeaponBase : HWeapon
{
    /// <summary>
    /// Gets a value indicating whether this instance is bolting.
    /// </summary>
    /// <value><c>true</c> if this instance is bolting; otherwise, <c>false</c>.</value>
    public bool IsBolting
    {
        // True for the whole bolt cycle: isStart covers the window just after a shot, and isEnd
        // runs from the bolt start until the end call in OnUpdateWeapon.
        get
        {
            return isEnd || isStart;
        }
    }


    /// <summary>
    /// Filled by CrossAndKickInfo.Init from the WeaponBulletInfo row in InitWeaponData; it keeps
    /// its field defaults if no row is found.
    /// </summary>
    [HideInInspector]
    [Tooltip("准星和后座力数据(走配置表)")]
    public CrossAndKickInfo _crossAndKickInfo;
    /// <summary>
    /// The _Weapon aniator
    /// </summary>
    public Animator _WeaponAniator;

    /// <summary>
    /// 随机扩散范围
    /// </summary>
    [Tooltip("随机扩散范围")]
    public float _randomRange = 0.22f;
    /// <summary>
    /// 开始扩散数(射击次数大于此值扩散)
    /// </summary>
    [Tooltip("开始扩散数(射击次数大于此值扩散)")]
    public int _StartRandomNum = 1;
    /// <summary>
    /// The accuracy
    /// </summary>
    protected float _accuracy;         //武器的方向精度0~1之间, 0为完全垂直, 1为完全水平
    /// <summary>
    /// The in accuracy
    /// </summary>
    protected float _inAccuracy;       //当前外围准星的精度,  值越高，射击的误差越大，导致准星的外围半径越大
    /// <summary>
    /// The last in accuracy
    /// </summary>
    protected float _lastInAccuracy;   //上一次的外围准星精度值, 用于与当前精度值比较, 不相同则刷新准星大小
    /// <summary>
    /// The shots fired
    /// </summary>
    protected int _shotsFired;         //射击的子弹数, 后坐力和精度的计算依赖这个变量
    /// <summary>
    /// The is last firing
    /// </summary>
    protected bool _isLastFiring;      //上一次的射击状态
    /// <summary>
    /// The _ui manager
    /// </summary>
    protected PVEUIManager _uiManager;

    /// <summary>
    /// The last set punch time
    /// </summary>
    protected float _lastSetPunchTime = 0;

    /// <summary>
    /// The _bullet info
    /// </summary>
    protected WeaponBulletInfo _bulletInfo;

    /// <summary>
    /// Time after firing stops before _shotsFired starts winding down; InitWeaponData replaces it
    /// with the row's fCrosshairResetTime.
    /// </summary>
    private float _decreaseShotsFiredDelay = 0.4f;

    /// <summary>
    /// The _direction
    /// </summary>
    private int _direction = 0; //后座力方向
    /// <summary>
    /// The _decrease shots fired
    /// </summary>
    private float _decreaseShotsFired = 0; //用于缓慢恢复射击的子弹数 (子弹恢复正常,精度和后座力需要达到完全恢复)

    /// <summary>
    /// Bolt-cycle flags used by OnUpdateWeapon: isStart is set during the first 30% of the fire
    /// delay after a shot, and isEnd runs from the bolt start until 70% of the fire delay has
    /// passed.
    /// </summary>
    private bool isStart = false;
    private bool isEnd = false;
    /// <summary>
    /// Draws the crosshair.
    /// </summary>
    private void DrawCrosshair()
    {
        // Redraws only when the value changed since the last draw. Init sets _lastInAccuracy to -1
        // and clamping keeps _inAccuracy at 0 or above, so the first update after Init always
        // redraws.
        if (_lastInAccuracy != _inAccuracy)
        {
            _lastInAccuracy = _inAccuracy;
            if (_uiManager)
            {
                StartCoroutine(WaitCrosshair());
            }
        }
    }
    /// <summary>
    /// Waits the crosshair.
    /// </summary>
    /// <returns>IEnumerator.</returns>
    private IEnumerator WaitCrosshair()
    {
        // The crosshair object may not exist yet, so the refresh waits for it.
        yield return new WaitUntil(() => PVEUIManager.Instance.crosshairMng.currCrosshair != null);
        _uiManager.RefreshCrosshair(this._inAccuracy);
        PVEUIManager.Instance.crosshairMng.currCrosshair.SetCrosshairDistance(base.crosshairStroke);
    }

    /// <summary>
    /// Gets the hurt information.
    /// </summary>
    /// <param name="distance">The distance.</param>
    /// <param name="bodyType">Type of the body.</param>
    /// <param name="isCrit">If set to <c>true</c> [is crit].</param>
    /// <returns>System.Single.</returns>
    public override float GetHurtInfo(float distance, global::Outset.BodyType bodyType, bool isCrit)
    {
        return _attackInfo.GetHurtInfo(distance, bodyType, isCrit);
    }
    /// <summary>
    /// Initializes the specified owner.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="manager">The manager.</param>
    public override void Init(Pawn owner, PVEWeaponManager manager)
    {
        base.Init(owner, manager);
        _accuracy = 0.2f;
        _inAccuracy = 0.0f;
        _shotsFired = 0;
        // -1 can never equal a clamped _inAccuracy, which forces the first DrawCrosshair to
        // refresh.
        _lastInAccuracy = -1;
        // Only AI-player owners get a UI manager, so DrawCrosshair never starts a refresh for
        // other pawns.
        if (owner._aiAgent is AIPlayerBase)
            _uiManager = PVEUIManager.Instance;
    }

    /// <summary>
    /// Initializes the weapon data.
    /// </summary>
    /// <param name="info">The information.</param>
    /// <param name="level">The level.</param>
    /// <param name="data">武器的部件数据</param>
    public override void InitWeaponData(global::Outset.WeaponInfo info, int level = 0,WeaponData data = null)
    {
        base.InitWeaponData(info, level,data);
        // The bullet row is keyed as weapon id times 100 plus 1; for example, weapon 12 looks up
        // row 1201.
        var bulletInfo = DAO<WeaponBulletInfo>.GetInfoWithCondition("WeaponBulletInfo", "id", info.id * 100 + 1);
        if (bulletInfo != null) {
            _bulletInfo = bulletInfo;
            _decreaseShotsFiredDelay = bulletInfo.fCrosshairResetTime;
            _crossAndKickInfo.Init(bulletInfo);
            _attackInfo.InitWithWeaponBulletInfo(bulletInfo);
        }
        // Runs even when no row was found, so the camera gets whatever punch values the info
        // currently holds.
        InitCameraPunchFactor();
    }

    /// <summary>
    /// Initializes the camera punch factor.
    /// </summary>
    private void InitCameraPunchFactor() {
        // Only the local player's weapon sets up the shared camera's spring and shake, so remote
        // weapons never change the local view.
        if (!_owner._aiAgent.IsLocalPlayer || PVECameraController.Instance == null)
            return;

        PVECameraController.Instance.SetPunchStringFactor(_crossAndKickInfo.PUNCH_DAMPING, _crossAndKickInfo.PUNCH_SPRING_CONSTANT);
        PVECameraController.Instance.SetPunchShakeFactor(_crossAndKickInfo.cameraShakeFactor);
    }

    /// <summary>
    /// Reloads this instance.
    /// </summary>
    /// <returns><c>true</c> if XXXX, <c>false</c> otherwise.</returns>
    public override bool Reload()
    {
        bool res = base.Reload();
        // Non-local owners get the base result without the animation or the recoil and accuracy
        // reset.
        if (!_owner._aiAgent.IsLocalPlayer)
            return res;
        InitCameraPunchFactor();
        if (res) {
            // Animator speed is 3.3 divided by the reload time; for example, a 2.2-second reload
            // plays at speed 1.5.
            _WeaponAniator.speed = 3.3f / _reloadTime;
            _WeaponAniator.CrossFadeInFixedTime("Base.reload", 0.1f);
            _accuracy = 0f;
            _shotsFired = 0;
            RefreshCurAccuracyByShotsFired(false);
            // Clearing the punch angle removes any recoil that was left on the camera when the
            // reload began.
            PVECameraController.Instance.WeaponPunchAngle = Vector3.zero;
        }
        return res;
    }

    /// <summary>
    /// Tries to shot the target.
    /// </summary>
    protected override void TryToShotTheTarget()
    {

        if (OnPreFire())
        {
            OnFireStateChange();
            _isPlayShellSound = false;

            _weaponEffect.PlayShootSound();
            if (_owner.AIAgent._groupId == GROUP_ID.FriendlyForces || _owner.AIAgent._groupId == GROUP_ID.Enemy)
            {
                if (_owner._aiAgent.StateMech != null)
                {
                    _owner._aiAgent.StateMech.SetNextState(AI_STATE.Firing, true);     
                }


            }
            // The fire effect plays only for the local player's weapons that fire faster than 3.
            if (_owner._aiAgent.IsLocalPlayer && _fireRate > 3f)
            {
                _weaponEffect.OnFireEffect(true);
            }

            // Each trigger pull fires _bullPerShot bullets, and _brustNum holds the 1-based index
            // of the current bullet for the hit code.
            for (int i = 0; i < _bullPerShot; i++)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());

            }

            if (_owner._aiAgent.IsLocalPlayer)
            {
                PVEUIManager.Instance.indicator.PlayerShootCDShow();
                if (WeaponInfo.isbolt == 1)
                {
                    PVEUIManager.Instance.control.SniperSlider.enabled = false;
                }
            }
            // _shotsFired rises once per trigger pull, not once per bullet. With _StartRandomNum
            // at 1, the spread refresh starts on the second shot.
            _shotsFired++;
            if (_shotsFired > _StartRandomNum)
                RefreshCurAccuracyByShotsFired(true);
            OnPostFire();
        }
    }
    /// <summary>
    /// Generates the 子弹飞行动画效果.
    /// </summary>
    /// <param name="targetPos">The target position.</param>
    /// <param name="endFuction">The end fuction.</param>
    public override void GenerateBulletFlyAnimationEffect(Vector3 targetPos, System.Action endFuction)
    {
        base.GenerateBulletFlyAnimationEffect(targetPos, endFuction);
        if (_weaponEffect._BulletEffctAniamtion == null)
        {
            return;
        }
        var directowArrow = targetPos - _port.position;
        var effect = PoolUtils.Spawn(_weaponEffect._BulletEffctAniamtion, _port.position,
            Quaternion.FromToRotation(Vector3.forward, directowArrow), EPoolType.Effect);
        var bulletfly = effect.GetComponent<BulletFlyEffect>();
        _owner.gameObject.SetActive(false);
        bulletfly.SetFlyTrace(_port.position, targetPos, endFuction, finalpawn);
    }

    /// <summary>
    /// Called when [equip weapon].
    /// </summary>
    protected override void OnEquipWeapon()
    {
        base.OnEquipWeapon();
        _accuracy = 0.2f;
        _decreaseShotsFired = Time.realtimeSinceStartup;
        _shotsFired = 0;
        if (_owner._aiAgent.IsLocalPlayer)
            InitCameraPunchFactor();
    }

    /// <summary>
    /// Called when [update weapon].
    /// </summary>
    protected override void OnUpdateWeapon()
    {
        base.OnUpdateWeapon();
        if (!_owner._aiAgent.IsLocalPlayer) return;
        RecalculateCrosshairAccuracy();
        DrawCrosshair();
        // Acts only on a change of firing state. When firing stops, _shotsFired is capped at 15
        // and its wind-down is delayed by _decreaseShotsFiredDelay.
        if (_isFiring != _isLastFiring)
        {
            _isLastFiring = _isFiring;
            if (!_isFiring)
            {
                if (_shotsFired > 15)
                    _shotsFired = 15;
                _decreaseShotsFired = Time.realtimeSinceStartup + _decreaseShotsFiredDelay;
            }
        }

        // AI players compare against real time and also set isPre while still inside the fire
        // delay; other owners compare against scaled Time.time.
        if (_owner._aiAgent is AIPlayer)
        {
            if (Time.realtimeSinceStartup > _lastShootTime + _fireDelay)
            {
                isPre = false;
                ItemPostFrame();
            }
            else
                isPre = true;
        }
        else if (Time.time > _lastShootTime + _fireDelay)
        {
            ItemPostFrame();
        }
        // Pulls the camera punch back toward rest every frame; KickBack pushes it away on each
        // shot.
        PVECameraController.Instance.RecoverPunchAngle();
        if (WeaponInfo.isbolt == 1)
        {
            //不是主武器了，就不执行拉枪栓了，同时检测清除动画 
            if (!_isReloading && _currAmmo >= 1 && !BtManager.Instance.isInBt)
            {
                if (_owner._aiAgent is AIPlayer)
                {
                    // Worked example with a 1-second fire delay: isStart stays set for 0.3 s after
                    // a shot, and after that the next frame starts the bolt.
                    if (Time.realtimeSinceStartup - _lastShootTime < _fireDelay * 0.3f)
                    {
                        isStart = true;
                    }
                    else if (isStart)
                    {
                        if (ActorManager.Instance.LocalPlayer == null)
                        {
                            return;
                        }
                        // The bolt starts only if the master weapon can't show movement; otherwise
                        // the cycle is dropped.
                        if (!((ActorManager.Instance.LocalPlayer._aiAgent) as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
                        {
                            if (PVEUIManager.Instance.crosshairMng.currCrosshair != null)
                            {
                                ((PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe))._sinpeAnim.enabled = false;
                            }
                            _owner._aiAgent.OnBoltStart(this);
                            isStart = false;
                            _BoltTime = Time.realtimeSinceStartup;
                            isEnd = true;
                        }
                        else
                        {
                            isStart = false;
                        }
                    }
                    else if (isEnd)
                    {
                        //命令有效，关闭摇杆移动模式
                        PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
                        // With a 1-second fire delay, the bolt ends 0.7 s after it started.
                        // OnReloadOver is skipped if a reload began meanwhile, but the slider is
                        // re-enabled either way.
                        if (Time.realtimeSinceStartup - _BoltTime > _fireDelay * 0.7f)
                        {
                            //假如开始换弹不执行结束拉枪栓
                            if (!_isReloading)
                            {
                                if (PVEUIManager.Instance.crosshairMng.currCrosshair != null)
                                {
                                    ((PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe))._sinpeAnim.enabled = true;
                                }
                                _owner._aiAgent.OnReloadOver(this);
                            }
                            //打开摇杆移动
                            PVEUIManager.Instance.control.SniperSlider.enabled = true;
                            isEnd = false;
                        }
                    }
                }
            }
            else
            {
                // While reloading, out of ammo or in bullet time, the sniper slider is forced back
                // on.
                PVEUIManager.Instance.control.SniperSlider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Called when [ray cast hit].
    /// </summary>
    /// <param name="origin">The origin.</param>
    /// <param name="direction">The direction.</param>
    /// <param name="isCrit">If set to <c>true</c> [is crit].</param>
    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        if (_owner._aiAgent.IsLocalPlayer)
            TaskManager.Instance.OnMultipleKill(null);

        RaycastHit hitInfo;
        // The first hit within 1000 units on _layermask decides between hit and miss. The bullet
        // type then decides what actually takes the hit.
        var hitted = Physics.Raycast(origin, direction, out hitInfo, 1000f, (int)_layermask);
        if (hitted)
        {
            switch (_WeaponBulletType)
            {
                case WeaponBulletType.ArmorPiercing:
                    // Armor-piercing rays start half a unit ahead and ignore the layer mask. Every
                    // collider within 100 units gets OnHit, including ones behind the first.
                    RaycastHit[] hits = Physics.RaycastAll(origin + direction.normalized / 2f, //解决贴墙击中后面目标
                                                           direction,
                                                           100f);
                    for (int i = 0; i < hits.Length; i++)
                    {
                        OnHit(hits[i], origin, direction, isCrit);
                    }
                    break;
                case WeaponBulletType.ArmorBursting:
                    RaycastHit[] hitsAB = Physics.SphereCastAll(hitInfo.point, armorburstingradius,
                                                           direction, armorburstingradius);
                    // Keyed by owning pawn, so a pawn with several hit colliders in the blast
                    // takes only one OnHit. That call uses the first of its hits returned by the
                    // cast.
                    Dictionary<Pawn, RaycastHit> hitInfoDic = new Dictionary<Pawn, RaycastHit>();
                    for (int i = 0; i < hitsAB.Length; i++)
                    {
                        HitTriggerAgent trigger = hitsAB[i].collider.gameObject.GetComponent<HitTriggerAgent>();
                        Pawn p = null;
                        if (trigger != null)
                        {
                            p = trigger.GetOwnerPawn();
                            if (!hitInfoDic.ContainsKey(p))
                            {
                                hitInfoDic.Add(p, hitsAB[i]);
                            }
                        }
                    }
                    foreach (var hitInfoDicItem in hitInfoDic)
                    {
                        OnHit(hitInfoDicItem.Value, origin, direction, isCrit);
                    }
                    break;
                // This branch matches only the enum's zero value.
                case default(WeaponBulletType):
                    OnHit(hitInfo, origin, direction, isCrit);
                    break;
            }
            _weaponEffect.PlayEffectWhenHit(hitInfo);
        }
        else
        {
            OnMiss(hitInfo, direction * 5f);
        }
        // Recoil is applied once per ray, so a multi-bullet shot kicks once for each bullet.
        KickBack();
    }

    /// <summary>
    /// Items the post frame.
    /// </summary>
    protected virtual void ItemPostFrame()
    {
        // Nothing recovers while the trigger is held.
        if (_isFiring)
        {
            return;
        }

        RefreshCurAccuracyByShotsFired(false);
        // After the delay, _shotsFired drops by at most one per call, spaced at least 0.0225 s
        // apart. For example, 15 shots with a 0.4 s delay take about 0.74 s or more to clear.
        if (_shotsFired > 0 && _decreaseShotsFired < Time.realtimeSinceStartup)
        {
            _decreaseShotsFired = Time.realtimeSinceStartup + 0.0225f;
            _shotsFired--;
        }
    }
    /// <summary>
    /// Couldes the set punch angle.
    /// </summary>
    /// <returns><c>true</c> if [is could set punch angle] [the specified delt time]; otherwise, <c>false</c>.</returns>
    protected bool CouldSetPunchAngle()
    {
        // Lets the punch angle be written at most once every 0.077 s; a kick that lands inside
        // that window is computed and then dropped.
        if (Time.realtimeSinceStartup - _lastSetPunchTime < 0.077f)
            return false;
        _lastSetPunchTime = Time.realtimeSinceStartup;
        return true;
    }

    /// <summary>
    /// Kicks the back.
    /// </summary>
    protected virtual void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
            return;
        // Kick amounts scale with the camera's field of view. With up_base 0.5 and a 60° view,
        // each kick lifts x by 30, down to a floor of -up_max × 60.
        float baseValue = _crossAndKickInfo.up_base * PVECameraController.Instance.Core.fieldOfView;
        float modifierValue = _crossAndKickInfo.lateral_base * PVECameraController.Instance.Core.fieldOfView;
        Vector3 angle = PVECameraController.Instance.WeaponPunchAngle;

        angle.x -= baseValue;

        if (angle.x < -1f * _crossAndKickInfo.up_max * PVECameraController.Instance.Core.fieldOfView)
            angle.x = -1f * _crossAndKickInfo.up_max * PVECameraController.Instance.Core.fieldOfView;

        if (_direction == 1)
        {
            angle.y += modifierValue;
            if (angle.y > _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView)
                angle.y = _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView;
        }
        else
        {
            angle.y -= modifierValue;
            if (angle.y < -1f * _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView)
                angle.y = -1f * _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView;
        }

        // The integer Range includes 0 through direction_change. With 8, that is a 1-in-9 chance
        // per shot to flip the sideways direction, and the flip happens even if the angle write is
        // throttled.
        float random = UnityEngine.Random.Range(0, (int)_crossAndKickInfo.direction_change + 1);
        if (random == 0)
            _direction = 1 - _direction;
        if (CouldSetPunchAngle())
        {
            PVECameraController.Instance.WeaponPunchAngle = angle;
        }
    }


    /// <summary>
    /// Refreshes the current accuracy by shots fired.
    /// </summary>
    protected virtual void RefreshCurAccuracyByShotsFired(bool calculateCrosshair)
    {
    }

    /// <summary>
    /// Recalculates the crosshair accuracy.
    /// </summary>
    protected virtual void RecalculateCrosshairAccuracy()
    {
        if (_crossAndKickInfo == null)
        {
            return;
        }
        // Shrinks spread by 2 per unscaled second, so a full 1 reaches 0 in half a second. The
        // clamp also cuts any value above 1.
        _inAccuracy -= Time.unscaledDeltaTime * 2f;
        _inAccuracy = Mathf.Clamp(_inAccuracy, 0f, 1f);
    }

    protected virtual Vector3 CalculateFireDirectionOffset(Vector3 direction, float spread)
    {
        float rangeX, rangeY;
        if (_owner._aiAgent.IsLocalPlayer)
        {
            // Local players get the sum of two uniforms on each axis, which peaks near 0. With
            // _randomRange 0.22, each axis falls within ±0.44.
            rangeX = (UnityEngine.Random.Range(-_randomRange, _randomRange) + UnityEngine.Random.Range(-_randomRange, _randomRange));
            rangeY = (UnityEngine.Random.Range(-_randomRange, _randomRange) + UnityEngine.Random.Range(-_randomRange, _randomRange));
        }
        else
        {
            // Other pawns keep redrawing until the point falls inside the unit circle, which gives
            // a round spread pattern.
            do
            {
                rangeX = (UnityEngine.Random.Range(-0.5f, 0.5f) + UnityEngine.Random.Range(-0.5f, 0.5f));
                rangeY = (UnityEngine.Random.Range(-0.5f, 0.5f) + UnityEngine.Random.Range(-0.5f, 0.5f));
            } while (rangeX * rangeX + rangeY * rangeY > 1f);
        }

        Vector3 accMat = new Vector3((float)rangeX * spread, (float)rangeY * spread, 0f);
        // The 2D offset, scaled by spread, is rotated so it lies across the aim direction. Adding
        // it and normalizing tilts the shot while keeping unit length.
        Vector3 newVel = Quaternion.FromToRotation(Vector3.forward, direction) * accMat;
        direction += newVel;
        return direction.normalized;
    }

    /// <summary>
    /// Called when [destroy].
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        _uiManager = null;
    }
}

/// <summary>
/// H武器库基类资源
/// </summary>
public class HWeaponBase_Ex : HWeaponBase
{
    /// <summary>
    /// Kicks the back.
    /// </summary>
    protected override void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
            return;
        if (_crossAndKickInfo == null)
        {
            return;
        }
        // The integer Range excludes its upper bound. With upDirection_change 2, the roll is 0 or
        // 1, giving -1 or +1. With direction_change 8, sideways is -1 or +1 with a 1-in-8 chance
        // each, and 0 otherwise.
        int verticalRandom = UnityEngine.Random.Range(0, (int)_crossAndKickInfo.upDirection_change);
        int VerticalDirection = verticalRandom == 0 ? -1 : verticalRandom == 1 ? 1 : 0;

        int transverseRandom = UnityEngine.Random.Range(0, (int)_crossAndKickInfo.direction_change);
        int transverseDireciton = transverseRandom == 0 ? -1 : transverseRandom == 1 ? 1 : 0;

        float upValue, lateralValue;
        // The first shot kicks by the flat base values. After that, the modifier grows with √shots
        // and its sign comes from the rolls. For example, at 4 shots with up_base 0.5 and
        // up_modifier 0.175, the kick is 0.85 or 0.15 (0.5 + or - 0.35), or 0.5 when the direction
        // is 0.
        if (_shotsFired <= 1)
        {
            upValue = _crossAndKickInfo.up_base;
            lateralValue = _crossAndKickInfo.lateral_base;
        }
        else
        {
            upValue = _crossAndKickInfo.up_base + Mathf.Sqrt(_shotsFired) * _crossAndKickInfo.up_modifier * VerticalDirection;
            lateralValue = _crossAndKickInfo.lateral_base + Mathf.Sqrt(_shotsFired) * _crossAndKickInfo.lateral_modifier * transverseDireciton;
        }

        Vector3 angle = PVECameraController.Instance.WeaponPunchAngle;
        angle.y += lateralValue;
        // Limits are in raw angle units with no field-of-view scaling. Each axis is clamped
        // symmetrically to ±max.
        if (Mathf.Abs(angle.y) > _crossAndKickInfo.lateral_max)
            angle.y = (angle.y <= 0) ? (-1 * _crossAndKickInfo.lateral_max) : _crossAndKickInfo.lateral_max;
        angle.x -= upValue;
        if (Mathf.Abs(angle.x) > _crossAndKickInfo.up_max)
            angle.x = (angle.x <= 0) ? (-1 * _crossAndKickInfo.up_max) : _crossAndKickInfo.up_max;

        // This version writes the angle on every shot, without the 0.077 s throttle.
        PVECameraController.Instance.WeaponPunchAngle = angle;
    }


    /// <summary>
    /// Recalculates the crosshair accuracy.
    /// </summary>
    protected override void RecalculateCrosshairAccuracy()
    {
        if (_crossAndKickInfo == null)
        {
            return;
        }
        // Shrink speed comes from the config and uses scaled deltaTime, so slow motion slows the
        // crosshair recovery.
        _inAccuracy -= Time.deltaTime * _crossAndKickInfo.crosshair_shrink_speed;
        _inAccuracy = Mathf.Clamp(_inAccuracy, 0f, 1f);
    }
}
