/*
 * Steps this object's ParticleSystem by hand with real elapsed time whenever timeScale is
 * effectively zero, so the effect keeps moving while scaled time is frozen.
 */
using UnityEngine;

public class SkillParticalySystem : MonoBehaviour
{

    private ParticleSystem effect;
    private float _deltaTime;
    private float _timeAtLastFrame;

    void Start()
    {
        _timeAtLastFrame = Time.realtimeSinceStartup;
        effect = base.gameObject.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (effect == null)
        {
            return;
        }
        // Measured every frame, paused or not, so a pause starting simulates one frame's gap
        // rather than the whole run time.
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;

        if (Mathf.Abs(Time.timeScale) < 0.000001)
        {
            effect.Simulate(_deltaTime, false, false);
            effect.Play();
        }
    }
}
