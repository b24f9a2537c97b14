using UnityEngine;

/// <summary>
/// Drives a vehicle along its move path; at the end it stops and lets the passengers off. A
/// vehicle with an attack path (a drone) then circles that path.
/// </summary>
public class VehicleMoveAgent : MonoBehaviour
{
    public float speed = 5f;

    [System.NonSerialized]
    public Route MovePath;
    [System.NonSerialized]
    public Route AttackPath;

    private Route _route;
    private int _index;
    private bool _moving;
    private Vehicle _vehicle;

    void Awake()
    {
        _vehicle = GetComponent<Vehicle>();
    }

    public void StartMove()
    {
        _route = MovePath;
        _index = 0;
        _moving = _route != null;
        if (_vehicle != null)
        {
            _vehicle.PlayMove();
        }
    }

    // Stops for good, e.g. when the vehicle is destroyed.
    public virtual void Disable()
    {
        _moving = false;
        enabled = false;
    }

    void Update()
    {
        if (!_moving)
        {
            return;
        }
        GameObject[] points = _route.wayPoints;
        if (points == null || _index >= points.Length)
        {
            OnPathEnd();
            return;
        }
        Vector3 target = points[_index].transform.position;
        Vector3 dir = target - transform.position;
        float step = speed * Time.deltaTime;
        if (dir.magnitude <= step)
        {
            transform.position = target;
            _index++;
        }
        else
        {
            transform.position += dir.normalized * step;
        }
    }

    private void OnPathEnd()
    {
        if (_route == MovePath)
        {
            if (_vehicle != null)
            {
                _vehicle.PlayPause();
                _vehicle.PopupPassengers();
            }
            if (AttackPath != null)
            {
                _route = AttackPath;
                _index = 0;
                return;
            }
            _moving = false;
        }
        else
        {
            _index = 0;
        }
    }
}
