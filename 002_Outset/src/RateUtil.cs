/*
 * Keeps app-rating state in PlayerPrefs: OnRateClick sets a permanent hasRate flag, and
 * OnCancleInChallenge marks the current day as dismissed. CheckNeedShowRateInPVP allows a prompt
 * only when the static rateFlag is on and the user has not rated.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RateUtil
{
    private static readonly string packageName = "com.torberix.herofire";
    
    public enum RateType
    {
        PVP = 0,    //PVP对战
        CHALLENGE = 1,//挑战
    }

    public static void ShowRateView(RateType type)
    {
    }

    public static void OnRateClick()
    {
        PlayerPrefs.SetInt("hasRate", 1);
    }


    public static void OnCancleInChallenge()
    {
        // The key is rate_ followed by the date as yyyyMMdd, so there is one entry per calendar
        // day.
        PlayerPrefs.SetInt("rate_"+DateTime.Now.ToString("yyyyMMdd"), 1);
    }
    
    public static bool CheckNeedShowRateInPVP()
    {
        if (!rateFlag)
        {
            return false;
        }

        if (PlayerPrefs.GetInt("hasRate") == 1)
        {
            return false;
        }
       
        return true;
    }

    public static bool rateFlag = false;
    private static System.Action onCancelAction;
    private static System.Action onRateAction;

    private static void OnCancelCallback()
    {
        OnCancleInChallenge();
    }

    private static void OnOpenStoreCallback()
    {
        // Opens the store page through the market URL scheme, then sets hasRate.
        Application.OpenURL("market://details?id=" + packageName);
        OnRateClick();
    }
}
