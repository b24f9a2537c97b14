/*
 * Drives a fired rocket from launch to explosion. Fire aims the object at the target point, makes
 * the collider a trigger and starts the trail and muzzle effect. Update turns the collider solid
 * once sleepTime has passed. Contacts then reach OnTriggerEnter or OnCollisionEnter, which filter
 * them by layer and owner before calling Boom. Boom deals Bazooka-type damage, plays sound and
 * shake, then schedules RocDisapear to hide the rocket body after 1.5 s and Disapear after 2 s.
 * _isActive gates every contact handler, so a rocket explodes at most once per Fire.
 */
using System;
using amazing;
using Outset;
using UnityEngine;
using garsato;

/// <summary>
/// 火箭弹管理员
/// </summary>
public class RocketController : Explosive
{
    /// <summary>
    /// Raw physics layer numbers that must match the project's layer setup; both contact handlers
    /// compare gameObject.layer against them.
    /// </summary>
    private const int LayerAction = 8;
    private const int LayerWall = 9;
    private const int LayerTerrain = 10;
    private const int LayerPlayer = 14;

    //尾焰
    public GameObject _trail = null;
    //飞行方向
    public Vector3 _movDirection;
    //碰撞体
    private Collider _collider;
    //爆炸倒计时
    private float _timer;
    /// <summary>
    /// Backing field for PortEffect. It must be assigned before Fire, which uses it without a null
    /// check.
    /// </summary>
    private GameObject _portEffect = null;
    #region 公开属性

    /// <summary>
    /// 移动速度
    /// </summary>
    public float _movSpeed = 1.0f;
    public float _movMaxSpeed = 10.0f;
    public float _movMaxAccel = 6.0f;

    /// <summary>
    /// 火箭存活时间
    /// </summary>
    public float aliveTime = 2.0f;

    /// <summary>
    /// 起飞时禁止碰撞的时间
    /// </summary>
    public float sleepTime = 0.1f;

    #endregion

    #region 公开接口

    /// <summary>
    /// _trail must be assigned in the inspector, since Awake calls SetActive on it unconditionally.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
        
        _trail.SetActive(false);
    }

    /// <summary>
    /// Clears and drops the inherited targets list, so nothing may use targets after the object is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    /// <summary>
    /// 开始发射爆头
    /// </summary>
    /// <param name="position">射击位置</param>
    public void Fire(Vector3 position)
    {
        // Arms the rocket; every contact handler returns early until this is true.
        _isActive = true;

        // Restarts the clock that both sleepTime checks read.
        _timer = 0;

        // A trigger collider during the sleep window sends contacts to OnTriggerEnter, where
        // terrain right after launch is ignored.
        _collider.isTrigger = true;

        //播放尾焰
        _trail.SetActive(true);

        //计算运动方向
        _movDirection = (position - transform.position).normalized;
        // Points the model along the flight line.
        transform.forward = _movDirection;

        //设置爆头爆炸
        _boomPosition = position;


        // Restarts the muzzle particle system on each Fire; PortEffect needs a ParticleSystem
        // component or ps is null.
        PortEffect.SetActive(true);
        ParticleSystem ps = PortEffect.GetComponent<ParticleSystem>();
        ps.Play();
    }

    void Update()
    {
        // _timer keeps running even when the rocket is inactive; only Fire resets it.
        _timer += Time.deltaTime;

        //发射后一段时间后再取消禁止碰撞
        if (_isActive)
        {
            if (_timer >= sleepTime)
            {
                // After sleepTime the collider becomes solid, so later contacts arrive through
                // OnCollisionEnter instead of OnTriggerEnter.
                _collider.isTrigger = false;
            }
        }
    }

    public GameObject PortEffect
    {
        get { return _portEffect; }
        set { _portEffect = value; }
    }
    #endregion

    #region 受保护方法
    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive)
        {
            return;
        }
        // Contacts on any layer other than the four constants leave isBoom false and are ignored.
        bool isBoom = false;
        if (others.gameObject.layer == LayerTerrain ||
            others.gameObject.layer == LayerWall)
        {
            // Only terrain is ignored during sleepTime; walls explode the rocket even right
            // after launch.
            if (others.gameObject.layer == LayerTerrain && _timer < sleepTime)
            {//刚发射时避免碰撞到地面
                return;
            }
            isBoom = true;
        }
        else if (others.gameObject.layer == LayerPlayer)
        { 
            // When the owner is itself on the player layer, every player-layer contact is ignored,
            // so a player's rocket never explodes on a player-layer object.
            if(_acOwner.gameObject.layer == LayerPlayer)
            {//不允许碰撞piayer自己的爆头兵
                return;
            }
            isBoom = true;
        }
        else if(others.gameObject.layer == LayerAction)
        {
            // For hit-trigger objects the owner pawn is compared by reference, so only the firing
            // pawn's own hit zones are skipped. The object must carry a HitTriggerAgent, which is
            // read without a null check.
            if (others.gameObject.GetComponent<Outset.HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }
            isBoom = true;
        }

        if (isBoom)
        {
            // The explosion is centred where the rocket is at contact, replacing the aimed point
            // stored by Fire.
            _boomPosition = transform.position;
            Boom();
        }
    }

    #endregion

    #region 受保护方法
    protected override void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
        {
            return;
        }
        bool isBoom = false;
        if (others.gameObject.layer == LayerTerrain ||
            others.gameObject.layer == LayerWall)
        {
            // In this handler only wall contacts are ignored during sleepTime; terrain contacts
            // always explode.
            if (others.gameObject.layer == LayerWall && _timer < sleepTime)
            {//刚发射时避免碰撞到地面
                return;
            }
            isBoom = true;
        }
        else if (others.gameObject.layer == LayerPlayer)
        {
            if (_acOwner.gameObject.layer == LayerPlayer)
            {//不允许碰撞piayer自己的爆头兵
                return;
            }
            isBoom = true;
        }
        else if (others.gameObject.layer == LayerAction)
        {
            if (others.gameObject.GetComponent<Outset.HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }
            isBoom = true;
        }


        if (isBoom)
        {
            _boomPosition = transform.position;
            Boom();
        }
    }
#endregion

#region 内部方法

    /// <summary>
    /// 执行爆炸
    /// </summary>
    protected override void Boom()
    {
        // Cleared first so contacts arriving during the 2-second fade cannot trigger Boom again.
        _isActive = false;

        //显示爆炸动画
        ShowExplodeEffect();

        //施加伤害
        TakeDamage(PropManager.PropType.Bazooka);

        //播放爆炸声
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            // Unlike the other explosives, the volume is reset to full here before playing.
            _audioSource.volume = 1;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        //屏幕震动
        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }

        //销毁范围显示
        if (null != _rangDrawer)
        {
            UnityEngine.Object.Destroy(_rangDrawer);
        }

        //隐藏尾焰
        _trail.SetActive(false);

        //火箭弹消失
        Invoke("RocDisapear", 1.5f);
        // Invoke uses method names as strings, so renaming RocDisapear or Disapear silently breaks
        // these calls. The body is hidden at 1.5 s, half a second before the whole object goes.
        Invoke("Disapear", 2.0f);
    }

    protected void RocDisapear()
    {
        // _rocketBullet must be assigned in the inspector, or this call throws.
        _rocketBullet.SetActive(false);
    }

    #endregion
    public GameObject _rocketBullet = null;
}
