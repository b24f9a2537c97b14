/*
 * Controls an elevator's destruction: on death it stops moving, unloads its passengers, starts
 * spinning through AutoRotate and falls toward dropPoint. LateUpdate hands over to the base
 * controller until OnDead sets the drop start time. After that it runs OnDropping each frame until
 * the elevator is less than 0.1 units above the drop point or maxDropTime passes. OnDropped then
 * shows the crash visuals, shakes the camera and resets the timer.
 */
using Outset;
using UnityEngine;

public class ElevatorController : VehicleController
{
	public WayPoint dropPoint;

	public float maxDropTime;

	protected override void Awake()
	{
		base.Awake();
		this.RotateSelf(false);
	}

	/// <summary>
	/// Turns the AutoRotate spin on or off, and does nothing when the object has no AutoRotate.
	/// </summary>
	private void RotateSelf(bool bRotate)
	{
		AutoRotate component = base.GetComponent<AutoRotate>();
		if (null != component)
		{
			component.enabled = bRotate;
		}
	}

	public override void OnDead()
	{
		this._moveAgent.Disable();
		this.vehicle.LeaveAllPassengers();
		this.RotateSelf(true);
		// A nonzero start time is what switches LateUpdate from normal control to the drop
		// sequence.
		this._dropStartTime = Time.time;
		this._dropVector = this.dropPoint.GetPosition();
		this._dropDirect = (this._dropVector - base.transform.position).normalized;
		this.PlayCrashAudio();
	}

	private void OnDropping()
	{
		// Keeps falling while the elevator is at least 0.1 units higher than the drop point. Speed
		// compounds each frame: starting at 0.02 at 60 frames per second, this step moves 0.02 and
		// speed becomes 0.02 × (1 + 1/60) ≈ 0.0203.
		if ((base.transform.position - this._dropVector).y >= 0.1f)
		{
			base.transform.position += this._dropDirect * this.dropSpeed;
			this.dropSpeed += this.dropSpeed * Time.deltaTime;
		}
		else
		{
			this.OnDropped();
		}
	}

	private void OnDropped()
	{
		// Zeroing the start time ends the drop branch in LateUpdate, so the landing steps run once
		// per drop.
		this._dropStartTime = 0f;
		this.RotateSelf(false);
		if (this.normalMesh != null && this.crashMesh != null)
		{
			this.normalMesh.SetActive(false);
			this.crashMesh.SetActive(true);
		}
		if (this.crashEffect != null)
		{
			this.crashEffect.SetActive(true);
		}
        PVECameraController.Instance.ShakeCamera(6f, 0.5f, 6, 0.7f);
		base.Invoke("Disapear", 4f);
	}

	protected override void LateUpdate()
	{
		if (this._dropStartTime > 0f)
		{
			if (Time.time - this._dropStartTime > this.maxDropTime)
			{
				this.OnDropped();
			}
			else
			{
				this.OnDropping();
			}
		}
		else
		{
			base.LateUpdate();
		}
	}

	public float dropSpeed = 0.02f;

	private Vector3 _dropVector;

	private Vector3 _dropDirect;

	private float _dropStartTime;
}
