/*
 * Drives a suicide spider that walks to a target on the navmesh and explodes on contact. Fire arms
 * it, makes the collider a trigger and sends the NavMeshAgent to the target point at speed 5.
 * OnTriggerEnter and OnCollisionEnter filter contacts by layer and owner and call Boom, which
 * deals Bazooka-type damage. While armed, Update watches the owner and calls KillSelf if it dies.
 * KillSelf shows the same explosion without damage. Both paths stop the agent, hide the skin and
 * schedule Disapear after 2 s, and _isActive keeps either from running more than once.
 */
using System;
using amazing;
using Outset;
using UnityEngine;
using garsato;

/// <summary>
/// 自爆蜘蛛管理员
/// </summary>
public class SpiderController : Explosive
{
    /// <summary>
    /// Raw physics layer numbers that must match the project's layer setup.
    /// </summary>
    private const int LayerAction = 8;
    private const int LayerWall = 9;
    private const int LayerTerrain = 10;
    private const int LayerPlayer = 14;

    #region 公开属性
    //飞行方向
    public Vector3 _movDirection;
    /// <summary>
    /// Must be assigned and placed on a navmesh; Fire, KillSelf and Boom all use it without null
    /// checks.
    /// </summary>
    public UnityEngine.AI.NavMeshAgent _navAgent;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float _movSpeed = 1.0f;
	public float _movMaxSpeed = 10.0f;
	public float _movMaxAccel = 6.0f;
    /// <summary>
    /// 蜘蛛存活时间
    /// </summary>
    public float aliveTime = 2.0f;
    /// <summary>
    /// 起飞时禁止碰撞的时间
    /// </summary>
    public float sleepTime = 0.1f;
#endregion

    #region 公开接口

    protected override void Awake()
    {
        base.Awake();
        // Cached here because Fire changes isTrigger on it.
        _collider = GetComponent<Collider>();
    }

    /// <summary>
    /// Clears and drops the inherited targets list; nothing may use targets after destruction.
    /// </summary>
    void OnDestroy()
    {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    /// <summary>
    /// 开始发射自爆蜘蛛
    /// </summary>
    /// <param name="position">射击位置</param>
    public void Fire(Vector3 position)
    {
        _isActive = true;

        _timer = 0;

        // The collider starts as a trigger, so early contacts reach OnTriggerEnter.
        _collider.isTrigger = true;

        //计算运动方向
        _movDirection = (position - transform.position).normalized;
        // Only faces the spider toward the target; the NavMeshAgent does the actual movement along
        // its path.
        transform.forward = _movDirection;

        //设置自爆蜘蛛爆炸
        _boomPosition = position;
        //设置自爆蜘蛛的寻路终点
        _navAgent.SetDestination(position);
        // The walking speed is fixed here at 5 rather than taken from the speed fields.
        _navAgent.speed = 5.0f;

    }
    #endregion
    private Collider _collider;
    //爆炸倒计时
    private float _timer;
    public Renderer _skin;
    #region 内部方法
    /// <summary>
    /// Called when the owner dies. It runs the explosion's visuals and sound but never calls
    /// TakeDamage, so nearby targets are not hurt.
    /// </summary>
    public void KillSelf()
    {
        // The agent is halted first so the hidden spider does not keep walking during the 2-second
        // delay before Disapear.
        _navAgent.Stop(true);
        _isActive = false;
        _skin.enabled = false;
        ShowExplodeEffect();
        if(null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        if(_childEffect != null)
        {
            _childEffect.SetActive(false);
        }
        if (null != _rangDrawer)
        {
            UnityEngine.Object.Destroy(_rangDrawer);
        }
        // The name is a string, so renaming Disapear breaks this call.
        Invoke("Disapear", 2.0f);
    }
    void Update()
    {
        // The timer runs even while inactive; Fire resets it.
        _timer += Time.deltaTime;
        
        if( _isActive)
        {
            // Checked every frame while armed. A dead owner or an owner AI in the Dead state both
            // end the spider. _acOwner and its _aiAgent must be non-null.
            if( !_acOwner.IsAlived || _acOwner._aiAgent.StateMech.CurrentState == AI_STATE.Dead )
            {
                KillSelf();
            }
        }
    }
#endregion
#region 受保护方法
    protected void OnTriggerEnter(Collider others)
    {
        if (!_isActive)
        {
            return;
        }
        bool isBoom = false;
        // This handler has no terrain case, so terrain contacts fall through with isBoom false and
        // are ignored.
        if (others.gameObject.layer == LayerWall)
        {
            isBoom = true;
        }
        else if (others.gameObject.layer == LayerPlayer)
        {
            // A player-owned spider never explodes on a player-layer object.
            if (_acOwner.gameObject.layer == LayerPlayer)
            {//不允许碰撞piayer自己的爆头兵
                return;
            }
            isBoom = true;
        }
        else if (others.gameObject.layer == LayerAction)
        {
            // Only hit zones whose owner pawn is the spider's own owner are skipped. The object
            // must carry a HitTriggerAgent.
            if (others.gameObject.GetComponent<Outset.HitTriggerAgent>().GetOwnerPawn() == _acOwner)
            {
                return;
            }
            isBoom = true;
        }

        if (isBoom)
        {
            // The blast is centred on the spider's current position, not on the Fire target.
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

            // Only wall contacts are ignored during sleepTime; terrain contacts always explode
            // here.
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
        _navAgent.Stop(true);

        // Cleared right after stopping the agent so any further contact or the owner-death check
        // cannot start a second explosion.
        _isActive = false;

        // Hides the body at once, while the object itself stays alive until Disapear.
        _skin.enabled = false;

        //显示爆炸动画
        ShowExplodeEffect();

        //施加伤害
        TakeDamage(PropManager.PropType.Bazooka);
        //播放爆炸声
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        // The child effect is hidden on both Boom and KillSelf.
        if(_childEffect != null)
        {
            _childEffect.SetActive(false);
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

        //蜘蛛消失
        Invoke("Disapear", 2.0f);
    }
#endregion
}
