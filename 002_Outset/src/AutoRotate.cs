using UnityEngine;

/// <summary>
/// Spins its object about the Y axis while enabled (a falling vehicle).
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public float speed = 180f;

    void Update()
    {
        transform.localEulerAngles += new Vector3(0f, speed * Time.deltaTime, 0f);
    }
}
