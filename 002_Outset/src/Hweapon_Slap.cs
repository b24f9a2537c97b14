/*
 * Melee slap weapon: ordinary firing does nothing, and StartAttack runs Attack instead. For owners
 * other than the local player, Attack runs a short sphere cast. The damage then goes to the
 * owner's current AI target, whatever the cast found.
 */
using Outset;
using UnityEngine;

public class Hweapon_Slap : HWeaponBase
{
    public Pawn TargetPawn;
    private void InitThridWeaponEffect(GameObject ThirdWeaponEffect)
    {
        //通过重制动画在动画帧中播放效果  
        GameObject thistest = PoolUtils.Spawn(ThirdWeaponEffect, _owner.AIAgent.AcOwner._leftHand.transform.position, Quaternion.identity, EPoolType.Effect);
    }

    /// <summary>
    /// Initializes the weapon data.
    /// </summary>
    /// <param name="info">The information.</param>
    /// <param name="level">The level.</param>
    /// <param name="data">武器的部件数据</param>
    override public void InitWeaponData(global::Outset.WeaponInfo info,int level = 0,WeaponData data=null)
    {        
        base.InitWeaponData(info,level,data);
    }

    void Attack()
    {
        // A dead owner stops firing and does not attack.
        if (!_owner.IsAlived)
        {
            StopFire(false);
            return;
        }
        // Only owners other than the local player run the hit check here; the local player's slap
        // just plays the sound.
        if (_owner != null && _owner != ActorManager.Instance.LocalPlayer)
        {
            var origin = Vector3.zero;
            var direction = Vector3.zero;
            if (_aimer == null) return;
            _aimer.GetShootOriginAndDirection(ref origin, ref direction);
            OnRayCastHit(origin, direction, false);
        }
        _weaponEffect.PlayShootSound();
    }

    /// <summary>
    /// 开始攻击
    /// </summary>
    public override void StartAttack()
    {
        this.Attack();
    }

    protected override void TryToShotTheTarget()
    {

    }

    protected override void OnHit(RaycastHit rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        OnHitPawn(rst, direction, isCrit);
    }

    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        //武器直接是命中的，只可能是敌人能远程命中
        RaycastHit hitInfo;
        // A 0.5-radius sphere swept 0.5 units. OnHit runs whether or not it touched anything,
        // because OnHitPawn ignores the cast result.
        var hitted = Physics.SphereCast(origin, 0.5f, direction, out hitInfo, 0.5f, (int)_layermask);
        if (hitted)
        {
            OnHit(hitInfo, origin, direction, isCrit);
        }
        else
        {
            OnHit(hitInfo, origin, direction, isCrit);
        }
    }

    override public void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        Pawn defensor = null;
        // The damage target is always the owner's AI target, and only action or vehicle
        // controllers are hit.
        defensor = this._owner.AIAgent.Target;
        if(defensor is ActionController || defensor is VehicleController)
        {
            //防止敌人打到本阵营的人
            if (GlobalMiscData.Instance.isPVPGame() && defensor.AIAgent.Side == _owner.AIAgent.Side)
            {
                return;
            }
            int damage = (int)WeaponManagerDamage;
            int pulse_off = defensor.ConfigData.pulse_off;
            float stoic_hurt = defensor.ConfigData.stoic_hurt;
            // Damage is truncated to an int, and the target's own position is passed as the hit
            // point.
            defensor.OnHit(_owner, damage, _owner.AIAgent.Target.transform.position, direction, global::Outset.BodyType.None, null, isCrit);
        }
    }
}
