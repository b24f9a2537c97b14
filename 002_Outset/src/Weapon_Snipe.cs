/*
 * A sniper rifle that adds scope-breathing sway and a laser sight to HWeaponBase. InitWeaponData
 * sets the sway amplitudes from the camera field of view and the weapon's skew values, and loads
 * four breathing-phase durations from the current pulse effect; HbResretWaggle and BtResretWaggle
 * can replace these later. On each OnUpdateWeapon, a local player for whom IsStanded is true gets
 * camera sway from OnUpdateWeaponWhenPlayerHold, which also refreshes the shot origin and
 * direction. Leaving that stand starts closeScopeTimer. The laser is drawn from the muzzle port to
 * a raycast hit and is hidden while the owner is dead or reloading.
 */
using UnityEngine;
using Outset;
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using Outset.Message;
using BehaviorDesigner;
using FrameWork;
using System.Collections.Generic;

public class Weapon_Snipe : HWeaponBase
{
    [Header("*狙击步枪专有配置")]
    //开镜音效
    [Tooltip("开镜音效")]
    public AudioClip openScopeSound;

    //关镜音效
    [Tooltip("关镜音效")]
    public AudioClip closeScopeSound;

    //Laser光线
    [Tooltip("射线")]
    public Laser laser;
    [HideInInspector]
    protected SnipeScopeInfo scopeInfo;

    protected override void OnUpdateWeapon()
    {
        base.OnUpdateWeapon();

        if (_owner._aiAgent._groupId == GROUP_ID.LocalPlayer)
        {
            AIPlayerBase owner = _owner._aiAgent as AIPlayerBase;

            // A change of stand is tracked here, and entering the stand clears the built-up sway
            // so each aim starts centered.
            if (isPlayerStand != owner.IsStanded())
            {
                isPlayerStand = owner.IsStanded();

                if (isPlayerStand)
                    totalwaggleDelta = Vector2.zero;
            }

            if (isPlayerStand)
            {
                // For 0.4 seconds after playerAimingTime, sway stays at zero. Setting
                // lastChangeWaggleDirTime to -1 means the next sway update normally starts a new
                // phase at once.
                if(Time.time - PVECameraController.Instance.playerAimingTime < 0.4f)
                {
                    totalwaggleDelta = Vector2.zero;
                    lastChangeWaggleDirTime = -1f;
                    curWaggleDirection = Vector2.zero;
                }
                else if (_owner._aiAgent._groupId == GROUP_ID.LocalPlayer)
                {
                    if(_owner.AIAgent.StateMech._state == AI_STATE.Std || _owner.AIAgent.StateMech._state == AI_STATE.Hit)
                    {
                        if(canwaggle)
                            OnUpdateWeaponWhenPlayerHold();
                    }
                    
                }

                // While standing, the scope counts as in use, so the close-scope countdown is held
                // at zero.
                isLastIsAiming = true;
                closeScopeTimer = 0.0f;
            }
            else
            {
                // On the first frame after leaving the stand, the countdown starts from
                // closeScopeModifier. It then falls by frame time and clamps at zero; for example,
                // 0.3 lasts about 18 frames at 60 fps.
                if (isLastIsAiming)
                {
                    isLastIsAiming = false;
                    closeScopeTimer = scopeInfo.closeScopeModifier;
                }
            }

            if (closeScopeTimer > 0.0f)
            {
                closeScopeTimer -= Time.deltaTime;
                if (closeScopeTimer < 0.0f)
                {
                    closeScopeTimer = 0.0f;
                }
            }
        }

        if (laser != null)
        {
            // A dead owner deactivates the whole laser GameObject.
            if(!_owner.IsAlived)
            {
                setLaserRayVisible(false);
            }
            else if (_isReloading)
            {
                // Reloading turns off only the line renderer, so the first frame that is not
                // reloading turns the beam back on.
                if(laser.IsLineRenderEnable())
                {
                    laser.SetLineRenderEnable(false);
                }
            }
            else
            {
                laser.SetLineRenderEnable(true);
                Vector3 aimPointMask = botLaserRayAimPoint;
                // An aim point with magnitude 0.1 or less, including the default Vector3.zero,
                // counts as unset, and the beam follows the port's forward axis instead.
                Vector3 forward = aimPointMask.magnitude > 0.1 ? (aimPointMask - _port.position) : _port.forward;
                laser.SetPosition(0, _port.position);
                RaycastHit hit;
                Ray ray = new Ray(_port.position, forward);
                // The beam ends at the first collider hit, or 50 units along the ray when nothing
                // is hit.
                if (Physics.Raycast(ray, out hit))
                {
                    laser.SetPosition(1, hit.point);
                }
                else
                {
                    laser.SetPosition(1, ray.GetPoint(50f));
                }
            }
        }
    }

    /// <summary>
    /// Ignored while BtManager reports isInBt; otherwise it replaces the pulse effect and rebuilds
    /// the four phase durations.
    /// </summary>
    public void HbResretWaggle(Outset.PulseEffect _pulseeffect)
    {
        if(!BtManager.Instance.isInBt)
        {
            this.pulseeffect = _pulseeffect;
            breathTimes.Clear();
            breathTimes.Add(pulseeffect.T1);
            breathTimes.Add(pulseeffect.T2);
            breathTimes.Add(pulseeffect.T3);
            breathTimes.Add(pulseeffect.T4);
        }
    }

    /// <summary>
    /// The same rebuild, without the isInBt check.
    /// </summary>
    public void BtResretWaggle(Outset.PulseEffect _pulseeffect)
    {
        this.pulseeffect = _pulseeffect;
        breathTimes.Clear();
        breathTimes.Add(pulseeffect.T1);
        breathTimes.Add(pulseeffect.T2);
        breathTimes.Add(pulseeffect.T3);
        breathTimes.Add(pulseeffect.T4);
    }

    /// <summary>
    /// Scales the current reload time by a unless the owner's master weapon is reloading; for
    /// example, a = 0.8 turns 2 s into 1.6 s, and repeated calls compound.
    /// </summary>
    public void HbResertReloadTime(float a)
    {
        AIPlayerBase player = this._owner._aiAgent as AIPlayerBase;
        if (!player._weaponManager.MasterWeapon.IsReloading)
        {
            this._currReloadTime *= a;
        }
    }

    private bool up = true;

    private float _radiusHb = 1f;

    private List<float> breathTimes = new List<float>();

    /// <summary>
    /// Runs a four-phase breathing sway in real time, so it is not affected by timeScale.
    /// breathTimes must hold at least four entries because BreathPhase indexes it from 0 to 3.
    /// </summary>
    private void OnUpdateWeaponWhenPlayerHold()
    {
        float _maxdelta;
       // The condition uses the duration of the phase that just ended; dearingTime then becomes
       // the duration of the phase that is starting. Each phase draws a new k3 within ±skewing_k,
       // which scales both amplitudes by (1 + k3).
       if(Time.realtimeSinceStartup > lastChangeWaggleDirTime + dearingTime)
        {
            dearingTime = breathTimes[BreathPhase];

            lastChangeWaggleDirTime = Time.realtimeSinceStartup;

            _maxdelta = WeaponInfo.skewing_k;
            k3 = UnityEngine.Random.Range(-_maxdelta, _maxdelta);

            DeltaX = k1 * k2 * (1f + k3);
            DeltaXoffset = UnityEngine.Random.Range(-DeltaX,DeltaX);

            // Phase 0 pushes up by k1(1+k3) and phase 2 pushes down by the same form. Phases 1 and
            // 3 move only sideways, within ±DeltaX, and BreathPhase wraps from 3 back to 0.
            if(BreathPhase == 0)
            {
                DeltaY = k1 * (1f + k3);
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            else if(BreathPhase == 1 || BreathPhase == 3)
            {
                DeltaY = 0;
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            else if(BreathPhase == 2)
            {
                DeltaY = -k1 * (1f + k3);
                DeltaXoffset = UnityEngine.Random.Range(-DeltaX, DeltaX);
            }
            Delta = new Vector2(DeltaXoffset, DeltaY);

            curWaggleDirection = Delta;

            BreathPhase++;
            if (BreathPhase > 3)
            {
                BreathPhase = 0;
            }
        }

        float time_offset = Time.realtimeSinceStartup - lastChangeWaggleDirTime;
        float lerp_ratio = 0;
        // The speed weight is 0 at both ends of a phase and peaks in the middle. With exponent 2
        // and a 1 s phase, t = 0.25 gives 1 − 0.75² = 0.4375, t = 0.5 gives 0.75, and t = 0.75
        // gives 0.4375 again.
        if (time_offset > dearingTime / 2f)
        {
            lerp_ratio = 1f - (float)Math.Pow(time_offset / dearingTime, CameraMoveExponential);
        }
        else
        {
            lerp_ratio = 1f - (float)Math.Pow(1f-time_offset / dearingTime, CameraMoveExponential);
        }
        // With zero waggle_speed, the built-up offset is multiplied by frame time on each frame,
        // so it decays toward zero; at 60 fps that is ×0.0167 per frame. Otherwise the phase
        // direction is added, weighted by the speed and by frame time.
        if (pulseeffect.waggle_speed == 0f)
        {
            totalwaggleDelta *= Time.unscaledDeltaTime;
        }
        else
            totalwaggleDelta += curWaggleDirection * lerp_ratio * pulseeffect.waggle_speed * Time.unscaledDeltaTime;

        // The camera gets the running total, not the step for this frame.
        PVECameraController.Instance.WaggleCamera(totalwaggleDelta.x, totalwaggleDelta.y);
        UpdateAimPoint();
    }
   private int BreathPhase = 0;
   private float CameraMoveExponential;

    private float dearingTime = 0f;
    /// <summary>
    /// scopeInfo and the curve exponent are set before the base initialization runs.
    /// </summary>
    public override void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        scopeInfo = new SnipeScopeInfo();
        CameraMoveExponential = StaticValueManager.Instance.GetStaticValue(StaticType.WeaponPowerGrow);
        base.InitWeaponData(info, level, data);

        float _maxdelta = info.skewing_k;
        k3 = UnityEngine.Random.Range(-_maxdelta, _maxdelta);
        // k1 is the vertical amplitude, scaled by the current fov over the stage's real_fov, so a
        // narrower view shrinks the sway. For example, fov 20, real_fov 60 and skewing_y 0.3 give
        // k1 = 0.1. k2 is the ratio of horizontal to vertical sway.
        k1 = PVECameraController.Instance.Core.fieldOfView / SectionManager.Instance.stageLevel.real_fov * WeaponInfo.skewing_y;
        k2 = WeaponInfo.skewing_x;
        DeltaY = k1 * (1f + k3);
        DeltaX = k1 * k2 * (1f + k3);
      pulseeffect = HeartBeatingManager.Instance.CurPulseEffect;
        Delta = new Vector2(DeltaX, DeltaY);
        
        // These are the four phase durations that OnUpdateWeaponWhenPlayerHold indexes by
        // BreathPhase.
        breathTimes.Add(pulseeffect.T1);
        breathTimes.Add(pulseeffect.T2);
        breathTimes.Add(pulseeffect.T3);
        breathTimes.Add(pulseeffect.T4);
    }

    public override bool Reload()
    {
        bool ret = base.Reload();
        // For owners that are not the local player, a reload only hides the laser. For the local
        // player, a successful reload starts the close-scope countdown and clears the camera punch
        // angle.
        if(!_owner._aiAgent.IsLocalPlayer)
        {
            setLaserRayVisible(false);
            return ret;
        }

        if (ret)
        {
            closeScopeTimer = scopeInfo.closeScopeModifier;

            if (_owner._aiAgent.IsLocalPlayer)
            {
                PVECameraController.Instance.WeaponPunchAngle = Vector3.zero;
            }
        }
        return ret;
    }

    /// <summary>
    /// Zero means no target; see the 0.1 magnitude check in OnUpdateWeapon.
    /// </summary>
    Vector3 botLaserRayAimPoint = Vector3.zero;
    public override void SetLaserRayAimPoint(Vector3 aimPoint)
    {
        botLaserRayAimPoint = aimPoint;
    }

    private bool isPlayerStand = false;
    /// <summary>
    /// Equipping always starts with firing cleared and the laser hidden.
    /// </summary>
    protected override void OnEquipWeapon()
    {
        base.OnEquipWeapon();

        _isFiring = false;

        setLaserRayVisible(false);
    }

    protected override void OnPutdownWeapon()
    {
        base.OnPutdownWeapon();

        setLaserRayVisible(false);

        _isFiring = false;
        // Hiding the crosshair and playing the close-scope sound happen only for the local player,
        // and each is guarded by a null check.
        if (_owner != null && _owner._aiAgent.IsLocalPlayer)
        {
            if (PVEUIManager.Instance && PVEUIManager.Instance.crosshairMng)
            {
                PVEUIManager.Instance.crosshairMng.HideSniperCrosshair();
            }

            if (_weaponEffect != null)
                _weaponEffect.PlayOneShot(closeScopeSound, scopeInfo.scopeSoundVolume);
        }
    }


    bool isLastIsAiming = false;
    float DeltaX;
    float DeltaY;
    Vector2 Delta;
    float DeltaXoffset;
    float k1;
    private bool canwaggle = true;
    float k2;
    float k3;
    /// <summary>
    /// The close-scope countdown in seconds, lowered each update in OnUpdateWeapon.
    /// </summary>
    protected float closeScopeTimer = 1.0f;
    private PulseEffect pulseeffect = new PulseEffect();
    /// <summary>
    /// The running camera sway total; curWaggleDirection is the per-phase step that builds it up.
    /// </summary>
    Vector2 totalwaggleDelta;
    float lastChangeWaggleDirTime;
    private Vector2 curWaggleDirection = Vector2.zero;
    //-----------------------------------------------------

    #region 瞄准时相关的


    public void setLaserRayVisible(bool bVisible)
    {
        if (laser != null)
        {
            laser.gameObject.SetActive(bVisible);
        }
    }
    #endregion

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    void UpdateAimPoint()
    {
        // Only a PlayerAimer updates Origin and Direction; other aimers leave them unchanged.
        if (_aimer is PlayerAimer)
        {
            Vector3 player_pos = Vector3.zero;
            Vector3 player_dir = Vector3.zero;

            _aimer.GetShootOriginAndDirection(ref player_pos, ref player_dir);
            Origin = player_pos;
            Direction = player_dir;
        }


    }
}
