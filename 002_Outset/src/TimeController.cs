/*
 * Applies a timed slow motion through LevelManager.TimeScale when the "SlowTime" event fires; its
 * options carry the scale and the duration in seconds. BeginEffect counts the duration down in
 * unscaled time, so the slowdown lasts real seconds whatever the scale. "StopSlowTime" pauses the
 * countdown and restores normal speed until the next SlowTime resumes it.
 */
using UnityEngine;
using System.Collections;
using Outset;

public class TimeController : MonoBehaviour
{
    bool _inState = false;
    bool _inPause = false;
    bool _needCallBack = false;

    void Awake()
    {
        EventDispatcher.RegEvent("SlowTime", SetTimeToSlow);
        EventDispatcher.RegEvent("StopSlowTime", this.StopTimeToSlow);
    }

    public object[] SetTimeToSlow(bool needCallBack, params object[] options)
    {
        _needCallBack = needCallBack;
        _inPause = false;
        if (!_inState)
            StartCoroutine(BeginEffect((float)options[0], (float)options[1]));
        return null;
    }

    public object[] StopTimeToSlow(bool needCallBack, params object[] options)
    {
        _inPause = true;
        LevelManager.TimeScale = 1;
        return null;
    }
	IEnumerator BeginEffect(float scale, float timeLast)
    {
        _inState = true;
        while (_inState)
        {
            if (!_inPause)
            {
                if (LevelManager.TimeScale != scale)
                    LevelManager.TimeScale = scale;

                timeLast -= Time.unscaledDeltaTime;
                if (timeLast <= 0)
                {
                    if (_needCallBack)
                    {
                        EventDispatcher.CallBackFunc("SlowTime");
                    }

                    _inState = false;
                    LevelManager.TimeScale = 1;
                }
            }
            yield return null;
        }
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent("SlowTime", SetTimeToSlow);
    }

}
