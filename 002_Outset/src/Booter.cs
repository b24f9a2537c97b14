/*
 * Boot-scene controller that survives scene loads. Awake keeps the screen awake, plays the intro
 * movie once, computes screen scale values into static fields and marks itself persistent; Start
 * then begins the async load of UIScene and drives the progress bar. The class also holds static
 * feature gates that other code reads, each asking StageManager whether a given stage id has been
 * won. It also has Android helpers that read the app's version code and launch other installed
 * apps. The screen statics are valid only after Awake has run Calc.
 */
using FrameWork;
using Outset;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using LitJson;

public class Booter : MonoBehaviour
{
    private string nextScene = "UIScene";
    private string expPath;
    private string logText;
    private bool alreadyLogged;
    private bool downloadStarted;

    public ProgressBar loadingSceneProgress;

    /// <summary>
    /// Held so that loadLevel can poll isDone and progress every frame.
    /// </summary>
    AsyncOperation async;

    public static bool _isSign = false;
    /// <summary>
    /// Filled by Calc: width is the longer and height the shorter screen side, so the values do not
    /// depend on orientation.
    /// </summary>
    public static float _screenWidth;
    public static float _screenHeight;
    public static float _standHW;
    public static float _currHW;
    /// <summary>
    /// Set to 1 when the aspect ratio is within 5% of _standHW, otherwise scaled; see Calc.
    /// </summary>
    public static float _defaultScale;
    public static bool _forceTT = false;
    public GameObject _permissionPopView;
    /// <summary>
    /// When true, every feature gate below passes without a stage win, except IsMailItemUnlocked.
    /// CanShowItem and GetItemUnlockLv ignore it as well.
    /// </summary>
    public static bool _needLevelUnlock = false;
    private static bool _underMask;

    /// <summary>
    /// Each set, even to the same value, broadcasts UI_Show_nav_arrow with the inverse, so the nav
    /// arrow is shown only while not under the mask.
    /// </summary>
    public static bool _isUnderMask
    {
        get { return _underMask; }
        set
        {
            _underMask = value;
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Show_nav_arrow, !value);
        }
    }

    /// <summary>
    /// Each gate below is true once StageManager reports its stage id as won. Gates that share an
    /// id unlock together: store, switch weapon, lans upgrade, gun upgrade, gun sell and item sell
    /// all use 11020.
    /// </summary>
    public static bool IsSurvivalUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11080) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsPVPUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(21030) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsCoopUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(31050) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsStoreUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsMissionUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11010) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsSwitchWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsMainWeaponReplaceUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsSecondWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsLansWeaponUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsLansUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsLansArmorUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11030) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsMCArmorUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11030) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsLansUnfireUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsGunUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsGunSetUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsPlayerUpgradeUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11010) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsGunSellUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsGunConfigUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true;
        }
    }

    public static bool IsItemSellUnlocked
    {
        get
        {
            return StageManager.Instance.IsStageLevelWin(11020) == true || _needLevelUnlock == true;
        }
    }

    public static bool TeamPageUnlocked
    {
        get { return StageManager.Instance.IsStageLevelWin(11040) == true || _needLevelUnlock == true; }
    }

    /// <summary>
    /// This is the only gate that skips _needLevelUnlock, so it needs a real win of 11050.
    /// </summary>
    public static bool IsMailItemUnlocked
    {
        get { return StageManager.Instance.IsStageLevelWin(11050); }
    }

    /// <summary>
    /// Maps four item ids to stage labels for display; any other id gets 1-1.
    /// </summary>
    public static string GetItemUnlockLv(int gid)
    {
        if (gid == 50002)
        {
            return "1-3";
        }
        else if (gid == 50003)
        {
            return "1-7";
        }
        else if (gid == 50004)
        {
            return "1-6";
        }
        else if (gid == 50005)
        {
            return "1-5";
        }
        return "1-1";
    }

    /// <summary>
    /// The four listed item ids each wait on their own stage win; any other id is always unlocked.
    /// </summary>
    public static bool IsItemConfigUnlocked(int gid)
    {
        bool result = true;
        if (gid == 50002)
        {
            return StageManager.Instance.IsStageLevelWin(11030) == true || _needLevelUnlock == true;
        }
        else if (gid == 50003)
        {
            return StageManager.Instance.IsStageLevelWin(11070) == true || _needLevelUnlock == true;
        }
        else if (gid == 50004)
        {
            return StageManager.Instance.IsStageLevelWin(11060) == true || _needLevelUnlock == true;
        }
        else if (gid == 50005)
        {
            return StageManager.Instance.IsStageLevelWin(11050) == true || _needLevelUnlock == true;
        }
        return result;
    }

    public static bool IsHighlightLv(int id)
    {
        return false;
    }

    /// <summary>
    /// Reveals items step by step. Before 11030 is won, only 50002 shows; then, until 11050 is won,
    /// 50003 and 50004 stay hidden; then, until 11060 is won, 50003 stays hidden; after that all
    /// show. For example, with 11030 and 11050 won but not 11060, 50004 shows and 50003 does not.
    /// </summary>
    public static bool CanShowItem(int gid)
    {
        if (StageManager.Instance.IsStageLevelWin(11030) == false)
        {
            if (gid != 50002)
            {
                return false;
            }
        }
        else if (StageManager.Instance.IsStageLevelWin(11050) == false)
        {
            if (gid == 50003 || gid == 50004)
            {
                return false;
            }
        }
        else if (StageManager.Instance.IsStageLevelWin(11060) == false)
        {
            if (gid == 50003)
            {
                return false;
            }
        }
        return true;
    }

    public static void OnLockClick(string key)
    {
        string stage = "1-1";
        if (key == "lansUpgrade")
        {
            stage = "1-3";
        }
        else if (key == "swapWeapon")
        {
            stage = "1-2";
        }
        else if (key == "mainWeaponReplace")
        {
            stage = "1-4";
        }
        else if (key == "secondWeapon")
        {
            stage = "1-4";
        }
        else if (key == "gunUpgrade")
        {
            stage = "1-2";
        }
        else if (key == "lansArmor")
        {
            stage = "1-1";
        }
        else if (key == "itemSell")
        {
            stage = "1-2";
        }
        else if (key == "gunSell")
        {
            stage = "1-2";
        }
        else if (key == "gunSetUpgrade")
        {
            stage = "1-4";
        }
        else if (key == "store")
        {
            stage = "1-2";
        }
        else if (key == "mission")
        {
            stage = "1-1";
        }
        else if (key == "PlayerUpgrade")
        {
            stage = "1-2";
        }
        else if (key == "TeamPage")
        {
            stage = "1-4";
        }
    }

    /// <summary>
    /// ShowCGMovie comes first, then Calc fills the screen statics. DontDestroyOnLoad keeps this
    /// object, and with it the loading coroutine, alive after the scene switch.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ShowCGMovie();
        Calc();
        DontDestroyOnLoad(gameObject);

        // The bar is optional; with none assigned, loading still runs and only the bar updates are
        // skipped.
        if (loadingSceneProgress != null)
        {
            loadingSceneProgress.SetInitProgress(0);
            loadingSceneProgress.IsNeedAnimation = false;
            loadingSceneProgress.Full = () =>
             {
                 log("Async loading UIScene DONE!");
             };
        }
    }

    void log(string t)
    {
    }

    /// <summary>
    /// Polls the async load each frame and feeds the bar, then sets the bar to 1 once the load
    /// reports done.
    /// </summary>
    protected IEnumerator loadLevel()
    {
        async = Application.LoadLevelAsync(nextScene);
        while (!async.isDone)
        {
            log("load scene progress: " + async.progress);

            if (loadingSceneProgress != null)
            {
                // Unity reports load progress up to 0.9 before the scene activates, so dividing by
                // 0.9 fills the bar at that point; a progress of 0.45 shows as 0.5.
                loadingSceneProgress.SetProgress(async.progress / 0.9f);
            }
            yield return null;
        }

        if (loadingSceneProgress != null)
        {
            loadingSceneProgress.SetProgress(1.0f);
        }
    }

    /// <summary>
    /// The load starts only when AndroidOBBSupport returns false; otherwise nothing is loaded from
    /// here.
    /// </summary>
    void CheckAndLoadLevel()
    {
        if (!CommonConstants.AndroidOBBSupport())
        {
            StartCoroutine(loadLevel());
            return;
        }
    }

    void Start()
    {
        CheckAndLoadLevel();
    }

    /// <summary>
    /// Writes through this project's Debug class, so the message is dropped.
    /// </summary>
    static void AttributionCallback(string data)
    {
        Debug.Log("Attribution Data " + data);
    }

    public void OnQuitApp()
    {
        Application.Quit(); 
    }

    void Calc()
    {
        // For a 1920 by 1080 screen in either orientation, width becomes 1920 and height 1080.
        _screenWidth = Mathf.Max(Screen.width, Screen.height);
        _screenHeight = Mathf.Min(Screen.width, Screen.height);

        _standHW = 0.5633803f;
        // Continuing the example, 1080 / 1920 = 0.5625.
        _currHW = _screenHeight / _screenWidth;

        // 0.5625 / 0.5633803 ≈ 0.998 lies within 0.95–1.05, so the scale stays 1. A 2048 by 1536
        // screen gives 0.75 / 0.5633803 ≈ 1.331 and a scale of about 1.198.
        if (_currHW / _standHW > 1.05f || _currHW / _standHW < 0.95f)
        {
            _defaultScale = (_currHW / _standHW) * 0.9f;
        }
        else
        {
            _defaultScale = 1f;
        }
    }

    void ShowCGMovie()
    {
        // The PlayerPrefs flag is set after the first play, so the movie shows only once until
        // PlayerPrefs are cleared.
        if (PlayerPrefs.GetInt(LocalDataKey.EnterCgMoviePlay) != 1)
        {
            Handheld.PlayFullScreenMovie("gameStart.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            PlayerPrefs.SetInt(LocalDataKey.EnterCgMoviePlay, 1);
        }
    }

    #region android permission
    /// <summary>
    /// Reads the app's package name and versionCode from the current Android activity through JNI,
    /// caches both in the static fields below and returns the version code. It needs the Android
    /// player's Java classes.
    /// </summary>
    public static int GetVesion()
    {
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");

            obb_package = jo.Call<string>("getPackageName");
            AndroidJavaObject pi = jo.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", obb_package, 0);
            obb_version = pi.Get<int>("versionCode");
        }
        return obb_version;
    }

    static string obb_package;
    static int obb_version;

    /// <summary>
    /// Launches another installed app by package name; if the package has no launch intent, nothing
    /// happens. The using blocks dispose each Java reference.
    /// </summary>
    public static void openPackage(string pkgName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager"))
                {
                    using (AndroidJavaObject obj_Intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                    {
                        if (obj_Intent != null)
                        {
                            jo.Call("startActivity", obj_Intent);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same as above, but callback runs only after startActivity was called, never when the package
    /// cannot be launched.
    /// </summary>
    public static void openPackage(string pkgName, Action callback)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager"))
                {
                    using (AndroidJavaObject obj_Intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
                    {
                        if (obj_Intent != null)
                        {
                            jo.Call("startActivity", obj_Intent);
                            callback();
                        }
                    }
                }
            }
        }
    }

    private void Permisson()
    {
    }
    #endregion
}
