using UnityEngine;

/// <summary>
/// A point of a route. A trigger point tells the unit that reaches it (enters its trigger
/// collider) what happens there, with its seconds for a timer.
/// </summary>
public class WayPoint : ShowPoint
{
    public bool isTrigger;
    public WayPointTriggerType triggerType;
    public float seconds = 15f;

    public Quaternion GetRotation()
    {
        return transform.rotation;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isTrigger)
        {
            return;
        }
        AIAgent agent = other.GetComponentInParent<AIAgent>();
        if (agent != null)
        {
            agent.OnWayPointTrigger(triggerType, this, seconds);
        }
    }
}
