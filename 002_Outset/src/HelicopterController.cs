/*
 * Drives a helicopter's crash by physics. Awake disables AutoRotate and gravity. OnDead stops
 * movement, plays the Die animation and turns gravity on. The first collision while falling fires
 * an explosion at bombPoint, plays a blast sound and starts ShowCrash, which after half a second
 * freezes the body and swaps to the crash mesh.
 */
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;

public class HelicopterController : VehicleController
{
    protected override void Awake()
    {
        base.Awake();
        this.RotateSelf(false);
        this._helicopter = base.GetComponent<Helicopter>();
        this.rigidbody = base.GetComponent<Rigidbody>();
        // Gravity stays off while the helicopter is alive; OnDead turns it on to start the fall.
        this.rigidbody.useGravity = false;
    }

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
        this._helicopter.PlayDie();
        this.isDroping = true;
        this.rigidbody.useGravity = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Clearing isDroping makes the explosion run only on the first impact. With no BombEffect
        // assigned, an impact does nothing.
        if (this.BombEffect != null && this.isDroping)
        {
            this.isDroping = false;
            this.BombEffect.SetActive(true);
            // The pooled copy is parented to bombPoint so it follows that point, and it is
            // returned to the Effect pool after one second.
            GameObject gameObject = PoolUtils.Spawn(this.BombEffect, this.bombPoint.position, Quaternion.identity, EPoolType.Effect);
            gameObject.transform.SetParent(this.bombPoint);
            PoolUtils.Despawn(gameObject, 1f, EPoolType.Effect);
            SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(SceneSoundEffect.CarBoomSE);
            base.StartCoroutine(this.ShowCrash());
        }
    }

    /// <summary>
    /// Gravity is cut and the body is left non-kinematic for half a second. Then every position and
    /// rotation axis is frozen so the wreck stays put before the meshes swap.
    /// </summary>
    private IEnumerator ShowCrash()
    {
        this.rigidbody.useGravity = false;
        this.rigidbody.isKinematic = false;
        yield return new WaitForSeconds(0.5f);
        this.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        this.crashMesh.SetActive(true);
        this.normalMesh.SetActive(false);
        yield break;
    }

    public float dropSpeed = 0.02f;

    public WayPoint dropPoint;

    public Transform bombPoint;

    public float maxDropTime;

    protected Helicopter _helicopter;

    private bool isDroping;

    private Rigidbody rigidbody;
}
