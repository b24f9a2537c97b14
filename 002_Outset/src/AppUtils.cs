/*
 * Provides a static PauseGame entry point whose body is empty.
 */
using UnityEngine;

public class AppUtils
{
    public static void PauseGame()
    {
    }
}
