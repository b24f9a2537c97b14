using System;
using UnityEngine;

/// <summary>
/// 播放配置
/// </summary>
[Serializable]
public class StageShowInfo
{
    /// <summary>
    /// Clip played for this stage display.
    /// </summary>
    public AudioClip audioClip;
    //在此后显示标记
    public float stageShowDuration;
}
