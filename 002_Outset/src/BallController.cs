using UnityEngine;

/// <summary>
/// A rolling ball of the ball boss: killed, it stops and goes away.
/// </summary>
public class BallController : MonoBehaviour
{
    public GameObject _dieEffect;

    public void KillSelf()
    {
        if (_dieEffect != null)
        {
            GameObject effect = PoolUtils.Spawn(_dieEffect, transform.position, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(effect, 2f, EPoolType.Effect);
        }
        gameObject.SetActive(false);
    }
}
