/*
 * Implements a destructible pawn with its own HP. Each hit subtracts the local player's master
 * weapon damage, not the damage passed in. The first hit it survives spawns a hurt effect. At zero
 * HP it explodes, hits its root pawn and sets off BombPawnCtrl siblings within Radius in a chain.
 */
using UnityEngine;
using Outset;
using FrameWork;

public class BombPawnCtrl : Pawn
{
	public float HP;
	public float Radius;
	public float Damage;

	public GameObject ExplodeEffect;

	public GameObject HurtEffect;
	public AudioClip BoomAudio;
    public Transform HurtEffectPoint;

	private bool hasInHurtState;
	private bool hasDead;

	private float _delayDispearTime = 0.7f;

	public float DelayDispearTime
	{
		get { return _delayDispearTime; }
		set { _delayDispearTime = value; }
	}

	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
	{
		// The damage argument is not used. With HP 100 and weapon damage 40, HP goes 60, 20, -20,
		// so the third hit calls Die.
		_aiAgent = Outset.ActorManager.Instance.LocalPlayer.AIAgent;

		AIPlayer player = _aiAgent as AIPlayer;
		
		float hitDamage = player._weaponManager.MasterWeapon.WeaponManagerDamage;

		HP -= hitDamage;

		if (HP <= 0)
		{
			Die();
		}else
		{
			BeHurt();
		}
	}

	private void BeHurt()
	{
		// hasInHurtState is never cleared here, so the hurt effect spawns only on the first hit it
		// survives.
		if (!hasInHurtState)
		{
			hasInHurtState = true;

			GameObject baozha = PoolUtils.Spawn(HurtEffect, transform.position, Quaternion.identity, EPoolType.Effect);

            baozha.transform.SetParent(HurtEffectPoint);

            baozha.transform.localPosition = Vector3.zero;

            baozha.transform.localRotation = Quaternion.Euler(0,0,0);

            EventDispatcher.SendEvent(EventKeys.OnAttackStart.ToString());
		}
	}

	private void Die()
	{
		if (hasDead) {
            return;
        }
        // Set before any other work, so re-entry from the root pawn's OnHit or from a neighbour's
        // chain returns at once.
        hasDead = true;

		if (null != ExplodeEffect)
		{
			GameObject baozha = PoolUtils.Spawn(ExplodeEffect, transform.position, Quaternion.identity, EPoolType.Effect);
			PoolUtils.Despawn(baozha, 0.8f, EPoolType.Effect);

            EventDispatcher.SendEvent(EventKeys.OnAttackStart.ToString());
		}
		
		Pawn pawnCtr = transform.root.GetComponent<Pawn>();

		if (pawnCtr != null)
		{
			pawnCtr.OnHit(this, Damage, pawnCtr.gameObject.transform.position, pawnCtr.transform.position - this.transform.position);
		}

		if (Radius > 0)
		{
			Transform a = transform.parent;

			// The loop also visits this object at distance zero, but its hasDead is already true.
			// Each neighbour's Die repeats the search from its own position.
			foreach (Transform trans in a.gameObject.transform)
			{
				if (Vector3.Distance(transform.position, trans.position) <= Radius)
				{
                    BombPawnCtrl bombPawnCtrl = trans.gameObject.GetComponent<BombPawnCtrl>();

                    if (bombPawnCtrl != null && !bombPawnCtrl.hasDead) {
                        bombPawnCtrl.Die();
                    }
				}
			}
		}

        // An only child lingers 2 seconds, otherwise 0.7 seconds.
        Destroy(gameObject, transform.parent.childCount == 1 ? 2f : 0.7f);
	}

	
}
