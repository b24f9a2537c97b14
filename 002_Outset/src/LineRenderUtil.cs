using UnityEngine;

/// <summary>
/// Fades a line's colour from white to transparent over _changeDuration seconds while enabled.
/// </summary>
public class LineRenderUtil : MonoBehaviour
{
    public float _changeDuration = 1f;

    private LineRenderer _line;
    private float _startTime;

    void Awake()
    {
        _line = GetComponent<LineRenderer>();
    }

    void OnEnable()
    {
        _startTime = Time.time;
    }

    void Update()
    {
        if (_line == null || _changeDuration <= 0f)
        {
            return;
        }
        float t = Mathf.Clamp((Time.time - _startTime) / _changeDuration, 0f, 1f);
        Color c = new Color(1f, 1f, 1f, 1f - t);
        _line.SetColors(c, c);
    }
}
