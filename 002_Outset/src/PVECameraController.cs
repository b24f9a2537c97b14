/*
 * Drives a first-person camera. Input arriving as CameraMoveEvent moves a clamped base yaw and
 * pitch. Update folds in waggle offsets and advances FOV and shake. LateUpdate then applies the
 * resulting angles to the local player's transform, unless the camera is locked or Left Shift is
 * held. One instance is kept as a static singleton: Awake spawns a separate UI camera and
 * subscribes to the event, and Init must follow once the local player exists. SetFieldSize takes
 * view limits from a bunker's CameraProperty, while weapon punch, shake and FOV each feed into the
 * Euler angles built by GetEulerAngles.
 */
using System;

using Outset;
using UnityEngine;
using FrameWork;

//在这里处理第一人称下得：
//1.人物的旋转
//2.相机的位置
//3.相机的FOV
//4.相机的震动

[Serializable]
public class CameraProperty
{
    /// <summary>
    /// Yaw limits (minX/maxX) and pitch limits (minY/maxY) in degrees, which SetFieldSize copies
    /// into the controller.
    /// </summary>
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public float distanceOffset;
    public float horizontalOffset;
    public float VerticalOffset;

    public float standPitchOff;
    public float standYawOff;
}

public class PVECameraController : MonoBehaviour
{
    public bool _bePVPMode = false;

    /// <summary>
    /// These starting values are replaced in Awake by the transform's local position: x becomes
    /// distance, y vertical and z horizontal.
    /// </summary>
    private float DistanceOffset = 2.0f;
    /// <summary>
    /// The step fields are public, but SetCameraOffset overwrites them: zero on a snap, otherwise
    /// units per second derived from FOVChangeDuration.
    /// </summary>
    public float DistanceOffsetStep = 1.0f;
    private float VerticalOffset = 1.0f;
    public float VerticalOffsetStep = 1.0f;
    private float HorizontalOffset = 1.0f;
    public float HorizontalOffsetStep = 1.0f;

    public float DefaultFOV = 50.0f;
    public float StandFOV = 30.0f; ////开镜
    public float SniperFOV = 10.0f;//狙击镜

    public float SensitivityX = 8.0f;
    public float SensitivityY = 8.0f;
    /// <summary>
    /// Seconds used by non-manual FOV and offset transitions; a manual ChangeFOV overwrites it, so
    /// later transitions reuse that time.
    /// </summary>
    public float FOVChangeDuration = 0.3f;

    public bool isBeWaggle = true;

    private Camera _core;
    private Camera _uiCamera;

    /// <summary>
    /// Yaw range (X) and pitch range (Y) in degrees that every base and applied rotation is clamped
    /// to; SetFieldSize replaces them.
    /// </summary>
    private float _minX = -90.0f;
    private float _maxX = 90.0f;
    private float _minY = -15.0f;
    private float _maxY = 15.0f;

    /// <summary>
    /// _baseRotation holds the input-driven yaw (x) and pitch (y); _rotation is the clamped copy
    /// that LateUpdate applies, rebuilt from the base plus waggle.
    /// </summary>
    private Vector2 _baseRotation;
    private Vector2 _rotation;
    private float _cameraYaw = 0f;
    private float _cameraPitch = 0f;
    //摄像机抖动所积累的角度，最后会再一些阶段重新归为Vector3.zero。
    private float _waggleDeltaX = 0f;
    private float _waggleDeltaY = 0f;
    /// <summary>
    /// Per-second steps and targets for UpdateRotation; a step whose magnitude is under 0.001
    /// counts as idle, as RotationDirty shows.
    /// </summary>
    private float _pitchStep = 0.0f;
    private float _yawStep = 0.0f;
    private float _currentYaw = 0.0f;
    private float _desireYaw = 0.0f;
    private float _currentPitch = 0.0f;
    private float _desirePitch = 0.0f;

    private bool _positionDirty = false;
    private Vector3 _oldPosition;
    private Vector3 _desirePosition;
    private Vector3 _positionStep;

    private PlayerTowards towards;
    private float _currentDistanceOffset = 0.0f;
    //记录武器数据
    private WeaponData PlayerWeapondata;


    private float _currentVerticalOffset = 0.0f;
    private float _currentHorizontalOffset = 0.0f;

    private bool _onChangeFOV = false;
    private float _desiredFOV = 0.0f;
    private float _fovStep = 0.0f;

    private float _minShakePitch = 0.0f;
    private int _shakeFrequency = 0;
    private float _shakeFator = 0.0f;
    private float _shakeStartTime = 0.0f;
    private float _currentMaxShakePitch = 0.0f;
    private float _currentShakePitchOffset = 0.0f;
    private bool _onShake = false;

    /// <summary>
    /// Recoil offset added to the Euler angles, plus its velocity, integrated as a damped spring by
    /// RecoverPunchAngle.
    /// </summary>
    private Vector3 _weaponPunchAngle = Vector3.zero;
    private Vector3 _weaponPunchAngleRecover = Vector3.zero;

    public float PunchShakeFactor { set { _punchFactor = value; } }

    private float _punchDamping = 5.0f;
    private float _punchSpring = 20.0f;
    private float _punchFactor = 1.0f;

    private Vector3 _playerEulerAngles = Vector3.zero;
    private bool _isInited = true;//默认为true
    //转向时间
    public float playerAimingTime;

    public Camera Core { get { return _core; } }
    public Camera UICamera { get { return _uiCamera; } }
    /// <summary>
    /// Setting Rotation directly skips the clamping in UpdateCurrentRotation until the next
    /// rebuild.
    /// </summary>
    public Vector2 Rotation { get { return _rotation; } set { _rotation = value; } }
    public float CurrentDistanceOffset { get { return _currentDistanceOffset; } }
    public float CurrentVerticalOffset { get { return _currentVerticalOffset; } }
    public float CurrentHorizontalOffset { get { return _currentHorizontalOffset; } }
    public float FovStep { get { return _fovStep; } }
    public bool OnShake { get { return _onShake; } }
    public Vector3 WeaponPunchAngle { get { return _weaponPunchAngle; } set { _weaponPunchAngle = value; } }

    //单例对象
    private static PVECameraController _instance;

    //是否锁定相机
    private bool _lockCamera = false;

    //主角引用
    private ActionController _player = null;
    public static PVECameraController Instance { get { return _instance; } }

    private bool _onCloseUp = false;
    public bool OnCloseUp { get { return _onCloseUp; } set { _onCloseUp = value; } }

    private void Awake()
    {
        //这里的frameWork对相机偏移量进行赋值，很重要。
        DistanceOffset = this.transform.localPosition.x;
        VerticalOffset = this.transform.localPosition.y;
        HorizontalOffset = this.transform.localPosition.z;

        // Only the first instance becomes the singleton; a later one removes just this component,
        // not its GameObject, and returns before creating a UI camera or registering.
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            GameObject.Destroy(this);
            return;
        }
        _core = this.GetComponent<Camera>();
        // The UI camera is a new prefab instance, moved to the main camera's world z while keeping
        // its own x and y.
        var obj = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/uiCamera", false)) as GameObject;
        obj.name = "UI_Camera";
        _uiCamera = obj.GetComponent<Camera>();
        Vector3 uipos = _uiCamera.transform.position;
        uipos.z = _core.transform.position.z;
        _uiCamera.transform.position = uipos;
        RegEvent();
    }

    /// <summary>
    /// Unity reports these angles in the 0..360 range, unlike GetEulerAngles, which wraps pitch
    /// above 180 to negative.
    /// </summary>
    public Vector3 EyeAngles()
    {
        return this.transform.eulerAngles;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        // The event was registered only by the surviving instance; a destroyed duplicate leaves
        // the static reference in place.
        UnRegEvent();
    }

    private void RegEvent()
    {
        EventDispatcher.RegEvent("CameraMoveEvent", HandleCameraMoveEvent);
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent("CameraMoveEvent", HandleCameraMoveEvent);
    }

    /// <summary>  
    /// 相机初始化
    /// </summary>  
    public void Init(float angleOffset = 0f)
    {
        // Must run after Awake and once a local player exists, because HandleCameraMoveEvent reads
        // _player and PlayerWeapondata set here; offsets are snapped, not eased.
        _player = ActorManager.Instance.LocalPlayer;
        _core.fieldOfView = DefaultFOV;
        this.SetCameraOffset(DistanceOffset, HorizontalOffset, VerticalOffset, true);
        PlayerWeapondata = UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon();
    }

    private object[] HandleCameraMoveEvent(bool hasCallback, object[] options)
    {
        //人物姿态非移动时允许视野移动
        AsHFSM2.StateMachine state;
        state = _player.AIAgent.StateMech;

        // Look input is ignored while the player's state machine is in Move, and options[0] must
        // be a Vector2. The scale grows with the weapon's camera_move_speed and the current FOV,
        // so zoomed views turn slower: halving FOV halves the delta.
        if (state._state != AI_STATE.Move)
        {
            _isInited = true;
            Vector2 navData = (Vector2)options[0];
            float downwardOffest = PlayerWeapondata.weaponInfo.camera_move_speed * _core.fieldOfView;
            HandleCameraMoveEvent(GlobalMiscData.Instance.Sensitivity * navData.x * downwardOffest * 0.4f, GlobalMiscData.Instance.Sensitivity * navData.y * downwardOffest * 0.4f);
        }
        return null;
    }

    /// <summary>  
    /// 接收相机偏移量的变换，用来控制整个游戏中的视野的移动。  
    /// </summary>  
    private void HandleCameraMoveEvent(float deltaX, float deltaY)
    {
        // Each input unit becomes deltaX*2*SensitivityX/100 degrees; with SensitivityX 8, a delta
        // of 10 adds 1.6 degrees of yaw before clamping.
        if (_lockCamera)
        {
            return;
        }

        //摄像机角度偏移量（_baseRotation是面板当前角度）
        SetBaseCameraRotation(_baseRotation.x + deltaX * 2 * SensitivityX / 100, _baseRotation.y + deltaY * 2 * SensitivityY / 100);
    }

    public void SetFieldSize(Bunker bunker, bool setCamera)
    {
        _minX = bunker._cameraProperty.minX;
        _maxX = bunker._cameraProperty.maxX;
        _minY = bunker._cameraProperty.minY;
        _maxY = bunker._cameraProperty.maxY;
        towards = bunker.towards;

        // Only bunkers marked as initial points set the view direction. Pitch is negated, and 360
        // is taken off once from values above 360, so a stored 370 becomes a base pitch of -10
        // before clamping.
        if (bunker.IsInitPoint)
        {
            _cameraYaw = bunker.CameraYaw;
            _cameraPitch = bunker.CameraPitch;

            float pitch = _cameraPitch;
            if (pitch > 360)
            {
                pitch = pitch - 360;
            }

            SetBaseCameraRotation(_cameraYaw, -1.0f * pitch);
        }

        // Passing false forces _rotation to be rebuilt even with no pending waggle, so the new
        // limits apply at once.
        UpdateCurrentRotation(false);
    }

    public void SetDistanceOffset(float distance)
    {
        SetCameraOffset(distance, HorizontalOffset, VerticalOffset, false);
    }

    private void SetCameraOffset(float distanceOffset, float horizontalOffset, float verticalOffset, bool setCamera)
    {
        // A snap sets targets and current values together and zeroes the steps. Otherwise only the
        // targets change, and each step is the gap divided by FOVChangeDuration: distance 2 to 3
        // over 0.3 s gives about 3.33 per second.
        if (setCamera)
        {
            DistanceOffset = distanceOffset;
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            _currentDistanceOffset = DistanceOffset;
            _currentHorizontalOffset = HorizontalOffset;
            _currentVerticalOffset = VerticalOffset;

            DistanceOffsetStep = 0;
            HorizontalOffsetStep = 0;
            VerticalOffsetStep = 0;
        }
        else
        {
            DistanceOffsetStep = Mathf.Abs(distanceOffset - _currentDistanceOffset) / FOVChangeDuration;
            HorizontalOffsetStep = Mathf.Abs(horizontalOffset - _currentHorizontalOffset) / FOVChangeDuration;
            VerticalOffsetStep = Mathf.Abs(verticalOffset - _currentVerticalOffset) / FOVChangeDuration;

            DistanceOffset = distanceOffset;
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
        }
    }

    public void SetBaseCameraRotation(float yaw, float pitch)
    {

        // The limits are the last ones set by SetFieldSize, or -90..90 yaw and -15..15 pitch by
        // default.
        yaw = Mathf.Clamp(yaw, _minX, _maxX);
        pitch = Mathf.Clamp(pitch, _minY, _maxY);

        _baseRotation.Set(yaw, pitch);
    }

    private void UpdateCurrentRotation(bool isCheck)
    {
        // With isCheck, the rebuild is skipped when both waggle deltas are near zero; the deltas
        // are consumed after one rebuild.
        if (isCheck && Mathf.Abs(_waggleDeltaX) < 0.0001 && Mathf.Abs(_waggleDeltaY) < 0.0001)
        {
            return;
        }

        _rotation.Set(Mathf.Clamp(_baseRotation.x + _waggleDeltaX, _minX, _maxX),
                Mathf.Clamp(_baseRotation.y + _waggleDeltaY, _minY, _maxY));
        _waggleDeltaX = 0.0f;
        _waggleDeltaY = 0.0f;
    }

    private Vector3 GetEulerAngles(float yaw, float pitch)
    {
        // Punch is scaled by FOV, so recoil is smaller when zoomed: FOV 30 with DefaultFOV 50 and
        // fovScale 1.48 gives 0.888. During a shake, or when the local player's master weapon is a
        // sniper gun, the rate is 1.
        float weaponAngleRate = _onShake ? 1.0f : _core.fieldOfView / DefaultFOV * fovScale;

        if (ActorManager.Instance != null && ActorManager.Instance.LocalPlayer != null
            && ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon != null
            && ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.IsSnipeGun())
            weaponAngleRate = 1;

        // Pitch is negated because a positive X rotation tilts a Unity transform downward; an X
        // above 180 is then wrapped to negative.
        Vector3 euler = new Vector3(-pitch + _currentShakePitchOffset, yaw, 0f) + _weaponPunchAngle * weaponAngleRate;
        if (euler.x > 180)
            euler.x = euler.x - 360;
        return euler;
    }

    public void RefreshCamera(float yaw, float pitch)
    {
        Vector3 t = this.transform.eulerAngles;
        if (t.x > 180)
            t.x = t.x - 360;

        Vector3 euler = GetEulerAngles(yaw, pitch);

        // This is the only place the camera's own transform is rotated; LateUpdate rotates the
        // player instead.
        this.transform.eulerAngles = euler;
    }

    private void PreUpdateStandedPlayer(float yaw, float pitch)
    {
        Vector3 euler = GetEulerAngles(yaw, pitch);
        _playerEulerAngles.Set(euler.x, euler.y, 0);
        // The player's transform receives pitch and yaw with roll forced to zero.
        _player.transform.eulerAngles = _playerEulerAngles;
    }

    private void RotateCamera(float yaw, float pitch)
    {
        // Dead players keep their last orientation.
        if (_player.IsAlived)
        {
            PreUpdateStandedPlayer(yaw, pitch);
        }
    }

    private void Update()
    {
        // Rotation runs first so that waggle is folded into _rotation before LateUpdate applies
        // it.
        UpdateCurrentRotation(true);
        UpdateFOV();
        UpdateShake();
    }

    bool isBx = false;

    private void LateUpdate()
    {
        if (_lockCamera)
        {
            return;
        }
        // While Left Shift is held the player stops following the view. The key is read after the
        // rotation step, so the frame it is pressed still rotates and the frame it is released
        // does not.
        if (isBx == false)
        {
            if (RotationDirty)
            {
                UpdateRotation();
            }
            RotateCamera(_rotation.x, _rotation.y);
        }
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            isBx = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            isBx = false;
        }
    }

    private void UpdateRotation()
    {
        if (!RotationDirty)
            return;

        float pitch = _currentPitch;
        float yaw = _currentYaw;
        Vector3 pos = Instance.transform.position;
        // Position advances by _positionStep until its distance from _oldPosition passes the
        // original span, then snaps to _desirePosition and clears the flag.
        if (_positionDirty)
        {
            float store_dis;
            store_dis = (_oldPosition - _desirePosition).magnitude;
            Vector3 cur_dist = (pos - _oldPosition);
            if (cur_dist.magnitude < store_dis)
            {
                pos = pos + _positionStep * Time.deltaTime;
                if ((pos - _oldPosition).magnitude > store_dis)
                {
                    pos = _desirePosition;
                    _positionDirty = false;
                }
            }
        }
        Instance.transform.position = pos;

        // Each axis moves by its step toward the target and snaps on overshoot, zeroing the step.
        // The step's sign must point toward the target, since only overshoot ends the move.
        if (Mathf.Abs(_pitchStep) > 0.001f)
        {
            if (pitch < _desirePitch)
            {
                pitch = pitch + _pitchStep * Time.deltaTime;
                if (pitch > _desirePitch)
                {
                    pitch = _desirePitch;
                    _pitchStep = 0;
                }
            }
            else if (pitch > _desirePitch)
            {
                pitch = pitch + _pitchStep * Time.deltaTime;
                if (pitch < _desirePitch)
                {
                    pitch = _desirePitch;
                    _pitchStep = 0;
                }
            }
            else
            {
                _pitchStep = 0;
            }
        }

        if (Mathf.Abs(_yawStep) > 0.001f)
        {
            if (yaw < _desireYaw)
            {
                yaw = yaw + _yawStep * Time.deltaTime;
                if (yaw > _desireYaw)
                {
                    yaw = _desireYaw;
                    _yawStep = 0;
                }
            }
            else if (yaw > _desireYaw)
            {
                yaw = yaw + _yawStep * Time.deltaTime;
                if (yaw < _desireYaw)
                {
                    yaw = _desireYaw;
                    _yawStep = 0;
                }
            }
            else
            {
                _yawStep = 0;
            }
        }
        _currentPitch = pitch;
        _currentYaw = yaw;

        // Once every motion has settled, a pitch above 180 is wrapped to negative.
        if (Mathf.Abs(_pitchStep) < 0.001f && Mathf.Abs(_yawStep) < 0.001f && !_positionDirty && _currentPitch > 180)
        {
            _currentPitch -= 360;
        }
    }
    //视角偏移
    private void UpdateFOV()
    {
        // FOV moves with unscaled time, so zooming still progresses when timeScale is slowed or
        // zero; overshoot snaps to _desiredFOV.
        if (Mathf.Abs(_fovStep) < 0.001)//判断状态是否超过0.001
        {
            return;
        }

        if (_fovStep > 0)
        {
            _core.fieldOfView += _fovStep * Time.unscaledDeltaTime;
            if (_core.fieldOfView <= _desiredFOV)
            {

                return;
            }
            _core.fieldOfView = _desiredFOV;
            _fovStep = 0;
            _onChangeFOV = false;
        }
        else
        {
            _core.fieldOfView += _fovStep * Time.unscaledDeltaTime;
            if (_core.fieldOfView >= _desiredFOV)
            {

                return;
            }
            _core.fieldOfView = _desiredFOV;
            _fovStep = 0;
            _onChangeFOV = false;
        }
    }

    /// <summary>
    /// Restarts the shake: the amplitude starts at maxPitch and is multiplied by factor every
    /// 1/frequency seconds until it drops below minPitch.
    /// </summary>
    public void ShakeCamera(float maxPitch, float minPitch, int frequency, float factor)
    {
        _minShakePitch = minPitch;
        _shakeFrequency = frequency;
        _shakeFator = factor;

        _shakeStartTime = Time.time;
        _currentMaxShakePitch = maxPitch;
        _onShake = true;
    }

    private void UpdateShake()
    {
        if (!_onShake)
        {
            return;
        }

        float elapsedTime = Time.time - _shakeStartTime;
        // Example: max 4, min 1, frequency 2, factor 0.5 gives 2 at 0.5 s, 1 at 1 s (not below 1)
        // and 0.5 at 1.5 s, which ends the shake. A frequency of 0 makes the period infinite, so
        // the amplitude never decays.
        if (elapsedTime > (1 / (float)_shakeFrequency))
        {
            _shakeStartTime = Time.time;

            _currentMaxShakePitch *= _shakeFator;
            if (_currentMaxShakePitch < _minShakePitch)
            {
                _onShake = false;
                _currentShakePitchOffset = 0;

                return;
            }
        }

        // elapsedTime restarts every period, and the resulting offset is added to pitch in
        // GetEulerAngles.
        _currentShakePitchOffset = Mathf.Sin(elapsedTime) * (_currentMaxShakePitch);
    }

    public void ChangeFOV(float fov, bool manual, float manualTime)
    {
        // Requests are dropped during a close-up, while _onChangeFOV is set, or when the target
        // matches the last requested one within 0.001, even if the FOV has not reached it yet.
        if (_onCloseUp)
        {
            return;
        }

        if (_onChangeFOV || Mathf.Abs(fov - _desiredFOV) <= 0.001)
        {
            return;
        }

        _desiredFOV = fov;
        // The rate is in signed degrees per second: 50 to 30 over 0.3 s gives about -66.7. A
        // manual time above 0.01 also replaces FOVChangeDuration for later calls.
        if (manual && manualTime > 0.01)
        {
            _fovStep = (_desiredFOV - _core.fieldOfView) / manualTime;
            FOVChangeDuration = manualTime;
        }
        else
        {
            _fovStep = (_desiredFOV - _core.fieldOfView) / FOVChangeDuration;
        }
    }

    public void SetPunchStringFactor(float damping, float spring)
    {
        _punchDamping = damping;
        _punchSpring = spring;
    }

    public void SetPunchShakeFactor(float factor)
    {
        PunchShakeFactor = factor;
    }

    public void RecoverPunchAngle()
    {
        // Damped spring: the angle moves by velocity, velocity shrinks by 1 - damping*dt (floored
        // at 0) and is pulled back by angle*spring*dt (capped at 2). At dt 0.02 with the defaults,
        // velocity keeps 0.9 of itself and loses 0.4 of the angle. It stops once both are under
        // 0.001.
        if (_weaponPunchAngle.magnitude <= 0.001 && _weaponPunchAngleRecover.magnitude <= 0.001)
        {
            return;
        }

        _weaponPunchAngle += _weaponPunchAngleRecover * Time.unscaledDeltaTime;
        float damping = 1 - _punchDamping * Time.unscaledDeltaTime;
        if (damping < 0)
        {
            damping = 0;
        }

        _weaponPunchAngleRecover *= damping;
        _weaponPunchAngleRecover -= _weaponPunchAngle * Mathf.Clamp(_punchSpring * Time.unscaledDeltaTime, 0, 2);

        // Pitch and roll stay within ±89 degrees and yaw within ±179.
        _weaponPunchAngle.x = Mathf.Clamp(_weaponPunchAngle.x, -89, 89);
        _weaponPunchAngle.y = Mathf.Clamp(_weaponPunchAngle.y, -179, 179);
        _weaponPunchAngle.z = Mathf.Clamp(_weaponPunchAngle.z, -89, 89);

    }

    public void WaggleCamera(float deltaX, float deltaY)
    {
        _waggleDeltaX = 1;
        _waggleDeltaY = 1;
        // The view is refreshed only when the player is not moving, waggle is enabled and the
        // current level id is not 100001; the deltas are offsets from the base rotation, clamped
        // to the limits.
        if (!(_player.AIAgent as AIPlayerBase).isMovinging() && !(_player.AIAgent as AIPlayerBase).IsMoving() && SectionManager.Instance.CurLevelId != 100001 && isBeWaggle == true)
        {
            RefreshCamera(Mathf.Clamp(_baseRotation.x + deltaX, _minX, _maxX), Mathf.Clamp(_baseRotation.y + deltaY, _minY, _maxY));
        }
    }

    public bool IsLock { get { return _lockCamera; } }
    /// <summary>
    /// While locked, input is ignored and LateUpdate does nothing, but Update still runs FOV and
    /// shake.
    /// </summary>
    public void LockCamera()
    {
        _lockCamera = true;
    }

    public void UnLockCamera()
    {
        _lockCamera = false;
    }

    public float fovScale = 1.48f;

    /// <summary>
    /// True while any rotation step or the position move is still pending.
    /// </summary>
    private bool RotationDirty { get { return Mathf.Abs(_pitchStep) > 0.001f || Mathf.Abs(_yawStep) > 0.001f || _positionDirty; } }

    /// <summary>
    /// 开镜显示背景
    /// </summary>
    public void ShowBtEffect()
    {
        // Enables the Animator only for the effect: it cross-fades to state CameraBt over 0.1 s
        // and is disabled again after 1.3 s. Invoke finds Bteffectend by name, so renaming that
        // method breaks the call.
        this.GetComponent<Animator>().enabled = true;
        this.GetComponent<Animator>().CrossFadeInFixedTime("CameraBt", 0.1f);
        this.Invoke("Bteffectend", 1.3f);
    }
    public void Bteffectend()
    {
        this.GetComponent<Animator>().enabled = false;
    }

}
