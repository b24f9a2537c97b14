using Outset;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The body of a utility-AI unit: walks to its end point with the nav agent, turns by steps or
/// towards the player, and tells whether it has arrived.
/// </summary>
public class Actor
{
    public Vector3 EndPoint;
    public float TurnSpeed = 90f;

    private readonly Transform _transform;
    private readonly NavMeshAgent _nav;
    private bool _moving;
    private float _turnLeft;
    private int _turnDir;

    public Actor(Transform transform, NavMeshAgent nav)
    {
        _transform = transform;
        _nav = nav;
        EndPoint = transform.position;
    }

    public Vector3 Position
    {
        get { return _transform.position; }
    }

    public bool IsArrived
    {
        get { return (Position - EndPoint).magnitude < 0.1f; }
    }

    // True while a walk is under way.
    public bool IsRemain
    {
        get { return _moving && !IsArrived; }
    }

    public bool IsTurning
    {
        get { return _turnLeft > 0f; }
    }

    public void GotoEndPoint()
    {
        _moving = true;
        if (_nav != null)
        {
            _nav.SetDestination(EndPoint);
        }
    }

    public void Stop()
    {
        _moving = false;
        _turnLeft = 0f;
        if (_nav != null)
        {
            _nav.Stop(true);
        }
    }

    // After an idle the unit stays where it is.
    public void HandleIdleStatus()
    {
        EndPoint = Position;
        _moving = false;
    }

    public void ChangeToWalk()
    {
        if (_nav != null)
        {
            _nav.speed = 1.5f;
        }
    }

    // Starts a turn of angle degrees in direction dir (1 right, -1 left) and advances it.
    public void Rotating(int dir, int angle)
    {
        if (!IsTurning)
        {
            _turnDir = dir;
            _turnLeft = angle;
        }
        float step = Mathf.Min(_turnLeft, TurnSpeed * Time.deltaTime);
        _transform.eulerAngles += new Vector3(0f, step * _turnDir, 0f);
        _turnLeft -= step;
    }

    // Ends a look-around facing forward again.
    public void Turnning()
    {
        _turnLeft = 0f;
    }

    public void TurnToPlayer()
    {
        ActionController player = ActorManager.Instance.LocalPlayer;
        if (player != null)
        {
            Vector3 dir = player.transform.position - Position;
            dir.y = 0f;
            if (dir.magnitude > 0.01f)
            {
                _transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }

    // While riding the unit's walk goal follows it.
    public void UpdateActorPos()
    {
        EndPoint = Position;
    }
}
