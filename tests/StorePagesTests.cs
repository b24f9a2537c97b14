/*
 * Drives the shop's pop-ups end to end in the running game. Each test opens a page the way the
 * lobby or top menu does, calls the handler its button would call, and checks gold and diamonds by
 * reading player_money straight from the database. Purchases that go through native billing or ads
 * are checked in two steps. First, the outgoing Android call is found in AndroidJavaObject.Calls
 * after a count taken before the click, and money is asserted unchanged. Then a native reply is
 * sent by hand with SendMessage, and only after it is the reward asserted. The constructor returns
 * to a bare lobby before every test, since all classes in the "game" collection drive one shared
 * game.
 */
namespace OutsetTests;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// Shop side: the store, piggy bank, VIP, gift-pack and offer pop-ups, each driven through the handler its button calls.
[Collection("game")]
public class StorePagesTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Lobby runs before every test; the Game fixture
    /// argument is not kept, because the helpers work through Game's static members.
    /// </summary>
    public StorePagesTests(Game game) { Lobby(); }

    /// <summary>
    /// The loaded role's id, read again on each access; every query below filters on it, so it
    /// follows whichever player InitUserRoleData last loaded.
    /// </summary>
    static int Pid { get { return UserRoleManager.Instance.userRoleInfo.srvData.id; } }

    /// <summary>
    /// Clears every pop-up and returns to GameMainPage, so one test's leftovers can't become the
    /// next test's Top result.
    /// </summary>
    static void Lobby()
    {
        // GetComponentsInChildren returns an array, so pop-ups that close during the loop don't
        // disturb it.
        foreach (PopPageBase pop in PM.popUI.GetComponentsInChildren<PopPageBase>()) pop.Close();
        // Lets the Close calls finish over 30 frames before whatever is left is removed by force.
        Game.Run(30);
        // Reward pop-ups whose Close is empty close only through their own buttons.
        foreach (PopPageBase pop in PM.popUI.GetComponentsInChildren<PopPageBase>()) { PM.PopPopPage(pop); UnityEngine.Object.Destroy(pop.gameObject); }
        // Unity carries out Destroy at the end of the frame, so frames run until popUI reports no
        // pop-ups.
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PopPageBase>().Length == 0);
        // BackToPage only starts the change; the wait and two extra frames let the lobby come up
        // before a test touches it.
        if (Game.Page != "GameMainPage") PM.BackToPage("GameMainPage");
        Game.RunUntil(() => Game.Page == "GameMainPage");
        Game.Run(2);
    }

    /// <summary>
    /// Reads from the database rather than the UI or the role object, so assertions see what was
    /// stored; returns [gold, diamond], and row 0 throws when the player has no money row.
    /// </summary>
    static int[] Money()
    {
        Dictionary<string, object> row = DBManager.Instance.execute("select gold, diamond from player_money where player_id = ?", Pid)[0];
        return new[] { Convert.ToInt32(row["gold"]), Convert.ToInt32(row["diamond"]) };
    }

    /// <summary>
    /// Returns the last pop-up of type T in popUI's hierarchy order, and fails the test when none
    /// is shown.
    /// </summary>
    static T Top<T>() where T : PopPageBase
    {
        T[] shown = PM.popUI.GetComponentsInChildren<T>();
        Assert.NotEmpty(shown);
        return shown[shown.Length - 1];
    }

    /// <summary>
    /// Plays the part of the native side by sending the message to the named GameObject; if Find
    /// returns null, the call ends in a NullReferenceException.
    /// </summary>
    static void Native(string obj, string method, string data)
    {
        GameObject.Find(obj).SendMessage(method, data);
    }

    /// <summary>
    /// Returns 0 when the player has no row for the prop, so before and after counts also work for
    /// props never owned.
    /// </summary>
    static int Count(string table, int propId)
    {
        List<Dictionary<string, object>> rows = DBManager.Instance.execute("select count from " + table + " where player_id=? and prop_id=?", Pid, propId);
        return rows.Count == 0 ? 0 : Convert.ToInt32(rows[0]["count"]);
    }

    /// <summary>
    /// Class path prefix that billing calls are logged under; Called matches it followed by a
    /// method name.
    /// </summary>
    static readonly string Billing = SDK.SDKConstKey.PACKAGENAME + ".GoogleBillingSDK";

    /// <summary>
    /// Only calls logged after index since are checked, so each test records
    /// AndroidJavaObject.Calls.Count before acting; the list is read under a lock on it.
    /// </summary>
    static bool Called(int since, string call)
    {
        lock (AndroidJavaObject.Calls) return AndroidJavaObject.Calls.Skip(since).Any(c => c.StartsWith(call));
    }

    // The vendor pay bridge was asked to charge that product.
    static bool Charged(int since, string sku)
    {
        // The sku must be the last argument, after a comma and space, for EndsWith to match.
        lock (AndroidJavaObject.Calls) return AndroidJavaObject.Calls.Skip(since).Any(c => c.StartsWith("obey.quiet.PayApi.doCharge(") && c.EndsWith(", " + sku + ")"));
    }

    /// <summary>
    /// Writes the player's module_state row of the given type through the game's own updater, with
    /// Int_3 always 0; the remove-ads cleanup uses it with type 401 and zeros.
    /// </summary>
    static void ModuleState(int type, int int1, int int2)
    {
        module_state.Instance.UpdateModule_State(new Dictionary<string, string> {
            { "pid", Pid.ToString() }, { "type", type.ToString() }, { "Int_1", int1.ToString() }, { "Int_2", int2.ToString() }, { "Int_3", "0" } }, null, null, null);
    }

    // Test setup: money the way the game grants it, so the pages' own money check sees it too.
    static void Grant(int gold, int diamond) { DGAddService.Instance.AddReward(gold, diamond, null); }

    // The store from the top menu's diamond "+"; its tabs fill their lists from the shop list on the frame after it opens.
    static StorePopPage Store()
    {
        // Invokes the button's onClick listeners directly, which is the same path a tap ends in.
        PM.topMenu.diamondAdd.onClick.Invoke();
        Game.RunUntil(() => Game.Page == "StorePageLS");
        Game.Run(2);
        return (StorePopPage)PM.CurActivePage;
    }

    /// <summary>
    /// Waits two frames so the list's cells exist. Without includeInactive, hidden cells are left
    /// out, in hierarchy order.
    /// </summary>
    static T[] Listed<T>(RectTransform content) where T : Component
    {
        Game.Run(2);
        return content.GetComponentsInChildren<T>();
    }

    // The lobby's gold opens the coin store, gold packs shown and the diamond packs in the hidden diamond list.
    [Fact]
    public void CoinStoreCellPaysOnlyWhenTheDeviceAnswers()
    {
        ((GameMainPage)PM.CurActivePage).ShopCoinPage();
        // The store opens as the active page, so the wait is on Game.Page and not on popUI.
        Game.RunUntil(() => Game.Page == "StorePageLS");
        StorePopPage store = (StorePopPage)PM.CurActivePage;
        Assert.True(store.COIN.activeSelf);
        Assert.False(store.Domin.activeSelf);
        Outset.Recharge gems = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge").First(r => r.type == 2);
        // The true argument takes in inactive cells, which the hidden diamond list needs; some
        // cell must show the first type-2 Recharge row's diamond count.
        Assert.Contains(store.Domin.GetComponentsInChildren<StoreItemCell>(true), c => c._Reward.text == gems.diamond.ToString());
        // The first active coin cell must show the first type-1 Recharge row's gold, so the list
        // keeps the table's order.
        StoreItemCell cell = store.COIN.GetComponentInChildren<StoreItemCell>();
        Outset.Recharge pack = Outset.DAO<Outset.Recharge>.GetAllInfos("Recharge").First(r => r.type == 1);
        Assert.Equal(pack.gold.ToString(), cell._Reward.text);
        // Read before paying. A first purchase of the sku credits double gold: with a pack of 1000
        // gold, that is +2000 on the first buy and +1000 after. The flag must be cleared by the
        // purchase.
        bool first = module_state.Instance.GetFirstSku(pack.google_play);
        int[] before = Money();
        // Position in the call log before the click, so Charged looks only at this test's calls.
        int n = AndroidJavaObject.Calls.Count;
        cell.OnClick();
        Assert.True(Charged(n, pack.google_play));
        // The click only asks for the charge; money stays put until the reply arrives.
        Assert.Equal(before, Money());
        // The pay reply naming the sku is what credits the gold and clears the first-purchase
        // flag.
        Native("PayCallback", "handleResult", "1,0," + pack.google_play);
        Assert.Equal(before[0] + pack.gold * (first ? 2 : 1), Money()[0]);
        Assert.False(module_state.Instance.GetFirstSku(pack.google_play));
        // The reward pop-up shows pack.gold even when the first-purchase bonus doubled the amount
        // credited.
        Assert.Equal(pack.gold.ToString(), Top<AchievementsPopPage>().goldText.text);
    }

    /// <summary>
    /// The first active cell of the diamond list plays a video. The reward comes only with the ad
    /// reply: the TaskPageExcitation Advertising row's gems plus some gold. The cell then hides.
    /// </summary>
    [Fact]
    public void StoreFreeVideoCellPaysAfterTheAdIsWatched()
    {
        StoreItemCell cell = Store().Domin.GetComponentInChildren<StoreItemCell>();
        Outset.Advertising ad = Outset.DAO<Outset.Advertising>.GetById((int)AdvertisementType.TaskPageExcitation);
        int[] before = Money();
        cell.PlayCoinVideo();
        Assert.Equal(before, Money());
        Native("AdVedioCallBack", "handleResult", "1,21");
        Assert.Equal(before[1] + ad.gem, Money()[1]);
        // The row doesn't fix the gold here, so the test checks only that gold grew and that the
        // pop-up shows exactly the difference.
        Assert.True(Money()[0] > before[0]);
        Assert.Equal((Money()[0] - before[0]).ToString(), Top<AchievementsPopPage>().goldText.text);
        Assert.False(cell.gameObject.activeSelf);
    }

    /// <summary>
    /// Buys one item from each of three tabs with in-game money. None of these calls billing, so
    /// balances change within a couple of frames.
    /// </summary>
    [Fact]
    public void StoreBoxGiftAndDailyItemsBuyFromTheShopList()
    {
        Grant(1000, 100);
        // Clears the purchase record of prop 40001 so the daily sale starts with none bought, and
        // one purchase leaves the tip ending in 4/5.
        DBManager.Instance.executeUpdate("delete from player_puchase_limit_record where player_id=? and prop_id=40001", Pid);
        StorePopPage store = Store();
        StoreBoxSubPage boxes = store.GetComponentInChildren<StoreBoxSubPage>();
        int[] before = Money();
        // The box is picked by its shown price, so the first box priced 10 is bought.
        Listed<StoreBoxItem>(boxes.content).First(b => b.price.Text == "10").BuyBtnClicked();   // 10003: a loot box for 10 diamonds
        Game.Run(2);
        Assert.Equal(before[1] - 10, Money()[1]);
        StoreGetBoxPopPage box = Top<StoreGetBoxPopPage>();
        Game.RunUntil(() => box.giftContent.GetComponentsInChildren<AwardWidget>().Length > 0);      // shown once the box has dropped
        // Closing the box pop-up first keeps Top from finding it during the next tab's checks.
        box.OkBtnClicked();

        StoreGiftSubPage gifts = store.GetComponentInChildren<StoreGiftSubPage>();
        before = Money();
        int revives = Count("player_consumable", 3201);
        // Single fails the test unless the gift tab lists exactly one pack.
        Listed<StoreGiftItem>(gifts.content).Single().ItemClicked();                                   // 20001: 1000 gold and 2 revives for 30 diamonds
        Game.Run(2);
        StoreGiftDetailPopPage detail = Top<StoreGiftDetailPopPage>();
        // The detail pop-up lists both rewards before anything is paid.
        Assert.Equal(2, detail.giftContent.GetComponentsInChildren<AwardWidget>().Length);
        detail.BuyBtnClicked();
        Game.Run(2);
        // Gold rises by 1000 while diamonds fall by 30, in the same purchase.
        Assert.Equal(new[] { before[0] + 1000, before[1] - 30 }, Money());
        Assert.Equal(revives + 2, Count("player_consumable", 3201));
        StoreGetGiftPackPopPage got = Top<StoreGetGiftPackPopPage>();
        Assert.Equal("30", got.price.Text);
        Assert.Equal(2, got.giftContent.GetComponentsInChildren<AwardWidget>().Length);
        got.OkBtnClicked();

        StoreDailySubPage daily = store.GetComponentInChildren<StoreDailySubPage>();
        before = Money();
        int parts = Count("player_material", 1201);
        // Single again: the daily tab must list exactly one sale.
        StoreDailyItem sale = Listed<StoreDailyItem>(daily.content).Single();                 // 40001: 5 parts for 50 gold, 5 a day
        sale.BuyBtnClicked();
        // No frames are run, so the daily purchase must reach the database inside the click.
        Assert.Equal(before[0] - 50, Money()[0]);
        Assert.Equal(parts + 5, Count("player_material", 1201));
        Assert.EndsWith("4/5", sale.saleBuyTip.Text);
    }

    [Fact]
    public void StoreCardDrawOfTenShowsTenAwards()
    {
        // Enough gold for the 900-gold ten-draw checked below.
        Grant(2000, 0);
        StorePopPage store = Store();
        FineWeaponCardWidget card = store.GetComponentInChildren<StoreFineWeaponSubPage>().cardSmall;
        Assert.Equal(StoreManager.Instance.GetDiamondBuyTen().price.ToString(), store.GetComponentInChildren<StoreFineWeaponSubPage>().cardMiddle.priceBuyTen.Text);
        // Total stock in the two rows the test expects every ten-draw award to land in; it is
        // compared against the sum of the shown award counts.
        int gold = Money()[0], items = Count("player_consumable", 3201) + Count("player_material", 1201);
        card.BuyTenBtnClicked();
        Game.Run(3);
        // The draw plays a movie; the last one recorded in Handheld.PlayedMovies must be the
        // ten-draw clip.
        Assert.Equal("tenGot.mp4", Handheld.PlayedMovies[Handheld.PlayedMovies.Count - 1]);
        StoreGetAwardPopPage got = Top<StoreGetAwardPopPage>();
        Assert.Equal("900", got.price.Text);
        AwardWidget[] awards = got.normalAwardObj.GetComponentsInChildren<AwardWidget>();
        Assert.Equal(10, awards.Length);
        Assert.Equal(gold - 900, Money()[0]);
        // E.g. 5 before and ten awards of 1 each means 15 after.
        Assert.Equal(items + awards.Sum(w => int.Parse(w.countLabel.Text)), Count("player_consumable", 3201) + Count("player_material", 1201));
        got.OkBtnClicked();
    }

    // The gold the shown draw rolled (its award pop-up's list), once the pop-up is closed.
    static int GoldWon()
    {
        StoreGetAwardPopPage got = Top<StoreGetAwardPopPage>();
        // The award list is a private field read by reflection; if _awardList is renamed, GetField
        // returns null and GetValue throws.
        List<AwardData> awards = (List<AwardData>)typeof(StoreGetAwardPopPage).GetField("_awardList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(got);
        // Closed first, so the next draw's pop-up becomes the top one.
        got.OkBtnClicked();
        // Only awards with id 900001 are summed; e.g. awards of 50 and 30 with that id give 80.
        return awards.Where(a => a.id == 900001).Sum(a => a.count);
    }

    // The gold card's free draw costs nothing and starts its 10-minute timer, so the next draw pays; a new day (the
    // start's role load on a later day) gives the day's free draws back.
    [Fact]
    public void StoreCardFreeDrawStartsItsTimerAndANewDayGivesItBack()
    {
        Grant(1000, 0);
        // Resets the day's gold-draw time and count, so the first draw is free.
        DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_time=0, ggacha_count=0 where player_id=?", Pid);
        FineWeaponCardWidget card = Store().GetComponentInChildren<StoreFineWeaponSubPage>().cardSmall;
        // While the draw is free, the button shows the shop013 text instead of a price.
        Assert.Equal(Outset.Localization.Instance.GetText("shop013"), card.priceBuyOne.Text);
        int gold = Money()[0];
        card.BuyOneBtnClicked();
        Game.Run(3);
        // A free draw takes nothing, so the only gold change is what it rolled.
        Assert.Equal(gold + GoldWon(), Money()[0]);
        Assert.False(StoreManager.Instance.IsFreeGoldBuyOne().isFree);
        Assert.Equal(1, StoreManager.Instance.IsFreeGoldBuyOne().boughtTimes);
        // Right after the free draw, the button shows the 100-gold price.
        Assert.Equal("100", card.priceBuyOne.Text);
        gold = Money()[0];
        card.BuyOneBtnClicked();
        Game.Run(3);
        // The paid draw takes 100 and adds its roll; boughtTimes stays at 1, so the paid draw
        // doesn't add to it.
        Assert.Equal(gold - 100 + GoldWon(), Money()[0]);
        Assert.Equal(1, StoreManager.Instance.IsFreeGoldBuyOne().boughtTimes);

        // last_login holds a UTC day-of-year number. Moving it back one day (e.g. 150 to 149) and
        // reloading the role makes the load see a new day and reset the count.
        DBManager.Instance.executeUpdate("update player set last_login=last_login-1 where id=?", Pid);
        UserRoleManager.Instance.InitUserRoleData();
        Game.Run(2);
        Assert.Equal(0, StoreManager.Instance.IsFreeGoldBuyOne().boughtTimes);

        // A last login late in last year (its day of year above today's) is a new day too.
        DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_count=1 where player_id=?", Pid);
        // E.g. today is day 40: a last_login of 41 is above it and is read as a day of the
        // previous year.
        DBManager.Instance.executeUpdate("update player set last_login=? where id=?", ToolUtil.getUTCDayNumOfYear() + 1, Pid);
        UserRoleManager.Instance.InitUserRoleData();
        Game.Run(2);
        Assert.Equal(0, StoreManager.Instance.IsFreeGoldBuyOne().boughtTimes);
    }

    [Fact]
    public void PiggyBankPaysOutAndShowsTheRewardAfterThePayment()
    {
        ATMManager atm = ATMManager.Instance;
        atm.AtmAward(Outset.DAO<Outset.StageLevel>.GetById(100101), null);    // a won stage fills the bank
        // The gems the bank holds; the page, the payout and the reward pop-up must all show this
        // amount.
        int gems = atm.ATM.gem;
        Assert.True(gems > 0);
        PM.topMenu.goldPig.onClick.Invoke();
        Game.Run(2);
        AtmPage page = Top<AtmPage>();
        Assert.Equal(gems.ToString(), page._Value.text);
        int[] before = Money();
        int n = AndroidJavaObject.Calls.Count;
        page.BuyAtm();
        Assert.True(Charged(n, atm.ATM.SKU));
        Assert.Equal(before, Money());
        Native("PayCallback", "handleResult", "1,0," + atm.ATM.SKU);
        Assert.Equal(before[1] + gems, Money()[1]);
        // Paying out empties the bank.
        Assert.Equal(0, atm.GetAtmValue());
        // The bank page closes over some frames after the payment; only then is the reward pop-up
        // checked.
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<AtmPage>().Length == 0);
        Assert.Equal(gems.ToString(), Top<AchievementsPopPage>().gemText.text);
    }

    [Fact]
    public void VipOffersSubscribeTheChosenPlanOnceBillingAnswers()
    {
        FrameWork.Commercialization.VipController vip = FrameWork.Commercialization.VipController.Instance;
        // Starts from no VIP, so the offered plan and the currentCard checks don't depend on
        // earlier tests.
        vip.SendMessageToController(VipType.None);
        int n = AndroidJavaObject.Calls.Count;
        VipType offered = vip.hasSubTestVip ? VipType.Week : VipType.Test;     // the free trial first, once
        ((BuyFreeVip)PM.PopPage("BuyFreeVip")).Buy();
        Assert.True(Called(n, Billing + ".Subscription(" + vip.Get(offered).skuID + ")"));
        Assert.Equal(VipType.None, vip.currentCard.type);                       // billing has not answered

        ((FreeVipPopPage_One)PM.PopPage("FreeVipPopPage_One")).GoFreeVipPopPage_Two();
        Game.Run(2);
        FreeVipPopPage_Two two = Top<FreeVipPopPage_Two>();
        // Index 2 selects the plan priced from Recharge row 403, and the year sku is then charged.
        two.SelectVip(2);
        Assert.Equal("$" + Outset.DAO<Outset.Recharge>.GetById(403).price_us, two.Info.text);
        string year = vip.Get(VipType.Year).skuID;
        two.BuyVip();
        Assert.True(Called(n, Billing + ".Subscription(" + year + ")"));
        // The finally block resets VIP to None even when an assertion fails, so later tests in the
        // shared game don't run as a VIP.
        try
        {
            // The subscription reply for the year sku makes it the current card.
            Native("UACommunication", "SubscriptionCallBack", "true|" + year);
            Assert.Equal(VipType.Year, vip.currentCard.type);
            Assert.True(vip.isVip);
        }
        finally { vip.SendMessageToController(VipType.None); }
        // Twenty frames let the pop-ups this test opened close; none may remain.
        Game.Run(20);
        Assert.Empty(PM.popUI.GetComponentsInChildren<PopPageBase>());
    }

    [Fact]
    public void GiftPackCountsDownAndPaysItsContentsAfterThePayment()
    {
        // Promotion row 9 supplies the pack's countdown, sku, gold and diamonds.
        Outset.promotion pack = Outset.DAO<Outset.promotion>.GetById(9);
        // Test setup: a player without the pack's weapon (a pack whose weapon is owned closes at once).
        DBManager.Instance.executeUpdate("delete from player_weapon where player_id=? and id=102322", Pid);
        // The cached weapon dictionary is cleared along with the table, so both say the weapon
        // isn't owned.
        FrameWork.Singleton<StorageManager>.Instance.weaponDict.Remove(102322);
        ((GameMainPage)PM.CurActivePage).poplibao(9);
        Game.Run(2);
        PackagePopPage page = Top<PackagePopPage>();
        PushgitManager push = FrameWork.Singleton<PushgitManager>.Instance;
        Assert.Equal(9, push.LibaoId);
        // The text is seconds with a trailing s, parsed with '.' as the decimal point. It must lie
        // between the countdown minus the push manager's cdtimer minus 1, and the full countdown.
        // E.g. countdown 600 and cdtimer 10 give 589 to 600.
        Assert.InRange(float.Parse(page.time.text.TrimEnd('s'), System.Globalization.CultureInfo.InvariantCulture), pack.countdown - push.cdtimer - 1, pack.countdown);
        int[] before = Money();
        int n = AndroidJavaObject.Calls.Count;
        page.two_4.GetComponent<Packagelweight>().BuyLibao();
        Assert.True(Charged(n, pack.google_play));
        Assert.Equal(before, Money());
        Native("PayCallback", "handleResult", "1,0," + pack.google_play);
        // The reply credits the row's gold and diamonds and adds the weapon to the cache.
        Assert.Equal(new[] { before[0] + pack.gold, before[1] + pack.diamond }, Money());
        Assert.True(FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(102322));
        // -1 is the no-active-gift value once the pack is bought.
        Assert.Equal(-1, push.LibaoId);
        Assert.Equal(pack.diamond.ToString(), Top<AchievementsPopPage>().gemText.text);
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PackagePopPage>().Length == 0);

        // The pack again, its weapon now owned: the page closes at once and is not the active gift.
        ((GameMainPage)PM.CurActivePage).poplibao(9);
        Game.Run(2);
        // With the weapon owned, LibaoId is back at -1 within two frames.
        Assert.Equal(-1, push.LibaoId);
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PackagePopPage>().Length == 0);
    }

    [Fact]
    public void RateTheGameOpensMailForLowStarsAndTheStoreForHighOnes()
    {
        int n = AndroidJavaObject.Calls.Count;
        EvaluatePopPage rate = (EvaluatePopPage)PM.PopPage("EvaluatePopPage");
        Game.Run(2);
        // One star leads to email and not to the market.
        rate.SetXing(1);
        rate.EvaluateGame();
        Assert.True(Called(n, Billing + ".OpenEmail()"));
        Assert.False(Called(n, Billing + ".OpenAPPMarket("));
        // A new pop-up replaces the used one; n is kept, so later checks cover every call this
        // test made.
        rate = (EvaluatePopPage)PM.PopPage("EvaluatePopPage");
        Game.Run(2);
        rate.EvaluateGame();                                                       // opens on four stars
        Assert.True(Called(n, Billing + ".OpenAPPMarket(" + SDK.SDKConstKey.PACKAGENAME + ")"));
    }

    [Fact]
    public void RandomVideoOfferPaysItsRewardAfterTheAd()
    {
        Outset.Advertising ad = Outset.DAO<Outset.Advertising>.GetById((int)AdvertisementType.TaskPageRandom);
        // Opened with the TaskPageRandom row's gem count as an argument, which the page must show.
        VideoRandomPopPage offer = (VideoRandomPopPage)PM.PopPage("VideoRandomPopPage", 0, ad.gem);
        Game.Run(2);
        Assert.Equal(ad.gem.ToString(), offer.DimNum.text);
        Assert.True(offer.DimNum.gameObject.activeInHierarchy);
        int[] before = Money();
        offer.PlayVideo();
        Assert.Equal(before, Money());
        Native("AdVedioCallBack", "handleResult", "1,24");
        int[] after = Money();
        AchievementsPopPage got = Top<AchievementsPopPage>();
        // The reward is either gold or the row's gems. The pop-up must show both differences
        // exactly, "0" for whichever wasn't paid.
        Assert.True(after[0] > before[0] || after[1] == before[1] + ad.gem);
        Assert.Equal((after[0] - before[0]).ToString(), got.goldText.text);
        Assert.Equal((after[1] - before[1]).ToString(), got.gemText.text);
    }

    [Fact]
    public void RemoveAdsStopsInterstitialsAndGivesItsDiamondsAfterThePayment()
    {
        AdvertisingManager ads = AdvertisingManager.Instance;
        Outset.promotion offer = Outset.DAO<Outset.promotion>.GetById(11);
        deletevideo page = (deletevideo)PM.PopPage("deletevideo");
        Game.Run(2);
        // The page shows promotion row 11's diamonds as "X n".
        Assert.Equal("X " + offer.diamond, page.DimText.text);
        int[] before = Money();
        int n = AndroidJavaObject.Calls.Count;
        try
        {
            page.ClickBuyDeleteVideo();
            Assert.True(Charged(n, offer.google_play));
            Assert.Equal(before, Money());
            Native("PayCallback", "handleResult", "1,21," + offer.google_play);
            Assert.Equal(before[1] + offer.diamond, Money()[1]);
            // The purchase sets IsInvalidate, the flag the test name ties to stopping
            // interstitials.
            Assert.True(ads.IsInvalidate);
            AchievementsPopPage got = Top<AchievementsPopPage>();
            Assert.Equal(offer.diamond.ToString(), got.gemText.text);
            Assert.True(got.deleteVideoObj.activeSelf);
            // The purchase is also kept in PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("IsBuyDeleteVideo"));
        }
        finally
        {
            // Cleanup resets module state type 401 to zeros, calls InitInsertInvalidate and drops
            // the PlayerPrefs key, so later tests see ads again.
            ModuleState(401, 0, 0);
            ads.InitInsertInvalidate();
            PlayerPrefs.DeleteKey("IsBuyDeleteVideo");
        }
    }
}
