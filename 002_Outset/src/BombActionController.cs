/*
 * Implements an explosive actor. It counts down its life in Update, and death by timeout, by its
 * agent's onDied event or by a hit all lead to Boom. Boom clears _isActive, spawns a pooled
 * explosion effect, damages living pawns in a sphere other than the owner, plays the boom clip and
 * destroys the object shortly after. The _isActive flag stops OnDead from exploding twice. Spawn
 * hooks onDied only when _aiAgent is already set.
 */
using UnityEngine;
using Outset;
using FrameWork;
using System.Collections.Generic;
using System;

public class BombActionController : ActionController
{
	public SkinnedMeshRenderer _skin;
	public GameObject _selfEffect;
	/// <summary>
	/// 生存周期，倒数计时爆炸
	/// </summary>
	public float _lifeTime = 9999f;
	private int _skillID;
	public GameObject _explodeEffect;
	public float _damage = 999f;
	public float _damageRadius;
	public AudioClip _boomAudio;
	
	protected List<Pawn> targets;
	protected Vector3 _boomPosition;
	protected bool _isActive;
	protected GameObject _cacheGameObject;
	protected AudioSource _audioSource;

	public bool KillTeamMember
	{
		get;
		set;
	}

	/// <summary>
	/// Counts down only while alive and time remains. With _lifeTime 3 at 60 fps it crosses zero
	/// after about 180 frames and calls OnDead once, then stops because _lifeTime is no longer
	/// positive.
	/// </summary>
	void Update()
	{
		if (IsAlived && _lifeTime > 0)
		{
			_lifeTime -= Time.deltaTime;
			if (_lifeTime <= 0)
			{
				OnDead();
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		KillTeamMember = true;
		_cacheGameObject = gameObject;
		_audioSource = GetComponent<AudioSource>();
		targets = new List<Pawn>();
		_isActive = true;
	}

	public override void Spawn()
	{
		base.Spawn();

		// If no agent is attached at spawn, the agent's death does not trigger the explosion.
		if (_aiAgent != null)
		{
			(_aiAgent as AIBehaviorAgent).onDied += OnDeadKill;
		}
	}

	public override void OnDead()
	{
		// Boom clears _isActive, so later calls from the timer, onDied or killSelf return here.
		if (!_isActive)
			return;

		if (_skin != null)
		{
			_skin.enabled = false;
		}

		_selfEffect.SetActive(false);

		if (AIAgent != null)
			AIAgent.AcOwner._ragdollAgent.ShowDeadWithoutHit();

		if (_uiAgent != null)
			_uiAgent.HidePanel(true);

		Boom();
	}

	protected void OnDeadKill(GameObject gb)
	{
		OnDead();
	}

	public override void killSelf()
	{
		KillTeamMember = false;
		if (_skin != null)
		{
			_skin.enabled = false;
		}

		_aiAgent.OnDie(true);
	}

	public void Init(int skillID)
	{
		_skillID = skillID;
	}

	protected virtual void Boom()
	{
		_isActive = false;
		ShowExplodeEffect();
		TakeDamage();
		EventDispatcher.SendEvent(EventKeys.OnAttackStart.ToString());

		if (null != _audioSource)
		{
			_audioSource.Stop();
			_audioSource.clip = _boomAudio;
			_audioSource.loop = false;
			_audioSource.Play();
		}

		if (_uiAgent!=null)
		{
			_uiAgent.HidePanel(true);
		}
		// The delay keeps this object, and the AudioSource playing the boom clip, alive for a
		// moment.
		Destroy(transform.gameObject, 0.2f);
	}

	protected void TakeDamage()
	{
		int layer = (1 << 14) | (1 << 15) | (1 << 21);
		Collider[] collider = Physics.OverlapSphere(transform.position, _damageRadius, layer);
		for (int i = 0; i < collider.Length; i++)
		{
			// Each collider is resolved to the Pawn on its root object, so several colliders of
			// one body map to the same pawn.
			Pawn targetPawn = collider[i].transform.root.GetComponent<Pawn>();
			// targets removes duplicates within this call, so a pawn with three colliders in range
			// is hit once. The owner and dead pawns are skipped.
			if (!targets.Contains(targetPawn) && targetPawn != _aiAgent.AcOwner && targetPawn.IsAlived)
			{
				targets.Add(targetPawn);
				// Clearing the flag makes Pawn.OnDead show the ragdoll death if this blast kills
				// the target.
				targetPawn.AIAgent._hasDeadAni = false;
				targetPawn.OnHit(this, _damage, targetPawn.gameObject.transform.position, targetPawn.transform.position - this.transform.position, BodyType.Chest, collider[i].gameObject);
			}
		}

		targets.Clear();
	}

	public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
	{
		Boom();
		killSelf();
		PVEGameManager.Instance.OnKilled(targ._aiAgent, this, type, hitPoint);
		TaskEventData data = new TaskEventData();
		data.victim = this;
		FrameWork.Singleton<TaskManager>.Instance.OnBombBoom(data);
	}

	protected virtual void ShowExplodeEffect()
	{
		if (_explodeEffect != null)
		{
			GameObject boom = PoolUtils.Spawn(_explodeEffect, transform.position, Quaternion.identity, EPoolType.Effect);
			PoolUtils.Despawn(boom, 2.5f, EPoolType.Effect);
			SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(SceneSoundEffect.CarBoomSE);
		}
	}
}
