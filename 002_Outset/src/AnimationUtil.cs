/*
 * Plays the UI_WinPage_Star effect through the shared UIAudioManager when called.
 */
using UnityEngine;
using FrameWork;

public class AnimationUtil : MonoBehaviour
{
    public void OnWinPageStarStart()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_WinPage_Star, 1f, false);
    }
}
