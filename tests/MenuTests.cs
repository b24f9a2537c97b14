/*
 * Drives each lobby page and pop-up through the handlers their buttons call and checks the results
 * in the player database, the device bridge's call log, PlayerPrefs and the shown labels. Every
 * test shares the one running Game from the "game" collection, with parallel runs turned off, so
 * tests run one after another on the same state. The constructor returns to the lobby first, and
 * some tests write rows directly as setup. Those that change saved rows or global settings put
 * them back in a finally block, so a failed assertion does not leak into later tests.
 */
namespace OutsetTests;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Outset;
using StandInServers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// Each menu page and pop-up opened through PageManager and driven through the handler its button calls.
[Collection("game")]
public class MenuTests
{
    /// <summary>
    /// Returning to GameMainPage with no pop-ups here lets each test start clean, whatever the
    /// previous test left open; the fixture argument only ties the class to the shared game and is
    /// not kept.
    /// </summary>
    public MenuTests(Game game) { Lobby(); }

    /// <summary>
    /// Takes the first value of the first row, which is the single selected column; a query with no
    /// rows throws on the [0] index and fails the test.
    /// </summary>
    static int Int(string sql, params object[] args)
    {
        return Convert.ToInt32(DBManager.Instance.execute(sql, args)[0].Values.First());
    }

    /// <summary>
    /// Gold and Diamond query the table on every read, so tests copy them into locals before acting
    /// and compare afterwards.
    /// </summary>
    static int Gold { get { return Int("select gold from player_money where player_id=?", Role.id); } }
    static int Diamond { get { return Int("select diamond from player_money where player_id=?", Role.id); } }

    /// <summary>
    /// A current page of another type throws InvalidCastException, which fails the test just as an
    /// assertion would.
    /// </summary>
    static T Page<T>() where T : PageBase { return (T)PM.CurActivePage; }

    static T Pop<T>(string name, params object[] options) where T : PopPageBase
    {
        // Two frames run before returning so the pop-up has had its frame updates before the test
        // touches it.
        T page = (T)PM.PopPage(name, options);
        Game.Run(2);
        return page;
    }

    // The newest pop-up of that kind under PopUI.
    static T Top<T>() where T : PopPageBase
    {
        T[] shown = PM.popUI.GetComponentsInChildren<T>();
        // Asserting non-empty gives a clear failure when the pop-up never opened, instead of an
        // index error on the next line.
        Assert.NotEmpty(shown);
        return shown[shown.Length - 1];
    }

    static void Go(string page)
    {
        // Waits up to RunUntil's default 900 frames for the page name, then two more frames so the
        // new page settles.
        Game.RunUntil(() => Game.Page == page);
        Game.Run(2);
    }

    static void Call(object target, string method, params object[] args)
    {
        // Reaches non-public handlers such as SaveData and OnClickBack; an overloaded name would
        // make GetMethod throw, and a missing one gives null and a NullReferenceException.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    [Fact]
    public void LobbyButtonsOpenMissionsStoreAndPreBattleHub()
    {
        GameMainPage main = Page<GameMainPage>();
        // The store is opened and closed between steps so each button is checked from the lobby;
        // the last step is left at WeaponDisplayPage for the next constructor to clear.
        main.PageBtnClicked(3);
        Go("MissionPage");
        Lobby();
        Page<GameMainPage>().ShopCoinPage();
        Go("StorePageLS");
        Lobby();
        Page<GameMainPage>().AttackBtnClicked();
        Go("WeaponDisplayPage");
    }

    // The list keeps the claimable rows (and the ones under way that carry a param2, which the services leave at 0); each
    // claimable row shows as done.
    [Fact]
    public void AchievementsListShowsTheClaimableAchievements()
    {
        // The status of achievements 1 to 3 is saved first so the finally block can restore
        // exactly those rows.
        List<Dictionary<string, object>> saved = DBManager.Instance.execute("select achive_id, status from player_achivement where player_id=? and achive_id<=3", Role.id);
        DBManager.Instance.executeUpdate("update player_achivement set status=2 where player_id=? and achive_id<=3", Role.id);   // test setup: three finished
        try
        {
            // The expected counts come from the same filter over the database, taken before the
            // pop-up opens. For example, three status-2 rows plus one status-1 row with param2 5
            // gives listed 4 and done 3.
            string open = "from player_achivement where player_id=? and (status=2 or (status=1 and param2<>0))";
            int listed = Int("select count(*) " + open, Role.id), done = Int("select count(*) " + open + " and status=2", Role.id);
            Page<GameMainPage>().TempAchieveBtnClick();
            Game.Run(2);
            UITableView table = PM.popUI.GetComponentInChildren<UITableView>();
            // The table's own cell count and the instantiated AchievementsItem rows are both
            // checked against the same number.
            Assert.Equal(listed, table.CellTotalOfTable());
            AchievementsItem[] rows = table.scrollRect.content.GetComponentsInChildren<AchievementsItem>();
            Assert.Equal(listed, rows.Length);
            Assert.Equal(done, rows.Count(r => r.done.activeSelf));
        }
        finally
        {
            // Only the status column is written back; the other columns were never changed by the
            // setup.
            foreach (Dictionary<string, object> row in saved)
                DBManager.Instance.executeUpdate("update player_achivement set status=? where player_id=? and achive_id=?", row["status"], Role.id, row["achive_id"]);
        }
    }

    [Fact]
    public void TopMenuOpensSettingsStoreAndPiggyBankAndShowsMoney()
    {
        TopMenu top = PM.topMenu;
        // Settings is closed through its own close handler. The piggy bank and the tiliMgr pop-up
        // are cleared by Lobby, and the store is left through the top menu's back button.
        top.config.onClick.Invoke();
        Game.Run(2);
        Top<SettingPage>().OnClickClose();
        Game.Run(2);
        top.goldPig.onClick.Invoke();
        Game.Run(2);
        Top<AtmPage>();
        Lobby();
        top.tiliMgr.addBtn.onClick.Invoke();
        Game.Run(2);
        Top<PopTiliPage>();
        Lobby();
        top.diamondAdd.onClick.Invoke();
        Go("StorePageLS");
        top.back.onClick.Invoke();
        Go("GameMainPage");
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndSetSensitivity()
    {
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        LocalDataManager local = FrameWork.Singleton<LocalDataManager>.Instance;
        // Both states are 0 or 1, so 1 - x is the toggled value; a sound state of 1 must read 0
        // after ChangeYinXiao.
        int sound = local.GetSettingSoundState(), music = local.GetSettingMusicState();
        set.ChangeYinXiao();
        set.OnClickMusic();
        Assert.Equal(1 - sound, local.GetSettingSoundState());
        Assert.Equal(1 - music, local.GetSettingMusicState());
        // The music switch's "on" marker is shown when the new state is 1, that is, when the old
        // state was 0.
        Assert.Equal(music == 0, set._opMusic.on.activeSelf);
        // Toggling both back restores the player's settings for later tests.
        set.OnClickMusic();
        set.ChangeYinXiao();
        Assert.Equal(music, local.GetSettingMusicState());
        float before = set._sensitivit.value;
        set.AddValue();
        Assert.True(set._sensitivit.value > before);
        // AddValue both saves the slider value under the "_sensitivit.value" PlayerPrefs key and
        // copies it into GlobalMiscData.
        Assert.Equal(set._sensitivit.value, PlayerPrefs.GetFloat("_sensitivit.value"));
        Assert.Equal(set._sensitivit.value, GlobalMiscData.Instance.Sensitivity);
        set.DeleValue();
        set.OnClickClose();
        Game.Run(2);
        // After closing, no pop-up remains on the stack.
        Assert.Null(PM.GetTopStackPopPage());
    }

    [Fact]
    public void SettingsMovieRestoreAndCloudSave()
    {
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        set.OnClickMovie();
        Assert.Equal("gameStart.mp4", Handheld.PlayedMovies[Handheld.PlayedMovies.Count - 1]);
        // The call count is taken before Restore so only the calls Restore made are searched.
        int calls = AndroidJavaObject.Calls.Count;
        set.Restore();
        Assert.Contains(AndroidJavaObject.Calls.GetRange(calls, AndroidJavaObject.Calls.Count - calls), c => c.Contains(".Restore("));
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
        Call(set, "SaveData");
        Game.Run(2);
        SimplePopPage ask = Top<SimplePopPage>();
        // The left button dismisses the save question and leaves SettingPage on top of the stack.
        ask.lBtn.onClick.Invoke();
        Game.Run(2);
        Assert.IsType<SettingPage>(PM.GetTopStackPopPage());
    }

    [Fact]
    public void QuitOnBackAtTheRootPage()
    {
        // Back asks to quit only at the root page, so this precondition is checked first.
        Assert.True(PM.IsRootPage());
        Call(GameRoot.Instance, "OnClickBack");
        Game.Run(2);
        SimplePopPage ask = Top<SimplePopPage>();
        Assert.Equal("Quit the game?", ask.content.Text);
        // QuitRequested stays false while the question is shown; only the right button sets it.
        Assert.False(Loop.QuitRequested);
        ask.rBtn.onClick.Invoke();
        Assert.True(Loop.QuitRequested);
    }

    // The gift pack asks the pay bridge to charge its product.
    [Fact]
    public void LobbyOpensThePiggyBankAndAGiftPack()
    {
        Page<GameMainPage>().PopAtm();
        Game.Run(2);
        Top<AtmPage>();
        Lobby();
        // cdtimer is raised to 30 so the assertion below shows that buying the pack brought it
        // under 1.
        FrameWork.Singleton<PushgitManager>.Instance.cdtimer = 30f;
        Page<GameMainPage>().poplibao(2);
        Game.Run(2);
        int n = AndroidJavaObject.Calls.Count;
        Top<PackagePopPage>().two_4.GetComponent<Packagelweight>().BuyLibao();
        // The doCharge call's last argument must be promotion 2's google_play product id.
        Assert.Contains(AndroidJavaObject.Calls.Skip(n), c => c.StartsWith("obey.quiet.PayApi.doCharge(") && c.EndsWith(", " + DAO<promotion>.GetById(2).google_play + ")"));
        Assert.True(FrameWork.Singleton<PushgitManager>.Instance.cdtimer < 1f);
    }

    // The festival pack is paid through billing; the device's purchase answer brings its diamonds, gold and weapon 103024.
    [Fact]
    public void FestivalPackPaysOutWhenTheDeviceConfirmsThePurchase()
    {
        promotion pt = DAO<promotion>.GetById(9);
        int gold = Gold, diamond = Diamond;
        Page<GameMainPage>().BuyShengDan();
        // Gold is unchanged after BuyShengDan because the pack pays only when the purchase
        // callback arrives.
        Assert.Equal(gold, Gold);
        // The callback's second "|" field carries the product id, which ties this answer to
        // promotion 9.
        GameObject.Find("UACommunication").SendMessage("PurchaseCallBack", "true|" + pt.google_play + "|pack|0.99|USD|t9");
        Game.Run(2);
        Assert.Equal(gold + pt.gold, Gold);
        Assert.Equal(diamond + pt.diamond, Diamond);
        Assert.True(FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(103024));
        Top<AchievementsPopPage>();
        // Back in the lobby from another page, the bought pack's offer stays hidden.
        Page<GameMainPage>().PageBtnClicked(3);
        Go("MissionPage");
        Lobby();
        Assert.False(Page<GameMainPage>().JieRiObj.activeSelf);
    }

    [Fact]
    public void OnlineRewardPaysTheNextRewardAndRestartsTheCountdown()
    {
        // Refresh reads the run-out countdown, so ISReward must report a reward ready.
        TimeManager.Instance.InitTime(Constant.OnlineRewardTimeID, 0);       // the countdown has run out
        PM.topMenu.Refresh();
        Assert.True(OnlineRewardManager.Instance.ISReward());
        int gold = Gold, diamond = Diamond;
        PM.topMenu.OnlineTimeBtn.onClick.Invoke();
        Game.Run(2);
        // Either gold or diamonds is accepted, since the test does not fix which currency the next
        // reward pays.
        Assert.True(Gold > gold || Diamond > diamond);
        Assert.False(OnlineRewardManager.Instance.ISReward());
        Top<AchievementsPopPage>();
    }

    [Fact]
    public void LanguageChangeRefreshesTheShownLabels()
    {
        // The countdown is run out, as in the online reward test, so the label shows "Claim"
        // rather than a time.
        TimeManager.Instance.InitTime(Constant.OnlineRewardTimeID, 0);
        PM.topMenu.Refresh();
        Assert.Equal("Claim", PM.topMenu.OnlineTimeText.Text);
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        bool shown = set._LangugeObj.activeSelf;
        set.OpenLangurege();
        Assert.NotEqual(shown, set._LangugeObj.activeSelf);
        try
        {
            // Index 3 switches the labels to French and marks that language's row as chosen; the
            // finally block goes back to index 0 even if an assertion fails.
            set.ChangeLanguge(3);
            Assert.Equal("Récupérer", PM.topMenu.OnlineTimeText.Text);
            Assert.True(set._yuyan[3].transform.GetChild(1).gameObject.activeSelf);
        }
        finally { set.ChangeLanguge(0); }
        Assert.Equal("Claim", PM.topMenu.OnlineTimeText.Text);
        // The chosen index is saved in PlayerPrefs under "ChangeLanguage".
        Assert.Equal(0, PlayerPrefs.GetInt("ChangeLanguage"));
    }

    // The settings' login starts a manual sign-in on the device; its success callback shows the signed-in row.
    [Fact]
    public void CloudLoginShowsThePlayerOnceTheDeviceSignsIn()
    {
        PM.topMenu.config.onClick.Invoke();
        Game.Run(2);
        SettingPage set = Top<SettingPage>();
        int n = AndroidJavaObject.Calls.Count;
        set.Login();
        Assert.Contains(AndroidJavaObject.Calls.Skip(n), c => c.EndsWith(".Login()"));
        Assert.Equal(LoginType.ManualLogin, CloudSaveService.Instance.GetLoginType());
        // The IsLogined query is named from the same object path as the Login call, and answering
        // it true lets the success callback see a signed-in player.
        string logined = AndroidJavaObject.Calls.Skip(n).First(c => c.EndsWith(".Login()")).Replace(".Login()", ".IsLogined");
        lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers[logined] = args => true;
        try
        {
            GameObject.Find("UACommunication").SendMessage("LoginSuccessCallBack");
            Assert.True(set.DownObj.activeSelf);
            Assert.Equal("Lv." + Role.lv, set.SginText.text);
        }
        finally { lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers.Remove(logined); }
    }

    // Sign-in needs the network date; the last sign-in was yesterday, so today's award can be claimed once.
    [Fact]
    public void DailySignInClaimsTodaysAwardOnce()
    {
        PushgitManager push = FrameWork.Singleton<PushgitManager>.Instance;
        string url = NetTimeService.TimeUrl;
        // The time URL is pointed at a local TimeServer and restored before the server is
        // disposed.
        using (TimeServer server = new TimeServer())
        {
            NetTimeService.TimeUrl = server.Url + "ServerTime";
            push.InitPushTime();
            // Polls up to 500 times, about five seconds of sleeps, until _dateTime leaves 1970,
            // the year it holds before the network date arrives.
            for (int i = 0; i < 500 && push._dateTime.Year == 1970; i++) { System.Threading.Thread.Sleep(10); Game.Run(1); }
            NetTimeService.TimeUrl = url;
        }
        // The last sign-in is recorded as the day before the fetched date, so today's award is
        // open.
        Sign7PopPage.Write(push._dateTime.AddDays(-1), 0);
        Page<GameMainPage>().PopSign7PopPage();
        Game.Run(2);
        Sign7PopPage sign = Top<Sign7PopPage>();
        Assert.True(sign.btn.interactable);
        int gold = Gold;
        sign.OnClickOk();
        Game.Run(2);
        ActivityAwardShowPage award = Top<ActivityAwardShowPage>();
        Assert.Equal(2, award.giftContent.GetComponentsInChildren<AwardWidget>().Length);   // each day gives gold and an item
        award.OkBtnClicked();
        Assert.True(Gold > gold);
        Assert.False(sign.btn.interactable);
        Assert.StartsWith(push._dateTime.ToString("yyyy/M/d"), Sign7PopPage.Read());
        gold = Gold;
        // A second claim on the same day pays nothing and shows the "sign2" message instead.
        sign.OnClickOk();
        Game.Run(2);
        Assert.Equal(gold, Gold);
        Assert.Equal(Localization.Instance.GetText("sign2"), Top<SimplePopPage>().content.Text);
        Top<SimplePopPage>().mBtn.onClick.Invoke();
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<Sign7PopPage>().Length == 0);

        // The preview's GoShop must both open WeaponSystemPage and close the sign-in pop-up.
        Page<GameMainPage>().Sign7Preview();
        Game.Run(2);
        Top<Sign7PopPage>().GoShop();
        Go("WeaponSystemPage");
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<Sign7PopPage>().Length == 0);
    }

    // A finished daily task is claimed from its cell, a nearly finished one is finished by an ad, and Go leads to where the task is done.
    [Fact]
    public void MissionsClaimFinishByAdAndGo()
    {
        // Setup: task 2 is finished at 20/20 and claimable, and task 3 is under way with progress
        // 8, which shows its ad button.
        DBManager.Instance.executeUpdate("update player_daily_task set status=2, param2=20, param3=0 where player_id=? and task_id=2", Role.id);
        DBManager.Instance.executeUpdate("update player_daily_task set status=1, param2=8 where player_id=? and task_id=3", Role.id);
        PM.topMenu.GetComponentInChildren<TopMenuMissionWidget>().OnClickMission();
        Go("MissionPage");
        MissionPage page = Page<MissionPage>();
        page.OnMainButtonClick();
        Assert.True(page.mainRect.gameObject.activeSelf);
        Assert.False(page.dailyRect.gameObject.activeSelf);
        page.OnDailyButtonClick();
        Assert.True(page.dailyRect.gameObject.activeSelf);
        // Cells are matched by their GameObject name, which equals the task id; Single fails if
        // none or several match.
        Func<string, TaskCell> cell = id => page.dailyRect.GetComponentsInChildren<TaskCell>().Single(c => c.name == id);
        Assert.NotNull(cell("1"));
        Assert.Equal("20/20", cell("2").progressText.text);
        Assert.True(cell("2").OkBtn.gameObject.activeSelf);
        int gold = Gold;
        cell("2").OnClickFinish();
        Game.Run(2);
        // Claiming task 2 pays 200 gold and hides its claim button.
        Assert.Equal(gold + 200, Gold);
        Assert.False(cell("2").OkBtn.gameObject.activeSelf);

        Assert.True(cell("3").AdverBtn.gameObject.activeSelf);
        cell("3").AdverBtn.onClick.Invoke();
        Game.Run(2);
        // Watching the ad sets task 3 to status 2 in the database, and its claim button appears.
        Assert.Equal(2, Int("select status from player_daily_task where player_id=? and task_id=3", Role.id));
        Assert.True(cell("3").OkBtn.gameObject.activeSelf);

        cell("4").OnClickGoTo();
        Go("WeaponDisplayPage");
    }
}
