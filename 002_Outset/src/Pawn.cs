/*
 * Base actor with hit-point and strike attributes loaded from ActorData, a timed invincibility
 * window, and hooks for agent, UI and death. InitWithData stores the config, and LoadData
 * initializes the attributes from it. OnHit lowers hit points and calls OnDead once IsAlived turns
 * false. OnDead plays a ragdoll if the agent has no death animation, tells the agent, and hides
 * the UI panel a second later.
 */
using UnityEngine;
using Outset;
using System.Collections.Generic;

public class Pawn : HObject
{	
	public HAttribute _hitPoint = new HAttribute();
	public HAttribute _strickPoint = new HAttribute();
	public Collider[] _colliders;

	public float _defaultHitPoint;
	public float _defaultAttackPoint;

	//击中命中处判断
	protected bool _headshot;
	protected bool _limbashot;
	protected bool _chestshoot;

	//经验，金币，钻石
	protected float _scoreFactor;
	protected float _goldFactor;
	protected float _diamondFactor;

	//UI代理
	protected UIAgent _uiAgent;

	[System.NonSerialized]
	public Transform cachedTr;

	protected Transform hitTransform = null;

	private int _flag;
    
	private bool _invincible = false;
	private float _invincibleEndTime;
    private SPawnType _type;

    /// <summary>
    /// Despawn removes the pawn from this shared static list.
    /// </summary>
    public static List<Pawn> AlivedPawns = new List<Pawn>();

    public AIAgent _aiAgent { get; set; }
	public ActorData ConfigData { get; set; }

	public virtual float HpPercent
	{
		get { return _hitPoint.PercentsValue; }
	}

	public virtual bool IsAlived
	{
		get { return _hitPoint.Value > 0; }
	}

    public virtual bool IsStricked
    {
        get
        {
            return this.AIAgent.CanStrick() && _strickPoint.Value <= 0;
        }
    }

	public virtual AIAgent AIAgent
    {
        get { return _aiAgent; }
    }

    public UIAgent SelfUIAgent
    {
        get
        {
            return _uiAgent;
        }
    }

	public int Flag { get { return _flag; } }

	public Transform HitTransform 
	{ 
		get { return hitTransform; }
		set { hitTransform = value; }
	}

	public virtual BodyType DefaultBodyType
	{
		get { return BodyType.Chest; }
	}

    public SPawnType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    protected override void Awake()
    {
        base.Awake();

		cachedTr = transform;
    }

    public bool IsInvincible
    {
        get
        {
			// Expiry is checked only when read, so the flag stays set until something queries it
			// after the end time.
			if(_invincible && Time.time > _invincibleEndTime)
			{
				_invincible = false;
			}
            return _invincible;
        }
    }

	public virtual float TakeDamage(Pawn targ, float damage)
	{
		if(Time.time > _invincibleEndTime)
		{
			_invincible = false;
		}
		if(_invincible)
		{
			damage = 0;
		}
		// damage is passed unchanged as the offset, so its sign is up to the caller. OnHit passes
		// a negated value instead.
		return HPChange(damage);
	}

	public virtual float TakeStrike(Pawn targ, float damage, StrikeType strick = StrikeType.None)
	{
		if(Time.time > _invincibleEndTime)
		{
			_invincible = false;
		}
		if(_invincible)
		{
			damage = 0;
		}
		return StrickChange(damage);
	}

	public virtual Transform HoldPoints(WeaponHoldType type)
	{
		return null;
	}

	public virtual void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
	{
	    // Without ConfigData a hit changes nothing. Damage is truncated and then negated, so 12.7
	    // becomes an offset of -12.
	    if (ConfigData != null)
	    {
            HPChange(-(int)damage);
            if (!IsAlived)
            {
                OnDead();
            }
        }
	}

	public virtual void Spawn()
	{
		
	}

	protected virtual void LoadData()
	{
		// A config hp of 0 leaves both attributes uninitialized.
		if (ConfigData.hp == 0)
		{
			return;
		}

		_defaultAttackPoint = ConfigData.attack;
		_defaultHitPoint = ConfigData.hp;
	    _hitPoint.Init(0, ConfigData.hp, ConfigData.hp, ConfigData.defaultHP);
        _strickPoint.Init(0, ConfigData.st, ConfigData.st, ConfigData.defaultST);
        InitBodyPartHP();        
    }

    private void InitBodyPartHP()
    {
        HitTriggerAgent[] agents = GetComponentsInChildren<HitTriggerAgent>();

        foreach (var a in agents)
        {
            if (a.canBroken)
            {
                // Each breakable body part gets the full config hp.
                a.SetHealth(ConfigData.hp);
            }
        }
    }

	public virtual Transform DefaultEffectAttachTrans()
	{
		return null;
	}

	public virtual float focusParticleScale()
	{
		return 1f;
	}

	public virtual void Despawn()
	{
		AlivedPawns.Remove(this);
	}

	public virtual void InitWithData(ActorData data)
	{
		ConfigData = data;
		// ConfigData must be assigned first because LoadData reads it.
		LoadData();
	}

	public virtual Transform GetPosByBodyPart(BodyPart type)
	{
        return transform;
        }

	public virtual float HPChangePercent(float percent)
	{
		// With Max 200 and percent 0.25 the offset is 50, applied as -50.
		float offset = _hitPoint.Max * percent;
		return HPChange(-offset);
	}

	public virtual float HPChange(float offset)
	{
		return _hitPoint.AddOffset(offset);
	}

	public virtual float StrickChange(float offset)
	{
		return _strickPoint.AddOffset(offset);
	}

	public virtual void killSelf()
	{
		OnDead();
	}

	public virtual void OnDead()
	{
		if (AIAgent != null)
		{
            // BombActionController clears this flag on blast targets, so they fall as ragdolls
            // here.
            if (!AIAgent._hasDeadAni)
            {
                AIAgent.AcOwner._ragdollAgent.ShowDeadWithoutHit();
            }

			AIAgent.OnDie(false);
        }

		if (_uiAgent!=null)
		{
			// Invoke finds DelayHidePanel by name, so renaming that method silently stops the
			// delayed hide.
			Invoke("DelayHidePanel", 1f);
		}
	}

	private void DelayHidePanel()
	{
		_uiAgent.HidePanel(true);
	}

	public virtual void ShowHPBar()
	{
		if (_uiAgent!=null)
		{
			_uiAgent.ShowPanel();
		}
	}

	public virtual void HideHPBar()
	{
		if (_uiAgent!=null)
		{
			_uiAgent.HidePanel(false);
		}
	}

	public bool IsInLowHealth(float lowHealthPercent)
	{
		// Divides by the config hp, not the attribute's current max. hp 200 with value 50 gives
		// 0.25, which counts as low against a threshold of 0.3.
		float percent = _hitPoint.Value / ConfigData.hp;
		return percent <= lowHealthPercent;
	}

	public virtual void SetInvincible(bool isInvincible, float duration = 100f)
	{
		// Turning it off leaves the end time unchanged. Turning it on sets the end to now plus
		// duration, 100 seconds by default.
		_invincible = isInvincible;
		if(_invincible)
		{			
			_invincibleEndTime = Time.time + duration;
		}
	}

    public virtual int GetImmunedDamage(float damage)
    {
        return (int)damage;
    }

    public virtual void RecoverStrick()
    {
        // The strike max is rescaled and refilled, so max 100 with factor 1.5 gives a value and
        // max of 150. _uiAgent must be set.
        float value = _strickPoint.Max * ConfigData.strick.sValueFactor;
        _strickPoint.Value = value;
        _strickPoint.SetMaxValue(value);
        _uiAgent.UpdateBreakProgress(1f);
    }
}
