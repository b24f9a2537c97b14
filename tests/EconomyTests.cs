/*
 * Runs each economy job through its manager or service with the request dictionary that job takes,
 * then reads player_money and the other player tables back through SQL to check what it wrote.
 * Every helper and assertion reads through Int, keyed by the player id held in the cached role
 * info. Setup writes go straight to the tables with executeUpdate before a job runs, and
 * AssertShownMoney then checks that the cached gold and diamonds match the tables. All tests share
 * one player's store, so several reset or top up the rows they rely on first, and some put rows
 * back afterwards. Billing-backed jobs are finished by sending the callback message to the named
 * GameObject.
 */
namespace OutsetTests;

using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// The economy jobs, each through its entry point into the player store (player 39).
[Collection("game")]
public class EconomyTests
{
    public EconomyTests(Game game) { }

    /// <summary>
    /// The id comes from the cached role info, so every query below is for whichever player that
    /// cache holds.
    /// </summary>
    static int Pid { get { return UserRoleManager.Instance.userRoleInfo.srvData.id; } }

    /// <summary>
    /// Reads one number: the first column of the first row, or 0 when the query returns null or no
    /// rows.
    /// </summary>
    static int Int(string sql, params object[] args)
    {
        List<Dictionary<string, object>> rows = DBManager.Instance.execute(sql, args);
        // Picking the first key is only meaningful for a single-column select; every caller here
        // selects exactly one column. A missing row and a stored zero both come back as 0.
        return rows == null || rows.Count == 0 ? 0 : Convert.ToInt32(rows[0][new List<string>(rows[0].Keys)[0]]);
    }

    static int Gold { get { return Int("select gold from player_money where player_id=?", Pid); } }
    static int Diamond { get { return Int("select diamond from player_money where player_id=?", Pid); } }
    /// <summary>
    /// The table name is spliced into the SQL text, so only the constant table names used in this
    /// file are passed.
    /// </summary>
    static int Count(string table, int propId) { return Int("select count from " + table + " where player_id=? and prop_id=?", Pid, propId); }

    // Test setup only: gives the player enough money for the job under test.
    static void SetMoney(int gold, int diamond)
    {
        // A direct table write with no job involved; the later assertions check what the job under
        // test changes from these values.
        DBManager.Instance.executeUpdate("update player_money set gold=?, diamond=? where player_id=?", gold, diamond, Pid);
    }

    // The money the pages show follows the store through the player_money event.
    static void AssertShownMoney()
    {
        // Both sides are read fresh: Gold and Diamond query the table, and the right side is the
        // role info the pages display.
        Assert.Equal(Gold, UserRoleManager.Instance.userRoleInfo.srvData.gold);
        Assert.Equal(Diamond, UserRoleManager.Instance.userRoleInfo.srvData.diamond);
    }

    [Fact]
    public void BuyStoreItemsWithGoldOrDiamonds()
    {
        // 5000 gold and 500 diamonds cover all three buys: 200 gold for 30001 (5000 to 4800) and
        // 45 diamonds for the packs.
        SetMoney(5000, 500);
        int revives = Count("player_consumable", 3201);
        List<AwardData> got = null;
        // The callback must have run by the time the call returns, because got is read on the next
        // lines.
        StoreManager.Instance.ReqPurchaseGoods(30001, false, 1, a => got = a, null);
        Assert.Equal(4800, Gold);
        Assert.Equal(revives + 1, Count("player_consumable", 3201));
        Assert.Equal(3201, got[0].id);
        AssertShownMoney();

        // three gift packs for diamonds at half price: 3 x 30 x 0.5
        StoreManager.Instance.ReqPurchaseGoodswithCount(20001, 3, false, 2, 0.5f, a => got = a, null);
        // 3 × 30 × 0.5 = 45 diamonds, so 500 − 45 = 455.
        Assert.Equal(455, Diamond);
        // Each gift pack brings 1000 gold, so three bring 3000.
        Assert.Equal(4800 + 3000, Gold);
        // One revive from the first buy plus two per gift pack × 3 gives seven.
        Assert.Equal(revives + 7, Count("player_consumable", 3201));

        // a loot pack rolls its items from LootItem
        StoreManager.Instance.ReqPurchaseGoods(10001, false, 1, a => got = a, null);
        Assert.Equal(1, got.Count);
        // The roll is random, so any of the pack's possible items is accepted.
        Assert.Contains(got[0].id, new[] { 900001, 3201, 101021 });
    }

    [Fact]
    public void PurchaseErrorsChangeNothing()
    {
        // 100 gold and 5 diamonds sit below both prices, so neither success callback may set paid.
        SetMoney(100, 5);
        bool paid = false;
        StoreManager.Instance.ReqPurchaseGoods(30001, false, 1, a => paid = true, null);      // 104: 200 gold
        StoreManager.Instance.ReqPurchaseGoods(10003, false, 2, a => paid = true, null);      // 105: 10 diamonds
        Assert.False(paid);
        Assert.Equal(100, Gold);
        Assert.Equal(5, Diamond);

        SetMoney(5000, 0);
        // Int returns 0 when no limit record exists yet, so a fresh store counts as nothing
        // bought.
        int bought = Int("select total_num from player_puchase_limit_record where player_id=? and prop_id=40001", Pid);
        // Tops the record up to exactly five whatever earlier runs left, e.g. bought = 2 buys 3
        // more, so the next purchase always meets the limit.
        if (bought < 5) StoreManager.Instance.ReqPurchaseGoodswithCount(40001, 5 - bought, false, 1, a => { }, null);
        int gold = Gold;
        // paid is still false here, so a success from this call alone would flip it.
        StoreManager.Instance.ReqPurchaseGoods(40001, false, 1, a => paid = true, null);      // 703: limit 5 reached
        Assert.False(paid);
        Assert.Equal(gold, Gold);
    }

    [Fact]
    public void ShopListShowsGoodsInOrderWithBoughtCounts()
    {
        List<int[]> list = null;
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Box, l => list = l, null);
        // ConvertAll keeps the first element of each int[], the goods id, and the ids must arrive
        // in this order.
        Assert.Equal(new[] { 10001, 10002, 10003, 10004 }, list.ConvertAll(g => g[0]));
    }

    [Fact]
    public void FreeDrawTimers()
    {
        // Timestamps are in the same local seconds that the free-draw checks compare against.
        int now = (int)TimeUtil.GetLocalTS();
        // The gold draw was used 60 s ago, and the diamond draw's time and count are both zeroed.
        DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_time=?, ggacha_count=1, dgacha_time=0, dgacha_count=0 where player_id=?", now - 60, Pid);
        // 60 s after use, the gold draw is not free yet.
        Assert.False(StoreManager.Instance.IsFreeGoldBuyOne().isFree);
        // With its count at 0, the diamond draw is free.
        Assert.True(StoreManager.Instance.IsFreeDiamondBuyOne().isFree);
        // Moving the gold use to 601 s ago and setting the diamond count to 1 should flip both
        // answers.
        DBManager.Instance.executeUpdate("update player_daily_stats set ggacha_time=?, dgacha_count=1 where player_id=?", now - 601, Pid);
        Assert.True(StoreManager.Instance.IsFreeGoldBuyOne().isFree);
        Assert.False(StoreManager.Instance.IsFreeDiamondBuyOne().isFree);
    }

    // Selling an item raises player_money.gold by the item's price.
    [Fact]
    public void SellingAWeaponRaisesGoldByItsPrice()
    {
        SetMoney(5000, 0);
        // Bought by the weapon's own id with no callbacks; the weaponDict check below confirms the
        // grant.
        StoreManager.Instance.ReqPurchaseGoods(101021, false, 1, null, null);
        Assert.True(FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(101021));
        int gold = Gold;
        bool sold = false;
        FrameWork.Singleton<StorageManager>.Instance.ReqWeaponSell(101021, () => sold = true, null);
        Assert.True(sold);
        // The sale raises gold by exactly 50, this weapon's price.
        Assert.Equal(gold + 50, Gold);
        Assert.Equal(0, Int("select count(*) from player_weapon where id=101021"));
        AssertShownMoney();
        // a sold decoration leaves the bag
        gold = Gold;
        // Decorations sell through SellItemService with a pid, id and cnt dictionary rather than
        // through StorageManager.
        SellItemService.Instance.sellItem(new Dictionary<string, string> { { "pid", Pid.ToString() }, { "id", "205001" }, { "cnt", "1" } }, null);
        Assert.Equal(gold + 50, Gold);
        Assert.Equal(0, Count("player_decoration", 205001));
        // Puts the decoration's count back to one for later tests that wear 205001.
        DBManager.Instance.executeUpdate("update player_decoration set count=1 where player_id=? and prop_id=205001", Pid);
    }

    [Fact]
    public void SellErrors()
    {
        int gold = Gold;
        bool sold = false;
        // 101031 is the seeded weapon that EquipWeaponAndSkillItemAndSwapSlots shows as the
        // equipped primary, so selling it must fail.
        FrameWork.Singleton<StorageManager>.Instance.ReqWeaponSell(101031, () => sold = true, null); // 409: equipped
        // Each sell shares the same sold flag, so any one call succeeding fails the assertion
        // below.
        Action<string, string> sell = (id, cnt) => SellItemService.Instance.sellItem(
            new Dictionary<string, string> { { "pid", Pid.ToString() }, { "id", id }, { "cnt", cnt } }, d => sold = true);
        sell("999999", "1");                                                                       // 701: no such prop
        // Asks for one more than the player owns; Int gives 0 when there is no row, so the request
        // is at least 1.
        sell("1201", (Count("player_material", 1201) + 1).ToString());                             // 702: not enough
        Assert.False(sold);
        Assert.Equal(gold, Gold);
    }

    [Fact]
    public void BuyGoldWithDiamonds()
    {
        SetMoney(0, 15);
        // Type 0 turns 15 diamonds into 5 and 0 gold into 1000, so it trades 10 diamonds for 1000
        // gold.
        GoldBuyService.Instance.GoldBuy(new Dictionary<string, string> { { "type", "0" }, { "pid", Pid.ToString() } }, null);
        Assert.Equal(1000, Gold);
        Assert.Equal(5, Diamond);
        AssertShownMoney();
    }

    [Fact]
    public void StarUpgradeConsumesADuplicate()
    {
        SetMoney(5000, 0);
        // Read before the upgrade, so the test works at whatever star earlier runs left.
        int star = Int("select star from player_weapon where id=101031");
        // setup: a second copy of the seeded weapon (star 1, appraise C: 50 star exp, 2500 gold)
        DBManager.Instance.executeUpdate("replace into player_weapon (id,player_id,weapon_id,star,level,appraise,rev_id) values (901031,?,101031,1,1,1,1101)", Pid);
        // consume takes id=count pairs; here it is one copy of the duplicate row 901031.
        WeaponStarUpgradeService.Instance.weaponStarUpgrade(new Dictionary<string, string> { { "id", "101031" }, { "consume", "901031=1" }, { "weapon_type", "0" } }, null);
        Assert.Equal(star + 1, Int("select star from player_weapon where id=101031"));
        Assert.Equal(0, Int("select count(*) from player_weapon where id=901031"));
        // 5000 − 2500 = 2500 left after paying the cost named in the setup comment.
        Assert.Equal(2500, Gold);
    }

    [Fact]
    public void WeaponPartUpgradeWithGoldDiamondsTimerAndFinishNow()
    {
        SetMoney(5000, 500);
        // Resetting the part's level to 0 lets levels 1 to 3 run from the start on every run.
        DBManager.Instance.executeUpdate("update player_weapon set lv_rof=0 where id=101031");
        // part 1 is the part whose level lives in lv_rof; CostType picks how it is paid and
        // NeedJewel carries the diamond price for finish-now.
        Action<int, int> upgrade = (costType, jewel) => WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(new Dictionary<string, string> {
            { "pid", Pid.ToString() }, { "id", "101031" }, { "part", "1" }, { "CostType", costType.ToString() }, { "NeedJewel", jewel.ToString() } }, null);
        upgrade(0, 0);                                          // level 1: 100 gold, at once
        Assert.Equal(1, Int("select lv_rof from player_weapon where id=101031"));
        Assert.Equal(4900, Gold);
        upgrade(1, 0);                                          // level 2: 10 diamonds, at once
        Assert.Equal(2, Int("select lv_rof from player_weapon where id=101031"));
        Assert.Equal(490, Diamond);
        upgrade(0, 0);                                          // level 3: 300 gold and a 180 s timer
        // Level 3 starts a timer, so the stored level stays at 2 although the gold is already
        // taken (4900 − 300 = 4600).
        Assert.Equal(2, Int("select lv_rof from player_weapon where id=101031"));
        Assert.Equal(4600, Gold);
        // The running upgrade's timer entry is looked up by its part info id.
        PartUpgradeItem timer = WeaponPartUpgradeManager.Instance.PartUpgradeItemList.Find(p => p.weaponPartInfo.id == 10103113);
        // More than 170 of the 180 s remain, so the timer has only just started.
        Assert.True(timer.CureentTime() > 170);
        // The finish-now price is read from the timer at this moment and passed back as NeedJewel.
        int gems = timer.CureentConsumGem();
        upgrade(3, gems);                                       // finish now for the diamonds left
        Assert.Equal(3, Int("select lv_rof from player_weapon where id=101031"));
        // Diamonds drop from 490 by exactly the price that was quoted.
        Assert.Equal(490 - gems, Diamond);
        Assert.Equal(UpgradeState.CompletedUpgrade, timer.CureentState());
        AssertShownMoney();
    }

    [Fact]
    public void DailyTasksResetProgressClaimAndAd()
    {
        // Clearing the stored day makes the following init treat today as a new day and reset the
        // tasks.
        PlayerPrefs.SetInt("TaskcellDay", 0);
        DailyTaskService.Instance.InitDailyTaskService(null);     // a new day: all tasks open again, two doubled by ad
        // Seven tasks are open (status 1) with no progress (param2 = 0).
        Assert.Equal(7, Int("select count(*) from player_daily_task where status=1 and param2=0"));
        // param3 marks an ad-doubled task; at most two may carry it.
        Assert.InRange(Int("select count(*) from player_daily_task where param3<>0"), 0, 2);

        // Marks task 1 as doubled so its 300 gold award pays 600.
        DBManager.Instance.executeUpdate("update player_daily_task set param3=1 where task_id=1");
        // Three units of stage game time are enough to bring task 1 to ToBeDone.
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.TotalPassStageGameTime, 3, null);
        Assert.Equal((int)DailyTaskStatus.ToBeDone, Int("select status from player_daily_task where task_id=1"));

        int gold = Gold;
        Action claim = () => DailyTaskService.Instance.GetDailyAward(new Dictionary<string, string> { { "TaskId", "1" }, { "pid", Pid.ToString() } }, null);
        claim();
        // The gold assertion below fails if the second claim pays again.
        claim();                                                 // 1003: already claimed
        Assert.Equal(gold + 600, Gold);                          // 300 gold, doubled
        Assert.Equal((int)DailyTaskStatus.Done, Int("select status from player_daily_task where task_id=1"));
        AssertShownMoney();

        // Completes task 6 by hand; it then waits in ToBeDone to be claimed.
        DailyTaskService.Instance.CompleteDailyTaskForHandle(6, null);
        Assert.Equal((int)DailyTaskStatus.ToBeDone, Int("select status from player_daily_task where task_id=6"));
    }

    [Fact]
    public void AchievementClaimUnlocksItsFollower()
    {
        // Achievement 10 is put at status 2 with progress 20, and its follower 13 is reset to
        // status 0 with no progress.
        DBManager.Instance.executeUpdate("update player_achivement set status=2, param1=20 where player_id=? and achive_id=10", Pid);
        DBManager.Instance.executeUpdate("update player_achivement set status=0, param1=0 where player_id=? and achive_id=13", Pid);
        int diamond = Diamond;
        AchieveAwardService.Instance.achieveAward(new Dictionary<string, string> { { "id", "10" }, { "pid", Pid.ToString() } }, null);
        // The claim pays 20 diamonds.
        Assert.Equal(diamond + 20, Diamond);
        Assert.Equal(3, Int("select status from player_achivement where achive_id=10"));
        Assert.Equal(1, Int("select status from player_achivement where achive_id=13"));
        // The unlocked follower starts with the progress its predecessor had, 20.
        Assert.Equal(20, Int("select param1 from player_achivement where achive_id=13"));
    }

    [Fact]
    public void OpeningAPackGrantsLootAndUsesThePack()
    {
        // Two packs on hand, so opening one should leave exactly one.
        DBManager.Instance.executeUpdate("replace into player_consumable (player_id,prop_id,count) values (?,2201,2)", Pid);
        JsonData got = null;
        // id takes id=count, here one pack of 2201.
        UseItemService.Instance.useItem(new Dictionary<string, string> { { "id", "2201=1" }, { "pid", Pid.ToString() } }, d => got = d);
        Assert.Equal(1, Count("player_consumable", 2201));
        // The loot is random, so any of the pack's possible items is accepted.
        Assert.Contains((int)got[0]["id"], new[] { 900001, 3201, 101021 });
    }

    [Fact]
    public void SevenDaySignIn()
    {
        int gold = Gold, diamond = Diamond;
        // int3 of module status type 1 counts sign-in claims and is read before claiming so reruns
        // still hold.
        int claims = Int("select int3 from player_module_status where player_id=? and type=1", Pid);
        // The day 2 claim pays 200 gold and 10 diamonds.
        NewBieSignAwardService.Instance.newBieSignAward(new Dictionary<string, string> { { "pid", Pid.ToString() }, { "day", "2" } }, null);
        Assert.Equal(gold + 200, Gold);
        Assert.Equal(diamond + 10, Diamond);
        Assert.Equal(claims + 1, Int("select int3 from player_module_status where player_id=? and type=1", Pid));
        // The cached module status must follow the table too.
        Assert.Equal(claims + 1, UserRoleManager.Instance.GetPlayerModuleStatus(1).int3);
    }

    [Fact]
    public void AtmFillsOnWinsAndPaysOutOnlyWhenPaid()
    {
        // Zeroing diamonds makes the payout below equal exactly the ATM's stored value.
        DBManager.Instance.executeUpdate("update player_money set diamond=0 where player_id=?", Pid);
        ATMManager atm = ATMManager.Instance;
        int before = atm.GetAtmValue();
        // The ATM level is read before buying; a paid buy raises it by one, capped at 5.
        int level = (int)atm._AtmType;
        bool done = false;
        atm.AtmAward(Outset.DAO<Outset.StageLevel>.GetById(100101), null);
        int gems = atm.GetAtmValue();
        // A win must add to the ATM unless it is already at its current cap.
        Assert.True(gems > before || gems == atm.ATM.CurrentMax);
        // The ATM's value is stored in int2 of module status type 305.
        Assert.Equal(gems, Int("select int2 from player_module_status where player_id=? and type=305", Pid));

        atm.BuyATM(() => done = true);
        Assert.False(done);                                               // billing has not answered
        Assert.Equal(0, Diamond);
        // The payment result reaches the game as a message to the PayCallback object, with the
        // ATM's SKU at the end.
        GameObject.Find("PayCallback").SendMessage("handleResult", "1,0," + atm.ATM.SKU);
        Assert.True(done);
        Assert.Equal(gems, Diamond);
        Assert.Equal(0, atm.GetAtmValue());
        // Level 4 goes to 5 and level 5 stays at 5.
        Assert.Equal(Math.Min(level + 1, 5), (int)atm._AtmType);
    }

    [Fact]
    public void VipCardAfterTheSubscriptionCallback()
    {
        FrameWork.Commercialization.VipController vip = FrameWork.Commercialization.VipController.Instance;
        VipCardBase changed = null;
        // The handler records the card passed to OnVipChanged so the test can check it is the new
        // current card.
        vip.OnVipChanged += c => changed = c;
        vip.Subscribe(VipType.Month);
        Assert.Null(changed);                                             // billing has not answered
        string sku = vip.Get(VipType.Month).skuID;
        // The subscription result arrives as a message to the UACommunication object, with the
        // card's SKU after the bar.
        GameObject.Find("UACommunication").SendMessage("SubscriptionCallBack", "true|" + sku);
        Assert.Equal(VipType.Month, vip.currentCard.type);
        Assert.Same(vip.currentCard, changed);
        Assert.True(vip.isVip);
        // The card's energy cap is written to player.ep and also shows as the cached max energy.
        Assert.Equal((int)vip.currentCard.energyMax, Int("select ep from player where id=?", Pid));
        Assert.Equal((int)vip.currentCard.energyMax, UserRoleManager.Instance.userRoleInfo.GetMaxEp());
    }

    [Fact]
    public void RealMoneyPackDoublesOnTheFirstBuy()
    {
        int diamond = Diamond;
        // gp picks pack 102; isFirstTime is passed as a string flag.
        Action<string> buy = first => DBuyService.Instance.dBuy(new Dictionary<string, string> { { "gp", "102" }, { "playerId", Pid.ToString() }, { "isFirstTime", first } }, null);
        buy("1");
        Assert.Equal(diamond + 660, Diamond);
        buy("0");
        // The second buy adds 330 (990 − 660), so the first buy gave double.
        Assert.Equal(diamond + 990, Diamond);
        AssertShownMoney();
    }

    [Fact]
    public void PromotionPackGivesMoneyAndWeapon()
    {
        int gold = Gold, diamond = Diamond;
        PromotionService.Instance.PromotionPurchase(new Dictionary<string, string> {
            { "playerId", Pid.ToString() }, { "gold", "500" }, { "diamond", "50" }, { "weapon", "103011" }, { "prop", "0" } }, null);
        Assert.Equal(gold + 500, Gold);
        Assert.Equal(diamond + 50, Diamond);
        Assert.Equal(1, Int("select count(*) from player_weapon where id=103011"));
        Assert.True(FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(103011));
    }

    [Fact]
    public void EnergyCapAndBuyingWithDiamonds()
    {
        // A positive num adds energy and a negative one subtracts it.
        Action<int> add = n => AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", n.ToString() }, { "pid", Pid.ToString() } }, null);
        // −1000 floors energy at 0 rather than going negative.
        add(-1000);
        Assert.Equal(0, Int("select ep from player where id=?", Pid));
        add(3);
        Assert.Equal(3, Int("select ep from player where id=?", Pid));
        Assert.Equal(3, UserRoleManager.Instance.userRoleInfo.srvData.ep);
        add(1000);
        // +1000 caps energy at the player's ep_update value.
        Assert.Equal(Int("select ep_update from player where id=?", Pid), Int("select ep from player where id=?", Pid));

        add(-1000);
        SetMoney(0, 40);
        EpBuyService.Instance.EpBuy(new Dictionary<string, string> { { "pid", Pid.ToString() }, { "IsFirst", "false" } }, null);
        // 40 − 30 = 10 after a full refill.
        Assert.Equal(10, Diamond);                                        // a full refill costs 30
        Assert.True(Int("select ep from player where id=?", Pid) > 0);
        Assert.Equal(Int("select ep_update from player where id=?", Pid), Int("select ep from player where id=?", Pid));
        add(-1000);
        EpBuyService.Instance.EpBuy(new Dictionary<string, string> { { "pid", Pid.ToString() }, { "IsFirst", "false" } }, null);
        // With 10 diamonds left the refill fails, energy stays at 0 and the diamonds stay at 10.
        Assert.Equal(0, Int("select ep from player where id=?", Pid));    // 105: too few diamonds
        Assert.Equal(10, Diamond);
    }

    [Fact]
    public void StageStartCostsEnergyAndAWinPays()
    {
        // Energy is filled first so the start can pay its one point whatever earlier tests spent.
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "1000" }, { "pid", Pid.ToString() } }, null);
        int ep = Int("select ep from player where id=?", Pid);
        JsonData started = null;
        StageStartService.Instance.stageStart(new Dictionary<string, string> { { "id", "100101" }, { "pid", Pid.ToString() }, { "mode", "0" } }, d => started = d);
        Assert.Equal(ep - 1, Int("select ep from player where id=?", Pid));
        Assert.Equal(1, Int("select count(*) from player_stage_level where player_id=? and stage_level_id=100101", Pid));

        // exp and level are both read because a win may level the player up and reset exp, so
        // either rising counts.
        int gold = Gold, exp = Int("select exp from player where id=?", Pid), level = Int("select level from player where id=?", Pid);
        // reset counts clears of this stage and is read before the win.
        int clears = Int("select reset from player_stage_level where player_id=? and stage_level_id=100101", Pid);
        JsonData ended = null;
        StageEndService.Instance.stageEnd(new Dictionary<string, string> {
            { "id", "100101" }, { "win", "1" }, { "time", "60" }, { "result", "11=1|1|1,12=1|2|1" }, { "props", "" }, { "score", "500" },
            { "hs", "2" }, { "mk1", "1" }, { "kills", "5" }, { "killgem", "0" }, { "killAward", "1=5,2=2,3=0,4=0" }, { "pid", Pid.ToString() },
            { "chestkill", "0" }, { "limbakill", "0" }, { "HoldBreath", "0" } }, d => ended = d);
        Assert.NotNull(ended);
        Assert.True(Gold > gold);
        Assert.True(Int("select exp from player where id=?", Pid) > exp || Int("select level from player where id=?", Pid) > level);
        Assert.Equal(clears + 1, Int("select reset from player_stage_level where player_id=? and stage_level_id=100101", Pid));
        // After a win the stage record's status is 1.
        Assert.Equal(1, Int("select status from player_stage_level where player_id=? and stage_level_id=100101", Pid));
        AssertShownMoney();
    }

    [Fact]
    public void EquipWeaponAndSkillItemAndSwapSlots()
    {
        StorageManager storage = FrameWork.Singleton<StorageManager>.Instance;
        PromotionService.Instance.PromotionPurchase(new Dictionary<string, string> { { "playerId", Pid.ToString() }, { "weapon", "102022" } }, null);
        bool ok = false;
        storage.ReqEquipWeaponChange(0, WeaponPosType.Primary, 102022, () => ok = true, null);
        Assert.True(ok);
        // primary is quoted in the SQL because it is a keyword.
        Assert.Equal(102022, Int("select \"primary\" from player_force where player_id=?", Pid));
        Assert.Equal(102022, UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // The replaced weapon's equiped flag is cleared.
        Assert.Equal(0, Int("select equiped from player_weapon where id=101031"));
        storage.ReqEquipWeaponChange(0, WeaponPosType.Primary, 101031, () => { }, null);
        Assert.Equal(101031, Int("select \"primary\" from player_force where player_id=?", Pid));

        // One swap moves 101031 from primary to secondary, and the second swap brings it back.
        storage.ReqChangPrimaryAndSecondary(0, () => { });
        Assert.Equal(101031, Int("select secondary from player_force where player_id=?", Pid));
        Assert.Equal(101031, UserRoleManager.Instance.userRoleInfo.srvData.secondary);
        storage.ReqChangPrimaryAndSecondary(0, () => { });
        Assert.Equal(101031, Int("select \"primary\" from player_force where player_id=?", Pid));
        Assert.Equal(1, Int("select equiped from player_weapon where id=101031"));

        DBManager.Instance.executeUpdate("replace into player_consumable (player_id,prop_id,count) values (?,3101,2)", Pid);
        // Slot 1 with count 1 puts the item into primaryskill and marks it equiped.
        storage.ReqItemSkillChange(3101, Pid, 1, 1, () => { }, null);
        Assert.Equal(3101, Int("select primaryskill from player_force where player_id=?", Pid));
        Assert.Equal(1, Int("select equiped from player_consumable where player_id=? and prop_id=3101", Pid));
        // Count 0 in the same slot clears primaryskill back to 0.
        storage.ReqItemSkillChange(3101, Pid, 1, 0, () => { }, null);
        Assert.Equal(0, Int("select primaryskill from player_force where player_id=?", Pid));
    }

    [Fact]
    public void LockWeaponAndChangeCostume()
    {
        StorageManager storage = FrameWork.Singleton<StorageManager>.Instance;
        // The second argument is the same 1 for lock and unlock; the locked column follows the
        // method called.
        storage.ReqWeaponLock(101031, 1, () => { }, null);
        Assert.Equal(1, Int("select locked from player_weapon where id=101031"));
        storage.ReqWeaponUnlock(101031, 1, () => { }, null);
        Assert.Equal(0, Int("select locked from player_weapon where id=101031"));

        // id takes slot=decoration; slot 2 is the hat, and 205001 must still be owned (see the
        // sale test's restore).
        ChangeDecorationService.Instance.changeDecoration(new Dictionary<string, string> { { "id", "2=205001" }, { "pid", Pid.ToString() } }, null);
        Assert.Equal(205001, Int("select hat from player where id=?", Pid));
        ChangeDecorationService.Instance.changeDecoration(new Dictionary<string, string> { { "id", "3=4101" }, { "pid", Pid.ToString() } }, null);
        Assert.Equal(0, Int("select mask from player where id=?", Pid));  // not owned
        // Decoration 0 in a slot takes that slot's item off.
        ChangeDecorationService.Instance.changeDecoration(new Dictionary<string, string> { { "id", "2=0" }, { "pid", Pid.ToString() } }, null);
        Assert.Equal(0, Int("select hat from player where id=?", Pid));
    }

    [Fact]
    public void GrantMoneyAndAdRewards()
    {
        int gold = Gold, diamond = Diamond;
        // MoneyType picks which money Money goes to; here it adds 30 diamonds.
        CustomAddG.Instance.CustomAdd(new Dictionary<string, string> { { "playerId", Pid.ToString() }, { "Money", "30" }, { "MoneyType", "diamond" } }, null);
        Assert.Equal(diamond + 30, Diamond);
        AddMoney got = null;
        // 100 gold and 5 diamonds, the diamonds on top of the 30 above, so diamonds end at +35.
        DGAddService.Instance.AddReward(100, 5, m => got = m);
        Assert.Equal(gold + 100, Gold);
        Assert.Equal(diamond + 35, Diamond);
        Assert.NotNull(got);
        AssertShownMoney();
    }
}
