/*
 * Runs a breath hold driven by the fire control. Start subscribes to BattleControl's press-down,
 * pressing and release events; press-down and release both reset IsFirstUse and end any active
 * hold. While fire is held and BtManager.Instance.isInBt is false, the first Breath call after a
 * press starts a hold through UseHeart, unless HeartChanged reports a CD. A hold slows time to a
 * tenth and narrows the camera FOV. EndHoldBreath restores the time scale, FOV and UI.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK;

/// <summary>
/// 屏闭呼吸
/// </summary>
public class HeartCD : MonoBehaviour
{
    private static HeartCD _instance;
    public static HeartCD Instance { get { return _instance; } }

    /// <summary>
    /// 吸气屏闭瞄准cd
    /// </summary>
    public bool isInHeartCd = false;

    private float UseCDTime = 0;
    private float cdTime = 0;
    /// <summary>
    /// True while a hold is active; set by Breath and UseHeart, cleared by EndHoldBreath and
    /// InterraptHoldBreath.
    /// </summary>
    private bool isbx = false;

    public bool Isbx
    {
        get
        {
            return isbx;
        }
    }
    private bool isbxcd = false;

    //视野
    private float Speed = 0.03f;
    /// <summary>
    /// Scaled time since the hold started; Update narrows the FOV only while this is below
    /// FovCtiem.
    /// </summary>
    float FovTimer = 0;
    float FovCtiem = 0.3f;
    /// <summary>
    /// Camera FOV saved by UseHeart before narrowing, restored by EndHoldBreath.
    /// </summary>
    public float fieldOfView;
    /// <summary>
    /// 是否是按下之后的第一次使用
    /// 如果是 则需要冷却检查
    /// </summary>
    private bool IsFirstUse = true;
    /// <summary>
    /// CD间隔
    /// </summary>
    private float cd_re;
    /// <summary>
    /// 持续时间
    /// </summary>
    private float last_re;
    /// <summary>
    /// 是否第一次使用能力
    /// </summary>
    private bool isFirstUse = true;

    void Awake()
    {        
        _instance = this;
    }

    /// <summary>
    /// BattleControl.Instance must already exist here, since the subscriptions dereference it.
    /// </summary>
    private void Start()
    {
        BattleControl.Instance.OnPressingFire += Breath;
        BattleControl.Instance.OnPressFireDown += OnStartPressFire;
        BattleControl.Instance.OnPressFIreUp += OnReleaseBreath;
    }

    private void OnStartPressFire()
    {
        IsFirstUse = true;
        EndHoldBreath();
        PVEUIManager.Instance.control.Ispress = true;
    }

    private void OnReleaseBreath()
    {
        IsFirstUse = true;
        EndHoldBreath();
        PVEUIManager.Instance.control.Ispress = false;
    }

    /// <summary>
    /// Called while fire is held; IsFirstUse limits each press to one UseHeart attempt.
    /// </summary>
    private void Breath(float value)
    {
        if (!BtManager.Instance.isInBt)
        {
            isbx = true;
            if (IsFirstUse)
            {
                if (!HeartChanged.Instance.isInCD)
                {
                    UseHeart();
                }
                IsFirstUse = false;
            }
            

        }           
    }   

    private void Update()
    {
        // Speed/5 is 0.006 per frame; at 60 fps under timeScale 0.1, deltaTime is about 0.00167,
        // so about 180 frames pass before 0.3 and the FOV drops about 1.08.
        if(Isbx && FovTimer < FovCtiem)
        {
            PVECameraController.Instance.Core.fieldOfView -= Speed / 5;
            FovTimer += Time.deltaTime; 
        }
    }

    /// <summary>
    /// 使用能力
    /// </summary>
    public void UseHeart()
    {
        // The weapon's breath_cd and breath_time are read on the first use only and kept for later
        // uses.
        if (isFirstUse)
        {
            WeaponData weapon = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetPrimaryWeapon();
            cd_re = weapon.weaponInfo.breath_cd;
            last_re = weapon.weaponInfo.breath_time;
            isFirstUse = false;
        }
        
        fieldOfView = PVECameraController.Instance.Core.fieldOfView;
        StartHoldBreath();
        FovTimer = 0;

        HeartBeatingManager.Instance.PlayerHoldBreath();

        SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount += 1;
        isbx = true;
    }

    private void StartHoldBreath()
    {
        isInHeartCd = true;
        // Also scales Time.deltaTime, which is why the FOV narrowing in Update lasts longer in
        // real time.
        Time.timeScale = 0.1f;
        PVEUIManager.Instance.ShowBx();
    }

    /// <summary>
    /// Does nothing unless a hold is active; time scale is left alone when isInBt is true.
    /// </summary>
    public void EndHoldBreath()
    {
        if (Isbx)
        {
            FrameWork.Singleton<TaskManager>.Instance.OnHoldBreath(null);
            isInHeartCd = false;  
            UseCDTime = 0;
            if (!BtManager.Instance.isInBt)  
            {         
                Time.timeScale = 1f;
            }   
            isbxcd = true;
            isbx = false;
            HeartBeatingManager.Instance.PlayerHoldBreathEnd();
            PVECameraController.Instance.Core.fieldOfView = fieldOfView;
            PVEUIManager.Instance.QuitBx();
            
        }       
    }

    /// <summary>
    /// Like EndHoldBreath but neither calls PlayerHoldBreathEnd nor restores the saved FOV.
    /// </summary>
    public void InterraptHoldBreath()
    {
        if (Isbx)
        {
            FrameWork.Singleton<TaskManager>.Instance.OnHoldBreath(null);
            isInHeartCd = false;
            UseCDTime = 0;
            if (!BtManager.Instance.isInBt)
            {
                Time.timeScale = 1f;
            }
            isbxcd = true;
            isbx = false;
            PVEUIManager.Instance.QuitBx();
        }
    }

    /// <summary>
    /// While a hold is active, calls BattleControl.StartFire.
    /// </summary>
    void OnApplicationFocus()
    {
        if (Isbx)
        {
            BattleControl.Instance.StartFire();
        }
    }
}
