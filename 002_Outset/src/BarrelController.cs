using amazing;
using UnityEngine;

/// <summary>
/// An explosive barrel: fired, it blows up at once, hurting the units around it, and counts for
/// the barrel goals.
/// </summary>
public class BarrelController : Explosive
{
    public void Fire()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        _isActive = true;
        _boomPosition = transform.position;
        Boom();
        TaskEventBarrelData data = new TaskEventBarrelData();
        data.victim = this;
        FrameWork.Singleton<TaskManager>.Instance.OnKill(data);
    }

    // A barrel only goes off when fired.
    protected override void OnCollisionEnter(Collision collision)
    {
    }
}
