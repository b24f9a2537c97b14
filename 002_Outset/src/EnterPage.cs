/*
 * Drives the login entry page. Init reads the bundled config asset to record the resource version
 * and show the app version, prepares the player tables, and subscribes EnterGame to the enter-game
 * UI event; OnDestroy removes that subscription. When the event fires, EnterGame closes the ad
 * window and runs OnNewPlayerSelected, which loads all user data and then calls
 * NewLoginProcessCompleted. That method reads module status 300. When the status is missing or
 * flagged 1, it sets up the first tutorial stage, asks the server to start it and loads the
 * tutorial scene from the reply; otherwise it opens the main page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Outset;
using LitJson;
using SDK;
using System.Collections.Generic;
using FrameWork.HotUpdate;
using DG.Tweening;
using System.Text.RegularExpressions;

/// <summary>
/// Login首页
/// </summary>
public class EnterPage : PageBase {
	/// <summary>
	/// Optional; Init leaves it alone when it is not assigned.
	/// </summary>
	public Text versionText;

	private string version;

	List<int> _requestIds = new List<int>();
    public Transform starttext;

    public float MaxText = 1.5f;
    public float MinText = 1f;
    public float MoveTime = 0.5f;

    IEnumerator StartGameText()
    {
        // 动画
        starttext.DOScale(new Vector3(MaxText, MaxText, MaxText), MoveTime).OnComplete(delegate()
        {
            starttext.DOScale(new Vector3(MinText, MinText, MinText), MoveTime);
        });
        yield return new WaitForSeconds(MoveTime * 2 + 0.05f);
        while (true) {
            starttext.DOScale(new Vector3(MaxText, MaxText, MaxText), MoveTime).OnComplete(delegate() {
                starttext.DOScale(new Vector3(MinText, MinText, MinText), MoveTime);
            });
            yield return new WaitForSeconds(MoveTime * 2 + 0.05f);
        }
    }

    // 检查商店最新版本的协程
    IEnumerator download()
 {
  WWW www = new WWW("https://play.google.com/store/apps/details?id=com.example.shooter");
        yield return www;
        if (Regex.IsMatch(www.text, "\"softwareVersion\"\\W*([\\d\\.]+)"))
        {
            version = Regex.Match(www.text, "\"softwareVersion\"\\W*([\\d\\.]+)").ToString();
            for (int i = 0; i < version.Length; i++)
            {
                if (Char.IsNumber(version, i))
                {
                    int s = Convert.ToInt32(version.Substring(i, 1));
                    if (Booter.GetVesion() < s)
                    {
                        HudManager.Instance.PopUpdateVersionWarnTip(() => { Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shooter"); }, Localization.Instance.GetText("warn075"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs with the RegEvent in Init so the dispatcher stops calling EnterGame once this page is
    /// destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, EnterGame);
    }

    public override void Init(params object[] options)
    {
        // 获取资源版本号
        var configFile = Resources.Load<TextAsset>("DownloadList/config").text;
        // The config text asset is parsed into GameConfig. Its resVersion becomes the global
        // server resource version and its version goes to the on-screen label.
        var configModel = JsonUtility.FromJson<GameConfig>(configFile);
        HConstant.SERVIER_GAME_VERSION = configModel.resVersion;
        Debug.Log("服务器资源版本号：" + HConstant.SERVIER_GAME_VERSION);
        if (versionText != null)
        {
        	versionText.text = configModel.version;
        }
        // Player tables are initialised before the handler is registered, so they already exist by
        // the time EnterGame can run.
        DataStore.Instance.InitPlayerTables();
        EventDispatcher.RegEvent(
                    UIEventKeyDef.UI_EnterPage_EnterGame,
                    EnterGame);
    }

    /// <summary>
    /// Matches the handler shape passed to RegEvent; the options are ignored and null is returned
    /// because there is nothing to hand back.
    /// </summary>
    object[] EnterGame(bool hasCallback, object[] options) {
        Adunion4Unity.Instance.CloseWindow();
		UIAudioManager.Instance.PlayEffect (UIAudioDefs.UI_LOGO,true);
        OnNewPlayerSelected();
        return null;
    }

    /// <summary>
    /// 新玩家进游戏后相关逻辑
    /// </summary>
    void OnNewPlayerSelected() {

        UIAudioManager.Instance.PlayBgMusic(UIAudioDefs.Bg_Game);

        DataStore.Instance.Ready();

        // 此处做 网络判断  做定制化处理
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 没有网络
            UserDataManager.Instance.InitAllUserData(null, () =>
            {
                // Offline: after the completion logic runs, the main page is also requested here.
                NewLoginProcessCompleted();
                PageManager.Instance.GoPage("GameMainPage");
            });
        }
        else {
            // Online: only the completion logic runs, and its own branches pick the next page or
            // scene.
            UserDataManager.Instance.InitAllUserData(null, () =>
            {
                NewLoginProcessCompleted();
                return;
            });
        }
    }

    IEnumerator AutoLogin()
    {
        yield return CloudSaveService.Instance.AutoLogin(() =>
        {

        });
    }

    /// <summary>
    /// 新玩家登陆流程完毕
    /// </summary>
    void NewLoginProcessCompleted()
    {
        var lv = UserRoleManager.Instance.userRoleInfo.srvData.lv;
        
		// Module 300's status selects the path: a missing record or int1 == 1 takes the tutorial
		// branch, and any other value goes to the main page.
		PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(300);

		if (status == null || status.int1 == 1) {
            long time;
            // The push notification is scheduled only while the stored FirstLogin flag is 0. The
            // flag is set to 1 before posting, so later logins skip this block.
            if (PlayerPrefs.GetInt("FirstLogin", 0) == 0) {
                PlayerPrefs.SetInt("FirstLogin", 1);
                time = 64800L;
                SniperSDKMgr.GetInstance().MyOneSignalSDK.PostNotification(Lan.lan_en, Localization.Instance.GetText("guide004"), Localization.Instance.GetText("Push005"), time);
            }

            Dictionary<string, string> ps = new Dictionary<string, string>();
            // Sends an empty parameter set to the time update service and passes no callback.
            UpdatePtimeService.Instance.upTime(ps, null);

            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialShoot;
            GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;

            PageManager.PageData pageGameMain = new PageManager.PageData("GameMainPage");
            PageManager.PageData pageGameChallenge = new PageManager.PageData("WeaponDisplayPage");
            // Sets the sub-level first so that CurLevelId, read next, gives the stage id sent to
            // the server and reported on stage entry.
            SectionManager.Instance.SetSubLevelId(100001);
            var stageId = SectionManager.Instance.CurLevelId;
            Dictionary<string, string> ps2 = new Dictionary<string, string>();
            ps2.Add("id", stageId + "");
            var userRoleInfo = UserRoleManager.Instance.userRoleInfo;
            ps2.Add("pid", userRoleInfo.srvData.id.ToString());
            // The tutorial scene loads only from the callback of the stage start request, after
            // the stage-enter event is reported.
            StageStartService.Instance.stageStart(ps2, (JsonData data) =>
            {
                SniperSDKMgr.GetInstance().gaManager.StageEnter(stageId);
                PageManager.Instance.GoScene(GameRoot.TUTORIAL_02);

            });
            // Background music stops right after the request is sent, without waiting for its
            // callback.
            UIAudioManager.Instance.StopBgMusic();
        }
        else {
            // 以后的场景不存在最初的教程
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(() =>
            {
            });
            // This branch only refreshes the tutorial phase, with an empty callback, and opens the
            // main page.
            PageManager.Instance.GoPage("GameMainPage");
        }

    }

}
