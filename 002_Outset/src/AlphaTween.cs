using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a battle HUD image (hit flash, bullet hole, low-health vignette) from one alpha to
/// another over a time.
/// </summary>
public class AlphaTween : MonoBehaviour
{
    public Image target;

    private float _from;
    private float _to;
    private float _duration;
    private float _elapsed;
    private bool _playing;

    public void FadeTo(float from, float to, float duration)
    {
        SetAlpha(from);
        _from = from;
        _to = to;
        _duration = duration;
        _elapsed = 0;
        _playing = true;
    }

    public void SetAlpha(float alpha)
    {
        _playing = false;
        Color c = target.color;
        c.a = alpha;
        target.color = c;
    }

    void Update()
    {
        if (!_playing)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float t = _duration > 0 ? Mathf.Clamp(_elapsed / _duration, 0f, 1f) : 1f;
        Color c = target.color;
        c.a = _from + (_to - _from) * t;
        target.color = c;
        _playing = t < 1f;
    }
}
