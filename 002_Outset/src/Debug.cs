/*
 * Replaces UnityEngine.Debug for code in the global namespace, which finds this class before the
 * imported one. Only LogException and isDebugBuild reach Unity; the Log, warning, error, draw and
 * Assert calls return without any effect.
 */
using System;
using UnityEngine;

public static class Debug
{
    public static bool isDebugBuild 
    { 
        get { return UnityEngine.Debug.isDebugBuild; } 
    }

    /// <summary>
    /// Passes a null context, so the logged exception is not tied to an object.
    /// </summary>
    public static void LogException(Exception exception)
    {
        UnityEngine.Debug.LogException(exception, null);
    }

    public static void Log(object message)
    {
        return;
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        return;
    }

    public static void LogError(object message)
    {
        return;
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        return;
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration=0.0f, bool depthTest=true)
    {
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration=0.0f, bool depthTest=true)
    {
    }

    public static void Assert(bool condition)
    {
    }
}
