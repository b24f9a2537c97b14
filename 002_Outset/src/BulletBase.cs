/*
 * Implements a projectile that stays inactive until Fire. Fire places it at the owner's start body
 * part, sets its damage and starts a per-frame coroutine. Each frame the coroutine runs down the
 * lifetime, then either steers toward the target or snaps onto it. Config sets speed, lifetime and
 * whether a hit destroys the bullet, and a lock-target bullet can hit only its own target's end
 * body part.
 */
using UnityEngine;
using System.Collections;

public class BulletBase : HAttakcer
{
	public enum MoveType
	{
		LINE,//追踪
		POINT,//射线，目标点射击
	}
	public MoveType _moveType = MoveType.LINE;

	private Transform _target;
	private float _startTime = 0;
	private float _aliveTime;

	public BulletConfig Config { get; set; }

	private GameObject _gameObject;
	private Transform _transform;


	protected virtual void Awake()
	{
		_startTime = 0;
		GetComponent<MessageReciever>()._owner = this;
		gameObject.SetActive(false);
		_gameObject = gameObject;
		_transform = _gameObject.transform;
	}

	public virtual void Init(HObject owner)
	{
		_owner = owner as ActionController;
		_attackPoint = new HAttribute();
	}

	public virtual void Fire(Transform target, float damage)
	{
		if (target == null)
		{
			Destroy(_gameObject);
            return;
		}
		_gameObject.SetActive(true);
		_target = target;
		transform.position = _owner.GetPosByBodyPart(Config.startPos).position;
		_attackPoint.Init(0, damage, damage, 0);
		_aliveTime = Config.moveTime;

		StartCoroutine(UpdateMove());
	}

	protected virtual IEnumerator UpdateMove()
	{
		while (true)
		{
			LifeCounter();
			if (_moveType == MoveType.LINE)
			{
				this.LineToTarget(_target);
			}else if(_moveType == MoveType.POINT)
            {
                _transform.position = _target.position;
            }
			yield return null;
		}
	}

	private void LifeCounter()
	{
		_aliveTime -= Time.deltaTime;
		if(_aliveTime <= 0)
		{
			// Destroy takes effect after the frame, so the move step that follows still runs this
			// frame.
			Destroy(gameObject);
		}
		_startTime += Time.deltaTime;
	}

	private void LineToTarget(Transform target)
	{
		_transform.LookAt(target);

		// Without a ramp time or curve the speed is a constant maxSpeed. Otherwise the curve
		// sampled at elapsed/toMaxSpeed scales it: 0.25 s into a 0.5 s ramp samples the curve at
		// 0.5.
		if (Config.toMaxSpeed == 0 || Config.curve.length == 0)
		{
			_transform.Translate(Vector3.forward * Config.maxSpeed * Time.deltaTime);
		}
		else
		{
            _transform.Translate(Vector3.forward * Config.curve.Evaluate(_startTime / Config.toMaxSpeed) * Config.maxSpeed * Time.deltaTime);
		}
	}

	protected virtual void OnDestroy()
	{
		Config = null;
	}

	public override bool CanHit(HDefender target)
    {
        return Config.hitType != BulletConfig.HitType.LOCK_TARGET || target._owner.GetPosByBodyPart(Config.endPos) == _target;
    }

	public override void OnHitTarget(HDefender target)
	{
		base.OnHitTarget(target);

		if (Config.hitType == BulletConfig.HitType.SINGLE)
		{
			Destroy(_gameObject);
		}
		else if (Config.hitType == BulletConfig.HitType.LOCK_TARGET &&
					 target._owner.GetPosByBodyPart(Config.endPos) == _target)
		{
			Destroy(_gameObject);
		}
	}
	
}
