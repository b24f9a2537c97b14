/*
 * Bridges the game to Android Java plugin classes for ads, payments and a game API, through a
 * singleton created on first access. Init resolves those classes and the current activity,
 * initializes the ad and pay plugins, and creates the two GameObjects that receive plugin
 * callbacks. Most other methods forward to CallStatic, with some ads gated on PlayerPrefs flags.
 * Shared fields track the overlay icon currently shown, a cooldown timestamp and three prize
 * counters in PlayerPrefs. Rewarded videos count those counters down one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;

    //安卓相关
    public AndroidJavaClass mAndroidGameApiClass;
    private AndroidJavaClass mAndroidAdClass = null;
    private AndroidJavaClass mAndroidPayClass = null;
    private AndroidJavaObject mAdnroidGameObj = null;
    /// <summary>
    /// Java class names that Init resolves with AndroidJavaClass; every CallStatic in this class
    /// reaches whichever class these strings name.
    /// </summary>
    public string AdndroidGameApiPackageName = "com.page.biz.GameApi";
    private readonly string AdndroidAdPackageName = "obey.quiet.ShowApi";
    private readonly string AndroidPayClassName = "obey.quiet.PayApi";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private AndroidJavaObject mActivity = null;
    private AndroidJavaObject mWindow = null;

    //测试用bool
    public static readonly bool debug = false;
    public bool mainPageTemp = true;

    //测试bool
    private bool isShowVideoIcon = false;
    //免tips key
    public static readonly string VIDEO_STR = "AdFree";
    //游戏内奖励倍数 默认 1倍
    public static int gameReward = 1;
    /// <summary>
    /// Cooldown in seconds for IfShowIcon, measured against Time.realtimeSinceStartup.
    /// </summary>
    public static readonly float cd = 60f;
    //奖励触发屏蔽
    private readonly string[] blurry= new string[3] { "cbn_icon", "cbz_icon", "ford_icon" };
    //重复登录过滤
    private bool notLogin = false;
    //itim icon
    public static string iconName = "";
    public static string historyIcon = "";
    public static bool hide = false;
    /// <summary>
    /// realtimeSinceStartup value at the last time IfShowIcon returned true; starting at 0 means no
    /// icon is allowed in the first 60 seconds of runtime.
    /// </summary>
    public static float lastIcon = 0f;
    //legacy_wheel
    private string prefs_str1 = "prize1";
    private string prefs_str2 = "prize2";
    private string prefs_str3 = "prize3";
    private readonly string PRZIE_NAME1 = "CBZ 250Y";
    private readonly string PRZIE_NAME2 = "CBN 1000R";
    private readonly string PRZIE_NAME3 = "HD FROD";

    //loading logic
    private string loadingImg1 = "loading1_icon";
    private string loadingImg2 = "loading2_icon";
    /// <summary>
    /// StartShowLoading and StopShowLoading always set these two flags to opposite values.
    /// </summary>
    public bool startShow =false;
    public bool stopShow = false;

    /// <summary>
    /// The first access constructs the object and runs Init, so the Java lookups and plugin
    /// initialization happen lazily on first use rather than at load.
    /// </summary>
    public static Adunion4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }

            return mInstance;
        }
    }
    /// <summary>
    /// The order matters: the Java classes and the activity must exist before the init and onCreate
    /// calls, which each check for null. The names passed to setHandleName are those of the
    /// GameObjects that get AdVedioCallBack and AdPayCallback.
    /// </summary>
    private void Init()
    {
        if (mAndroidGameApiClass == null)
            mAndroidGameApiClass = new AndroidJavaClass(AdndroidGameApiPackageName);
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AdndroidAdPackageName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if (mActivity == null)
        {
            // The using block disposes the UnityPlayer class wrapper; only the currentActivity
            // reference is kept.
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        if (mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", mActivity);
        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", mActivity);

        if (mWindow == null && mActivity != null)
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        var obj = new GameObject();
        obj.name = "AdVedioCallBack";
        SetHandleName(obj.name);
        obj.AddComponent<AdVedioCallBack>();

        var payCallback = new GameObject();
        payCallback.name = "PayCallback";
        if (mAndroidPayClass != null)
            mAndroidPayClass.CallStatic("setHandleName", payCallback.name);
        payCallback.AddComponent<AdPayCallback>();
    }
    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }
    //show start起屏视频
    //type 横屏：13  坚向 ：2  贴片
    public IEnumerator ShowDelayScreenAd(string type)
    {
        yield return new WaitForSeconds(3f);
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
            UnityEngine.Debug.Log("+++ ShowFullScreenAd: " + type);
            if (!debug)
                mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }
    }

    public void CloseWindow()
    {
        Debug.Log("+++ CloseWindow");
        if (mAndroidGameApiClass != null)
            mAndroidGameApiClass.CallStatic("removePage");
    }
    //横幅广告 wap 或pc
    public void ShowBanner(string position)
    {
        // Gated on the VIDEO_STR key; any nonzero stored value suppresses the banner.
        if (PlayerPrefs.GetInt(VIDEO_STR, 0) == 0)
        {
            UnityEngine.Debug.Log("+++ ShowBanner: " + position);
            mAndroidAdClass.CallStatic("showBanner", mActivity, position);
        }
    }
    public void CloseBanner()
    {
        UnityEngine.Debug.Log("+++ CloseBanner:");
        mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
    }

    public void ShowFullScreenAd(string type)
    {
        if (PlayerPrefs.GetInt("adfree", 0) == 0)
        {
            UnityEngine.Debug.Log("+++ ShowFullScreenAd: " + type);
            if (!debug)
                mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }
    }
    /// <summary>
    /// 激励视频
    /// type=1 换装
    /// type=2 免费金币
    /// type=3 测试视频
    /// </summary>
    /// <param name="type">Type.</param>
    public void ShowVideoAd(string type)
    {
        UnityEngine.Debug.Log("+++ ShowVideoAd: " + type);
        if (!debug)
            mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            UnityEngine.Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure to exit game?");
        }
    }

    public void ShareFB()
    {
            UnityEngine.Debug.Log("+++ ShareFB");
            mAndroidAdClass.CallStatic("shareFb", mActivity);
    }

    /// <summary>
    /// In debug, the id is stored so that a later AdPayCallback.SetCallback(Action&lt;int&gt;)
    /// replays it.
    /// </summary>
    public void Pay(int payid)
    {
        UnityEngine.Debug.Log("+++ pay id: " + payid);
        if (debug)
        {
            AdPayCallback._id = payid;
        }
        if (mAndroidPayClass != null)
        {
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }
    /// <summary>
    /// The incoming payid is discarded and replaced from this table of product strings, numbered 0
    /// to 23 in case order. For example, the fifteenth case sends doCharge(14, payStr). The payStr
    /// itself is passed on unchanged.
    /// </summary>
    public void Pay(int payid,string payStr)
    {
        switch(payStr) {
          case "sniper.honor.real3d.shooter.assassin.free.android.099":
          //sniper.honor.real3d.shooter.assassin.free.android.099
              payid = 0;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.499":
            //sniper.honor.real3d.shooter.assassin.free.android.499
              payid = 1;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.999":
            //sniper.honor.real3d.shooter.assassin.free.android.999
              payid = 2;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.1999":
            //sniper.honor.real3d.shooter.assassin.free.android.1999
              payid = 3;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.2999":
            //sniper.honor.real3d.shooter.assassin.free.android.2999
              payid = 4;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.4999":
            //sniper.honor.real3d.shooter.assassin.free.android.4999
              payid = 5;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.9999":
            //sniper.honor.real3d.shooter.assassin.free.android.9999
              payid = 6;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d099":
            //sniper.honor.real3d.shooter.assassin.free.android.d099
              payid = 7;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d499":
            //sniper.honor.real3d.shooter.assassin.free.android.d499
              payid = 8;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d999":
            //sniper.honor.real3d.shooter.assassin.free.android.d999
              payid = 9;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d1999":
            //sniper.honor.real3d.shooter.assassin.free.android.d1999
              payid = 10;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d2999":
            //sniper.honor.real3d.shooter.assassin.free.android.d2999
              payid = 11;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d4999":
            //sniper.honor.real3d.shooter.assassin.free.android.d4999
              payid = 12;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.d9999":
            //sniper.honor.real3d.shooter.assassin.free.android.d9999
              payid = 13;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.bank":
            //sniper.honor.real3d.shooter.assassin.free.android.bank
             payid = 14;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.ditem":
            //sniper.honor.real3d.shooter.assassin.free.android.ditem
             payid = 15;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.dnewcomer":
            //sniper.honor.real3d.shooter.assassin.free.android.dnewcomer
             payid = 16;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.ads":
            //sniper.honor.real3d.shooter.assassin.free.android.ads
             payid = 17;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.dditem":
            //sniper.honor.real3d.shooter.assassin.free.android.dditem
             payid = 18;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.item":
            //sniper.honor.real3d.shooter.assassin.free.android.item
             payid = 19;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.bweapon":
            //sniper.honor.real3d.shooter.assassin.free.android.bweapon
             payid = 20;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.cweapon":
            //sniper.honor.real3d.shooter.assassin.free.android.cweapon
              payid = 21;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.edpack":
            //sniper.honor.real3d.shooter.assassin.free.android.edpack
             payid = 22;
              break;
            case "sniper.honor.real3d.shooter.assassin.free.android.dcweapon":
            //sniper.honor.real3d.shooter.assassin.free.android.dcweapon
              payid = 23;
              break;
            // An unrecognised product string logs and returns, so no charge call is made; the -1
            // only lives in the local variable.
            default:
                payid = -1;
                Debug.Log("+++ Over PayId");
                return;
        }
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    public void Toast(string msg)
    {
        UnityEngine.Debug.Log("+++ Show Toast:" + msg);
        // Unlike most ad-class calls here, this one passes no activity argument.
        mAndroidAdClass.CallStatic("showAlertDialog",msg);
    }
    //激励显示icon
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        UnityEngine.Debug.Log("+++ ShowVideoIcon:" + imgName);
        isShowVideoIcon = true;
        hide = false;
        historyIcon = iconName;
        iconName = imgName;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    /// <summary>
    /// Clearing iconName makes CheckPushedIconName false afterwards, and makes ShowLoadingImg start
    /// again from the first loading image.
    /// </summary>
    public void HiddenVideoIcon()
    {
        UnityEngine.Debug.Log("+++ Hide icon");
        isShowVideoIcon = false;
        iconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    /// <summary>
    /// Hides the native icon but keeps iconName, so name checks still see the last icon.
    /// </summary>
    public void PartHideViideoIcon()
    {
        UnityEngine.Debug.Log("+++ Part hide icon");
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }
    //查検激励icon区域
    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon)
            return false;
        return false;
    }

    //是否是奖励
    public bool CheckPushedIconName()
    {
        foreach(string icon in blurry)
        {
            if (iconName.Contains(icon))
            {
                return true;
            }
        }
        return false;
    }
    //登录
    public void LoginFB()
    {
        if (notLogin)
        {
            ShareFB();
        }else
        {
            UnityEngine.Debug.Log("+++ Had share today");
        }
    }
    //记录日期
    public void SetTime()
    {
        UnityEngine.Debug.Log("+++ current day:"+DateTime.Now.Day);
        if (DateTime.Now.Day != PlayerPrefs.GetInt("last_time", 0))
        {
            notLogin = true;
        }
        PlayerPrefs.SetInt("last_time", DateTime.Now.Day);
    }
    /// <summary>
    /// Returns true at most once per cd seconds and restarts the cooldown when it does. For
    /// example, with lastIcon 100, a call at 150 returns false and one at 161 returns true and
    /// stores 161.
    /// </summary>
    public bool IfShowIcon()
    {
        if (Time.realtimeSinceStartup  - lastIcon > cd)
        {
            lastIcon = Time.realtimeSinceStartup;
            return true;
        }
        else
            return false;
    }
    //legacy_wheel
    public void ShowWeaponIcon()
    {
        string str1 = "cbz_icon";
        string str2 = "cbn_icon";
        string str3 = "ford_icon";
        int prize1 = PlayerPrefs.GetInt(prefs_str1, 1);
        int prize2 = PlayerPrefs.GetInt(prefs_str2, 3);
        int prize3 = PlayerPrefs.GetInt(prefs_str3, 5);
        if (prize1 > 0)
        {
            string iconName = str1 + (prize1).ToString();
            ShowVideoIcon(iconName);
            return;
        }
        if(prize2 > 0)
        {
            string iconName = str2 + (prize2).ToString();
            ShowVideoIcon(iconName);
            return;
        }
        if(prize3 >0 )
        {
            string iconName = str3 + (prize3).ToString();
            ShowVideoIcon(iconName);
        }
    }
    //prize
    public void VideoCallback_Weapon(Action act)
    {
        int prize1 = PlayerPrefs.GetInt(prefs_str1, 1);
        int prize2 = PlayerPrefs.GetInt(prefs_str2, 3);
        int prize3 = PlayerPrefs.GetInt(prefs_str3, 5);
        if (prize1 > 1)
        {
            PlayerPrefs.SetInt(prefs_str1, prize1 - 1);
            Instance.Toast("The prize " + PRZIE_NAME1 + " left:" + (prize1 - 1).ToString() + " to unlock!");
            Instance.ShowWeaponIcon();
            return;
        }
        else if (prize1 == 1)
        {
            PlayerPrefs.SetInt(prefs_str1, prize1 - 1);
            Instance.Toast("Congratulations!\nThe Prize:" + PRZIE_NAME1 + " Unlocked!");
            //调用回调函数
            act.Invoke();

            HiddenVideoIcon();
        }else if(prize2 > 1)
        {
            PlayerPrefs.SetInt(prefs_str2, prize2 - 1);
            Instance.Toast("The prize " + PRZIE_NAME2 + " left:" + (prize2 - 1).ToString() + " to unlock!");
            Instance.ShowWeaponIcon();
            return;
        }
        else if (prize2 == 1)
        {
            PlayerPrefs.SetInt(prefs_str2, prize2 - 1);
            Instance.Toast("Congratulations!\nThe Prize:" + PRZIE_NAME2 + " Unlocked!");
            //调用回调函数
            act.Invoke();

            HiddenVideoIcon();
        }
        else if(prize3 > 1)
        {
            PlayerPrefs.SetInt(prefs_str3, prize3 - 1);
            Instance.Toast("The prize " + PRZIE_NAME3 + " left:" + (prize3 - 1).ToString() + " to unlock!");
            Instance.ShowWeaponIcon();
            return;
        }
        else if (prize3 == 1)
        {
            PlayerPrefs.SetInt(prefs_str3, prize3 - 1);
            Instance.Toast("Congratulations!\nThe Prize:" + PRZIE_NAME3 + " Unlocked!");
            //调用回调函数
            act.Invoke();

            HiddenVideoIcon();
        }
    }
//loading logic icon
public void StartShowLoading()
{
    startShow = true;
    stopShow = false;
}
public void StopShowLoading()
{
    startShow = false;
    stopShow = true;
}
//to show loading
public void ShowLoadingImg()
{
    if (!iconName.Contains("loading"))
        ShowVideoIcon(loadingImg1);
    else{
        if (iconName.Equals(loadingImg1))
            ShowVideoIcon(loadingImg2);
    }
}
    /// <summary>
    /// Uses exact string comparison on the object name: the three listed names return false, and
    /// every other name returns true.
    /// </summary>
    public bool OnBtnClick(GameObject temp)
    {
        string name = temp.name;
        Debug.Log("+ _ + Click " + name);
        switch (name)
        {
            case "Button - Social":
                return false;
            case "Button - Syncronize":
                return false;
            case "сhatButton":
                return false;
            default:
                return true;
        }
    }

    //显示你奖励了***金币
    public void ShowVideoRewardDlg(string words, int coin)
    {
        string str = string.Format(words + "{0}", coin);
        Toast(str);
    }
    //显示Icon
    public void ShowVideoIcon(string imgName)
    {
          if (imgName.Equals("key_icon"))
              ShowVideoIcon(imgName, "22", 50, 90, 300, 87, false);
          else if (imgName.Equals("double_icon") || imgName.Equals("penta_icon"))
              ShowVideoIcon(imgName, "23", 93, 50, 300, 87, false);
          else if (imgName.Equals("reward_icon") || imgName.Contains("gold_icon"))
              ShowVideoIcon(imgName, "25", 10, 9, 201, 80, false);
          else if (imgName.Contains("cbn_icon")
              || imgName.Contains("cbz_icon")
              || imgName.Contains("ford_icon"))
              ShowVideoIcon(imgName, "26", 50, 50, 722, 400, false);
          else if (imgName.Equals("loading_icon"))
              ShowVideoIcon(imgName, "1", 50, 50, 1280, 720, false);
          else if (imgName.Contains("moto_icon"))
              ShowVideoIcon(imgName, "26", 90, 20, 300, 119, false);
          else
              ShowVideoIcon(imgName, "14", 50, 100, 680, 110, false);
    }
    //判断是否市图标icon
    public bool ClickTheSDKImg(string img)
    {
        if (CheckInVideoIconArea())
        {
            return img == iconName;
        }
        return false;
    }

    public bool ClickVagueImg(string img)
    {
        if (CheckInVideoIconArea())
        {
            return iconName.Contains(img);
        }
        return false;
    }
    /// <summary>
    /// Recurses depth-first, and every visited transform logs its own line listing its direct
    /// children; leaves log an empty list.
    /// </summary>
    public void PrintChild(Transform trans)
    {
        String text = "";
        foreach (Transform child in trans)
        {
            text += child.name + "\n";
            if (child != null)
                PrintChild(child);
        }
        UnityEngine.Debug.Log("+++ GameObject " + trans.name + " children:" + text);
    }
    //打印该物体的所有组件
    public void PrintObjectComponents(GameObject go)
    {
        // GetComponentsInChildren includes the object's own components, but by default skips
        // inactive children.
        var sList = go.GetComponentsInChildren<Component>();
        string alltxt = "";
        foreach (var sprite in sList)
            alltxt += sprite.GetType() + "\n";
        UnityEngine.Debug.Log("+++ GameObject " + go.name + " Components:" + alltxt);
    }
    /// <summary>
    /// Checks direct children only, by exact name; a name repeated in the array makes a matching
    /// child log twice.
    /// </summary>
    public void HideGameObjectByName(GameObject go, string[] name)
    {
        foreach (Transform child in go.transform)
        {
            foreach (string str in name)
            {
                if (str.Equals(child.name))
                {
                    UnityEngine.Debug.Log("+++ Hide child:" + str);
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    public void RandomMulty()
    {
        // Range with int arguments returns 1 to 10. Values 1 to 6 give reward 1 (60%), and 7 to 10
        // give reward 4 (40%).
        if (UnityEngine.Random.Range(1, 11) < 7)
            gameReward = 1;
        else
            gameReward = 4;
    }

    /// <summary>
    /// Converts the epoch into local time, so subtracting it from local DateTime.Now gives seconds
    /// since the Unix epoch, truncated by the cast to long.
    /// </summary>
    public static long ConvertDataTimeLong()
    {
        //1970/01/01 00:00:00
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        long timeStamp = (long)(DateTime.Now - startTime).TotalSeconds;
        return timeStamp;
    }
    /// <summary>
    /// The epoch here is taken as local wall-clock time, so the result exceeds ConvertDataTimeLong
    /// by the local UTC offset: 28800 seconds at UTC+8. Dividing ticks by 10,000,000 turns
    /// 100-nanosecond ticks into seconds.
    /// </summary>
    public static long GetFakeServerTime()
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        return (System.DateTime.Now - startTime).Ticks / 10000000;
    }


    /// <summary>
    /// Returns returnText only when text equals value exactly; otherwise returns text unchanged.
    /// </summary>
    public string SetText(string text, string value, string returnText)
    {
        if (text.Equals(value)){
            return returnText;
        }else{
            return text;
        }
    }
    //spcial effect
    //define that get icon index
    public void ShowMotoIcon(int index)
    {
        int motoIndex = PlayerPrefs.GetInt("MotoIndex", 0);
        if (index >= motoIndex && index <= motoIndex + 1)
        {
            if (index >= 1 && index <= 5){
                ShowVideoIcon("moto_icon1");
            }else{
                //get icon default string
                int defaultIndex = 0;
                if (index >= 6 && index <= 17)
                    defaultIndex = 3;
                if (index >= 18 && index <= 24)
                    defaultIndex = 5;
                if (index >= 25)
                    defaultIndex = 10;
                ShowVideoIcon("moto_icon" + PlayerPrefs.GetInt("MotoIndex" + (index).ToString(), defaultIndex).ToString());
            }
        }
    }
    //read current motoIndex to set gold value
    public void ShowRewardIcon()
    {
        int motoIndex = PlayerPrefs.GetInt("MotoIndex", 0);
        Debug.Log("+++ motoIndex:" + motoIndex);
        if (motoIndex <= 5)
            ShowVideoIcon("gold_icon2");

        if (motoIndex >= 6 && motoIndex <= 17)
            ShowVideoIcon("gold_icon10");

        if (motoIndex >= 18 && motoIndex <= 24)
            ShowVideoIcon("gold_icon20");

        if (motoIndex >= 25)
            ShowVideoIcon("gold_icon50");
    }
}
