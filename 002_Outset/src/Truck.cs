/*
 * Truck vehicle whose animations run through the animation agent. PlayMove resumes a paused
 * animator and plays "move", PlayPause pauses it, and PlayShakeCar plays "shake".
 */
using Outset;
using UnityEngine;

public class Truck : Vehicle
{
	protected override void Awake()
	{
		base.Awake();
		this._vehicleType = VehicleType.Truck;
	}

	public override void PlayMove()
	{
		this._aniAgent.Resume();
		this._aniAgent.Play("move", 0f);
	}

	public override void PlayPause()
	{
		this._aniAgent.Pause();
	}

	public void PlayShakeCar()
	{
		this._aniAgent.Play("shake", 0f);
	}
}
