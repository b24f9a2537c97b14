namespace OutsetTests;

using System.Collections.Generic;
using System.Reflection;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Issues 7 and 8: what the player does when a stage ends or is paused: retry or continue after a loss,
// the win page's buttons, pause and abort, and the first-play tutorial battle.
[Collection("game")]
public class BattleEndTests
{
    public BattleEndTests(Game game) { }

    // Sets the energy through the game's energy service.
    static void Energy(int ep)
    {
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", (ep - Role.ep).ToString() }, { "pid", Role.id.ToString() } }, null);
    }

    // Stage 100101 from SurvivalModePage's fight button; returns its bot once the wave has spawned.
    static Pawn EnterStage()
    {
        Lobby();
        Energy(5);
        return Fight(1, 1);
    }

    static void Call(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    // Battle job 3 / ui 17: after a loss a watched video restarts the stage for free, a retry costs one energy,
    // and a retry without energy offers energy instead.
    [Fact]
    public void ALostStageRestartsAfterAVideoOrForEnergy()
    {
        Pawn bot = EnterStage();
        LosePage lose = Die(bot);
        int ep = Role.ep;
        Call(lose, "OnAddContinue");
        GameObject.Find("AdVedioCallBack").SendMessage("handleResult", "1,27");
        Game.RunUntil(() => PVEUIManager.Instance == null, 600);
        bot = Fighting();
        Assert.True(ActorManager.Instance.LocalPlayer.IsAlived);
        Assert.Equal(ep, Role.ep);

        lose = Die(bot);
        Call(lose, "OnRetry");
        Game.RunUntil(() => PVEUIManager.Instance == null, 600);
        bot = Fighting();
        Assert.Equal(ep - 1, Role.ep);

        lose = Die(bot);
        Energy(0);
        Call(lose, "OnRetry");
        Game.Run(5);
        Assert.NotNull(Object.FindObjectOfType<PopTiliPage>());
        Assert.NotNull(PVEUIManager.Instance);
        Call(lose, "OnContinue");
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
    }

    static WinPage Win(Pawn bot)
    {
        FireUntil(() => !bot.IsAlived, 80);
        Game.RunUntil(() => Object.FindObjectOfType<WinPage>() != null, 600);
        Game.Run(30);
        return Object.FindObjectOfType<WinPage>();
    }

    // Ui 16: while an achievement waits to be claimed the win page stays up (Show runs OnClickAgain at once, which
    // otherwise leaves for SurvivalModePage); a watched video pays the stage's gold again, the piggy bank opens,
    // the task button goes to MissionPage and OK to the pre-battle hub.
    [Fact]
    public void TheWinPageDoublesTheGoldByVideoAndLeavesForMissionsOrTheHub()
    {
        DBManager.Instance.executeUpdate("update player_achivement set status=2 where player_id=? and achive_id=13", Role.id);
        // No level-up on these wins (its view would hold the task button), whatever the tests before have won.
        DBManager.Instance.executeUpdate("update player set exp=0 where id=?", Role.id);
        WinPage win = Win(EnterStage());
        Assert.NotNull(PVEUIManager.Instance);
        GameObject doubler = win.button;
        Assert.True(doubler.activeSelf);
        int gold = Role.gold;
        win.PlayVideo();
        GameObject.Find("AdVedioCallBack").SendMessage("handleResult", "1,26");
        Game.Run(2);
        Assert.Equal(gold + int.Parse(win.DoubleCoin.text.Substring(1)), Role.gold);
        Assert.False(doubler.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<AchievementsPopPage>());
        win.ATMEnter();
        Game.Run(2);
        Assert.NotNull(Object.FindObjectOfType<AtmPage>());
        win.OnClickTaskReward();
        Game.RunUntil(() => Game.Page == "MissionPage", 1200);

        win = Win(EnterStage());
        win.OnClickOK();
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        DBManager.Instance.executeUpdate("update player_achivement set status=0 where player_id=? and achive_id=13", Role.id);
        Lobby();
    }

    // Battle job 17 / ui 15: the pause (the app sent to the background, the Back key or the HUD's pause button) waits
    // while the stage's briefing, which stops time, shows and, once it is tapped away, freezes the fight; settings let
    // time run for half a second; continue resumes it; abort ends the fight unscored and goes back to the pre-battle hub.
    [Fact]
    public void PauseFreezesTheFightAndAbortLeavesItUnscored()
    {
        EnterStage();
        string stage = System.Convert.ToString(DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100101")[0]["status"]);
        int ep = Role.ep;
        GameRoot.Instance.SendMessage("OnApplicationPause", true);
        PausePage pause = PVEUIManager.Instance.pausePage;
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        PVEUIManager.Instance.indicator.CloseTaskShow();
        GameRoot.Instance.SendMessage("OnApplicationPause", true);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.SetingClick();
        Assert.True(pause.Settingpage.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Game.Run(30);
        Assert.Equal(0f, Time.timeScale);
        pause.OnClickContinue();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        PVEUIManager.Instance.control.Pause.onClick.Invoke();
        Assert.True(pause.gameObject.activeSelf);
        pause.OnClickContinue();
        Call(GameRoot.Instance, "OnClickBack");
        Assert.True(pause.gameObject.activeSelf);
        pause.OnClickAbort();
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Assert.Null(Object.FindObjectOfType<LosePage>());
        Assert.Equal(ep, Role.ep);
        Assert.Equal(stage, System.Convert.ToString(DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100101")[0]["status"]));
        Lobby();
    }

    // The end of EnterPage's login once the player's data is in, on a page made from its prefab as PageManager makes it
    // (the data loads once a run and the page shows only then), with the tutorial module's first slot: 1 marks a new player.
    static void Login(int newPlayer)
    {
        module_state.Instance.UpdateModule_State(new Dictionary<string, string> { { "pid", Role.id.ToString() }, { "type", "300" }, { "Int_1", newPlayer.ToString() }, { "Int_2", "0" }, { "Int_3", "0" } }, null, null, null);
        EnterPage enter = Object.Instantiate(Resources.Load<EnterPage>(Constant.UIPagesPath + "EnterPage"));
        Call(enter, "NewLoginProcessCompleted");
        Object.Destroy(enter.gameObject);
    }

    // Battle job 16: a new player is sent from the login straight into the tutorial battle 100001 at no energy
    // cost, with the tutorial weapon and the tutorial running (Back does not pause it); shooting the bot down wins
    // it, and the next login as a known player leaves the tutorial.
    [Fact]
    public void ANewPlayerFightsTheTutorialBattleForFree()
    {
        Lobby();
        Energy(0);
        Login(1);
        Pawn bot = Fighting();
        Assert.Equal(100001, SectionManager.Instance.CurLevelId);
        Assert.Equal(TutorialPhase.TutorialShoot, GlobalMiscData.TutorialPhase);
        Assert.True(TutorialManager.UIInstance.Phases.IsProcessingTutorial);
        Assert.Equal(102022, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetPrimaryWeapon().weaponInfo.id);
        Assert.Equal(0, Role.ep);
        PVEUIManager.Instance.indicator.CloseTaskShow();
        Call(GameRoot.Instance, "OnClickBack");
        Assert.Null(PVEUIManager.Instance.pausePage);
        WinPage win = Win(bot);
        Assert.Equal(1L, System.Convert.ToInt64(DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100001")[0]["status"]));
        if (PVEUIManager.Instance != null) win.OnClickOK();
        Game.RunUntil(() => Game.Page == "SurvivalModePage" || Game.Page == "WeaponDisplayPage", 1200);

        Login(0);
        Game.RunUntil(() => Game.Page == "GameMainPage");
        Assert.Equal(TutorialPhase.End, GlobalMiscData.TutorialPhase);
        Lobby();
    }
}
