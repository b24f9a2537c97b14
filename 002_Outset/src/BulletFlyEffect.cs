using System;
using UnityEngine;

/// <summary>
/// The bullet-cam: the bullet flies from the muzzle to the last victim, then the end call runs
/// and the effect goes back to its pool.
/// </summary>
public class BulletFlyEffect : MonoBehaviour
{
    public float speed = 60f;

    private Vector3 _to;
    private Action _onEnd;
    private Pawn _victim;
    private bool _flying;

    public void SetFlyTrace(Vector3 from, Vector3 to, Action onEnd, Pawn victim)
    {
        transform.position = from;
        _to = to;
        _onEnd = onEnd;
        _victim = victim;
        _flying = true;
    }

    void Update()
    {
        if (!_flying)
        {
            return;
        }
        Vector3 dir = _to - transform.position;
        float step = speed * Time.unscaledDeltaTime;
        if (dir.magnitude > step)
        {
            transform.position += dir.normalized * step;
            return;
        }
        transform.position = _to;
        _flying = false;
        Action end = _onEnd;
        _onEnd = null;
        if (end != null)
        {
            end();
        }
        PoolUtils.Despawn(gameObject, EPoolType.Effect);
    }
}
