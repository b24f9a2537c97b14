/*
 * Helicopter vehicle that keeps facing a chosen target and lets its passengers down by rope. Awake
 * caches the HelicopterMoveAgent and aims at the local player, and Update turns toward Target each
 * frame until the move agent reports dead. Boarding passengers are hidden along with their UI
 * panel. PopupPassengers shows ropes on the occupied seats while releasing passengers seat by seat
 * after a half-second head start, and PlayMove hides every rope again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;

public class Helicopter : Vehicle
{
	protected override void Awake()
	{
		base.Awake();
		this._vehicleType = VehicleType.Helicopter;
		this.moveAgent = base.GetComponent<HelicopterMoveAgent>();
		this.SetTarget(1);
	}

	public override void LoadPassenger(ActionController passenger)
	{
		base.LoadPassenger(passenger);
		// Passengers stay hidden while aboard; PopPassenger reactivates them.
		passenger.gameObject.SetActive(false);
		passenger.SelfUIAgent.SetPanelEnable(false);
	}

	public override void PopupPassengers()
	{
		base.StartCoroutine(this.PopPassenger());
	}

	/// <summary>
	/// ShowRope runs alongside as its own coroutine, and the 0.5 second wait lets the first rope
	/// appear before the first passenger. After that each seat takes 0.3 seconds, occupied or not,
	/// while ropes appear every 0.5 seconds.
	/// </summary>
	private IEnumerator PopPassenger()
	{
		base.StartCoroutine(this.ShowRope());
		yield return new WaitForSeconds(0.5f);
		float interval = 0.3f;
		WaitForSeconds offsetLastSec = new WaitForSeconds(interval);
		for (int i = 0; i < this.LeftSeats.Length; i++)
		{
			if (this.LeftSeats[i].passenger != null)
			{
				this.LeftSeats[i].passenger.gameObject.SetActive(true);
				this.LeftSeats[i].passenger._aiAgent.OnNotifyTakeOff(this._vehicleType);
				this.LeftSeats[i].passenger.SelfUIAgent.SetPanelEnable(true);
			}
			this.LeftSeats[i].passenger = null;
			yield return offsetLastSec;
		}
		for (int j = 0; j < this.RightSeats.Length; j++)
		{
			if (this.RightSeats[j].passenger != null)
			{
				this.RightSeats[j].passenger.gameObject.SetActive(true);
				this.RightSeats[j].passenger._aiAgent.OnNotifyTakeOff(this._vehicleType);
				this.RightSeats[j].passenger.SelfUIAgent.SetPanelEnable(true);
			}
			this.RightSeats[j].passenger = null;
			yield return offsetLastSec;
		}
		yield break;
	}

	public override void PlayPause()
	{
	}

	/// <summary>
	/// Shows the child named "rope" under each occupied seat's position object and pauses 0.5
	/// seconds after each one; empty seats are skipped without a pause.
	/// </summary>
	private IEnumerator ShowRope()
	{
		WaitForSeconds offsetLastSec = new WaitForSeconds(0.5f);
		for (int i = 0; i < this.LeftSeats.Length; i++)
		{
			if (this.LeftSeats[i].passenger != null)
			{
				this.LeftSeats[i].seatPositionObject.transform.Find("rope").gameObject.SetActive(true);
				yield return offsetLastSec;
			}
		}
		for (int j = 0; j < this.RightSeats.Length; j++)
		{
			if (this.RightSeats[j].passenger != null)
			{
				this.RightSeats[j].seatPositionObject.transform.Find("rope").gameObject.SetActive(true);
				yield return offsetLastSec;
			}
		}
		yield break;
	}

	/// <summary>
	/// Every seat's position object must have a child named "rope", since the result of Find is
	/// used without a null check.
	/// </summary>
	private void HideRope()
	{
		for (int i = 0; i < this.LeftSeats.Length; i++)
		{
			this.LeftSeats[i].seatPositionObject.transform.Find("rope").gameObject.SetActive(false);
		}
		for (int j = 0; j < this.RightSeats.Length; j++)
		{
			this.RightSeats[j].seatPositionObject.transform.Find("rope").gameObject.SetActive(false);
		}
	}

	public override void PlayMove()
	{
		this.HideRope();
		// Animation is skipped when the agent has no Animator.
		if (this._aniAgent.animator != null)
		{
			this._aniAgent.Play("mov_loop", 0f);
		}
	}

	public void PlayDie()
	{
		if (this._aniAgent.animator != null)
		{
			this._aniAgent.Play("Die", 0f);
		}
	}

	/// <summary>
	/// Type 1 targets the local player, 2 the nearest friendly force and 3 the nearest person. Any
	/// other value logs an error and leaves Target null, which stops Update from turning.
	/// </summary>
	public void SetTarget(int type)
	{
		this.Target = this.GetTargetByType(type);
	}

	private void Update()
	{
		if (this.Target != null && !this.moveAgent.dead)
		{
			base.transform.LookAt(this.Target.transform);
		}
	}

	private Pawn GetTargetByType(int type)
	{
		switch (type)
		{
		case 1:
			return ActorManager.Instance.LocalPlayer;
		case 2:
			return this.GetNearnestPawnByType(SPawnType.FriendlyForces);
		case 3:
			return this.GetNearnestPawnByType(SPawnType.People);
		default:
			Outset.Log.E("-------------->>>请配置攻击优先级!!!", new object[0]);
			return null;
		}
	}

	/// <summary>
	/// Returns the closest living pawn of the given type within 100 units, or null if none is that
	/// close. For pawns at 30 and 120 units, only the one at 30 can win, since 120 never beats the
	/// starting bound.
	/// </summary>
	private Pawn GetNearnestPawnByType(SPawnType specifiedType)
	{
		float num = 100f;
		Pawn result = null;
		foreach (Pawn pawn in Pawn.AlivedPawns)
		{
			if (pawn.Type == specifiedType)
			{
				float num2 = Vector3.Distance(pawn.transform.position, base.transform.position);
				if (num2 < num)
				{
					num = num2;
					result = pawn;
				}
			}
		}
		return result;
	}

	private HelicopterMoveAgent moveAgent;
}
