/*
 * Drives the locally controlled player: placement at bunkers, facing, weapons, skills, damage and
 * the HUD that follows them. Awake wires the move agent, weapon manager and camera, and OnBorn
 * sets up the weapon manager before asking it to create the first configured weapon. That weapon's
 * creation callback then sets up skills, buffs, hit points, move speed, crosshair and a repeating
 * hit-rate display. State changes arrive through OnTaskEnter and OnTaskQuit, which pick
 * animations, fix bunker facing and track _isStanded, which StartFire and the weapon-switch
 * handlers read. Weapon callbacks toggle UI controls and scale animator speed, while OnHit, OnDie
 * and Reborn handle damage, the death lock and respawn.
 */
using DG.Tweening;
using FrameWork;
using Outset;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPlayer : AIPlayerBase
{
    /// <summary>
    /// Set by PlayWin and cleared in OnBorn; while true, the reload, bolt and reload-over handlers
    /// still change the UI but return before they reach the later steps.
    /// </summary>
    bool _onPlayWin;
    public GameObject playerModel;
    public GameObject hatmodel;
    public GameObject maskmodel;
    /// <summary>
    /// False until WaitBunker has run once past its bunker checks, so the first weapon-raise of a
    /// life plays no take-up sound and later ones do.
    /// </summary>
    bool _IsPlayTake = false;
    [Header("挥拳攻击时间修正(值越小事件执行越晚)")]
    public float RiotAttckHeadoffTime;
    [Header("脚蹬攻击时间修正(值越小事件执行越晚)")]
    public float RiotAttckoffTime;
    [Header("人物旋转速度")]
    public float PlayerMoveRotateSpeed;
    /// <summary>
    /// Set by StartRote and cleared when UpdatePreMove snaps to the target; Update only advances
    /// the turn while the state is Std.
    /// </summary>
    bool StartRotate = false;
    /// <summary>
    /// The first alive pawn's position, captured once in StartRote; it is not refreshed while the
    /// turn runs.
    /// </summary>
    Vector3 TargetPosition;
    Transform _targetForward;

    float moveNowYaw;
    /// <summary>
    /// Yaw and pitch built up frame by frame in UpdatePreMove and written straight to the move
    /// agent's transform, kept apart from the transform so wrapping stays under this code's
    /// control.
    /// </summary>
    float moveDesiredYaw;
    float moveDesiredPitch;
    /// <summary>
    /// Latches the yaw direction: middle lets either branch of UpdatePreMove start, the first
    /// branch sets right and accepts middle or right, the second sets left and accepts middle or
    /// none.
    /// </summary>
    RotateType _rotateType;
    /// <summary>
    /// Latches the pitch direction in the same way, down while pitch is in (0, 180] and up while it
    /// is in (180, 360).
    /// </summary>
    RotateType _rotateTypeX;
    /// <summary>
    /// Euler angles at the start of the turn; UpdatePreMove subtracts them from the look-at angles,
    /// so each step is scaled by the offset from the start orientation rather than from the current
    /// one.
    /// </summary>
    Vector3 RateAngle;

    public Transform TargetForward
    {
        get { return _targetForward; }
        set { _targetForward = value; }
    }

    /// <summary>
    /// Assigns the local-player group before calling base.Awake, then fetches the move agent from
    /// this object and the weapon manager and camera controller from children, and initializes the
    /// move agent and player effect with this agent.
    /// </summary>
    protected override void Awake()
    {

        _groupId = GROUP_ID.LocalPlayer;

        base.Awake();

        _moveAgent = GetComponent<PVEMoveAgent>();
        _weaponManager = GetComponentInChildren<PVEWeaponManager>();
        _cameraController = GetComponentInChildren<PVECameraController>();

        _moveAgent.Init(this);

        _playerEffect.Init(this);
    }

    /// <summary>
    /// Only the first entry of playerWeapons is used, and all the setup after creation lives in the
    /// callback, so hit points, skills and move speed are set only once CreateWeaponByDetail
    /// reports the weapon.
    /// </summary>
    void initWeaponsSystem()
    {
        HWeapon master = null;

        var weapons = _acOwner.ConfigData.playerWeapons;
        if (weapons.Length >= 1)
        {
            if (weapons[0] != null)
            {
                // master is filled here; it is passed on to the UI inside the same callback.
                _weaponManager.CreateWeaponByDetail(weapons[0], weapon =>
                {
                    master = weapon;
                    _weaponManager.EnableMaster();
                    if (PVEUIManager.Instance != null)
                           PVEUIManager.Instance.InitWeapons(master);
                    _weaponManager.SetPlayerAndLansWeaponParam(_acOwner.ConfigData.reloadSpeedFactor);
                     InitSkills();
                          if (buffManager != null)
                              buffManager.Init(_acOwner);
                          _acOwner._defaultHitPoint = _acOwner.ConfigData.hp;
                          // Hit points start full at the configured hp, and the HUD is told the
                          // same value with a change of 0.
                          _acOwner._hitPoint.Init(0, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp);
                          PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp,0);
                          _moveInfo.MoveSpeed = _acOwner.ConfigData.speed;
                          PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(weapon, true);
                          // In any boss mode other than None a floor of 1 is set on hit points.
                          if (TaskLevel.Instance.bossMode != BossMode.None)
                              _acOwner._hitPoint.SetMinValue(1);

                          //ui hitratenode
                          GlobalHitRateManager.GetInstance().InitData();
                          // First call after 0.5 seconds, then every 10 seconds until StopShowRate
                          // cancels it; the string must match the ShowRate method name.
                          InvokeRepeating("ShowRate", 0.5f, 10.0f);
                          //10秒执行一次
                          if(FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 100103)
                          {
                          PVEUIManager.Instance.HideAttackControl(true);

                          PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
                        base.GetComponent<ActionController>().AIAgent.AniAgent.CrossFade("Base.Move.MoveUp",1);
                           
                      }
                          this._weaponManager.MasterWeapon.SkmShow();
                });
            }
        }
    }

    /// <summary>
    /// Resolves each configured skill id to its SkillBase record, copies the record's icon name
    /// back into the config entry so the item UI sees it, then hands the list with the strength and
    /// cooldown factors to the weapon manager.
    /// </summary>
    void InitSkills()
    {
        var bullets = new List<SkillBase>();

        if (_acOwner.ConfigData.skills != null)
        {
            for (int i = 0; i < _acOwner.ConfigData.skills.Count; i++)
            {
                SkillBase bu = DAO<SkillBase>.GetById( _acOwner.ConfigData.skills[i].skillId);

                _acOwner.ConfigData.skills[i].icon = bu.szIconName;
                bullets.Add(bu);
            }

            _weaponManager.InitPlayerSkill(bullets, _acOwner.ConfigData.propStrength, _acOwner.ConfigData.propCdFactor);
        }
        // The item bar is built in every case except tutorial phase TutorialSkillThird on level
        // 100104.
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
        {
            PVEUIManager.Instance.InitItems(_acOwner.ConfigData.skills);
        }
        else
        {

            if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100104)
                PVEUIManager.Instance.InitItems(_acOwner.ConfigData.skills);


        }

    }


    /// <summary>
    /// _isStanded turns true once StandUpTime seconds have passed since _startStandTIme, which the
    /// Std entry sets after the current weapon exists; WaitGun clears it when Std is left with a
    /// non-sniper weapon.
    /// </summary>
    protected void Update()
    {
        if (_stateMech.CurrentState == AI_STATE.Std)
        {
            if (StartRotate)
                UpdatePreMove();
            if (Time.time - _startStandTIme > StandUpTime)
            {
                _isStanded = true;
            }
        }
    }

    /// <summary>
    /// Stops firing, then copies the WayPoint of each point on the current bunker's route before
    /// replacing curBunker with that bunker's next-stage start bunker; the route must be read
    /// first, since afterwards curBunker points at the destination.
    /// </summary>
    public virtual void OnNotifyMove()
    {
        _weaponManager.MasterWeapon.StopFire();
        PVEUIManager.Instance.ReleaseFireButton();

        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER_PATH;
        var wayList = new List<WayPoint>();
        var points = _moveInfo.curBunker.Route.GetComponent<Route>().wayPoints;
        for (int i = 0; i < points.Length; i++)
        {
            wayList.Add(points[i].GetComponent<WayPoint>());
        }
        _moveInfo.wayPoints = wayList;
        _moveInfo.curBunker = _moveInfo.curBunker.NextStageStartBunker.GetComponent<Bunker>();
        _moveAgent.StartMove(_moveInfo);

        // Only the challenge game mode plays the win-go sound when the move begins.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Challenge)
        {
            _sndEffect.PlayWinGo();
        }
    }

    /// <summary>
    /// Turns the move agent toward TargetPosition a little each frame and, once the desired yaw
    /// passes the look-at yaw, snaps to it and hands the result to the camera.
    /// </summary>
    void UpdatePreMove()
    {
        // A single wrap brings the yaw back into [0, 360], for example 370 becomes 10 and -20
        // becomes 340.
        if (moveDesiredYaw > 360.0f)
            moveDesiredYaw -= 360.0f;
        else if (moveDesiredYaw < 0.0f)
            moveDesiredYaw += 360.0f;

        float NowMoveDesiredYaw;
        NowMoveDesiredYaw = Quaternion.LookRotation(TargetPosition - _moveAgent.CacheTransform.position).eulerAngles.y;

        // Offset between the look-at angles and the start angles, wrapped into [0, 360]; with
        // look-at yaw 100 and start yaw 30 it is 70.
        Vector3 anglei = Quaternion.LookRotation(TargetPosition - _moveAgent.CacheTransform.position).eulerAngles - RateAngle;

        if (anglei.x > 360.0f)
            anglei.x -= 360.0f;
        else if (anglei.x < 0.0f)
            anglei.x += 360.0f;
        if (anglei.y > 360.0f)
            anglei.y -= 360.0f;
        else if (anglei.y < 0.0f)
            anglei.y += 360.0f;

        // Example: desired yaw 30 with look-at yaw 100 takes this branch and raises the yaw each
        // frame; when it reaches 101, neither half here holds, the next branch rejects the right
        // latch, and the method snaps to exactly 100.
        if (moveDesiredYaw < NowMoveDesiredYaw || moveDesiredYaw > NowMoveDesiredYaw + 180)
        {
            if (_rotateType == RotateType.middle || _rotateType == RotateType.right)
            {
                var res1 = _moveAgent.CacheTransform.eulerAngles;
                // Pitch in (0, 180] counts down and pitch in (180, 360) counts up; at exactly 0
                // neither runs and pitch stays.
                if (moveDesiredPitch <= 180 && moveDesiredPitch > 0)
                {
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.down)
                    {
                        if (anglei.x > 180)
                        {
                            // Folds the offset to at most 180 so the step is the short way round,
                            // for example 350 becomes 10.
                            anglei.x = 360 - anglei.x;
                        }


                        _rotateTypeX = RotateType.down;
                        moveDesiredPitch -= (anglei.x / PlayerMoveRotateSpeed) * Time.deltaTime;

                    }
                }
                else if (moveDesiredPitch > 180 && moveDesiredPitch < 360)
                {
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.up)
                    {
                        _rotateTypeX = RotateType.up;
                        moveDesiredPitch += (anglei.x / PlayerMoveRotateSpeed) * Time.deltaTime;
                    }

                }
                // This branch adds the full y offset without folding it.
                _rotateType = RotateType.right;
                moveDesiredYaw += (anglei.y / PlayerMoveRotateSpeed) * Time.deltaTime;

                res1.y = moveDesiredYaw;
                res1.x = moveDesiredPitch;
                _moveAgent.CacheTransform.eulerAngles = res1;
                return;
            }

        }
        // Mirror branch that lowers the yaw; it accepts middle or none but sets left, so on the
        // frame after one left step neither branch accepts and the code below snaps.
        if (moveDesiredYaw > NowMoveDesiredYaw || NowMoveDesiredYaw >= moveDesiredYaw + 180)
        {
            if (_rotateType == RotateType.middle || _rotateType == RotateType.none)
            {
                var res1 = _moveAgent.CacheTransform.eulerAngles;
                if (moveDesiredPitch <= 180 && moveDesiredPitch > 0)
                {
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.down)
                    {
                        if (anglei.x > 180)
                        {
                            anglei.x = 360 - anglei.x;
                        }
                        _rotateTypeX = RotateType.down;
                        moveDesiredPitch -= (anglei.x / PlayerMoveRotateSpeed) * Time.deltaTime;
                    }
                }
                else if (moveDesiredPitch > 180 && moveDesiredPitch < 360)
                {
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.up)
                    {
                        _rotateTypeX = RotateType.up;
                        moveDesiredPitch += (anglei.x / PlayerMoveRotateSpeed) * Time.deltaTime;
                    }

                }

                // Folds the y offset to at most 180 before subtracting it.
                if (anglei.y > 180)
                {
                    anglei.y = 360 - anglei.y;
                }
                _rotateType = RotateType.left;
                moveDesiredYaw -= (anglei.y / PlayerMoveRotateSpeed) * Time.deltaTime;
                res1.y = moveDesiredYaw;
                res1.x = moveDesiredPitch;

                _moveAgent.CacheTransform.eulerAngles = res1;
                return;
            }
        }

        // Snap: both latches return to middle, yaw becomes the exact look-at yaw while pitch keeps
        // its current value, the start angles are refreshed, and the camera rotation and base yaw
        // are set to match before rotation stops.
        _rotateType = RotateType.middle;
        _rotateTypeX = RotateType.middle;
        var res2 = _moveAgent.CacheTransform.eulerAngles;
        moveDesiredYaw = NowMoveDesiredYaw;
        res2.y = moveDesiredYaw;
        _moveAgent.CacheTransform.eulerAngles = res2;
        moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
        RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
        PVECameraController.Instance.Rotation = res2;
        PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.gameObject.transform.eulerAngles.y, 0.0f);
        StartRotate = false;

    }

    /// <summary>
    /// Places the player at the bunker's cover point facing TargetForward, which must be assigned,
    /// then requests Hiding and calls OnMoveEnd, which requests Std straight after.
    /// </summary>
    public override void GotoBunker0(Bunker bunker)
    {

        _moveInfo.curBunker = bunker;

        cachedTr.position = bunker.GetCoverPosition();
        cachedTr.rotation = TargetForward.rotation;
        StateMech.SetNextState(AI_STATE.Hiding);

        OnMoveEnd();
    }

    public void SetForward()
    {
        cachedTr.eulerAngles = TargetForward.eulerAngles;
    }

    /// <summary>
    /// Forces the Move state for a navmesh path to dest, applies the bunker, then mirrors the model
    /// when the current bunker is a left-side one.
    /// </summary>
    public override void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
        _moveInfo.destPos = dest;
        _moveInfo.type = PVEMoveAgent.MoveType.NAVMESH;

        StateMech.SetNextState(AI_STATE.Move, true);

        ApplyBunker(appliedBunker);




        if (_moveInfo.curBunker.sideType == BunkerSideType.Left)
            Flip(true);
    }

    public void GotoStage()
    {
    }

    /// <summary>
    /// Does nothing when no game level is loaded.
    /// </summary>
    public void SendPlayerEventToAI(PlayerEvent playerEvent)
    {
        if (PVEGameManager.Instance.gameLevel == null)
            return;
        PVEGameManager.Instance.gameLevel.OnPlayerEvent(this, playerEvent);
    }

    /// <summary>
    /// Hat, mask and body are each null-checked, and the master weapon is toggled along with them.
    /// </summary>
    public override void SetVisible(bool visible)
    {
        if (hatmodel != null)
        {
            hatmodel.SetActive(visible);
        }
        if (maskmodel != null)
        {
            maskmodel.SetActive(visible);
        }

        if (playerModel != null)
            playerModel.SetActive(visible);

        // The second weapon slot is touched only when that weapon exists.
        _weaponManager.MasterWeapon.gameObject.SetActive(visible);
        if (_weaponManager.SecondWeapon != null)
            _weaponManager.SecondWeapon.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Turns the body to the camera core's yaw minus 35 degrees, clears Layer1, fades to the win
    /// pose, and plays the win sound one second later through Invoke.
    /// </summary>
    public void PlayWin()
    {
        _onPlayWin = true;
        transform.eulerAngles = new Vector3(0, _cameraController.Core.transform.eulerAngles.y - 35, 0);
        AniAgent.CrossFade("Layer1.None", 0.1f);
        AniAgent.CrossFade("Base.Win", 0.1f);
        Invoke("PlayWinYes", 1f);
    }


    /// <summary>
    /// Starts a turn toward the first alive pawn; a call while a turn is already running changes
    /// nothing, and the starting yaw, pitch and angles are captured so UpdatePreMove measures from
    /// them.
    /// </summary>
    public void StartRote()
    {
        List<Pawn> ListPawn = Pawn.AlivedPawns;
        if (ListPawn != null)
        {
            if (!StartRotate)
            {
                TargetPosition = ListPawn[0].gameObject.transform.position;
                _rotateType = RotateType.middle;
                _rotateTypeX = RotateType.middle;
                moveDesiredYaw = _moveAgent.CacheTransform.eulerAngles.y;
                moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;

                RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
                StartRotate = true;
            }

        }
    }


    void PlayWinYes()
    {
        _sndEffect.PlayWinYes();
    }

    /// <summary>
    /// The weapon manager gets the hand, left hand and back anchors before initWeaponsSystem asks
    /// it to create the weapon.
    /// </summary>
    protected override void OnBorn()
    {
        _onPlayWin = false;
        _weaponManager.Init(_acOwner, _acOwner._hand, _acOwner._leftHand, _acOwner._back);

        initWeaponsSystem();
    }

    private void ShowRate()
    {
        GlobalHitRateManager.GetInstance().ShowRate();
    }

    /// <summary>
    /// Stops the repeating ShowRate started in the weapon-creation callback.
    /// </summary>
    public void StopShowRate()
    {
        CancelInvoke("ShowRate");
    }

    /// <summary>
    /// Every entry resets animator speed to 1, undoing the scaling set by reload or bolt, and
    /// reports the new state to the UI.
    /// </summary>
    protected override void OnTaskEnter(AI_STATE state)
    {
        AniAgent.animator.speed = 1;
        PVEUIManager.Instance.OnPlayerStateChange(state);
        switch (state)
        {
            case AI_STATE.Std:
            case AI_STATE.RiotAttck:
            case AI_STATE.RiotAttckHead:
            case AI_STATE.StartFloat:
            case AI_STATE.StartGrab:
            case AI_STATE.Move:
                break;
            // For states not listed, the rotation keeps only its y and w components, which
            // describe a rotation about the vertical axis, so tilt left by the listed states is
            // dropped.
            default:
                {
                    var rotate = _acOwner.gameObject.transform.rotation;
                    rotate.x = 0;
                    rotate.z = 0;
                    _acOwner.gameObject.transform.rotation = rotate;
                }
                break;
        }
        switch (state)
        {
            case AI_STATE.Move:
                if (_moveInfo.curBunker)
                {
                    _moveAgent.StartMove(_moveInfo);
                    AniAgent.CrossFade("Base.Move.MoveUp", 1f, null);
                    _weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
                   
                    _sndEffect.PlayFootStep();
                }
                break;
            case AI_STATE.Moveing:
                if (_moveInfo.curBunker)
                {
                    if (_moveInfo.type == PVEMoveAgent.MoveType.BUNKER)
                    {
                        AniAgent.CrossFade("Move.move", 0);
                    }
                    else
                    {
                        if (TaskLevel.Instance.bossMode == BossMode.Stand)
                        {
                            AniAgent.CrossFade("Move.move", 0);
                        }
                        else{
                            AniAgent.CrossFade("Move.move", 0);
                        }

                       
                    }
                   
                }
                break;
            case AI_STATE.GoEnd:
                AniAgent.CrossFade("Move.Idle", 0);
               
                break;
            // When the bunker has no rotation flag the player faces opposite its PlayerYaw: 30
            // gives -150, -30 gives 150, and 0 gives 180.
            case AI_STATE.Hiding:
                AniAgent.animator.Play("Base.Idle");
                if (_moveInfo.curBunker != null)
                {
                    if (!_moveInfo.curBunker.IsRotation)
                    {
                        if (_moveInfo.curBunker.PlayerYaw > 0.0f)
                        {
                            cachedTr.eulerAngles = new Vector3(cachedTr.eulerAngles.x, _moveInfo.curBunker.PlayerYaw - 180.0f, cachedTr.eulerAngles.z);
                        }
                        else
                        {
                            cachedTr.eulerAngles = new Vector3(cachedTr.eulerAngles.x, _moveInfo.curBunker.PlayerYaw + 180.0f, cachedTr.eulerAngles.z);
                        }
                    }
                }
                break;
            // The stand timer starts only after the current weapon exists, so the time counted by
            // Update begins once a weapon is present.
            case AI_STATE.Std:

                StartCoroutine(WaitBunker());

                // The current weapon is reread each frame until it exists.
                StartCoroutine(WaitCurrentWeapon(() =>
                {
                    if (!_weaponManager.CurrentWeapon().IsSnipeGun())
                    {
                        PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                    }
                    SendPlayerEventToAI(PlayerEvent.Stand);
                    _startStandTIme = Time.time;
                }));

                break;
            case AI_STATE.Born:
                AniAgent.CrossFade("Base.Born.Default", 0.1f, null);
                break;
            case AI_STATE.RiotAttck:
                AniAgent.CrossFade("Base.Shoot.RiotAttck", 0, null);
                break;
            case AI_STATE.RiotAttckHead:
                AniAgent.CrossFade("Base.Shoot.RiotAttckHead", 0, null);
                break;
            case AI_STATE.StartGrab:
                AniAgent.CrossFade("Base.Shoot.Grab", 0, null);
                break;
            case AI_STATE.StartFloat:
                AniAgent.CrossFade("Base.Shoot.Float", 0, null);
                break;
            // Only the upper layer is cleared here; death handling itself runs in OnDie.
            case AI_STATE.Dead:
                AniAgent.CrossFade("Layer1.None", 0);
                break;
            case AI_STATE.Jump:
                AniAgent.CrossFade("Base.Move.Jump", 0);
                break;
            case AI_STATE.Hit:
                _sndEffect.PlayHit();
                AniAgent.CrossFade("Base.Hit", 0);
                break;
        }
    }

    /// <summary>
    /// Waits one frame before reading the bunker, and raises the rifle pose only at bunkers that
    /// are neither the init point nor a scene-change point.
    /// </summary>
    IEnumerator WaitBunker()
    {
        yield return null;

        if (_moveInfo.curBunker != null)
        {
            if (!_moveInfo.curBunker.IsInitPoint)
            {
                if (!_moveInfo.curBunker.IsChangeScene)
                {
                    AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f, null);
                    if (_IsPlayTake)
                        _weaponManager.MasterWeapon._weaponEffect.PlayTakeUpSound();
                    _IsPlayTake = true;
                }
            }
        }

    }
    /// <summary>
    /// Polls each frame until weapon is non-null, then runs callBack once.
    /// </summary>
    IEnumerator WaitWeapon(HWeapon weapon, Action callBack)
    {
        yield return new WaitUntil(() => weapon != null);
        if (callBack != null)
            callBack();
    }

    private IEnumerator WaitCurrentWeapon(Action callBack)
    {
        yield return new WaitUntil(() => _weaponManager.CurrentWeapon() != null);
        if (callBack != null)
            callBack();
    }

    /// <summary>
    /// The crosshair reset on leaving a state waits for a current weapon, so it can run after the
    /// new state has started.
    /// </summary>
    protected override void OnTaskQuit(AI_STATE state)
    {
        StartCoroutine(WaitGun(state));
    }

    IEnumerator WaitGun(AI_STATE state)
    {
        yield return new WaitUntil(() => _weaponManager.CurrentWeapon() != null);
        // Leaving Std with a non-sniper weapon disables the default crossfire and clears
        // _isStanded; with a sniper rifle _isStanded stays as it was.
        if (state == AI_STATE.Std)
        {
            if (!_weaponManager.CurrentWeapon().IsSnipeGun())
            {
                PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                _isStanded = false;
            }
        }

    }

    /// <summary>
    /// Stops movement, requests Dead, hides crosshairs and returns the field of view to StandFOV
    /// before locking the state machine; Reborn is where the lock is lifted. The kill is reported
    /// with the player as victim.
    /// </summary>
    public override void OnDie(bool isSuicide = false)
    {
        _moveAgent.StopMove(true);
        _stateMech.SetNextState(AI_STATE.Dead);
        PVEUIManager.Instance.crosshairMng.HideAllCrosshairs();
        _cameraController.ChangeFOV(_cameraController.StandFOV, false, 1);
        _stateMech.LockState = true;

        TaskEventData data = new TaskEventData();
        data.victim = _acOwner;
        TaskManager.Instance.OnKill(data);
    }

    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0.0f, bool needLockBlood = false)
    {
        // During the guard time after the game starts, hits are ignored when the current wave uses
        // the global hit rate; the index is checked against the wave count first.
        if (TaskLevel.Instance.CurEventID <= TaskLevel.Instance._waves.Length -1)
            if (TaskLevel.Instance._waves[TaskLevel.Instance.CurEventID].UseGlobalHitRate
                && Time.time - PVELevelManager.Instance.GameStartTime <= PVELevelManager.Instance.Guardtime)
            {
                return;
            }
        if (!_acOwner.IsAlived)
            return;

        if (god == true)
            return;

        // While bullet time is active the hit only logs a message and no damage is taken.
        if (!BtManager.Instance.isInBt)
        {
            // The hit reaction is forced only when the master weapon is not aiming.
            if (!_weaponManager.MasterWeapon.IsAiming)
            {
                StateMech.SetNextState(AI_STATE.Hit, true);
            }

            // Damage is cast to int and negated, so 12.7 becomes -12 and the fraction is dropped.
            _acOwner.TakeDamage(attack, -(int)damage);


            // Every alive pawn that has a BotAgent gets its timer reset after the player is hit.
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                BotAgent botAgent = Pawn.AlivedPawns[i].AIAgent as BotAgent;
                if (botAgent)
                    botAgent.ResetTime();
            }



            PVEUIManager.Instance.OnPlayerBeHit(attack, _acOwner);

            PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, -(int)damage);

            // Death is checked after the HUD update, so OnDie runs only once hit points have
            // dropped to the death point.
            if (!_acOwner.IsAlived)
            {
                OnDie();
            }
        }
        else
        {
            Debug.Log("PlayerBtStateCanNotGetHurt");
        }


    }

    /// <summary>
    /// Hides the heart and breath UI, closes the scope and fire, reload and skill buttons, and
    /// shows the reload indicator; after a win it stops there with no reload animation or sound.
    /// </summary>
    public override void OnReloadStart(HWeapon weapon)
    {
        HeartChanged.Instance.Heart.SetActive(false);
        if (HeartCD.Instance.Isbx)
        {
            BattleControl.Instance.EndBreathIcon();
        }
        PVEUIManager.Instance.control.OnCloseScopr();
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.node_Skill.gameObject.SetActive(false);
        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(weapon);

        if (_onPlayWin)
            return;

        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
        }
        // Animator speed is 3.3 divided by the weapon's reload time, so a 2.2 second reload gives
        // 1.5; the same factor is passed to the reload sound.
        float speedPercent = 3.3f / weapon._reloadTime;
        AniAgent.animator.speed = speedPercent;

        // The animator state name is built from the weapon prefab name, so each prefab needs a
        // matching reload_ state on Layer1.
        AniAgent.CrossFade("Layer1.reload_" + weapon.WeaponInfo.prefab_name, 0.2f);
        weapon._weaponEffect.PlayReloadSound(speedPercent);
    }

    /// <summary>
    /// Same UI teardown as a reload, except the skill node stays visible.
    /// </summary>
    public override void OnBoltStart(HWeapon weapon)
    {
        HeartChanged.Instance.Heart.SetActive(false);
        if (HeartCD.Instance.Isbx)
        {
            BattleControl.Instance.EndBreathIcon();
        }
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.OnCloseScopr();
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.SetActive(false);
        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(weapon);

        if (_onPlayWin)
            return;

        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
        }
        // Both the player and the weapon animators run at 3 divided by _fireRate, so a rate of 1.5
        // gives speed 2; the cast to HWeaponBase is needed to reach the weapon's animator.
        AniAgent.animator.speed = 3.0f / weapon._fireRate;
        AniAgent.CrossFade("Layer1.Plug_" + weapon.WeaponInfo.prefab_name, 0.2f);
        {
            var speedPercent = 3 / weapon._fireRate;
            (weapon as HWeaponBase)._WeaponAniator.speed = speedPercent;
            (weapon as HWeaponBase)._WeaponAniator.CrossFadeInFixedTime("Base.Plug", 0.2f);
            weapon._weaponEffect.PlayerBoltSound(speedPercent);
        }
    }

    /// <summary>
    /// The heart icon returns only when its progress fill is not full and bullet time is off; the
    /// slider comes back before the win check, the skill node after it.
    /// </summary>
    public override void OnReloadOver(HWeapon weapon)
    {
        
        if(HeartChanged.Instance.ProcessImage.fillAmount != 1)
        {
            if (!BtManager.Instance.isInBt)
            {
                HeartChanged.Instance.Heart.SetActive(true);
            }
        }
        else
        {
            HeartChanged.Instance.Heart.SetActive(false);
        }
        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(true);
        }
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(true);
        if (_onPlayWin)
            return;
        PVEUIManager.Instance.control.bottom.node_Skill.gameObject.SetActive(true);

        // The scope choice follows the local player's master weapon: CanShowMove closes the scope
        // for moving, otherwise the scope opens.
        if (ActorManager.Instance.LocalPlayer != null && PVEUIManager.Instance != null && (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon != null)
        {
            PVEUIManager.Instance.OnCurrentWeaponReloadOver(weapon, StateMech.CurrentState != AI_STATE.Std);
        
            if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
            {
                PVEUIManager.Instance.control.MoveCloseScopr();
            }
            else
            {

                PVEUIManager.Instance.control.OtherStaOpenScope();
            }

        }
        DealyShowBtnFire();


    }
    /// <summary>
    /// Shows the fire button only while the local player's master weapon is aiming.
    /// </summary>
    public void DealyShowBtnFire()
    {
        if (ActorManager.Instance.LocalPlayer == null)
            return;
        if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.IsAiming)
        {
            PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Stops footsteps before the GoEnd state so the sound does not carry into the idle pose.
    /// </summary>
    public override bool OnGoEnd()
    {
        _sndEffect.StopFootStep();

        StateMech.SetNextState(AI_STATE.GoEnd);
        return true;
    }

    public override bool OnRtateEnd()
    {
        StateMech.SetNextState(AI_STATE.Std);

        return true;
    }

    public override void OnStartMoveAni()
    {
        StateMech.SetNextState(AI_STATE.Moveing);
    }

    /// <summary>
    /// Clears god mode on the local player except in tutorial phase TutorialSkillSecond, restores
    /// the battle UI and camera, requests Std, and re-applies the bunker when it is the init point.
    /// </summary>
    public override bool OnMoveEnd()
    {
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond)
        {
            (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).god = false;
        }

        PVEUIManager.Instance.control.SniperSlider.enabled = true;
        PVEUIManager.Instance.control.ShadeLayer.SetActive(false);
        PVEUIManager.Instance.control.ShowTouchlayer();
        PVEUIManager.Instance.ShowBattleControl();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(true);
        PVECameraController.Instance.UnLockCamera();
        StateMech.SetNextState(AI_STATE.Std);

        if (_moveInfo.curBunker.IsInitPoint)
        {
            ApplyBunker(_moveInfo.curBunker);
        }
        PVEUIManager.Instance.OnMoveToBunker(_moveInfo.curBunker);
        // Once the master weapon exists its move display is turned off and the slider's auto-zero
        // flag is cleared.
        StartCoroutine(WaitWeapon(((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon), () =>
        {
            ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon).ChangeshowMoveState(false);
            PVEUIManager.Instance.control.AutoSetSliderZero = false;
        }));


        return true;
    }

    /// <summary>
    /// The ammo count always reaches the UI; the fire animation plays only in Std, a shotgun using
    /// its own state and every other type the rifle state.
    /// </summary>
    public override void OnFireAmmo(int cur, int total)
    {
        PVEUIManager.Instance.OnFireAmmo(cur, total);
        if (_stateMech.CurrentState != AI_STATE.Std)
            return;
        if (_weaponManager.MasterWeapon._type == WeaponType.Shotgun)
            AniAgent.CrossFade("Shoot.ShortGun", 0.1f);
        else
            AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f);
    }

    /// <summary>
    /// A sniper master hides the reload indicator and then either turns off the default crossfire
    /// when not standing with a non-sniper current weapon or hides all crosshairs when standing;
    /// other weapons show their crosshair only while not standing.
    /// </summary>
    public override void OnSwitchWeapon()
    {
        HWeapon weapon = _weaponManager.MasterWeapon;

        if (IsStanded())
            _cameraController.ChangeFOV(_cameraController.StandFOV, false, 1);

        if (weapon.IsSnipeGun())
        {
            PVEUIManager.Instance.crosshairMng.HideReloadIndicator();
            if (!IsStanded())
            {
                if (!_weaponManager.CurrentWeapon().IsSnipeGun())
                {
                    PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                }
            }
            else
            {
                PVEUIManager.Instance.crosshairMng.HideAllCrosshairs();
            }
        }
        else
            PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(weapon, !IsStanded());
    }

    public override void OnSwitchWeaponStart()
    {
        if (!_acOwner.IsAlived)
            return;
        AniAgent.CrossFade("Layer1.ChangeWeapon", 0.3f);
        AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f);
        _weaponManager.MasterWeapon._weaponEffect.PlayTakeUpSound();
    }

    /// <summary>
    /// WeaponChangeState 1 selects the master weapon and any other value the second weapon;
    /// ReloadAmmo and StartFire use the same rule.
    /// </summary>
    public override void OnWeaponEnabled()
    {
        HWeapon weapon;
        if (_weaponManager.WeaponChangeState == 1)
            weapon = _weaponManager.MasterWeapon;
        else
            weapon = _weaponManager.SecondWeapon;

        if (PVEUIManager.Instance != null)
            PVEUIManager.Instance.control.OnEquipWeapon(weapon.WeaponInfo.id, weapon.CurrAmmo, weapon.CurrAmmoTotal);
    }

    /// <summary>
    /// Only a sniper master weapon refreshes its crosshair when the switch ends.
    /// </summary>
    public override void OnSwitchWeaponEnd(bool hasAmmo)
    {
        if (!_acOwner.IsAlived)
            return;
   
        if (IsStanded() && _weaponManager.CurrentWeapon().IsSnipeGun())
        {
        }
        if (_weaponManager.MasterWeapon.IsSnipeGun())
        {
            PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(_weaponManager.MasterWeapon, !IsStanded());
        }

    }

    /// <summary>
    /// Grenade, RPG and Lightning are turned into AI events; other skill types send nothing.
    /// </summary>
    public override void OnPrepareSkill(SkillType type)
    {
        switch (type)
        {
            case SkillType.Grenade:
                SendPlayerEventToAI(PlayerEvent.ThrowGrenade);
                break;
            case SkillType.RPG:
                SendPlayerEventToAI(PlayerEvent.LaunchRocket);
                break;
            case SkillType.Lightning:
                SendPlayerEventToAI(PlayerEvent.LaunchLightning);
                break;
        }
    }

    public override void OnStartFire()
    {
    }

    /// <summary>
    /// Returns what the master weapon currently aims at and keeps _target in step with it, sending
    /// aiming events or toggling HP bars only when the aimed pawn changes; with no master weapon it
    /// returns null and leaves _target alone.
    /// </summary>
    public override Pawn GetCurrentAimed()
    {
        if (_weaponManager.MasterWeapon == null)
            return null;
        var pawn = _weaponManager.MasterWeapon.GetCurAimed();
        if (pawn == null)
        {
            // On losing aim, an old ActionController target gets AimingEnd and any other target
            // has its HP bar hidden.
            if (_target != null)
            {
                if (_target is ActionController)
                {
                    ActionController c = _target as ActionController;
                    if (c._aiAgent != null)
                    {
                        c._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingEnd);
                    }
                }
                else
                {
                    _target.HideHPBar();
                }


            }

            _target = null;
        }
        else if (pawn != _target)
        {
            // On switching targets the old one gets AimingEnd if it has an AI agent, and its HP
            // bar is hidden in every case.
            if (_target != null)
            {
                if (_target is ActionController)
                {
                    ActionController c = _target as ActionController;
                    if (c._aiAgent != null)
                    {
                        c._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingEnd);
                    }
                }
                _target.HideHPBar();
            }


            // The new target is also handed to the weapon; ActionControllers get AimingStart, and
            // only alive vehicles show an HP bar.
            _target = pawn;
            _weaponManager.MasterWeapon.SetTarget(_target.gameObject);
            if (_target is ActionController)
            {
                ActionController c = _target as ActionController;
                if (c._aiAgent != null)
                {
                    c._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingStart);
                }
            }
            else if (_target is VehicleController && _target.IsAlived)
                _target.ShowHPBar();
        }

        return pawn;
    }

    public override void ReloadAmmo()
    {
        if (_weaponManager.WeaponChangeState == 1)
        {
            _weaponManager.MasterWeapon.Reload();
        }
        else
        {
            _weaponManager.SecondWeapon.Reload();
        }
    }

    /// <summary>
    /// Sets the state field directly and also forces the transition, then times the attack callback
    /// at the skill_02_02 length minus RiotAttckoffTime and the success callback at the full
    /// length; with a 1.8 second clip and offset 0.5 these fire at 1.3 and 1.8 seconds.
    /// </summary>
    public override void RiotAttck(Action Attckcallback, Action succ = null)
    {
        StateMech._state = AI_STATE.RiotAttck;
        StateMech.SetNextState(AI_STATE.RiotAttck, true);
        var animationtime = AniAgent.GetPlayTimeLength("skill_02_02");

        if (Attckcallback != null)
        {
            StartCoroutine(AttckCallback(animationtime - RiotAttckoffTime, () =>
            {
                Attckcallback();
            }));
        }
        if (succ != null)
        {
            StartCoroutine(AttckCallback(animationtime, () =>
            {
                succ();
            }));
        }

    }
    /// <summary>
    /// The attack callback fires 0.6 seconds before the skill_02 clip ends and the success callback
    /// at its end.
    /// </summary>
    public override void StartGrab(Action Attckcallback, Action succ = null)
    {
        StateMech._state = AI_STATE.StartGrab;
        StateMech.SetNextState(AI_STATE.StartGrab, true);
        var animationtime = AniAgent.GetPlayTimeLength("skill_02");
        if (Attckcallback != null)
        {
            StartCoroutine(AttckCallback(animationtime - 0.6f, () =>
            {
                Attckcallback();
            }));
        }
        if (succ != null)
        {
            StartCoroutine(AttckCallback(animationtime, () =>
            {
                succ();
            }));
        }

    }

    /// <summary>
    /// Unlike the other skill moves the state field is not set directly, and the attack callback
    /// fires 2 seconds before the skill_01 clip ends.
    /// </summary>
    public override void StartFloat(Action Attckcallback, Action succ = null)
    {
        StateMech.SetNextState(AI_STATE.StartFloat, true);
        var animationtime = AniAgent.GetPlayTimeLength("skill_01");
        if (Attckcallback != null)
        {
            StartCoroutine(AttckCallback(animationtime - 2f, () =>
            {
                Attckcallback();
            }));
        }
        if (succ != null)
        {
            StartCoroutine(AttckCallback(animationtime, () =>
            {
                succ();
            }));
        }

    }

    /// <summary>
    /// The extra time argument delays the attack callback further, and success waits 0.2 seconds
    /// past the skill_02_01 clip end.
    /// </summary>
    public override void RiotAttckHead(Action Attckcallback, Action succ = null, float time = 0.0f)
    {
        StateMech._state = AI_STATE.RiotAttckHead;
        StateMech.SetNextState(AI_STATE.RiotAttckHead, true);
        var animationtime = AniAgent.GetPlayTimeLength("skill_02_01");

        if (Attckcallback != null)
        {
            StartCoroutine(AttckCallback(animationtime - RiotAttckHeadoffTime + time, () =>
            {
                Attckcallback();
            }));
        }
        if (succ != null)
        {
            StartCoroutine(AttckCallback(animationtime + 0.2f, () =>
            {
                succ();
            }));
        }

    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so these callbacks slow down or stop with Time.timeScale.
    /// </summary>
    IEnumerator AttckCallback(float time, Action Attckcallback)
    {
        yield return new WaitForSeconds(time);
        Attckcallback();

    }


    /// <summary>
    /// Firing needs the master weapon not reloading and the skill phase at Pre_Launch; when not yet
    /// standing, Std is requested, a sniper returns without firing while other weapons fire in the
    /// same call.
    /// </summary>
    public override void StartFire()
    {
        if (_weaponManager.MasterWeapon.IsReloading)
            return;
        if (_weaponManager.Phase != PVEWeaponManager.SkillPhase.Pre_Launch)
            return;
        if (!IsStanded())
        {
            if (_weaponManager.MasterWeapon.IsSnipeGun())
            {
                _stateMech.SetNextState(AI_STATE.Std);
                return;
            }
            else
            {
                _stateMech.SetNextState(AI_STATE.Std);
            }

        }

        // Only the start of a burst is reported: the fire task, a shooting-sound event to every
        // alive pawn, the active weapon's StartFire and a StartShootting event to an
        // ActionController target.
        if (!_weaponManager.MasterWeapon.IsFiring)
        {
            TaskEventData data = new TaskEventData();
            data.victim = this;
            TaskManager.Instance.OnFire(data);

            List<Pawn> pawns = Pawn.AlivedPawns;
            for (int i = 0; i < pawns.Count; i++)
            {
                pawns[i]._aiAgent.OnPlayerEvent(this, PlayerEvent.ShootingSound);
            }

            if (_weaponManager.WeaponChangeState == 1)
            {
                _weaponManager.MasterWeapon.StartFire();
            }
            else
            {
                _weaponManager.SecondWeapon.StartFire();
            }

            if (_target != null && _target is ActionController)
            {
                if ((_target as ActionController)._aiAgent != null)
                {
                    (_target as ActionController)._aiAgent.OnPlayerEvent(this, PlayerEvent.StartShootting);
                }
            }
        }
    }

    /// <summary>
    /// Activates and enables the third weapon before firing it.
    /// </summary>
    public override void StartFireGrab()
    {
        if (_weaponManager != null)
        {
            _weaponManager.ThirdWeapon.gameObject.SetActive(true);
            _weaponManager.ThirdWeapon.enabled = true;
            _weaponManager.ThirdWeapon.StartFire();
        }
    }

    /// <summary>
    /// Faces the model by bunker side, then picks Slide_2 when the move direction matches that side
    /// and Slide_1 otherwise; moving LEFT at a Left bunker gives Slide_2, at a Right bunker
    /// Slide_1.
    /// </summary>
    public override void BeginSlide()
    {
        if (_moveInfo.curBunker.sideType == BunkerSideType.Left)
            Flip(true);
        else
            Flip(false);

        string nameAni = "Base.Move.Slide_1";

        if (_moveInfo.MoveDirection == PVEMoveAgent.MoveDirectionType.LEFT)
        {
            if (_moveInfo.curBunker.sideType == BunkerSideType.Left)
                nameAni = "Base.Move.Slide_2";
        }
        if (_moveInfo.MoveDirection == PVEMoveAgent.MoveDirectionType.RIGHT)
        {
            if (_moveInfo.curBunker.sideType == BunkerSideType.Right)
                nameAni = "Base.Move.Slide_2";
        }

        AniAgent.CrossFade(nameAni, 0.1f);
    }

    public override void Flip(bool flip)
    {
        _acOwner._aniAgent.Flip(flip);
    }

    public override void Crouch()
    {
        base.Crouch();
    }

    public override void LockedByGrenade(GameObject projecile)
    {
        base.LockedByGrenade(projecile);
    }

    public override void GoRightBunker()
    {
        base.GoRightBunker();

    }

    public override void GoLeftBunker()
    {
        base.GoLeftBunker();
    }

    public override void Reborn()
    {
        PVECameraController.Instance.Init(0);
        // The unlock comes before GotoBunker0 so the transitions it requests are not held back by
        // the lock from death.
        _stateMech.LockState = false;
        // Respawns at the current bunker, which goes through Hiding into Std, then refills both
        // weapons, resets ragdoll and animation, restores full hit points on the HUD, and makes
        // the player invincible with argument 3.0.
        GotoBunker0(CurrentBunker);
        _playerEffect.PlayReborn();
        _playerEffect.PlayInvisible();
        _weaponManager.MasterWeapon.FastReload();
        if (_weaponManager.SecondWeapon != null)
        {
            _weaponManager.SecondWeapon.FastReload();
        }
        _acOwner._ragdollAgent.ResetRagdoll();
        _acOwner._aniAgent.Reable();
        _acOwner._hitPoint.Init(0, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp);
        PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, 0);
        _acOwner.SetInvincible(true, 3.0f);//无敌
    }

    public override void UseSkill(SkillBase sk)
    {
        base.UseSkill(sk);
    }

    /// <summary>
    /// True only while moving between bunkers, not along a navmesh or bunker path.
    /// </summary>
    public bool IsInSwitchBunker()
    {
        return _stateMech.CurrentState == AI_STATE.Move && _moveInfo.type == PVEMoveAgent.MoveType.BUNKER;
    }

    public override bool IsStanded()
    {
        return _isStanded;
    }

    /// <summary>
    /// Reads the same field that GotoBunker0, OnNotifyMove and ApplyBunker work with.
    /// </summary>
    public override Bunker CurrentBunker
    {
        get { return _moveInfo.curBunker; }
    }
}
