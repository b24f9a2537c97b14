using UnityEngine;

/// <summary>
/// Carries a grabbed unit: once begun, the target keeps its offset to the carrier each frame.
/// </summary>
public class AutoPhysical : MonoBehaviour
{
    private Transform _target;
    private Transform _carrier;
    private Vector3 _offset;
    private bool _carrying;

    public void Init(Transform target, Transform carrier)
    {
        _target = target;
        _carrier = carrier;
    }

    // Begins the carry.
    public void Bign()
    {
        if (_target == null || _carrier == null)
        {
            return;
        }
        _offset = _target.position - _carrier.position;
        _carrying = true;
    }

    void LateUpdate()
    {
        if (_carrying && _target != null && _carrier != null)
        {
            _target.position = _carrier.position + _offset;
        }
    }
}
