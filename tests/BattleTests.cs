namespace OutsetTests;

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Outset;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;

// Issue 8: a story stage played from the stage page's fight button to its result page and back to the lobby.
[Collection("game")]
public class BattleTests
{
    public BattleTests(Game game) { }

    // Energy for one fight, granted through the game's energy service.
    static void Refuel()
    {
        Lobby();
        if (Role.ep < 1) AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "num", "5" }, { "pid", Role.id.ToString() } }, null);
    }

    // Stage 100101 (chapter 1, stage 1) from SurvivalModePage's fight button; returns its first bot once the wave has spawned.
    static Pawn EnterStage()
    {
        StageSelect first = new StageSelect(1, StageSelect.Default.cType, 1, StageSelect.Default.lType);
        PM.GoPage("SurvivalModePage", first);
        Game.RunUntil(() => Game.Page == "SurvivalModePage");
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        Object.FindObjectOfType<SurvivalModePage>().AttackBtnClicked();
        Game.RunUntil(() => PVEUIManager.Instance != null && TaskLevel.Instance != null && Pawn.AlivedPawns.Exists(p => p != null), 1200);
        return Pawn.AlivedPawns.Find(p => p != null);
    }

    static List<Dictionary<string, object>> StageRow()
    {
        return DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100101");
    }

    [Fact]
    public void ShootingTheWaveDownWinsTheStage()
    {
        Refuel();
        int gold = Role.gold;
        Pawn bot = EnterStage();
        BattleControl control = PVEUIManager.Instance.control;
        for (int i = 0; i < 40 && bot.IsAlived; i++)
        {
            control.OnFireDown();
            control.OnFireUp();
            Game.Run(20);
        }
        Assert.False(bot.IsAlived);
        Game.RunUntil(() => Object.FindObjectOfType<WinPage>() != null, 600);
        WinPage win = Object.FindObjectOfType<WinPage>();
        Assert.Null(Object.FindObjectOfType<LosePage>());
        Assert.Equal(1L, System.Convert.ToInt64(StageRow()[0]["status"]));
        Assert.True(Role.gold > gold);
        // The page runs the level-up and prepare-page flow at once, which goes back to SurvivalModePage
        // unless an achievement waits to be claimed; then its OK button leaves.
        Game.Run(10);
        if (PVEUIManager.Instance != null) win.OnClickOK();
        Game.RunUntil(() => PVEUIManager.Instance == null && (Game.Page == "SurvivalModePage" || Game.Page == "WeaponDisplayPage"), 1200);
        Lobby();
    }

    [Fact]
    public void ThePlayerDyingLosesTheStage()
    {
        Refuel();
        bool won = StageRow().Exists(r => System.Convert.ToInt64(r["status"]) == 1);
        int gold = Role.gold, ep = Role.ep;
        Pawn bot = EnterStage();
        ActionController player = ActorManager.Instance.LocalPlayer;
        for (int i = 0; i < 100 && player.IsAlived; i++)
        {
            player.OnHit(bot, bot.ConfigData.weaponDamage, player.transform.position, -Vector3.forward, BodyType.Chest);
            Game.Run(5);
        }
        Assert.False(player.IsAlived);
        Game.RunUntil(() => Object.FindObjectOfType<LosePage>() != null, 600);
        LosePage lose = Object.FindObjectOfType<LosePage>();
        Assert.Null(Object.FindObjectOfType<WinPage>());
        Game.Run(30);
        Assert.True(bot.IsAlived);
        Assert.Equal(won, StageRow().Exists(r => System.Convert.ToInt64(r["status"]) == 1));
        Assert.Equal(gold, Role.gold);
        Assert.Equal(ep - 1, Role.ep);
        typeof(LosePage).GetMethod("OnContinue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lose, null);
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
    }
}
