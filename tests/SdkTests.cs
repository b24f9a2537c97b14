/*
 * Drives the game's SDK layer through xUnit facts that share the one game the "game" collection
 * fixture starts, so the facts run one after another against the same database, PlayerPrefs and
 * singletons. Most facts note AndroidJavaObject.Calls.Count first, call game code, and check the
 * native calls recorded since that count. Device answers are then fed in by SendMessage to named
 * GameObjects, and gold, diamonds and module rows are read straight from the database to see what
 * was paid. Shared state a fact changes (URLs, module rows, player level, registered answers,
 * PlayerPrefs keys) is put back in finally blocks.
 */
namespace OutsetTests;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FrameWork.Commercialization;
using FrameWork.HotUpdate;
using Outset;
using SDK;
using StandInServers;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;

// The SDK layer: ads, payments, billing, analytics, network time, cloud save, hot update and sign-in.
// Native results arrive only the way the device sends them (UnitySendMessage to the callback objects).
[Collection("game")]
public class SdkTests
{
    /// <summary>
    /// Package prefix for the expected native class names, such as Pkg + ".GoogleBillingSDK", and
    /// for the ad-removal SKU.
    /// </summary>
    static readonly string Pkg = SDKConstKey.PACKAGENAME;

    /// <summary>
    /// The Game parameter only makes xUnit hand over the shared fixture, so the game is started at
    /// most once for the collection; nothing is kept from it.
    /// </summary>
    public SdkTests(Game game) { }

    /// <summary>
    /// Read fresh on each use; every query below filters on this id.
    /// </summary>
    static int Pid { get { return UserRoleManager.Instance.userRoleInfo.srvData.id; } }

    /// <summary>
    /// Returns the player's money as [gold, diamond]; the tests compare index 0 for gold and index
    /// 1 for diamonds.
    /// </summary>
    static int[] Money()
    {
        // Indexing [0] assumes the player's money row exists; the values arrive as objects, hence
        // Convert.ToInt32.
        Dictionary<string, object> row = DBManager.Instance.execute("select gold, diamond from player_money where player_id = ?", Pid)[0];
        return new[] { Convert.ToInt32(row["gold"]), Convert.ToInt32(row["diamond"]) };
    }

    /// <summary>
    /// Returns int1 of the player's module row of the given type, or 0 when there is no row, so a
    /// missing row reads the same as a row reset to 0.
    /// </summary>
    static int Module(int type)
    {
        List<Dictionary<string, object>> rows = DBManager.Instance.execute("select int1 from player_module_status where player_id = ? and type = ?", Pid, type);
        return rows.Count == 0 ? 0 : Convert.ToInt32(rows[0]["int1"]);
    }

    /// <summary>
    /// Returns the native calls recorded after the first n, where n is a count taken earlier from
    /// AndroidJavaObject.Calls.Count.
    /// </summary>
    static List<string> CallsSince(int n)
    {
        // The copy is taken under a lock on the list, so later calls don't change the returned
        // list.
        lock (AndroidJavaObject.Calls) return AndroidJavaObject.Calls.Skip(n).ToList();
    }

    /// <summary>
    /// Delivers a device result the way the device does: by message to the named callback object.
    /// </summary>
    static void Native(string obj, string method, string data = null)
    {
        // With no data the method gets no argument, as LoginSuccessCallBack is sent;
        // GameObject.Find must find the object or the call fails.
        if (data == null) GameObject.Find(obj).SendMessage(method);
        else GameObject.Find(obj).SendMessage(method, data);
    }

    // Runs frames until the condition holds or the seconds pass (for work on other threads).
    static void Until(Func<bool> condition, int seconds = 15)
    {
        // Waits by wall-clock time rather than by frame count as Game.RunUntil does, since
        // threaded work does not advance with frames; one frame per loop still lets main-thread
        // callbacks run.
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition() && watch.Elapsed.TotalSeconds < seconds) Game.Run(1);
        // The condition is checked once more so a timeout fails with the exceptions the loop
        // caught.
        Assert.True(condition(), "not reached; exceptions: " + string.Join(" | ", Loop.Exceptions));
    }

    /// <summary>
    /// Writes a module row through the game's own module_state service instead of SQL, so the
    /// service's side effects happen too; Int_3 is always "0".
    /// </summary>
    static void ModuleState(int type, int int1, int int2 = 0)
    {
        Dictionary<string, string> p = new Dictionary<string, string> { { "pid", Pid.ToString() }, { "type", type.ToString() }, { "Int_1", int1.ToString() }, { "Int_2", int2.ToString() }, { "Int_3", "0" } };
        module_state.Instance.UpdateModule_State(p, null, null, null);
    }

    // The lobby's free video ("20") pays once on a "1,..." result, nothing on another result.
    [Fact]
    public void RewardedVideoPaysItsCallerOnceOnAWatchedResult()
    {
        // The lobby page whose PlayVideo starts the free video.
        GameMainPage page = UnityEngine.Object.FindObjectOfType<GameMainPage>();
        int n = AndroidJavaObject.Calls.Count;
        int[] before = Money();
        page.PlayVideo();
        // The request reaches the bridge before any result is sent.
        Assert.Contains("obey.quiet.ShowApi.showVideo(null, 20)", CallsSince(n));

        // A result not starting with "1," must leave both gold and diamonds as they were.
        Native("AdVedioCallBack", "handleResult", "0,20");
        Assert.Equal(before, Money());
        Native("AdVedioCallBack", "handleResult", "1,20");
        int[] paid = Money();
        Advertising ad = DAO<Advertising>.GetById((int)AdvertisementType.MainPageExcitation);
        // At least one currency must rise on the watched result.
        Assert.True(paid[0] > before[0] || paid[1] > before[1]);
        // The diamond gain is exactly the gem value of the Advertising row for MainPageExcitation.
        Assert.Equal(before[1] + ad.gem, paid[1]);
        // Sending the same watched result again pays nothing, so the reward is paid once per
        // request.
        Native("AdVedioCallBack", "handleResult", "1,20");
        Assert.Equal(paid, Money());
    }

    // A win that levels the player up shows the level-up view, whose video (offered once stage 100104 is won) asks the
    // bridge for video 29; the device's "1,..." answer pays the next level's diamonds once.
    [Fact]
    public void LevelUpVideoPaysItsDiamondsOnce()
    {
        // Runs the level-up check at whatever level the player has now.
        LevelUpVideo(Game.Role.lv);
    }

    // Reaching the top level (the last ActorUpgrade row) the video pays that level's diamonds, and a win at the top level
    // that brings a level's exp still ends on the win page.
    [Fact]
    public void TheTopLevelsVideoPaysAndItsWinsStillEnd()
    {
        // Level and exp are kept so the finally block can put the player back.
        Dictionary<string, object> saved = DBManager.Instance.execute("select level, exp from player where id=?", Pid)[0];
        // The row count of ActorUpgrade is taken as the top level, which assumes its ids run from
        // 1 to that count.
        int top = DAO<ActorUpgrade>.GetAllInfos("ActorUpgrade").Count;
        try
        {
            // Starting one level below the top, the win levels the player to the top and the video
            // pays row top's reward.
            LevelUpVideo(top - 1);
            Assert.Equal(top, Game.Role.lv);
            // Exp one short of the top row's exp, so the next win's exp crosses a threshold with
            // no row after it; the fight must still reach the win page.
            DBManager.Instance.executeUpdate("update player set exp=? where id=?", DAO<ActorUpgrade>.GetById(top).exp - 1, Pid);
            Pawn bot = Battle.Fight(1, 1);
            Battle.FireUntil(() => !bot.IsAlived, 40);
            Battle.LeaveWin(Battle.Won());
        }
        finally
        {
            // The level and exp are restored and the role data is reloaded, so the in-memory role
            // matches the database again.
            DBManager.Instance.executeUpdate("update player set level=?, exp=? where id=?", saved["level"], saved["exp"], Pid);
            UserRoleManager.Instance.InitUserRoleData();
            Game.Run(2);
        }
    }

    // Test setup: the player at level lv, one point short of the next, and stage 100104 won (the video's condition).
    static void LevelUpVideo(int lv)
    {
        // Starts from the lobby so Battle.Fight begins from the same page each time.
        Game.Lobby();
        StageManager stages = FrameWork.Singleton<StageManager>.Instance;
        // Whether stage 100104 was already won decides whether the finally block removes the row
        // added here.
        bool won = stages.IsStageLevelWin(100104);
        if (!won) DBManager.Instance.executeUpdate("replace into player_stage_level (player_id,stage_level_id,status) values (?,100104,1)", Pid);
        // The stage cache is reloaded after the direct database change so the view's condition
        // sees it.
        stages.InitStageResultData();
        // Exp is set one below row lv's exp; for example, if row 5 needs 1200, the player sits at
        // level 5 with 1199 and the win pushes them past it.
        DBManager.Instance.executeUpdate("update player set level=?, exp=? where id=?", lv, DAO<ActorUpgrade>.GetById(lv).exp - 1, Pid);
        try
        {
            Pawn bot = Battle.Fight(1, 1);
            Battle.FireUntil(() => !bot.IsAlived, 40);
            WinPage win = Battle.Won();
            // The level-up view appears some frames after the win, so the test waits for it.
            Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<UserLevelUpView>() != null);
            UserLevelUpView view = UnityEngine.Object.FindObjectOfType<UserLevelUpView>();
            // The ad button is used only once it turns interactable.
            Game.RunUntil(() => view.ADbtN.interactable);
            int n = AndroidJavaObject.Calls.Count;
            int[] before = Money();
            view.ADbtN.onClick.Invoke();
            Assert.Contains("obey.quiet.ShowApi.showVideo(null, 29)", CallsSince(n));
            // Clicking only requests the video; nothing is paid before the device answers.
            Assert.Equal(before, Money());
            Native("AdVedioCallBack", "handleResult", "1,29");
            // The paid diamonds come from row lv + 1, the level just reached, not from row lv.
            int gem = DAO<ActorUpgrade>.GetById(lv + 1).reward;
            Assert.Equal(before[1] + gem, Money()[1]);
            // A repeated watched result leaves the diamonds unchanged.
            Native("AdVedioCallBack", "handleResult", "1,29");
            Assert.Equal(before[1] + gem, Money()[1]);
            // The view's changBtn is pressed before leaving the win page, so the test ends outside
            // the battle.
            view.changBtn.onClick.Invoke();
            Battle.LeaveWin(win);
        }
        finally
        {
            // The row is removed only if this setup added it.
            if (!won) DBManager.Instance.executeUpdate("delete from player_stage_level where stage_level_id=100104");
            stages.InitStageResultData();
        }
    }

    // Full-screen ads reach the bridge; buying ad removal (vendor pay) records module 401 and stops both the
    // manager's interstitials and the vendor's full-screen ads.
    [Fact]
    public void FullScreenAdsShowUntilAdRemovalIsBought()
    {
        // Ads are shown through Adunion4Unity and AdvertisingManager, and removal is bought
        // through the manager.
        AdvertisingManager ads = AdvertisingManager.Instance;
        PlayerPrefs.DeleteKey("adfree");     // a player who has paid nothing yet (the other tests' payments remove ads too)
        int n = AndroidJavaObject.Calls.Count;
        // Before any purchase, a full-screen ad request reaches the bridge.
        Adunion4Unity.Instance.ShowFullScreenAd("10");
        Assert.Contains("obey.quiet.ShowApi.showFullAd(null, 10)", CallsSince(n));

        bool done = false;
        string sku = Pkg + ".ads";
        // The callback must run only after a successful payment.
        ads.InvalidateInsertAdvertising(sku, () => done = true);
        // The charge call's last argument is the ad-removal SKU.
        Assert.Contains(CallsSince(n), c => c.StartsWith("obey.quiet.PayApi.doCharge(") && c.EndsWith(", " + sku + ")"));
        // A result starting with "0," leaves the callback unrun.
        Native("PayCallback", "handleResult", "0,21," + sku);
        Assert.False(done);
        try
        {
            Native("PayCallback", "handleResult", "1,21," + sku);
            Assert.True(done);
            // The successful payment sets int1 of module 401 to 1.
            Assert.Equal(1, Module(401));
            // The flag is cleared first, so its return to true shows InitInsertInvalidate reads it
            // back from stored state.
            ads.IsInvalidate = false;
            ads.InitInsertInvalidate();
            Assert.True(ads.IsInvalidate);
            // The -1 default tells a missing key apart from a stored 0.
            Assert.Equal(1, PlayerPrefs.GetInt("adfree", -1));
            n = AndroidJavaObject.Calls.Count;
            Adunion4Unity.Instance.ShowFullScreenAd("10");
            ads.PlayAdvertisement(AdvertisementType.RewardPass);
            // After removal, neither the vendor's full-screen ad nor the manager's RewardPass ad
            // makes any native call.
            Assert.Empty(CallsSince(n));
        }
        finally
        {
            // Module 401 is reset to 0 and reread so the following facts see ads again.
            ModuleState(401, 0);
            ads.InitInsertInvalidate();
        }
    }

    // Vendor pay for the ATM: Pay(0, sku) goes to the native pay API, "1,<id>,<sku>" pays out the ATM's diamonds once.
    [Fact]
    public void VendorPayForTheAtmPaysOutItsDiamonds()
    {
        ATMManager atm = ATMManager.Instance;
        // int1 is kept at 1 or more and 40 is written to int2, which GetAtmValue then reports.
        ModuleState(Constant.Atm, Math.Max(1, atm.pms.int1), 40);
        Assert.Equal(40, atm.GetAtmValue());
        int n = AndroidJavaObject.Calls.Count;
        int[] before = Money();
        // Buying the ATM issues the vendor's charge call with the ATM's SKU.
        atm.BuyATM(null);
        Assert.Contains(CallsSince(n), c => c.StartsWith("obey.quiet.PayApi.doCharge(") && c.EndsWith(", " + atm.ATM.SKU + ")"));
        // A failed result leaves the money untouched.
        Native("PayCallback", "handleResult", "0,1," + atm.ATM.SKU);
        Assert.Equal(before, Money());
        // A successful result pays exactly the 40 stored diamonds and empties the ATM to 0.
        Native("PayCallback", "handleResult", "1,1," + atm.ATM.SKU);
        Assert.Equal(before[1] + 40, Money()[1]);
        Assert.Equal(0, atm.GetAtmValue());
        // A repeated success after the payout adds nothing.
        Native("PayCallback", "handleResult", "1,1," + atm.ATM.SKU);
        Assert.Equal(before[1] + 40, Money()[1]);
    }

    // Billing purchase, subscription and restore answer through the UACommunication callbacks only.
    [Fact]
    public void BillingPurchaseSubscriptionAndRestoreComeBackThroughUACommunication()
    {
        // Purchases, subscriptions and restore all go through this billing object, and its answers
        // come back as messages to UACommunication.
        BillingSDK billing = SniperSDKMgr.GetInstance().MyGoogleBillingSDK;
        string cls = Pkg + ".GoogleBillingSDK";
        int n = AndroidJavaObject.Calls.Count;

        // Takes the first Recharge row whose type is not 4 and that has a Google Play SKU; First
        // throws if there is none.
        Recharge pack = DAO<Recharge>.GetAllInfos("Recharge").First(r => r.type != 4 && !string.IsNullOrEmpty(r.google_play));
        int paid = 0;
        billing.Buy(pack.google_play, () => paid++);
        Assert.Contains(cls + ".Buy(" + pack.google_play + ")", CallsSince(n));
        // A failed purchase callback starts with "false|" and must not run the success callback.
        Native("UACommunication", "PurchaseCallBack", "false|" + pack.google_play);
        Assert.Equal(0, paid);
        // The success message carries "true|" then the SKU and further fields, and runs the
        // callback once.
        Native("UACommunication", "PurchaseCallBack", "true|" + pack.google_play + "|pack|0.99|USD|t1");
        Assert.Equal(1, paid);

        VipController vip = VipController.Instance;
        string week = vip.Get(VipType.Week).skuID;
        // The weekly subscription must not be active before the test subscribes.
        Assert.False(billing.QuerySubscription(week));
        vip.Subscribe(VipType.Week);
        Assert.Contains(cls + ".Subscription(" + week + ")", CallsSince(n));
        // A failed subscription callback leaves the current card unchanged.
        Native("UACommunication", "SubscriptionCallBack", "false|" + week);
        Assert.NotEqual(VipType.Week, vip.currentCard.type);
        try
        {
            Native("UACommunication", "SubscriptionCallBack", "true|" + week);
            Assert.Equal(VipType.Week, vip.currentCard.type);
        }
        finally { vip.SendMessageToController(VipType.None); }

        billing.Restore();
        Assert.Contains(CallsSince(n), c => c.StartsWith(cls + ".Restore("));
        // A restored SKU sent back by the device is recorded in StoreManager's RecoervySku.
        Native("UACommunication", "RecoveryPlayerConsume", pack.google_play);
        Assert.Contains(pack.google_play, StoreManager.Instance.RecoervySku);
    }

    // GA, Adjust and Umeng events reach their SDK classes on the bridge.
    [Fact]
    public void AnalyticsEventsReachTheirSdkClasses()
    {
        SniperSDKMgr sdk = SniperSDKMgr.GetInstance();
        // The stored counter is read first so the expected event value is one more than before,
        // whatever earlier runs left.
        int count = PlayerPrefs.GetInt(GAEventKey.StartCoutDR + 100001, 0);
        int n = AndroidJavaObject.Calls.Count;
        sdk.gaManager.StageEnter(100001);
        sdk.adjustManager.LaunchEvent();
        sdk.MyUmengSDK.TracePay(0.99, PaySource.Google, 100);
        List<string> made = CallsSince(n);
        // For example, a stored count of 2 makes the expected call
        // "…AddDesignEvents(StartCoutDR100001, 3)".
        Assert.Contains(Pkg + ".GASDK.AddDesignEvents(StartCoutDR100001, " + (count + 1) + ")", made);
        Assert.Contains("com.adjust.sdk.AdjustEvent.addCallbackParameter(LaunchEvent, 1)", made);
        Assert.Contains(made, c => c.StartsWith("com.adjust.sdk.Adjust.trackEvent("));
        // PaySource.Google appears as 0 in the native call's arguments.
        Assert.Contains(Pkg + ".UmengSDK.TracePay(0.99, 0, 100)", made);
    }

    // GetNetTime goes through NetWorkHttp to the time server; with the server down the failure callback runs.
    [Fact]
    public void NetworkTimeComesFromTheTimeServerAndFailsWhenItIsDown()
    {
        // The time URL is a static shared by all facts, so it is restored in the finally block.
        string saved = NetTimeService.TimeUrl;
        try
        {
            string got = null, failed = null;
            // The using block disposes the server, so the second request below finds it down.
            using (TimeServer server = new TimeServer())
            {
                NetTimeService.TimeUrl = server.Url + "ServerTime";
                NetTimeService.Instance.GetNetTime(t => got = t, f => failed = f);
                // The answer arrives from another thread, so the wait is by wall-clock time.
                Until(() => got != null || failed != null);
            }
            Assert.Null(failed);
            // The server's time must lie within one minute either side of the test machine's UTC
            // time.
            Assert.InRange(DateTime.Parse(got), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));

            // Only got is cleared; failed is still null from the first request, as asserted above.
            got = null;
            NetTimeService.Instance.GetNetTime(t => got = t, f => failed = f);
            // With the server disposed, the request must end in the failure callback.
            Until(() => got != null || failed != null);
            Assert.Null(got);
            Assert.NotNull(failed);
        }
        finally { NetTimeService.TimeUrl = saved; }
    }

    // The settings' save button, once confirmed, hands the tables' JSON to the cloud; its sync button asks the device
    // for the save, and the device's answer replays it over later changes.
    [Fact]
    public void CloudSaveStoresThePlayerTablesAndLoadRestoresThem()
    {
        // A file-backed cloud store in a fresh temp file, used only by this fact.
        CloudStore cloud = new CloudStore(Path.Combine(Path.GetTempPath(), "outset-cloud-" + Guid.NewGuid().ToString("N") + ".json"));
        string save = Pkg + ".GoogleBillingSDK.Save";
        // When the game calls the native Save, its first argument, the save JSON, is written to
        // the store; the answer returns null.
        lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers[save] = args => { cloud.Save((string)args[0]); return null; };
        bool autoSave = CloudSaveService.Instance._IsAutoSave;
        try
        {
            int[] saved = Money();
            Game.Lobby();
            // The top menu's config button opens the settings pop-up.
            Game.PM.topMenu.config.onClick.Invoke();
            Game.Run(2);
            SettingPage set = Game.PM.popUI.GetComponentInChildren<SettingPage>();
            // SaveData asks for confirmation first; the newest SimplePopPage's lBtn confirms it.
            set.SaveData();
            Game.Run(2);
            Game.PM.popUI.GetComponentsInChildren<SimplePopPage>().Last().lBtn.onClick.Invoke();
            // The saved JSON names the player_money table.
            Assert.Contains("\"tbl\":\"player_money\"", cloud.Load());

            // Adding 7 gold after the save creates a change the restore must undo.
            DGAddService.Instance.AddReward(7, 3, null);
            Assert.Equal(saved[0] + 7, Money()[0]);
            int n = AndroidJavaObject.Calls.Count;
            set.SyncData();
            Assert.Contains(Pkg + ".GoogleBillingSDK.Download()", CallsSince(n));
            // The device's download answer replays the stored JSON.
            Native("UACommunication", "DownloadRecordFileSuccessCallBack", cloud.Load());
            // Money is back to its value at save time, so the added 7 gold is gone.
            Assert.Equal(saved, Money());
            // The replay leaves the player's id unchanged.
            Assert.Equal(Pid, Convert.ToInt32(DBManager.Instance.execute("select id from player")[0]["id"]));
        }
        finally
        {
            // The registered Save answer is removed so later facts don't write to this store.
            lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers.Remove(save);
            CloudSaveService.Instance._IsAutoSave = autoSave;
            Game.Lobby();
        }
    }

    // A queued chapter download goes DownloadMgr -> MultiDownloader -> HttpDownloadItem, resuming a part file with Range.
    [Fact]
    public void QueuedChapterDownloadsFromTheCdnResumingAPartFile()
    {
        string name = "chapter_sdktest";
        string root = Path.Combine(Path.GetTempPath(), "outset-cdn-" + Guid.NewGuid().ToString("N"));
        // The CDN path is root/version/platform/chapter, the layout the downloader requests from.
        string remote = Path.Combine(root, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform(), name);
        Directory.CreateDirectory(remote);
        // Fixed seeds give repeatable file contents.
        byte[] a = new byte[3000], b = new byte[5000];
        new System.Random(1).NextBytes(a);
        new System.Random(2).NextBytes(b);
        File.WriteAllBytes(Path.Combine(remote, "a.ab"), a);
        File.WriteAllBytes(Path.Combine(remote, "b.ab"), b);
        string list = Path.Combine(Resources.Root, "DownloadList", name);
        // Each list line is "path|0|size"; the sizes match the files written above.
        File.WriteAllText(list, name + "/a.ab|0|3000\r\n" + name + "/b.ab|0|5000");
        string local = HUtils.DataPath + name + "/";
        Directory.CreateDirectory(local);
        // A part file holding b's first 1000 bytes makes the downloader resume b from byte 1000; a
        // has no part file.
        File.WriteAllBytes(local + "b.ab.temp", b.Take(1000).ToArray());
        string cdn = Downloader.CDN_URL;
        try
        {
            using (FileServer server = new FileServer(root))
            {
                Downloader.CDN_URL = server.Url;
                MultiDownloader downloader = new MultiDownloader(name, DownLoadType.Chapter);
                FrameWork.Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(downloader);
                Until(() => downloader.isAllDownloadComplete);
                // Exactly one ranged request is made, for b from byte 1000 onward; a is fetched
                // whole.
                Assert.Equal(new[] { "bytes=1000-" }, server.Ranges);
            }
            Assert.Equal(a, File.ReadAllBytes(local + "a.ab"));
            // The resumed file must equal the full original, so the kept part and the fetched rest
            // were joined in order.
            Assert.Equal(b, File.ReadAllBytes(local + "b.ab"));
            Assert.True(HUtils.IsDownloaded(name));
        }
        finally
        {
            Downloader.CDN_URL = cdn;
            // The PlayerPrefs key named after the chapter is deleted along with its files.
            PlayerPrefs.DeleteKey(name);
            File.Delete(list);
            Directory.Delete(local, true);
            Directory.Delete(root, true);
        }
    }

    // A chapter whose file is missing on the CDN, or whose download list is missing, ends unmarked, and the
    // chapter queued after it downloads; once its list is there, the same chapter downloads when asked again.
    [Fact]
    public void AMissingFileOrListFailsItsChapterAndTheNextChapterDownloads()
    {
        string root = Path.Combine(Path.GetTempPath(), "outset-cdn-" + Guid.NewGuid().ToString("N"));
        // Both chapters get a two-byte file on the CDN; chapter_sdknolist has no download list
        // yet.
        foreach (string name in new[] { "chapter_sdkok", "chapter_sdknolist" })
        {
            Directory.CreateDirectory(Path.Combine(root, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform(), name));
            File.WriteAllText(Path.Combine(root, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform(), name, "a.ab"), "ok");
        }
        string lists = Path.Combine(Resources.Root, "DownloadList");
        // This list names a file the CDN does not have.
        File.WriteAllText(Path.Combine(lists, "chapter_sdkgone"), "chapter_sdkgone/x.ab|0|10");
        File.WriteAllText(Path.Combine(lists, "chapter_sdkok"), "chapter_sdkok/a.ab|0|2");
        string cdn = Downloader.CDN_URL;
        try
        {
            using (FileServer server = new FileServer(root))
            {
                Downloader.CDN_URL = server.Url;
                MultiDownloader next = new MultiDownloader("chapter_sdkok", DownLoadType.Chapter);
                MultiDownloader noList = new MultiDownloader("chapter_sdknolist", DownLoadType.Chapter);
                // Queue order is gone, then no list, then ok, so waiting for ok shows the queue
                // moved past both failures.
                FrameWork.Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(new MultiDownloader("chapter_sdkgone", DownLoadType.Chapter));
                FrameWork.Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(noList);
                FrameWork.Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(next);
                Until(() => next.isAllDownloadComplete);
                // The chapter without a list ends unmarked.
                Assert.False(HUtils.IsDownloaded("chapter_sdknolist"));
                File.WriteAllText(Path.Combine(lists, "chapter_sdknolist"), "chapter_sdknolist/a.ab|0|2");
                // The same downloader object is queued again once its list exists.
                FrameWork.Singleton<DownloadMgr>.Instance.DownloadQueue.Enqueue(noList);
                Until(() => HUtils.IsDownloaded("chapter_sdknolist"));
            }
            Assert.False(HUtils.IsDownloaded("chapter_sdkgone"));
            Assert.True(HUtils.IsDownloaded("chapter_sdkok"));
            // The downloaded content matches the two bytes on the CDN.
            Assert.Equal("ok", File.ReadAllText(HUtils.DataPath + "chapter_sdkok/a.ab"));
        }
        finally
        {
            Downloader.CDN_URL = cdn;
            foreach (string name in new[] { "chapter_sdkgone", "chapter_sdkok", "chapter_sdknolist" })
            {
                PlayerPrefs.DeleteKey(name);
                File.Delete(Path.Combine(lists, name));
                if (Directory.Exists(HUtils.DataPath + name)) Directory.Delete(HUtils.DataPath + name, true);
            }
            Directory.Delete(root, true);
        }
    }

    // GameLauncher takes the version endpoint's answer and fetches that version's hot files; a failed version
    // request still lets the launch finish.
    [Fact]
    public void LauncherTakesTheServerVersionAndFetchesItsHotFiles()
    {
        string root = Path.Combine(Path.GetTempPath(), "outset-hot-" + Guid.NewGuid().ToString("N"));
        // The CDN tree for version 9.9.9, the version the version file announces.
        string remote = Path.Combine(root, "9.9.9", HUtils.GetPlatform());
        Directory.CreateDirectory(Path.Combine(remote, "hot_sdktest"));
        File.WriteAllText(Path.Combine(root, "version"), "9.9.9");
        File.WriteAllText(Path.Combine(remote, "hot_sdktest", "x.txt"), "hot content");
        // The size 11 is the length of "hot content".
        File.WriteAllText(Path.Combine(remote, "hotFiles.txt"), "hot_sdktest/x.txt|0|11\n");
        string version = HConstant.SERVIER_GAME_VERSION, versionUrl = HConstant.SERVICE_GAME_VERSION_URL;
        string hotUrl = HConstant.WEB_ASSETS_BUNDLE_URL, cdn = Downloader.CDN_URL;
        // Whether a local version was stored decides whether the finally block restores it or
        // deletes the key.
        bool hadLocal = PlayerPrefs.HasKey("gameVersion");
        string localVersion = HUtils.GetLocalGameVersion();
        try
        {
            using (FileServer server = new FileServer(root))
            {
                // The no-version path is not on the server, so this first launch has a failed
                // version request.
                HConstant.SERVICE_GAME_VERSION_URL = server.Url + "no-version";
                HConstant.WEB_ASSETS_BUNDLE_URL = server.Url;
                Downloader.CDN_URL = server.Url;
                // Emptying the version makes the launcher fetch it again.
                HConstant.SERVIER_GAME_VERSION = string.Empty;
                FrameWork.AsyncLoadProcess failed = new GameLauncher().StartUp();
                // The launch must still finish after the failed request.
                Until(() => failed.IsDone);
                HConstant.SERVICE_GAME_VERSION_URL = server.Url + "version";
                HConstant.SERVIER_GAME_VERSION = string.Empty;
                FrameWork.AsyncLoadProcess launch = new GameLauncher().StartUp();
                Until(() => launch.IsDone);
            }
            // The second launch stores the fetched version both in HConstant and locally, and
            // downloads the hot file.
            Assert.Equal("9.9.9", HConstant.SERVIER_GAME_VERSION);
            Assert.Equal("9.9.9", HUtils.GetLocalGameVersion());
            Assert.Equal("hot content", File.ReadAllText(HUtils.DataPath + "hot_sdktest/x.txt"));
        }
        finally
        {
            HConstant.SERVIER_GAME_VERSION = version;
            HConstant.SERVICE_GAME_VERSION_URL = versionUrl;
            HConstant.WEB_ASSETS_BUNDLE_URL = hotUrl;
            Downloader.CDN_URL = cdn;
            if (hadLocal) HUtils.SetLocalGameVersion(localVersion); else PlayerPrefs.DeleteKey("gameVersion");
            if (Directory.Exists(HUtils.DataPath + "hot_sdktest")) Directory.Delete(HUtils.DataPath + "hot_sdktest", true);
            Directory.Delete(root, true);
        }
    }

    // Auto-login asks the native side to sign in; the player counts as signed in only once the native side says so,
    // and an empty cloud save completes the login callback.
    [Fact]
    public void SignInWaitsForTheNativeSide()
    {
        string cls = Pkg + ".GoogleBillingSDK";
        int n = AndroidJavaObject.Calls.Count;
        bool loggedIn = false;
        bool autoSave = CloudSaveService.Instance._IsAutoSave;
        // Init must report success before auto-login is tried.
        Assert.True(LoginManager.Instance.Init());
        CloudSaveService.Instance.AutoLogin(() => loggedIn = true);
        // Auto-login makes the native Login call and marks the login type as AutoLogin.
        Assert.Contains(cls + ".Login()", CallsSince(n));
        Assert.Equal(LoginType.AutoLogin, CloudSaveService.Instance.GetLoginType());
        // The player is not signed in before the native side answers.
        Assert.False(SniperSDKMgr.GetInstance().IsLogin);
        Native("UACommunication", "LoginSuccessCallBack");
        // The bridge now answers IsLogined with true.
        lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers[cls + ".IsLogined"] = args => true;
        try
        {
            // With the success message sent and IsLogined answering true, IsLogin reports true.
            Assert.True(SniperSDKMgr.GetInstance().IsLogin);
            // Sign-in alone does not run the login callback.
            Assert.False(loggedIn);
            // An empty cloud save completes the login callback.
            CloudSaveService.Instance.GetData(string.Empty);
            Assert.True(loggedIn);
        }
        finally
        {
            lock (AndroidJavaObject.Answers) AndroidJavaObject.Answers.Remove(cls + ".IsLogined");
            CloudSaveService.Instance._IsAutoSave = autoSave;
        }
    }
}
