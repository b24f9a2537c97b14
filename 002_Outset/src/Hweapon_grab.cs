/*
 * A grab weapon that fires one ray from the aimer and turns what it hits into a scripted takedown
 * on the local player. The outcomes are a lift-and-kill for far targets, a head execution for
 * close ones, a physics grab in between, or a whiff animation on a miss. Each path disables the
 * component through End. The local player's AI agent runs the animation, and its completion
 * callbacks restore the UI, the Std state and the ISuse gate. ISuse lets only one hit start a
 * takedown at a time; OnEnable sets it back to true.
 */
using UnityEngine;
using System;
using Outset;

public class Hweapon_grab : HWeaponBase
{
    /// <summary>
    /// Holds the pawn being lifted or grabbed while an animation runs, and is cleared to null when
    /// the far-throw or grab animation completes.
    /// </summary>
    public Pawn TargetPawn;
    public GameObject ThirdWeaponEffect;
    private F3DLightning f3d;
    /// <summary>
    /// Gate for OnHitPawn: set false when a takedown starts and true again by completion callbacks,
    /// by a non-AutoPhysical target, or by OnEnable.
    /// </summary>
    private bool ISuse = true;
    /// <summary>
    /// Spawns the given effect from the Effect pool at the owner's left-hand position with no
    /// rotation; the spawned object is not kept.
    /// </summary>
    private void InitThridWeaponEffect(GameObject ThirdWeaponEffect)
    {
        GameObject obj = PoolUtils.Spawn(ThirdWeaponEffect, (_owner.AIAgent.AcOwner._leftHand.transform.position), Quaternion.identity, EPoolType.Effect);
    }
    /// <summary>
    /// Creates the grab effect through _weaponEffect after base initialization, starts it hidden,
    /// and caches its F3DLightning component.
    /// </summary>
    public override void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        base.InitWeaponData(info, level, data);
        ThirdWeaponEffect = _weaponEffect.InitGrabEffect(this);
        ThirdWeaponEffect.gameObject.SetActive(false);
        f3d = ThirdWeaponEffect.GetComponent<F3DLightning>();
    }
    protected override void OnEnable()
    {
        // Re-enabling after End reopens the gate, including after the early returns in OnHitPawn
        // that leave ISuse false.
        ISuse = true;
    }
    protected override void OnUpdateWeapon()
    {
        // A dead owner only stops a pending or active fire; a live, firing owner runs a full shot
        // attempt on this update.
        if (!_owner.IsAlived)
        {
            if (_isWantFire || IsFiring)
            {
                StopFire(false);
            }
            else
            {
                return;
            }
        }
        else if (IsFiring)
        {
            TryToShotTheTarget();
        }
    }
    protected override void TryToShotTheTarget()
    {
        // The effect is shown before the ray is cast; each outcome path later hides it in its own
        // callback or branch.
        ThirdWeaponEffect.gameObject.SetActive(true);
        //换弹用户处理
        if (_owner != null && _owner == ActorManager.Instance.LocalPlayer)
        {
            if (_owner.AIAgent._weaponManager.WeaponChangeState == 1)
            {
                if (_owner.AIAgent._weaponManager.MasterWeapon.CurrReloadTime > 0)
                {
                    _owner.AIAgent._weaponManager.MasterWeapon._ReloadInterrupt = true;
                    PVEUIManager.Instance.crosshairMng.HideReloadIndicator();
                }
            }
            else
            {
                if (_owner.AIAgent._weaponManager.SecondWeapon.CurrReloadTime > 0)
                {
                    _owner.AIAgent._weaponManager.SecondWeapon._ReloadInterrupt = true;
                    PVEUIManager.Instance.crosshairMng.HideReloadIndicator();
                }
            }
        }
        _weaponEffect.PlayShootSound();
        IsCritShot();
        // True is always passed here, so every hit from this weapon is handled as critical.
        OnChecktHit(true);
    }
    /// <summary>
    /// 当射线击中目标
    /// </summary>
    /// <param name="rst"></param>
    protected override void OnHit(RaycastHit rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        bool isHumanHit = false;
        // The collider's layer picks the outcome: Bunker ends the weapon and applies a bunker hit;
        // Item, Human and AI go to OnHitPawn; any other layer plays the same whiff sequence as a
        // ray that hits nothing.
        int hitLayer = rst.collider.gameObject.layer;
        bool b = false;
        switch (hitLayer)
        {
            case (int)GameLayer.Bunker:
                End();
                OnHitBunker(rst, isCrit);
                b = true;
                break;
            case (int)GameLayer.Item:
            case (int)GameLayer.Human:
            case (int)GameLayer.AI:
                OnHitPawn(rst, direction, isCrit);
                isHumanHit = true;
                b = true;
                break;
            default:
                {
                    // Attack controls stay hidden until the animation's completion callback shows
                    // them again.
                    PVEUIManager.Instance.HideAttackControl(true);
                    ActorManager.Instance.LocalPlayer.AIAgent.RiotAttckHead(() =>
                    {

                    }, () =>
                    {
                        ThirdWeaponEffect.gameObject.SetActive(false);
                        PVEUIManager.Instance.HideAttackControl(false);
                        // The state field is set to Std directly and then also requested through
                        // SetNextState, so the player leaves the attack animation state at
                        // completion.
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state = AI_STATE.Std;
                        ISuse = true;
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std, true);
                        RecoveyReload();
                    });
                    End();
                }
                break;
        }
    }

    protected override void OnChecktHit(bool isCrit)
    {
        // Both vectors stay zero and nothing is cast when there is no aimer.
        Vector3 origin = Vector3.zero, direction = Vector3.zero;
        if (_aimer == null)
        {
            return;
        }
        _aimer.GetShootOriginAndDirection(ref origin, ref direction);
        OnRayCastHit(origin, direction, isCrit);
    }

    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit rayCastResult;
        // The ray starts half a unit along the aim direction, because the direction is normalized
        // and divided by 2, and reaches up to 1000 units against _layermask.
        if (Physics.Raycast(origin + direction.normalized / 2f, direction,
            out rayCastResult, 1000f, _layermask))
        {
            OnHit(rayCastResult, origin, direction, isCrit);
        }
        else
        {
            // Nothing was hit, so the whiff animation plays with an empty start callback, and its
            // completion restores UI, state, the gate and reload.
            PVEUIManager.Instance.HideAttackControl(true);
            ActorManager.Instance.LocalPlayer.AIAgent.RiotAttckHead(() =>
            {
            }, () =>
            {
                ThirdWeaponEffect.gameObject.SetActive(false);
                PVEUIManager.Instance.HideAttackControl(false);
                ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state = AI_STATE.Std;
                ISuse = true;
                ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std, true);
                RecoveyReload();
            });
            End();
        }
    }
    /// <summary>
    /// 如果击中的是角色
    /// </summary>
    /// <param name="hit"></param>
    public override void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        HitTriggerAgent hitTriggerAgent = hit.collider.gameObject.GetComponent<HitTriggerAgent>();
        Pawn owner = null;
        // A hit with no HitTriggerAgent, or one arriving while a takedown is running, skips
        // straight to the final End without touching ISuse.
        if (hitTriggerAgent != null && ISuse == true)
        {
            ISuse = false;
            owner = hitTriggerAgent.GetOwnerPawn();
            // If the target is not an ActionController, the weapon ends with ISuse still false; it
            // stays false until OnEnable.
            if (owner is ActionController == false)
            {
                End();
                return;
            }
            // For a dead target the effect is hidden and reload restored, but ISuse also remains
            // false here.
            if (!owner.IsAlived)
            {
                ThirdWeaponEffect.gameObject.SetActive(false);
                RecoveyReload();
                End();
                return;
            }
            RaycastHit rst = new RaycastHit();
            bool b = false;
            //若角色为包裹
            AutoPhysical AP = owner.gameObject.GetComponent<AutoPhysical>();
            if (AP != null)
            {
                // This first OnHit deals 0 damage, registering the hit on the struck body part
                // before any animation starts.
                owner.OnHit(_owner, 0, hit.point, direction, hitTriggerAgent.bodyType, hit.collider.gameObject, isCrit);
                PVEUIManager.Instance.HideAttackControl(true);
                //相机射线距离大于10的话，直接爆头
                if (hit.distance > 10)
                {
                    End();
                    ActorManager.Instance.LocalPlayer.AIAgent.StartFloat(()=>
                    {//角色起飞
                        TargetPawn = owner;
                        //实现命中后特效&音效
                        _weaponEffect.PlayEffectWhenHit(hit);
                        //实现角色死亡后带掉落效果
                        owner.AIAgent.EnterHurtState(() =>
                        {
                            if (owner.AIAgent is AIBehaviorAgent)
                            {
                                ((AIBehaviorAgent)owner.AIAgent)._hasHeadshotAni = false;
                                ((AIBehaviorAgent)owner.AIAgent)._hasDeadAni = true;
                            }
                            // Damage is configured hp plus 10000 to the head, so a target with hp
                            // 500 takes 10500 and dies regardless of its current health; the flags
                            // select the dead animation over the headshot one.
                            owner.OnHit(_owner, owner.ConfigData.hp + 10000, hit.point, direction, BodyType.Head, hit.collider.gameObject, isCrit);
                            RecoveyReload();
                        });
                    }, () =>
                    {//投掷完毕
                        // In the lift path, reload is restored in the hurt callback rather than
                        // here at completion.
                        ThirdWeaponEffect.gameObject.SetActive(false);
                        TargetPawn = null;
                        PVEUIManager.Instance.HideAttackControl(false);
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state = AI_STATE.Std;
                        ISuse = true;
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std, true);
                    });
                }
                //射线到角色距离小于1.5的话，直接爆头
                else if (hit.distance < 1.5)
                {
                    // No TargetPawn is kept for the execution; the start callback kills the target
                    // immediately.
                    TargetPawn = null;
                    End();
                    ActorManager.Instance.LocalPlayer.AIAgent.RiotAttckHead(() =>
                    {
                        // The kill runs only if the target has a head transform, and reload is
                        // restored only then. The target is passed as its own attacker, hit at its
                        // own position from behind (-forward).
                        if (owner._aiAgent.AcOwner._head != null)
                        {
                            //对角色的头部进行射击
                            owner.OnHit(owner, owner.ConfigData.hp + 10000, owner.transform.position, -owner.transform.forward, BodyType.Head, owner._aiAgent.AcOwner._head.gameObject, true);
                            RecoveyReload();
                        }
                    }, () =>
                    {
                        ThirdWeaponEffect.gameObject.SetActive(false);
                        PVEUIManager.Instance.HideAttackControl(false);
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state = AI_STATE.Std;
                        ISuse = true;
                        ActorManager.Instance.LocalPlayer.AIAgent.StateMech.SetNextState(AI_STATE.Std, true);
                    });
                }
                //正常拾起
                else
                {
                    // The grab path calls End right after starting, so the component is disabled
                    // while the animation runs; the callbacks still fire because they are closures
                    // held by the agent.
                    ActorManager.Instance.LocalPlayer.AIAgent.StartGrab(() =>
                    {
                        TargetPawn = owner;
                        //实现命中后特效&音效
                        _weaponEffect.PlayEffectWhenHit(hit);
                        //实现角色死亡后带掉落效果
                        owner.AIAgent.EnterHurtState(() =>
                        {
                            if (owner.AIAgent is AIBehaviorAgent)
                            {
                                ((AIBehaviorAgent)owner.AIAgent)._hasDeadAni = true;
                                ((AIBehaviorAgent)owner.AIAgent)._hasHeadshotAni = true;
                            }

                            // Both flags are set true, the target is moved into BegGrab, and
                            // AutoPhysical is initialized with the target and shooter transforms
                            // before Bign starts it.
                            owner.AIAgent.StateMech.SetNextState(AI_STATE.BegGrab, false);
                            ISuse = true;
                            AP.Init(owner.transform, _owner.transform);
                            AP.Bign();
                            End();
                        });
                    }, () =>
                    {
                        (ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.ThirdWeapon as Hweapon_grab).TargetPawn = null;
                        ThirdWeaponEffect.gameObject.SetActive(false);
                    });
                    End();
                }
            }
            else
            {
                ISuse = true;
                End();
            }
        }
        // End runs on every path through this method, even after branches that already called it;
        // repeating it only sets enabled to false again.
        End();
    }

    void End()
    {
        // Disabling the component means the next OnEnable resets ISuse.
        this.enabled = false;
    }
}
/// <summary>
/// 武器攻击数值加成
/// </summary>
[System.Serializable]
public class WeaponAttackInfo
{
    /// <summary>
    /// 衰减系数
    /// </summary>
    public float attenuate = 1;
    /// <summary>
    /// 最大伤害距离
    /// </summary>
    public float fMaxHurtRange = 1;
    /// <summary>
    /// 最小伤害距离
    /// </summary>
    public float fMinHurtRange = 1;
    /// <summary>
    /// 头部伤害系数
    /// </summary>
    public float head = 1;
    /// <summary>
    /// 头部伤害系数暴击
    /// </summary>
    public float head_crit = 1;
    /// <summary>
    /// 身体伤害系数
    /// </summary>
    public float chest = 1;
    /// <summary>
    /// 身体伤害系数
    /// </summary>
    public float chest_crit = 1;
    /// <summary>
    /// 盾牌伤害系数
    /// </summary>
    public float shield = 1;
    /// <summary>
    /// 盾牌伤害系数
    /// </summary>
    public float shield_crit = 1;
    /// <summary>
    /// 四肢伤害系数
    /// </summary>
    public float limbs = 1;
    /// <summary>
    /// 四肢伤害系数
    /// </summary>
    public float limbs_crit = 1;
    /// <summary>
    /// 堡垒伤害系数
    /// </summary>
    public float bunker = 1;
    /// <summary>
    /// 堡垒伤害系数
    /// </summary>
    public float bunker_crit = 1;
    /// <summary>
    /// 桶伤害系数
    /// </summary>
    public float barrel = 1;
    /// <summary>
    /// 桶伤害系数
    /// </summary>
    public float barrel_crit = 1;
    /// <summary>
    /// 能量系数
    /// </summary>
    public float energy_factor = 1;
    /// <summary>
    /// 延迟
    /// </summary>
    public float hit_delay = 1;
    /// <summary>
    /// 使用武器默认初始化一个武器伤害参数
    /// </summary>
    /// <param name="info"></param>
    public void InitWithWeaponBulletInfo(WeaponBulletInfo info)
    {
        // Copies per-part coefficients from bullet info: barrel comes from the chrunk_scale and
        // chunk_scale_crit fields, bunker from the widget_scale fields, and attenuation and hurt
        // ranges are copied as they are.
        head = info.head_scale;
        head_crit = info.head_scale_crit;
        chest = info.chest_scale;
        chest_crit = info.chest_scale_crit;
        limbs = info.limb_scale;
        limbs_crit = info.limb_scale_crit;
        shield = info.shield_scale;
        shield_crit = info.shield_scale_crit;
        barrel = info.chrunk_scale;
        barrel_crit = info.chunk_scale_crit;
        bunker = info.widget_scale;
        bunker_crit = info.widget_scale_crit;
        attenuate = info.range_atten_factor;
        fMinHurtRange = info.min_hurt_range;
        fMaxHurtRange = info.max_hurt_range;
        energy_factor = info.energy_factor;
        hit_delay = info.hit_delay;
    }
    /// <summary>
    /// 获取实际命中伤害倍数
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="bodyType"></param>
    /// <param name="isCrit"></param>
    /// <returns></returns>
    public float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        // Returns the plain (non-crit) coefficient chosen by body part alone; distance and isCrit
        // are not read.
        float ret = 0;
        if (bodyType == BodyType.Head)
        {
            ret = head;
        }
        else if (bodyType == BodyType.Limb)
        {
            ret = limbs;
        }
        else if (bodyType == BodyType.Chest)
        {
            ret = chest;
        }
        else if (bodyType == BodyType.Shield)
        {
            ret = shield;
        }
        else if (bodyType == BodyType.Barrel)
        {
            ret = barrel;
        }
        else if (bodyType == BodyType.Bunker)
        {
            ret = bunker;
        }
        // Any body type not listed, for example one without a coefficient field, returns 0, so the
        // hit would be scaled to nothing.
        return ret;
    }
    /// <summary>
    /// Chooses the body part's crit or normal coefficient; for example Head with isCrit true and
    /// head_crit 2 returns 2, while an unlisted body type returns 0.
    /// </summary>
    public float GetHurtScale(BodyType bodyType, bool isCrit)
    {
        float ret = 0;
        if (bodyType == BodyType.Head)
        {
            ret = isCrit ? head_crit : head;
        }
        else if (bodyType == BodyType.Limb)
        {
            ret = isCrit ? limbs_crit : limbs;
        }
        else if (bodyType == BodyType.Shield)
        {
            ret = isCrit ? shield_crit : shield;
        }
        else if (bodyType == BodyType.Chest)
        {
            ret = isCrit ? chest_crit : chest;
        }
        else if (bodyType == BodyType.Barrel)
        {
            ret = isCrit ? barrel_crit : barrel;
        }
        else if (bodyType == BodyType.Bunker)
        {
            ret = isCrit ? bunker_crit : bunker;
        }
        return ret;
    }
}
