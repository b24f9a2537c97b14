namespace OutsetTests;

using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// The bounty, blacklist and target range modes, each from its own fight button through a won battle (the
// player's weapon shooting the wave down) to its end service, its result page and back to the lobby.
[Collection("game")]
public class BattleModeTests
{
    public BattleModeTests(Game game) { }

    // Test setup: energy for a fight, and stage 100101 won (the state BattleTests' win leaves): the modes' tabs open
    // only after story wins, and the bounty and target range end services settle on the highest won stage's record.
    static void Ready()
    {
        Lobby();
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "5" }, { "pid", Role.id.ToString() } }, null);
        DBManager.Instance.executeUpdate("insert or ignore into player_stage_level (player_id,stage_level_id) values (?,100101)", Role.id);
        DBManager.Instance.executeUpdate("update player_stage_level set status=1 where player_id=? and stage_level_id=100101", Role.id);
        FrameWork.Singleton<StageManager>.Instance.InitStageResultData();
    }

    static long Count(string sql)
    {
        return Convert.ToInt64(DBManager.Instance.execute(sql, Role.id)[0]["n"]);
    }

    static SurvivalModePage StagePage()
    {
        PM.GoPage("SurvivalModePage");
        Game.RunUntil(() => Game.Page == "SurvivalModePage");
        Game.Run(2);
        return UnityEngine.Object.FindObjectOfType<SurvivalModePage>();
    }

    // Once the battle is up (its start having spent the mode's energy), shoots the stage's one bot down with the fire
    // button and returns the result page.
    static WinPage Win(int ep)
    {
        Pawn bot = Fighting();
        Assert.Equal(ep, Role.ep);
        FireUntil(() => !bot.IsAlived, 40);
        return Won();
    }

    static void Leave(WinPage win)
    {
        Game.Run(10);
        if (PVEUIManager.Instance != null) win.OnClickOK();
        Game.RunUntil(() => PVEUIManager.Instance == null && Game.Page != null && Game.Page != "", 1200);
        Lobby();
    }

    // The bounty tab's fight plays the stage its panel drew (the one bounty stage), counts the play and pays the win.
    [Fact]
    public void BountyFightIsCountedAndPaid()
    {
        Ready();
        int gold = Role.gold, ep = Role.ep;
        long plays = Count("select int1 as n from player_module_status where player_id=? and type=2");
        SurvivalModePage page = StagePage();
        page.ClickRewardModel();
        page.Rm.EnterGameIng();
        WinPage win = Win(ep - 1);
        Assert.Equal(GlobalMiscData.GameMode.RewardMode, GlobalMiscData.Instance._gameMode);
        Assert.Equal(300101, FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        Assert.Equal(Math.Min(plays + 1, 4), Count("select int1 as n from player_module_status where player_id=? and type=2"));
        Assert.True(Role.gold > gold);
        Leave(win);
    }

    // The stage page's blacklist tab leads to chapter 1's first blacklist stage; its intro's fight costs two energy and
    // counts the win in the blacklist record.
    [Fact]
    public void BlacklistFightIsWonAndCounted()
    {
        Ready();
        long count = Count("select count as n from player_gve_stage where player_id=? and stage_id=200101");
        int gold = Role.gold, ep = Role.ep;
        SurvivalModePage page = StagePage();
        page.ClickBlackListModel();
        page.blacklistmodel.EnterBlacklist();
        Game.RunUntil(() => Game.Page == PageInfos.EnterBlackList);
        ((EnterBackList)PM.CurActivePage).EnterGame();
        WinPage win = Win(ep - 2);
        Assert.Equal(GlobalMiscData.GameMode.BlackList, GlobalMiscData.Instance._gameMode);
        Assert.Equal(count + 1, Count("select count as n from player_gve_stage where player_id=? and stage_id=200101"));
        Assert.True(Role.gold > gold);
        Leave(win);
    }

    // The daily trial lends the first store weapon the player does not own: the battle opens on its bubble (paused until
    // closed), the player aims (a drag turns the view) and fights with it, and the win offers it at the stage's discount,
    // bought from the offer; the daily tab then waits a day.
    [Fact]
    public void TargetRangeLendsAWeaponAndOffersItAfterTheWin()
    {
        Ready();
        int gold = Role.gold, ep = Role.ep;
        SurvivalModePage page = StagePage();
        page.ClickDaliyTaskModel();
        page.taskLevelInfo.Enterbattle();
        Game.RunUntil(() => PVEUIManager.Instance != null && PVEUIManager.Instance.indicator.WeaponBuble.activeSelf, 1200);
        WeaponData lent = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata;
        Assert.Null(FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(lent.weaponInfo.id));
        Assert.Equal(Localization.Instance.GetText(lent.weaponInfo.name), PVEUIManager.Instance.indicator.WeaponName.text);
        Assert.Equal(0f, Time.timeScale);
        PVEUIManager.Instance.indicator.CloseTaskShow();   // the intro's close button
        Assert.Equal(1f, Time.timeScale);
        Game.RunUntil(() => PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.activeInHierarchy);
        Assert.True(Drag(2) > 0);   // aiming the lent rifle
        Drag(-2);
        WinPage win = Win(ep - 1);
        Assert.Equal(lent.weaponInfo.id, ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.WeaponInfo.id);
        Assert.Equal(400101, FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        Assert.True(Role.gold > gold);
        WeaponDescountPopPage offer = PM.popUI.GetComponentInChildren<WeaponDescountPopPage>();
        Assert.Equal(Localization.Instance.GetText(lent.weaponInfo.name), offer.WeaponName.text);
        Assert.Equal(DAO<PurchaseItem>.GetById(lent.weaponInfo.id).price.ToString(), offer.Yuanjia.text);
        Assert.Null(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon);
        Assert.Equal(TimeState.Update, FrameWork.Singleton<StageManager>.Instance.GetTargetRangeTime().timeState);
        // Its buy button: with too few diamonds it points to the store's diamond tab; with enough it charges the
        // discounted price it shows (in diamonds) and adds the weapon to the player's.
        int price = DAO<PurchaseItem>.GetById(lent.weaponInfo.id).price;
        DGAddService.Instance.AddReward(0, -Role.diamond, null);   // test setup: no diamonds, then the full price
        offer.Buy();
        PM.popUI.GetComponentInChildren<SimplePopPage>().mBtn.onClick.Invoke();
        Assert.True(PM.popUI.GetComponentInChildren<StorePopPage>().Domin.activeSelf);
        DGAddService.Instance.AddReward(0, price, null);
        offer.Buy();
        int charged = price - Role.diamond;
        Assert.Equal(offer.Xianjia.text, charged.ToString());
        Assert.True(charged < price);
        Assert.Single(DBManager.Instance.execute("select id from player_weapon where player_id=? and weapon_id=?", Role.id, lent.weaponInfo.id));
        Assert.NotNull(PM.popUI.GetComponentInChildren<AchievementsPopPage>());
        FrameWork.Singleton<StorageManager>.Instance.ReqWeaponSell(lent.weaponInfo.id, () => { }, null);   // test cleanup: not owned again
        Leave(win);
        FrameWork.Singleton<TimeManager>.Instance.InitTime(Constant.DailyTaskModTimeID, 0);   // test cleanup: a new day
    }
}
