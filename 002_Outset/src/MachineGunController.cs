/*
 * Turns this object to face a given direction and reports the resulting yaw to the local player's
 * animator as "OffsetX". Awake registers the most recently awoken instance as the static
 * singleton, so RotateGun does nothing until one exists.
 */
using Outset;
using UnityEngine;

/// <summary>
///     机器人旋转
/// </summary>
public class MachineGunController : MonoBehaviour
{
    private static MachineGunController _instance;
    public Transform _transform;

    public static MachineGunController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        this._transform = base.transform;
    }

    public static void RotateGun(Vector3 forwad)
    {
        if (Instance != null)
        {
            Instance.Track(forwad);
        }
    }

    private void Track(Vector3 headingVector)
    {
        Quaternion rot = Quaternion.LookRotation(headingVector);
        this._transform.rotation = rot;

        // The yaw is folded into -180..180 and then negated and scaled by 1/60. For example, 90°
        // gives -1.5, and 300° becomes -60° and gives 1.
        float angleOffset = this._transform.localRotation.eulerAngles.y;
        if (angleOffset > 180f)
        {
            angleOffset -= 360;
        }

        ActorManager.Instance.LocalPlayer._aniAgent.animator.SetFloat("OffsetX", -angleOffset / 60f);
    }
}
