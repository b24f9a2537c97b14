using UnityEngine;

/// <summary>
/// The level's game speed: TimeScale is the engine's time scale.
/// </summary>
public static class LevelManager
{
    public static float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
