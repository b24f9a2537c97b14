using System;
using Outset;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The utility-AI side of a unit (civilians and the like): its actor body, idle settings, whether
/// it saw the player, its hiding places and AI event listeners.
/// </summary>
public class UtilityAgent : MonoBehaviour
{
    public float[] IdleTimes = { 1f, 3f };
    public int IdleAnimatorTrigger = AnimatorHash.Trigger_None;
    public float targetMinDistance = 3f;
    public Transform[] buriedPoints = new Transform[0];

    [NonSerialized]
    public bool PlayIdle;
    [NonSerialized]
    public bool SawPlayer;

    public Actor Actor { get; private set; }
    public BuriedPointManager BuriedPointManager { get; set; }
    public HAIObserver ObservHelper { get; private set; }

    private Action _onTargetNear;

    // The unit whose events the actions listen to: this agent.
    public UtilityAgent User
    {
        get { return this; }
    }

    public bool IsArrived
    {
        get { return Actor.IsArrived; }
    }

    public bool IsMoving
    {
        get { return Actor.IsRemain; }
    }

    void Awake()
    {
        Actor = new Actor(transform, GetComponent<NavMeshAgent>());
        BuriedPointManager = new BuriedPointManager();
        ObservHelper = new HAIObserver();
    }

    void Update()
    {
        if (_onTargetNear == null)
        {
            return;
        }
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player != null && (player.transform.position - transform.position).magnitude <= targetMinDistance)
        {
            Action call = _onTargetNear;
            _onTargetNear = null;
            call();
        }
    }

    /// <summary>
    /// Collects up to count of the unit's hiding places, nearest first.
    /// </summary>
    public void FindBuriedPoint(int count = int.MaxValue)
    {
        BuriedPointManager.ListBuriedPoint.Clear();
        Transform[] points = (Transform[])buriedPoints.Clone();
        Array.Sort(points, (a, b) => (a.position - transform.position).sqrMagnitude.CompareTo((b.position - transform.position).sqrMagnitude));
        for (int i = 0; i < points.Length && i < count; i++)
        {
            Point p = new Point();
            p.VehiclePointList.Add(points[i]);
            BuriedPointManager.ListBuriedPoint.Add(p);
        }
    }

    public void SquatWarning()
    {
        ObservHelper.Notify(HAIEventFlag.PlayerTrigerWarning, true, this);
    }

    public void StopWarning()
    {
        ObservHelper.Notify(HAIEventFlag.PlayerTrigerWarning, false, this);
    }

    // Calls back once, when the player comes within the minimum distance.
    public void ActiveTargetMinDis(Action onNear)
    {
        _onTargetNear = onNear;
    }

    // Walks to a random point within distance of the other unit.
    public void GotoRandomWalkPos(UtilityAgent around, float distance)
    {
        Vector3 r = new Vector3(UnityEngine.Random.Range(-distance, distance), 0f, UnityEngine.Random.Range(-distance, distance));
        Actor.EndPoint = around.transform.position + r;
        Actor.GotoEndPoint();
    }
}
