/*
 * Turns a thrown grenade into a lingering poison cloud. Boom hides the grenade, plays the blast
 * effect, sound and camera shake, deals one Bazooka-type hit, then cuts _damage to a third and
 * sets _isBoomed. From then on LateUpdate counts elapsed time and deals one Grenade-type hit per
 * poisonTick until poisonStayTime runs out, then calls Disapear. ShowExplodeEffect also spawns a
 * pooled poison effect that despawns after the same poisonStayTime, so the visual cloud and the
 * damage window last equally long.
 */
using System;
using amazing;
using Outset;
using UnityEngine;
using garsato;

/// <summary>
/// 毒雷管理员
/// </summary>
public class PoisonController : GrenadeController
{
    
    /// <summary>
    /// 毒雷巡回特效
    /// </summary>
    public GameObject _poisionEffect = null;

    #region 公开属性

    /// <summary>
    /// 毒效果持续时间
    /// </summary>
    [HideInInspector]
    [Tooltip("毒效果持续时长")]
    public float poisonStayTime = 5.0f;

    /// <summary>
    /// 每次伤害的间隔时间
    /// </summary>
    [HideInInspector]
    [Tooltip("每次伤害的间隔时间")]
    public float poisonTick = 1.0f;

    /// <summary>
    /// 每次毒雷造成的伤害
    /// </summary>
    [HideInInspector]
    [Tooltip("每次造成的伤害值")]
    public int poisonDamage = 5;
    #endregion


    #region 内部字段
    /// <summary>
    /// Seconds since the explosion; LateUpdate starts adding to this only once _isBoomed is set.
    /// </summary>
    private float _elapsed;
    /// <summary>
    /// Number of poison ticks already dealt; the next tick is due once _elapsed passes (_tickCount
    /// + 1) * poisonTick.
    /// </summary>
    private int _tickCount;
    private bool _isBoomed = false;
    #endregion
    #region 公开接口
    /// <summary>
    /// 毒雷爆炸接口
    /// </summary>
    protected override void Boom()
    {
        if(_lightEffect != null)
        {
            _lightEffect.SetActive(false);
        }
        // Cleared first, presumably so the base class's activity checks stop treating the grenade
        // as live while the poison phase runs.
        _isActive = false;

        //显示特效，毒效果交由LateUpdate方法中处理
        ShowExplodeEffect();
        TakeDamage(PropManager.PropType.Bazooka);
        if (null != _audioSource)
        {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if (ShouldShakeCamera())
        {
            ShakeCamera();
        }
        if (null != _rangDrawer)
        {
            UnityEngine.Object.Destroy(_rangDrawer);
        }

        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<Collider>().enabled = false;

        // _isBoomed starts the LateUpdate damage loop. The division below runs after the
        // explosion's own TakeDamage call, so with _damage 30 the blast call has already run and
        // later calls see 10.
        _isBoomed = true;
        //减轻后续毒伤害的伤害值
        _damage /= 3.0f;
    }

    protected override void ShowExplodeEffect()
    {
        base.ShowExplodeEffect();
        if(_poisionEffect != null)
        {
            GameObject poison = PoolUtils.Spawn(_poisionEffect, transform.position,
                Quaternion.identity, EPoolType.Effect);
            // Uses the same poisonStayTime as the LateUpdate loop so the effect vanishes when the
            // damage stops.
            PoolUtils.Despawn(poison, poisonStayTime, EPoolType.Effect);
        }

    }

    private void LateUpdate()
    {
        if (!_isBoomed)
        {
            return;
        }

        //针对每个敌人造成伤害
        _elapsed += Time.deltaTime;
        // With poisonTick 1 and poisonStayTime 5, ticks fire on the first frames past 1, 2, 3 and
        // 4 seconds. At most one tick fires per frame, so a frame longer than poisonTick delays
        // later ticks instead of firing them together.
        if(_elapsed > (_tickCount + 1) * poisonTick)
        {
            _tickCount++;
            TakeDamage(PropManager.PropType.Grenade);
        }

        // Checked after the tick, so on a frame that passes 5.0 the fifth tick can still fire
        // before Disapear is called.
        if(_elapsed >= poisonStayTime)
        {
            //毒死亡
            Disapear();
        }
    }
    #endregion
}
