/*
 * Exercises stage select, the blacklist intro, the energy pop-up and the sub-tutorials by calling
 * their handlers directly and stepping frames until the UI catches up. The facts share the game
 * started by the "game" collection fixture; the constructor and Dispose both return it to the
 * lobby with energy added, so each fact starts from the same place whatever the previous fact
 * left. Facts that need set progress swap the player's progress rows in through WithRows, which
 * restores the table and reloads StageManager's caches afterwards. Pop-ups are taken as the last
 * matching child of the pop-up root through Top.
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

// Stage select, the blacklist intro, the energy pop-up and the sub-tutorials, driven through their buttons' handlers.
// No battle is started: every fight is tried without the energy it needs.
[Collection("game")]
public class StagePagesTests : IDisposable
{
    /// <summary>
    /// Calling Dispose here runs the cleanup before each fact as well as after it.
    /// </summary>
    public StagePagesTests(Game game) { Dispose(); }

    // Each test begins and ends at the lobby with full energy.
    public void Dispose()
    {
        // Open pop-ups are closed first, since the page cannot go back while they are shown.
        foreach (PopPageBase pop in PM.popUI.GetComponentsInChildren<PopPageBase>()) pop.Close();
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PopPageBase>().Length == 0);
        if (PM.GetCurPageName() != "GameMainPage") PM.BackToPage("GameMainPage");
        Game.RunUntil(() => PM.GetCurPageName() == "GameMainPage");
        AddEp(1000);
    }

    /// <summary>
    /// Read from the database, not from the UI text.
    /// </summary>
    static int Diamond { get { return Convert.ToInt32(DBManager.Instance.execute("select diamond from player_money where player_id=?", Role.id)[0]["diamond"]); } }

    // Test setup only: adds (or takes) energy the way the game's energy service does.
    static void AddEp(int add)
    {
        // A negative num takes energy; the facts pass -1000 to empty it, and Role.ep reads 0
        // afterwards.
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", add.ToString() }, { "pid", Role.id.ToString() } }, null);
    }

    static void Go(string page, params object[] options)
    {
        // Options go to the page as it opens; two more frames let its setup finish after the name
        // switches.
        PM.GoPage(page, options);
        Game.RunUntil(() => PM.GetCurPageName() == page);
        Game.Run(2);
    }

    static T Top<T>() where T : PopPageBase
    {
        // The last child in the order GetComponentsInChildren returns is taken as the newest
        // pop-up.
        T[] shown = PM.popUI.GetComponentsInChildren<T>();
        // Fails with a clear message when no pop-up of the type is shown.
        Assert.NotEmpty(shown);
        return shown[shown.Length - 1];
    }

    [Fact]
    public void StageSelectTabsShowTheirPanels()
    {
        Go("SurvivalModePage");
        SurvivalModePage page = (SurvivalModePage)PM.CurActivePage;
        // The reward tab sets EnterModel to 1 and swaps the story panel for the bounty panel.
        page.ClickRewardModel();
        Assert.Equal(1, SurvivalModePage.EnterModel);
        Assert.True(page.ShangJinObj.activeSelf);
        Assert.False(page.ZhuXianObj.activeSelf);

        page.ClickBlackListModel();
        // The blacklist tab shows the last blacklist stage of chapter 1 and stores its id in
        // PlayerPrefs.
        StageLevel black = StageManager.Instance.GetLastBlackListStage(1);
        Assert.True(page.BlackList.activeSelf);
        Assert.Equal(black.id, PlayerPrefs.GetInt("BlackListLevelID"));
        Assert.Equal(black.stage_no.ToString(), page.blacklistmodel.CurLevel.text);

        page.ClickDaliyTaskModel();
        Assert.True(page.taskLevelInfo.gameObject.activeSelf);
        // Integer division keeps the leading digit of a six-digit id, so only ids from 400000 to
        // 499999 pass.
        Assert.Equal(4, page.taskLevelInfo.stageLevel.id / 100000);
        Assert.Equal(page.taskLevelInfo.stageLevel.id, FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        Assert.Equal(page.taskLevelInfo.stageLevel.ep.ToString(), page.taskLevelInfo.EPText.text);

        // The story tab resets EnterModel to 0 and hides the daily task panel.
        page.ClickThread();
        Assert.Equal(0, SurvivalModePage.EnterModel);
        Assert.True(page.ZhuXianObj.activeSelf);
        Assert.False(page.taskLevelInfo.gameObject.activeSelf);
    }

    [Fact]
    public void FightWithoutEnergyOpensTheEnergyPopUp()
    {
        Go("SurvivalModePage");
        // Energy is emptied after the page opens, so only the fight button's check is tested.
        AddEp(-1000);
        ((SurvivalModePage)PM.CurActivePage).AttackBtnClicked();
        Game.Run(2);
        PopTiliPage tili = Top<PopTiliPage>();
        // The pop-up shows "0/" and the role's maximum energy, and no energy is spent.
        Assert.Equal("0/" + FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp(), tili.EpText.text);
        Assert.Equal("SurvivalModePage", PM.GetCurPageName());
        Assert.Equal(0, Role.ep);
    }

    // Opened as stage select opens it for a stage of a later chapter, far stronger than the weapon: fighting anyway still
    // needs energy; upgrading leads to the weapons.
    [Fact]
    public void PowerNotEnoughOffersFightCloseAndUpgrade()
    {
        Go("SurvivalModePage");
        StageLevel stage = DAO<StageLevel>.GetById(100301);
        // Opens the pop-up with the same arguments stage select passes: entry mode, chapter, stage
        // and the stage's fire.
        PM.PopPage(PageInfos.PowerNotEnoughPopPage, SurvivalModePage.EnterModel, stage.chapter_id, stage, stage.fire);
        Game.Run(2);
        PowerNotEnoughPopPage power = Top<PowerNotEnoughPopPage>();
        Assert.Equal(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetRolePrimaryFire().ToString(), power.PowerNum.text);

        AddEp(-1000);
        power.EnterBtnClick();
        Game.Run(2);
        // The energy pop-up is closed so the power pop-up's other buttons can be tested.
        Top<PopTiliPage>().Close();
        Assert.Equal("SurvivalModePage", PM.GetCurPageName());
        Assert.Equal(0, Role.ep);

        power.CloseBtnClick();
        Game.RunUntil(() => PM.popUI.GetComponentsInChildren<PowerNotEnoughPopPage>().Length == 0);
        // The pop-up is reopened after it is gone, since CloseBtnClick removed it.
        PM.PopPage(PageInfos.PowerNotEnoughPopPage, SurvivalModePage.EnterModel, stage.chapter_id, stage, stage.fire);
        Game.Run(2);
        Top<PowerNotEnoughPopPage>().LevelUpBtnClick();
        Game.RunUntil(() => PM.GetCurPageName() == "WeaponSystemPage");
    }

    [Fact]
    public void BlacklistIntroNeedsTwoEnergy()
    {
        AddEp(-1000);
        // Energy is left at exactly 1, one short of the two the intro needs.
        AddEp(1);
        Go(PageInfos.EnterBlackList, StageManager.Instance.GetLastBlackListStage(1));
        EnterBackList intro = (EnterBackList)PM.CurActivePage;
        intro.EnterGame();
        Game.Run(2);
        // Top asserts that the energy pop-up opened.
        Top<PopTiliPage>();
        Assert.True(intro.EnterBtn.activeSelf);
        Assert.Equal(PageInfos.EnterBlackList, PM.GetCurPageName());
        // The failed attempt spends nothing.
        Assert.Equal(1, Role.ep);
    }

    [Fact]
    public void EnergyPopUpRefillsForDiamondsOrAnAd()
    {
        AddEp(-1000);
        FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp();
        Game.Run(2);
        PopTiliPage tili = Top<PopTiliPage>();
        DBManager.Instance.executeUpdate("update player_money set diamond=? where player_id=?", 100, Role.id);   // test setup: enough diamonds
        // The price is read from the pop-up's own text; for example, 20 must leave 100 - 20 = 80
        // diamonds.
        int price = int.Parse(tili.MoneyText.text);
        tili.BuyTiLi();
        Game.Run(2);
        Assert.Equal(100 - price, Diamond);
        Assert.True(Role.ep > 0);

        AddEp(-1000);
        FrameWork.Singleton<PushgitManager>.Instance.NoHaveEp();
        Game.Run(2);
        tili = Top<PopTiliPage>();
        // The video option is shown when energy is empty.
        Assert.True(tili._Video.activeSelf);
        int n = AndroidJavaObject.Calls.Count;
        tili.LookVideo();
        Assert.Contains(AndroidJavaObject.Calls.Skip(n), c => c.EndsWith("showVideo(null, 25)"));
        GameObject.Find("AdVedioCallBack").SendMessage("handleResult", "1,25");
        // Starting from 0, energy becomes exactly the power of the Advertising row for EPPop.
        Assert.Equal(DAO<Advertising>.GetById((int)AdvertisementType.EPPop).power, Role.ep);
        // The pop-up's text updates to the new energy.
        Assert.Equal(Role.ep + "/" + FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp(), tili.EpText.text);
    }

    // Each sub-tutorial shows its overlay and is saved as done when the overlay's button is pressed.
    [Fact]
    public void SubTutorialsShowTheirOverlayUntilItsButtonIsPressed()
    {
        SubTutorialManager sub = FrameWork.Singleton<SubTutorialManager>.Instance;
        foreach (SubTutorialPhase phase in new[] { SubTutorialPhase.SubTutorialReward, SubTutorialPhase.SubTutorialBlackListMode, SubTutorialPhase.SubTutorialEp })
        {
            bool done = false;
            sub.InitSubTutorial(phase, () => done = true);
            Game.Run(2);
            // The newest TutorialExcute under the main UI root is the overlay just shown.
            TutorialExcute overlay = PM.mainUIRoot.GetComponentsInChildren<TutorialExcute>().Last();
            // The active tutorial's type name matches the phase name.
            Assert.Equal(phase.ToString(), PM.tutorial.GetType().Name);
            Assert.False(sub.IsEndSubTutorial(phase));
            overlay.buttonEvent.button.onClick.Invoke();
            Game.Run(2);
            Assert.True(done);
            Assert.True(sub.IsEndSubTutorial(phase));
            Assert.Null(PM.tutorial);
            // Compared with == instead of Assert.Null, so a destroyed overlay counts as null under
            // UnityEngine.Object's equality.
            Assert.True(overlay == null);
        }
    }

    // The chapter carousel builds its pages on open; swiping left shows chapters 2 and 3, swiping right brings 2 and 1 back.
    [Fact]
    public void ChapterCarouselSwipesBetweenChapters()
    {
        // Exceptions already caught are skipped when checking this fact's.
        int n = UnityEngine.StandIn.Loop.Exceptions.Count;
        Go("SurvivalModePage");
        SurvivalModePage page = (SurvivalModePage)PM.CurActivePage;
        StageAniCtrl sac = page.Sac;
        Assert.Equal(1, sac.chaper);
        foreach (int chapter in new[] { 2, 3, 2, 1 })
        {
            // The content is moved 200 left to swipe to a later chapter, or 200 right to swipe
            // back, before the release.
            sac.sr.content.localPosition = new Vector3(chapter > sac.chaper ? -200 : 200, 0, 0);
            sac.OnPointerUp(null);
            // Thirty frames let the swipe animation settle.
            Game.Run(30);
            Assert.Equal(Localization.Instance.GetText("chapter" + chapter), sac.name.text);
            Assert.Equal(chapter, page._stageSelected.cIndex);
            Assert.Equal(chapter, page.infowidget._stageLevel.chapter_id);
            // Single requires exactly one page to be active, and it must be the chapter just
            // reached.
            Assert.Equal(chapter, sac.trans.Single(t => t.gameObject.activeSelf).GetComponent<StageMSChangeCtrl>().chaper);
        }
        Assert.DoesNotContain(UnityEngine.StandIn.Loop.Exceptions.Skip(n), e => e.ToString().Contains("StageAniCtrl"));
    }

    // Every stage the pages can offer loads its level config and has goals for its briefing.
    [Fact]
    public void EveryStageHasItsLevelConfigAndGoals()
    {
        foreach (StageLevel stage in DAO<StageLevel>.GetAllInfos("StageLevel"))
        {
            // Each stage's config loads from the stage path plus its id; the cast fails if the
            // load is not a GameObject.
            GameObject config = (GameObject)ResManager.GetInstance().Load(Constant.StagePath + stage.id + "/LevelConfig", false);
            Assert.True(config.GetComponent<TaskLevel>() != null, "level config " + stage.id);
            // Each stage must have at least one LevelResult row for its level_id.
            Assert.NotEmpty(DAO<LevelResult>.GetInfosWithCondition("LevelResult", new object[] { "level_id", stage.id }));
        }
    }

    // Test setup only: the player's rows of `table` are `rows` (inserted for the player) while `body` runs, then put back.
    static void WithRows(string table, string rows, Action body)
    {
        // The whole table, every player's rows, is copied to a temp table named kept before being
        // emptied.
        DBManager.Instance.executeUpdate("create temp table kept as select * from " + table);
        DBManager.Instance.executeUpdate("delete from " + table);
        // The ? in rows is bound to the player's id.
        DBManager.Instance.executeUpdate("insert into " + table + " " + rows, Role.id);
        // Both stage caches are reloaded so the pages read the swapped rows, and they are reloaded
        // again after the restore.
        StageManager.Instance.InitStageResultData();
        StageManager.Instance.InitGveStageResultData();
        try
        {
            body();
        }
        finally
        {
            DBManager.Instance.executeUpdate("delete from " + table);
            DBManager.Instance.executeUpdate("insert into " + table + " select * from kept");
            DBManager.Instance.executeUpdate("drop table kept");
            StageManager.Instance.InitStageResultData();
            StageManager.Instance.InitGveStageResultData();
        }
    }

    // With 1-1 to 1-3 won, the lobby's fight button and the hub's stage button open the stage page on 1-4, and its panel
    // counts chapter 1's seven story stages (not the other modes' rows).
    [Fact]
    public void StagePageOpensOnTheNewestStoryStage()
    {
        // Stages 100101 to 100103 are inserted as won, status 1.
        WithRows("player_stage_level", "(player_id,stage_level_id,status) select ?, id, 1 from (select 100101 as id union select 100102 union select 100103)", () =>
        {
            LevelInfoWidget panel = StagePageFromTheLobby().infowidget;
            Assert.Equal(100104, panel._stageLevel.id);
            Assert.Equal("4", panel.Curtext.text);
            Assert.Equal("7", panel.Maxtext.text);
        });
    }

    // With chapter 3 open and its five blacklist stages won, the stage page opens on chapter 3 (the newest), and its
    // blacklist tab shows stage 5.
    [Fact]
    public void BlacklistTabShowsStageFiveOnceAllAreWon()
    {
        int stored = PlayerPrefs.GetInt("BlackListLevelID", 0);
        // Seven gve rows with count 1 are inserted, chapter 3's 200301 to 200305 among them.
        WithRows("player_gve_stage", "(player_id,stage_id,count) select ?, id, 1 from (select 200102 as id union select 200201 union select 200301 union select 200302 union select 200303 union select 200304 union select 200305)", () =>
        {
            SurvivalModePage page = StagePageFromTheLobby();
            page.ClickBlackListModel();
            Assert.Equal(200305, PlayerPrefs.GetInt("BlackListLevelID"));
            Assert.Equal("5", page.blacklistmodel.CurLevel.text);
        });
        // The stored blacklist id is put back, since ClickBlackListModel overwrote it.
        PlayerPrefs.SetInt("BlackListLevelID", stored);
    }
}
