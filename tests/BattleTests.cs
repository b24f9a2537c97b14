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

    static T Shown<T>(WinPage win, string field)
    {
        return (T)typeof(WinPage).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(win);
    }

    // The player walks in to his bunker, where the HUD shows its fire button; the shotgun fires while the button is held
    // and stops when it is let go; the button's presses shoot the wave down.
    // The kill's drop (the bot's loot pack, 11) pays the item its row names, and the win page's gold line is the gold paid.
    // The bot's direction indicator is taken off the HUD when it dies.
    [Fact]
    public void ShootingTheWaveDownWinsTheStage()
    {
        int gold = Role.gold;
        Pawn bot = Fight(1, 1);
        bot.ConfigData.DropRate = 1f;   // test setup: the kill's drop roll comes up
        Transform indicators = PVEUIManager.Instance.indicator.damageFromIndicator.transform;
        int shown = indicators.childCount;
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
        Assert.Equal(shown - 1, indicators.childCount);   // the killed bot's direction indicator goes with it
        Assert.Equal(1L, System.Convert.ToInt64(StageRow()[0]["status"]));
        Assert.True(Role.gold > gold);
        Assert.Equal("+" + (Role.gold - gold), Shown<UnityEngine.UI.Text>(win, "GoldText").text);
        // The awards: the stage's gold, its exp, then the kill's drop.
        Assert.Equal(new[] { 900001, 1003, 3201 }, Shown<PVELevelManager.SrvAward[]>(win, "_awards").Take(3).Select(a => a.id));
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
        // The bot's own gun (its BotWeapon row), fired as its behaviour task fires it at the player, lands on the player's
        // hit part at the stage's hit rate.
        TapBriefingAway();
        ActionController player = ActorManager.Instance.LocalPlayer;
        ((BotAgent)bot._aiAgent).SetTarget(player);
        Game.RunUntil(() => { bot._aiAgent.StartFire(); return player._hitPoint.Value < player._hitPoint.Max; }, 600);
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
