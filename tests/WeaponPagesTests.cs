/*
 * Drives the weapon pages of the running game along the path a player takes: lobby, hub
 * (WeaponDisplayPage), weapon system, part page. Each helper calls a button handler and waits
 * until Game.Page shows the expected name. Results are read back from the database through Int,
 * and from the Role object, after a couple of frames. Money is written straight into both the
 * table and Role before a test. Equipment and stage changes are undone in finally blocks, so the
 * shared game stays as the other tests expect.
 */
namespace OutsetTests;

using System;
using System.Collections.Generic;
using System.Linq;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// The weapon side: the pre-battle hub, the weapon system, the part upgrade page (with its
// sub-tutorial) and the items page, each driven through the handler its button calls.
[Collection("game")]
public class WeaponPagesTests
{
    /// <summary>
    /// Lobby comes from Game through the static using, so each test starts in the lobby with no
    /// pop-ups.
    /// </summary>
    public WeaponPagesTests(Game game) { Lobby(); }

    static StorageManager Storage { get { return FrameWork.Singleton<StorageManager>.Instance; } }

    /// <summary>
    /// Waits on the page name, not the type, then two frames, then casts; a wrong T throws
    /// InvalidCastException.
    /// </summary>
    static T Go<T>(string page) where T : PageBase
    {
        Game.RunUntil(() => Game.Page == page);
        Game.Run(2);
        return (T)PM.CurActivePage;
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

    static WeaponDisplayPage Hub()
    {
        ((GameMainPage)PM.CurActivePage).AttackBtnClicked();
        return Go<WeaponDisplayPage>("WeaponDisplayPage");
    }

    /// <summary>
    /// Each helper builds on the one before, so Part walks hub, weapon system and part page in
    /// turn.
    /// </summary>
    static WeaponSystemPage Weapons()
    {
        Hub().GoWeaponSystemPage();
        return Go<WeaponSystemPage>("WeaponSystemPage");
    }

    /// <summary>
    /// The part number picks the page's part: these tests use 4 with lv_penetrate, 2 with lv_ammo
    /// and 3 with lv_precise.
    /// </summary>
    static WeaponPartInfoPage Part(int part)
    {
        Weapons().partbtn(part);
        return Go<WeaponPartInfoPage>("Weaponpartinfopage");
    }

    static int Int(string sql, params object[] args)
    {
        List<Dictionary<string, object>> rows = DBManager.Instance.execute(sql, args);
        // Returns the first value of the first row; null or no rows give 0, so counts and levels
        // of missing rows read 0.
        return rows == null || rows.Count == 0 ? 0 : Convert.ToInt32(rows[0].Values.First());
    }

    // Test setup only: gives the player the money the job under test needs.
    static void SetMoney(int gold, int diamond)
    {
        // Both the table and the cached Role fields are set, so pages reading either see the same
        // money.
        DBManager.Instance.executeUpdate("update player_money set gold=?, diamond=? where player_id=?", gold, diamond, Role.id);
        Role.gold = gold;
        Role.diamond = diamond;
    }

    static WeaponCell Cell(WeaponSystemPage page, int weaponId)
    {
        // Single fails the test if the weapon has no cell or more than one.
        return page.weaponCells.Single(c => c.WeaponId == weaponId);
    }

    static string Text(string key) { return Localization.Instance.GetText(key); }

    [Fact]
    public void HubButtonsOpenTheirPages()
    {
        WeaponDisplayPage hub = Hub();
        hub.GoWeaponSystemPage();
        Go<WeaponSystemPage>("WeaponSystemPage");
        // Each page is left with Back, which must return to the hub before its next button is
        // used.
        PM.Back();
        Go<WeaponDisplayPage>("WeaponDisplayPage").GoPropPage();
        Go<PropPage>("PropPage");
        PM.Back();
        Go<WeaponDisplayPage>("WeaponDisplayPage").GoStore();
        Go<StorePopPage>("StorePageLS");
        PM.Back();
        Go<WeaponDisplayPage>("WeaponDisplayPage").EnterMission();
        Go<MissionPage>("MissionPage");
        PM.Back();
        Go<WeaponDisplayPage>("WeaponDisplayPage").GoUpgrade();
        WeaponPartInfoPage upgrade = Go<WeaponPartInfoPage>("Weaponpartinfopage");
        // The upgrade page opens on the player's primary weapon.
        Assert.Equal(Text("weapon" + Role.primary), upgrade._WeaponName.text);
        PM.Back();
        Go<WeaponDisplayPage>("WeaponDisplayPage").GoSurvivalModePage();
        Go<SurvivalModePage>("SurvivalModePage");
    }

    // The hub's first visit fetches the shown weapon; left for the stage page before the weapon has arrived (the stage
    // page hides the 3D rig), the hub shows it on the next visit.
    [Fact]
    public void HubLeftWhileItsWeaponIsFetchedShowsItNextTime()
    {
        WeaponData shown = Storage.GetWeaponData(Role.primary);
        shown.InitWeaponDown();                                         // test setup: a weapon not fetched yet
        // Also removes the PlayerPrefs key named by the weapon's prefab.
        PlayerPrefs.DeleteKey(shown.weaponInfo.prefab_name);
        // Exceptions logged before this point are ignored; none may be added while the stage page
        // opens and the fetch completes.
        int n = UnityEngine.StandIn.Loop.Exceptions.Count;
        Game.StagePageFromTheLobby();
        Game.RunUntil(() => shown.IsWeaponDownloaded());
        Assert.Empty(UnityEngine.StandIn.Loop.Exceptions.Skip(n));
        Lobby();
        // Back in the hub, the weapon-down object is hidden, so the weapon fetched meanwhile is
        // the one shown.
        Assert.False(Hub().weaponDown.activeSelf);
    }

    [Fact]
    public void HubBuysAdRemovalForDiamonds()
    {
        WeaponDisplayPage hub = Hub();
        int diamonds = Int("select diamond from player_money where player_id=?", Role.id);
        int calls = AndroidJavaObject.Calls.Count;
        try
        {
            hub.ClickBuyDeleteVideo();
            string sku = DAO<promotion>.GetById(11).google_play;
            // Any logged call containing the sku passes, not only a charge call.
            Assert.Contains(AndroidJavaObject.Calls.Skip(calls), c => c.Contains(sku));
            GameObject.Find("PayCallback").SendMessage("handleResult", "1,0," + sku);
            Game.Run(2);
            Assert.Equal(diamonds + DAO<promotion>.GetById(11).diamond, Int("select diamond from player_money where player_id=?", Role.id));
            Assert.NotNull(Top<AchievementsPopPage>());
            Assert.False(hub.DeleteVideobtn.activeSelf);
            Assert.True(AdvertisingManager.Instance.IsInvalidate);
        }
        finally
        {
            // Reset even after a failed assertion, so later tests see ads again.
            AdvertisingManager.Instance.IsInvalidate = false;
        }
    }

    [Fact]
    public void WeaponSystemSelectsAWeaponAndSwitchesTabs()
    {
        WeaponSystemPage page = Weapons();
        Assert.Equal(5, page.weaponCells.Count);
        Cell(page, 102022).OnthisBtnClick();
        Game.Run(2);
        Assert.Equal(Text("weapon102022"), page.WeaponName.Text);
        // NoBuy shows exactly when the weapon isn't owned.
        Assert.Equal(!Storage.weaponDict.ContainsKey(102022), page.NoBuy.activeSelf);
        Assert.Equal("20", page.MoneyText.text);
        Assert.True(Cell(page, 102022).isSelect);
        // The first toggle switches between the sniper and shotgun views; turned back on, the
        // sniper view selects 101021.
        page.toggles[0].isOn = false;
        Assert.True(page.ShotgunView.activeSelf);
        Assert.False(page.SniperView.activeSelf);
        page.toggles[0].isOn = true;
        Assert.True(page.SniperView.activeSelf);
        Assert.Equal(Text("weapon101021"), page.WeaponName.Text);
    }

    [Fact]
    public void WeaponSystemBuysTheSelectedWeapon()
    {
        SetMoney(1000, 500);
        WeaponSystemPage page = Weapons();
        Cell(page, 102322).OnthisBtnClick();
        page.OnBuyBtnClick();
        Game.Run(2);
        // From 500 diamonds, 380 must remain, so the weapon costs 120.
        Assert.Equal(380, Int("select diamond from player_money where player_id=?", Role.id));
        Assert.Equal(1, Int("select count(*) from player_weapon where id=102322"));
        Assert.False(page.NoBuy.activeSelf);
        // Once bought and not equipped, the page shows Unfitted instead of NoBuy.
        Assert.True(page.Unfitted.activeSelf);
    }

    [Fact]
    public void WeaponSystemEquipsAnOwnedWeaponOnceItsStageIsWon()
    {
        SetMoney(1000, 500);
        // Buys through the store call when the weapon isn't owned, so the test doesn't rely on
        // running after the buy test.
        if (!Storage.weaponDict.ContainsKey(102322)) StoreManager.Instance.ReqPurchaseGoods(102322, false, 2, null, null);
        WeaponSystemPage page = Weapons();
        Cell(page, 102322).OnthisBtnClick();
        page.ReplaceBtnClicked();
        Game.Run(2);
        // Before its stage is won, equipping shows Weapon040 formatted with 1, and the primary
        // stays 101031.
        Assert.Equal(string.Format(Text("Weapon040"), 1), Top<SimplePopPage>().content.Text);
        Assert.Equal(101031, Int("select \"primary\" from player_force where player_id=?", Role.id));
        Top<SimplePopPage>().Close();
        // Test setup only: the weapon's unlock stage won.
        DBManager.Instance.executeUpdate("replace into player_stage_level (player_id,stage_level_id,status) values (?,100105,1)", Role.id);
        // Reloads stage results so the game sees the inserted win.
        FrameWork.Singleton<StageManager>.Instance.InitStageResultData();
        try
        {
            page.ReplaceBtnClicked();
            Game.Run(2);
            Assert.Equal(102322, Int("select \"primary\" from player_force where player_id=?", Role.id));
            Assert.Equal(102322, Role.primary);
            Assert.True(page.Equipped.activeSelf);
            Assert.Equal(Text("Equip005"), page.EquippedText.text);
            Cell(page, 101031).OnthisBtnClick();
            // Switches back to 101031, leaving the primary as the other tests expect.
            page.ReplaceBtnClicked();
            Assert.Equal(101031, Role.primary);
        }
        finally
        {
            // Removes the win and reloads results, so the weapon is locked again for later tests.
            DBManager.Instance.executeUpdate("delete from player_stage_level where stage_level_id=100105");
            FrameWork.Singleton<StageManager>.Instance.InitStageResultData();
        }
    }

    [Fact]
    public void WeaponInfoPopsTheWeaponsDescription()
    {
        WeaponSystemPage page = Weapons();
        Cell(page, 102022).OnthisBtnClick();
        page.WeaponInfoBtn();
        Game.Run(2);
        WeaponDescPopPage desc = Top<WeaponDescPopPage>();
        Assert.Equal(Text("weapon102022"), desc.NameText.Text);
        Assert.Equal(Text("weapon102022_desc"), desc.InfoText.text);
        desc.closebtn();
        // The pop-up leaves popUI over some frames, so the test runs frames until it is gone.
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<WeaponDescPopPage>().Length == 0);
        Assert.Empty(PM.popUI.GetComponentsInChildren<WeaponDescPopPage>());
    }

    [Fact]
    public void PartUpgradeLevelsUpAtOnceThenOnATimerWithItsTutorialAndFinishesNow()
    {
        SetMoney(5000, 500);
        WeaponPartInfoPage page = Part(4);
        // Read from the primary weapon's row; the part 4 page shows it as "LV" plus the number.
        int level = Int("select lv_penetrate from player_weapon where id=?", Role.primary);
        Assert.Equal("LV" + level, page.LvNum.text);
        // The first upgrade finishes at once.
        page.OnUpgradeBtn(0);
        Game.Run(2);
        Assert.Equal(level + 1, Int("select lv_penetrate from player_weapon where id=?", Role.primary));
        Assert.Equal("LV" + (level + 1), page.LvNum.text);

        // the next level runs on a timer, and the first timed upgrade shows its sub-tutorial
        Assert.False(FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade));
        page.OnUpgradeBtn(0);
        Game.Run(2);
        // The timed upgrade leaves the level unchanged while the timer is shown.
        Assert.Equal(level + 1, Int("select lv_penetrate from player_weapon where id=?", Role.primary));
        Assert.True(page._TimeLevelUp.gameObject.activeSelf);
        TutorialExcute tutorial = PM.TuorialUIRoot.GetComponentInChildren<TutorialExcute>();
        // Tapping the tutorial's button ends the sub-tutorial and removes its TutorialExcute.
        tutorial.buttonEvent.button.onClick.Invoke();
        Game.Run(2);
        Assert.True(FrameWork.Singleton<SubTutorialManager>.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade));
        Assert.Null(PM.TuorialUIRoot.GetComponentInChildren<TutorialExcute>());

        // Finishes the timed upgrade at once, e.g. level 3 at the start ends at 5, and hides the
        // timer.
        page.NowLevelUp();
        Game.Run(2);
        Assert.Equal(level + 2, Int("select lv_penetrate from player_weapon where id=?", Role.primary));
        Assert.False(page._TimeLevelUp.gameObject.activeSelf);
    }

    [Fact]
    public void PartUpgradeWithoutGoldOffersTheStoreOrAVideoThatPaysForIt()
    {
        SetMoney(0, 0);
        WeaponPartInfoPage page = Part(2);
        int level = Int("select lv_ammo from player_weapon where id=?", Role.primary);
        page.OnUpgradeBtn(0);
        Game.Run(2);
        SimplePopPage ask = Top<SimplePopPage>();
        // With no gold, the page asks with the Equip009 text and the level stays.
        Assert.Equal(Text("Equip009"), ask.content.Text);
        Assert.Equal(level, Int("select lv_ammo from player_weapon where id=?", Role.primary));
        // The video button plus the ad reply pays for the level; gold stays 0, so the video paid,
        // not gold.
        ask.videoBtn.onClick.Invoke();
        GameObject.Find("AdVedioCallBack").SendMessage("handleResult", "1,30");
        Game.Run(2);
        Assert.Equal(level + 1, Int("select lv_ammo from player_weapon where id=?", Role.primary));
        Assert.Equal(0, Int("select gold from player_money where player_id=?", Role.id));
    }

    [Fact]
    public void PartInfoPopsTheNextLevelAndBackLeavesThePage()
    {
        WeaponPartInfoPage page = Part(3);
        int level = Int("select lv_precise from player_weapon where id=?", Role.primary);
        page.partinfobtn(1);
        Game.Run(2);
        // Row id of the next level: primary*100 + 30 + level + 1; e.g. 101031 at level 2 gives
        // 10103100 + 30 + 3 = 10103133.
        WeaponPartInfo next = DAO<WeaponPartInfo>.GetById(Role.primary * 100 + 30 + level + 1);
        Assert.Equal(Text(next.desc), Top<PartInfoPage>().InfoText.Text);
        Top<PartInfoPage>().Closebtn();
        // Back leaves the part page for the weapon system.
        page.backbtn();
        Go<WeaponSystemPage>("WeaponSystemPage");
    }

    static PropPage Items()
    {
        Hub().GoPropPage();
        PropPage page = Go<PropPage>("PropPage");
        // Clicks the first active item in the slide box; the tests expect it to be the medkit
        // pack, prop 3101.
        page._sbox.slidBoxContent.GetComponentInChildren<ItemWeight>().ThisClick();
        return page;
    }

    static int Owned(int propId)
    {
        return Int("select count from player_consumable where player_id=? and prop_id=?", Role.id, propId);
    }

    [Fact]
    public void ItemsPageSelectsAnItemAndBuysIt()
    {
        SetMoney(1000, 0);
        PropPage page = Items();
        int owned = Owned(3101);
        Assert.Contains(Text("medkit_pack"), page.Itemname.text);
        Assert.Equal(owned.ToString(), page.ItemNum.text);
        // Plus, plus, minus leaves 2 to buy.
        page.OnClickPlus();
        page.OnClickPlus();
        page.OnClickMinus();
        Assert.Equal("2", page.number.text);
        page.OnBuyBtnClick();
        Game.Run(2);
        Assert.Equal(owned + 2, Owned(3101));
        // Two items take 1000 down to 700, so each costs 150; the count then resets to 1.
        Assert.Equal(700, Int("select gold from player_money where player_id=?", Role.id));
        Assert.True(page.Equipbtn.activeSelf);
        Assert.Equal("1", page.number.text);
    }

    [Fact]
    public void ItemsPageEquipsTheItemIntoASlot()
    {
        SetMoney(1000, 0);
        PropPage page = Items();
        // Buys one only when none is owned, so there is an item to put in a slot.
        if (Owned(3101) == 0) page.OnBuyBtnClick();
        page.PopEquipPage();
        Game.Run(2);
        EquipPopPage equip = Top<EquipPopPage>();
        try
        {
            equip.ClickItem1();
            Game.Run(2);
            Assert.Equal(3101, Int("select primaryskill from player_force where player_id=?", Role.id));
            Assert.Equal(3101, Role.primarySkill);
            Assert.Equal(Text("medkit_pack"), equip.item1Name.text);
            Assert.True(page.images[0].enabled);
        }
        finally
        {
            // Runs even after a failed assertion. It calls ReqItemSkillChange for 3101 in slot 1
            // with 0 last, where the replace test's setup passes 1 to fill a slot.
            Storage.ReqItemSkillChange(3101, Role.id, 1, 0, () => { }, null);
        }
    }

    [Fact]
    public void ItemsPageReplacesAFullSlotsItem()
    {
        SetMoney(1000, 0);
        // Test setup only: both slots hold other items.
        DBManager.Instance.executeUpdate("replace into player_consumable (player_id,prop_id,count) values (?,1201,3)", Role.id);
        DBManager.Instance.executeUpdate("replace into player_consumable (player_id,prop_id,count) values (?,3201,3)", Role.id);
        // 3201 goes into slot 1 and 1201 into slot 2; primaryskill stays 3201 after the replace,
        // so slot 2 is the one replaced.
        Storage.ReqItemSkillChange(3201, Role.id, 1, 1, () => { }, null);
        Storage.ReqItemSkillChange(1201, Role.id, 2, 1, () => { }, null);
        PropPage page = Items();
        if (Owned(3101) == 0) page.OnBuyBtnClick();
        try
        {
            page.PopReplacePage();
            Game.Run(2);
            // The right button replaces slot 2: secondaryskill becomes 3101, and 1201's equiped
            // flag becomes 0.
            Top<ReplacePage>().RightBtnClick();
            Game.Run(2);
            Assert.Equal(3101, Int("select secondaryskill from player_force where player_id=?", Role.id));
            Assert.Equal(3201, Int("select primaryskill from player_force where player_id=?", Role.id));
            Assert.Equal(0, Int("select equiped from player_consumable where player_id=? and prop_id=1201", Role.id));
            Assert.Equal(3101, Role.secondarySkill);
            page.PopEquipPage();
            Game.Run(2);
            // Slot 1 still shows the revive pack.
            Assert.Equal(Text("revive_pack"), Top<EquipPopPage>().item1Name.text);
        }
        finally
        {
            // Cleanup clears both slots with 0 as the last argument, even when an assertion
            // failed.
            Storage.ReqItemSkillChange(3201, Role.id, 1, 0, () => { }, null);
            Storage.ReqItemSkillChange(3101, Role.id, 2, 0, () => { }, null);
        }
    }
}
