/*
 * Tracks a warning level for one AI agent as a value measured against a maximum, plus an in-fight
 * flag.
 */
using UnityEngine;

public class AIWarningValueSystem
{
    private float mMaxWarningValue;
    private bool mIsInFighting;
    private float mCurrentWarningValue;
    private Outset.AIBehaviorAgent mAIAgent;

    public AIWarningValueSystem(Outset.AIBehaviorAgent aiAgent)
    {
        mAIAgent = aiAgent;
    }

    public float MaxWarningValue
    {
        get { return mMaxWarningValue; }
    }

    public bool IsInFighting
    {
        get { return mIsInFighting; }
        set { mIsInFighting = value; }
    }

    public float CurrentWarningValue
    {
        get { return mCurrentWarningValue; }
    }

    public void Init()
    {
        mMaxWarningValue = 30f;
        mIsInFighting = false;
        mCurrentWarningValue = 0;
    }

    /// <summary>
    /// Neither adding nor subtracting is clamped, so the value can pass the maximum or go below
    /// zero.
    /// </summary>
    public void SetWarningValueUp(float value)
    {
        mCurrentWarningValue += value;
    }

    public void SetWarningValueDown(float value)
    {
        mCurrentWarningValue -= value;
    }

    public float GetWarningValueStage()
    {
        // With current 12 and max 30 this returns 0.4. After Reset the max is 0, so this returns
        // NaN or an infinity until Init runs again.
        return CurrentWarningValue / MaxWarningValue;
    }

    public void Reset()
    {
        mMaxWarningValue = 0f;
        mIsInFighting = false;
        mCurrentWarningValue = 0;
    }
}
