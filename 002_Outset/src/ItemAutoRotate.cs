using UnityEngine;

/// <summary>
/// Turns its object slowly about the Y axis while _beRotate is set (the 3D weapon preview).
/// </summary>
public class ItemAutoRotate : MonoBehaviour
{
    public bool _beRotate;
    public float speed = 20f;

    void Update()
    {
        if (_beRotate)
        {
            transform.localEulerAngles += new Vector3(0, speed * Time.deltaTime, 0);
        }
    }
}
