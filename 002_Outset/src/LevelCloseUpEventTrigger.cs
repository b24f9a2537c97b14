/*
 * Times a close-up cutscene from when the trigger starts. Start caches the Pawn on the same
 * object, records start times in scaled and unscaled time, and adds up the phase lengths into
 * totalTime. Once delayTime of scaled time has passed, Update marks a non-fixed cutscene as played
 * when the current level already has a positive high score. With forceEndCutscene, it disables
 * itself after totalTime of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class LevelCloseUpEventTrigger : LevelEventTrigger
{
    public bool isFixedCutscene;
    public float delayTime;
    public float blendInTime;
    public float cutscenesDuration;
    public float cutscenesFov;
    public float blendOutTime;
    public bool isPlayTipSound;
    public AudioClip tipSound;
    public float tipSoundDelayTime;
    public float tipSoundDuration;
    public float backgroundSoundScale;
    public bool isDisplayTipText;
    public string tipText;
    public float tipTextDuiation;
    public float gameEventTimeScale;
    public float distanceScale;
    public float minCutscenesEndFov;
    public float minDistance;
    public float fovModules;
    public float cameraSpeed;
    public float disableDamageDelay;
    public bool forceEndCutscene;

    protected float startTime;
    protected float startRealTime;
    protected float totalTime;
    protected bool bPlayed;
    protected Pawn myPawn;
    public bool OneForever;

    protected override void Start()
    {
        myPawn = gameObject.GetComponent<Pawn>();
        // Adding the frame's delta time places the start one frame later.
        startTime = Time.time + Time.deltaTime;
        startRealTime = Time.unscaledTime + Time.unscaledDeltaTime;
        // E.g. delay 0.5, blend-in 1, duration 5 and blend-out 1 give 7.5 seconds.
        totalTime = delayTime + blendInTime + cutscenesDuration + blendOutTime;
    }

    void Update()
    {
        // startTime above zero means Start has run.
        if (bPlayed == false && startTime > 0.0f && Time.time - startTime > delayTime)
        {
            if (isFixedCutscene == false)
			{
                int highScore = FrameWork.Singleton<StageManager>.Instance.GetHighestScore(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
                if (highScore > 0) {
                    bPlayed = true;
                    return;
                }
            }
        }

        if (forceEndCutscene == true && startRealTime > 0 && Time.unscaledTime - startRealTime > totalTime)
        {
            enabled = false;
            return;
        }
    }
}
