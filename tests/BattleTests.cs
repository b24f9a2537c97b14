namespace OutsetTests;

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Outset;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Assert = Xunit.Assert;
using static OutsetTests.Game;
using static OutsetTests.Battle;

// Issues 8 and 12: a story stage played from the stage page's fight button to its result page and back to the lobby.
[Collection("game")]
public class BattleTests
{
    public BattleTests(Game game) { }

    static List<Dictionary<string, object>> StageRow()
    {
        return DataStore.Instance.Query("select * from player_stage_level where stage_level_id = 100101");
    }

    // The player walks in to his bunker, where the HUD shows its fire button; the shotgun fires while the button is held
    // and stops when it is let go; the button's presses shoot the wave down.
    [Fact]
    public void ShootingTheWaveDownWinsTheStage()
    {
        int gold = Role.gold;
        Pawn bot = Fight(1, 1);
        TapBriefingAway();
        AIPlayer player = (AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent;
        GameObject fire = PVEUIManager.Instance.control.bottom.btn_Fire.gameObject;
        RunUntil(() => fire.activeInHierarchy);
        Assert.Equal(AI_STATE.Std, player.StateMech.CurrentState);
        Touch(fire, ExecuteEvents.pointerDownHandler);
        Run(1);
        Assert.True(player.IsFiring);
        Touch(fire, ExecuteEvents.pointerUpHandler);
        Run(20);
        Assert.False(player.IsFiring);
        FireUntil(() => !bot.IsAlived, 40);
        WinPage win = Won();
        Assert.Equal(1L, System.Convert.ToInt64(StageRow()[0]["status"]));
        Assert.True(Role.gold > gold);
        // The page runs the level-up and prepare-page flow at once, which goes back to SurvivalModePage
        // unless an achievement waits to be claimed; then its OK button leaves.
        LeaveWin(win);
    }

    [Fact]
    public void ThePlayerDyingLosesTheStage()
    {
        Lobby();
        Refuel();
        bool won = StageRow().Exists(r => System.Convert.ToInt64(r["status"]) == 1);
        int gold = Role.gold, ep = Role.ep;
        Pawn bot = Fight(1, 1);
        LosePage lose = Die(bot);
        Assert.Null(Object.FindObjectOfType<WinPage>());
        Assert.True(bot.IsAlived);
        Assert.Equal(won, StageRow().Exists(r => System.Convert.ToInt64(r["status"]) == 1));
        Assert.Equal(gold, Role.gold);
        Assert.Equal(ep - 1, Role.ep);
        typeof(LosePage).GetMethod("OnContinue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lose, null);
        Game.RunUntil(() => Game.Page == "WeaponDisplayPage", 1200);
        Lobby();
    }
}
